/*
 * Builds in code the editor rows for stepper and button properties, each a StackLayout whose
 * styles come from FindStyle. FindStyle looks a key up in this dictionary first and then in the
 * application's resources. The stepper writes its value back to the bound item, and a label beside
 * it echoes that value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace SketchChim.Pages.XAMLResources
{
    public partial class PropertyDataTemplates : ResourceDictionary
    {
        private Style FindStyle(string key)
        {
            // A key in this dictionary overrides the same key at application level; a non-Style
            // value under the key throws on the cast.
            if (TryGetValue(key, out var value))
                return (Style)value;
            // Checking Application.Current for null first avoids a null dereference when no
            // application is running.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return (Style)value;
            // Null leaves the element's Style unset, so it keeps default appearance.
            return null;
        }

        private object CreateStepperPropertyView()
        {
            var layout = new StackLayout { StyleId = "sl" };
            layout.Style = FindStyle("LayoutPropStyle");

            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, new Binding("PropTitle"));
            titleLabel.Style = FindStyle("LabelPropStyle");
            layout.Children.Add(titleLabel);

            // With Minimum and Increment both 1, the value starts at 1 and moves in whole steps.
            var stepper = new Stepper
            {
                StyleId = "stepper",
                Increment = 1d,
                Minimum = 1d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // TwoWay sends each stepper change back to the bound item's Value.
            stepper.SetBinding(Stepper.ValueProperty,
                new Binding("Value", BindingMode.TwoWay) { UpdateSourceEventName = "PropertyChanged" });
            layout.Children.Add(stepper);

            // The label's BindingContext is the stepper, so "Value" reads the stepper itself: two
            // taps up from 1 show 3.
            var valueLabel = new Label { BindingContext = stepper };
            valueLabel.SetBinding(Label.TextProperty, new Binding("Value"));
            valueLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            valueLabel.Unfocused += VisualElement_OnUnfocused;
            valueLabel.Style = FindStyle("LabelPropStyle");
            layout.Children.Add(valueLabel);

            return layout;
        }

        private object CreateButtonPropertyView()
        {
            var layout = new StackLayout { StyleId = "sl" };
            layout.Style = FindStyle("LayoutPropStyle");

            var button = new Button();
            button.Clicked += Button_Click;
            // TwoWay binding keeps the button's text and the bound Title in step.
            button.SetBinding(Button.TextProperty,
                new Binding("Title", BindingMode.TwoWay) { UpdateSourceEventName = "PropertyChanged" });
            button.Unfocused += VisualElement_OnUnfocused;
            button.Style = FindStyle("ButtonPropStyle");
            layout.Children.Add(button);

            return layout;
        }
    }
}
