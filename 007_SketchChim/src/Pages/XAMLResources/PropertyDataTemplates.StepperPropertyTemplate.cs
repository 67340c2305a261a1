/*
 * Builds the DataTemplate for a numeric property row: each cell stacks a title label, a stepper
 * bound two-way to the item's Value, and a label echoing the stepper. Styles and the color
 * converter are looked up by key in the application resources while each cell is built.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SketchChim.Pages.XAMLResources
{
    /// <summary>
    /// Resource Dictionary with Property DataTemplate definitions.
    /// </summary>
    public partial class PropertyDataTemplates : ResourceDictionary
    {
        /// <summary>
        /// Creates the DataTemplate for a numeric property edited with a stepper.
        /// </summary>
        private DataTemplate CreateStepperPropertyTemplate()
        {
            // The lambda runs once per realized cell, so every cell gets its own controls.
            return new DataTemplate(() =>
            {
                StackLayout view = new StackLayout();
                view.StyleId = "sl";

                // This cast requires the key to exist in the application resources and hold a
                // Style.
                view.Style = (Style)Application.Current.Resources["LayoutPropStyle"];
                view.SetBinding(View.BackgroundColorProperty,
                    new Binding("Background",
                        BindingMode.OneWay,
                        (IValueConverter)Application.Current.Resources["ColorConverter"])
                    {
                        UpdateSourceEventName = "PropertyChanged"
                    });

                Label propTitle = new Label();
                propTitle.SetBinding(Label.TextProperty, "PropTitle");
                propTitle.Style = (Style)Application.Current.Resources["LabelPropStyle"];
                view.Children.Add(propTitle);

                Stepper stepper = new Stepper();
                stepper.StyleId = "stepper";
                stepper.Increment = 1;
                // With Minimum 1 and Increment 1, the value moves in whole steps and cannot go
                // below 1; at 1, pressing minus leaves it unchanged.
                stepper.Minimum = 1;
                // Two-way binding writes each stepper change back to the item's Value.
                stepper.SetBinding(Stepper.ValueProperty,
                    new Binding("Value", BindingMode.TwoWay)
                    {
                        UpdateSourceEventName = "PropertyChanged"
                    });
                stepper.HorizontalOptions = LayoutOptions.FillAndExpand;
                stepper.VerticalOptions = LayoutOptions.CenterAndExpand;
                view.Children.Add(stepper);

                Label entryLabel = new Label();
                // The label's context is the stepper, not the row item, so it shows the stepper's
                // own Value.
                entryLabel.BindingContext = stepper;
                entryLabel.SetBinding(Label.TextProperty, "Value");
                entryLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                entryLabel.Unfocused += VisualElement_OnUnfocused;
                entryLabel.Style = (Style)Application.Current.Resources["LabelPropStyle"];

                view.Children.Add(entryLabel);

                return new ViewCell()
                {
                    View = view
                };
            });
        }

    }

}
