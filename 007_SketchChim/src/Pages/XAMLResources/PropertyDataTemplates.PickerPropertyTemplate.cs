/*
 * Builds a data template for one property row: a styled stack holding a label bound to PropTitle
 * and a picker that lists ChosenFrom and two-way tracks Chosen. The picker's Focused event goes to
 * VisualElement_OnFocused.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SketchChim.Pages.XAMLResources
{
    public partial class PropertyDataTemplates : ResourceDictionary
    {
        private DataTemplate CreatePickerPropertyTemplate()
        {
            // The factory runs once per templated item, so each row gets fresh controls and its
            // own name scope.
            return new DataTemplate(() =>
            {
                var sl = new StackLayout();
                var focusable = new Picker();

                // The per-row scope lets FindByName resolve "sl" and "Focusable" within this row
                // only.
                var scope = new NameScope();
                NameScope.SetNameScope(sl, scope);
                ((INameScope)scope).RegisterName("sl", sl);
                if (sl.StyleId == null)
                    sl.StyleId = "sl";
                ((INameScope)scope).RegisterName("Focusable", focusable);
                if (focusable.StyleId == null)
                    focusable.StyleId = "Focusable";

                sl.Style = (Style)this["LayoutPropStyle"];

                var label = new Label();
                label.SetBinding(Label.TextProperty, new Binding("PropTitle"));
                label.Style = (Style)this["LabelPropStyle"];
                label.VerticalOptions = LayoutOptions.Center;
                sl.Children.Add(label);

                focusable.SetBinding(Picker.ItemsSourceProperty, new Binding("ChosenFrom"));
                // This binding is evaluated against each ChosenFrom item, so those items need a
                // Text property.
                focusable.ItemDisplayBinding = new Binding("Text");
                focusable.SetBinding(Picker.SelectedItemProperty, new Binding("Chosen"));
                focusable.HorizontalOptions = LayoutOptions.FillAndExpand;
                focusable.BackgroundColor = Color.Gainsboro;
                focusable.Focused += VisualElement_OnFocused;
                // The directly set Gainsboro background outranks any background setter in this
                // style.
                focusable.Style = (Style)this["PickerPropStyle"];
                sl.Children.Add(focusable);

                return sl;
            });
        }
    }
}
