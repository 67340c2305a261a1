/*
 * Builds, in code, a list cell for editing one property: a styled row whose background is bound
 * through a converter to Background, holding a title label bound to PropTitle and a text entry
 * bound two-way to Value. The row and the entry are registered as sl and Focusable in a name scope
 * attached to the cell.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;



namespace SketchChim.Pages.XAMLResources
{
    public partial class PropertyDataTemplates : ResourceDictionary
    {
        private ViewCell LoadPropertyEntryTemplate()
        {
            var cell = new ViewCell();
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);

            var sl = new StackLayout { StyleId = "sl" };
            ((INameScope)nameScope).RegisterName("sl", sl);
            sl.Style = (Style)FindResource("LayoutPropStyle");
            // Two-way with the PropertyChanged trigger, so a background change on the row is
            // converted and written back to Background, not only read from it.
            sl.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Background", BindingMode.TwoWay, (IValueConverter)FindResource("ColorConverter"))
            {
                UpdateSourceEventName = "PropertyChanged"
            });

            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, new Binding("PropTitle"));
            titleLabel.Style = (Style)FindResource("LabelPropStyle");
            sl.Children.Add(titleLabel);

            var focusable = new Entry { StyleId = "Focusable" };
            ((INameScope)nameScope).RegisterName("Focusable", focusable);
            // Typed text is written back to Value as it changes; the editor is also told through
            // the Unfocused handler below.
            focusable.SetBinding(Entry.TextProperty, new Binding("Value", BindingMode.TwoWay)
            {
                UpdateSourceEventName = "PropertyChanged"
            });
            // Each built cell subscribes its own entry to this handler.
            focusable.Unfocused += VisualElement_OnUnfocused;
            focusable.Style = (Style)FindResource("EntryPropStyle");
            sl.Children.Add(focusable);

            // No binding context is set here; every binding above resolves against whatever
            // context the cell later receives.
            cell.View = sl;
            return cell;
        }
    }
}
