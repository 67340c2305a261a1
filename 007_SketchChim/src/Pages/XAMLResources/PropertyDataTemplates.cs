/*
 * Builds in code a list cell that shows a property's title and edits its numeric value, taking
 * styles and converters from this dictionary or, failing that, from the application resources. The
 * layout and entry are named in a scope attached to the cell, and the entry reports loss of focus
 * to an unfocused handler.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SketchChim.Pages.XAMLResources {

    public partial class PropertyDataTemplates : ResourceDictionary {

        private object LoadDoublePropertyTemplate() {
            var cell = new ViewCell();
            var sl = new StackLayout();
            var label = new Label();
            var focusable = new Entry();

            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            ((INameScope)nameScope).RegisterName("sl", sl);
            // The name is copied into StyleId only when none is already set.
            if (sl.StyleId == null) {
                sl.StyleId = "sl";
            }
            ((INameScope)nameScope).RegisterName("Focusable", focusable);
            if (focusable.StyleId == null) {
                focusable.StyleId = "Focusable";
            }

            sl.Style = (Style)FindResource("LayoutPropStyle");
            sl.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding("Background", BindingMode.OneWay, (IValueConverter)FindResource("ColorConverter")) {
                    UpdateSourceEventName = "PropertyChanged"
                });

            label.SetBinding(Label.TextProperty, new Binding("PropTitle"));
            label.Style = (Style)FindResource("LabelPropStyle");
            sl.Children.Add(label);

            // TwoWay writes text typed in the entry back to Value through the converter.
            focusable.SetBinding(Entry.TextProperty,
                new Binding("Value", BindingMode.TwoWay, (IValueConverter)FindResource("DoubleboxConverter")));
            focusable.Unfocused += VisualElement_OnUnfocused;
            focusable.Style = (Style)FindResource("EntryPropStyle");
            sl.Children.Add(focusable);

            cell.View = sl;
            return cell;
        }

        private object FindResource(string key) {
            // A key in this dictionary shadows the same key in application resources; if neither
            // has it, null is returned.
            if (TryGetValue(key, out var value)) {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            return null;
        }
    }
}
