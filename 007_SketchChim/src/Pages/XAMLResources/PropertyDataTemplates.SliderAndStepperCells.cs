/*
 * Builds, in code, the two view cells used to edit numeric properties: one with a slider and one
 * with a stepper. Each cell gets its own name scope and a stack layout styled from static
 * resources. The layout holds a label bound to PropTitle and a control whose Maximum, Minimum and
 * Value bind two-way to the cell's binding context. Both controls share the class's unfocused
 * handler.
 */
using System;
using Amporis.Xamarin.Forms.ColorPicker;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SketchChim.Pages.XAMLResources {
    public partial class PropertyDataTemplates : ResourceDictionary {

        private ViewCell CreateSliderPropertyCell() {
            var cell = new ViewCell();
            // A fresh scope per cell lets every cell register the same names "sl" and "slider"
            // without clashing with other cells.
            var scope = new NameScope();
            NameScope.SetNameScope(cell, scope);

            var sl = new StackLayout();
            RegisterTemplateName(scope, "sl", sl);
            var slider = new Slider();
            RegisterTemplateName(scope, "slider", slider);

            sl.Style = (Style)FindStaticResource("LayoutPropStyle");

            var title = new Label();
            title.SetBinding(Label.TextProperty, new Binding("PropTitle"));
            title.Style = (Style)FindStaticResource("LabelPropStyle");
            sl.Children.Add(title);

            // Maximum is bound before Minimum, so a minimum above the slider's default maximum of
            // 1 meets an already raised maximum; the fallback string applies when the Maximum path
            // can't be resolved.
            slider.SetBinding(Slider.MaximumProperty, new Binding("Maximum", BindingMode.TwoWay) {
                FallbackValue = "1000000",
                UpdateSourceEventName = "PropertyChanged"
            });
            slider.SetBinding(Slider.MinimumProperty, new Binding("Minimum", BindingMode.TwoWay) {
                UpdateSourceEventName = "PropertyChanged"
            });
            // Only the slider's Value goes through the SliderConverter resource, in both
            // directions; the stepper's Value binds directly.
            slider.SetBinding(Slider.ValueProperty, new Binding("Value", BindingMode.TwoWay, (IValueConverter)FindStaticResource("SliderConverter")) {
                UpdateSourceEventName = "PropertyChanged"
            });
            slider.HorizontalOptions = LayoutOptions.FillAndExpand;
            slider.VerticalOptions = LayoutOptions.FillAndExpand;
            slider.Unfocused += VisualElement_OnUnfocused;
            sl.Children.Add(slider);

            cell.View = sl;
            return cell;
        }

        private ViewCell CreateStepperPropertyCell() {
            var cell = new ViewCell();
            var scope = new NameScope();
            NameScope.SetNameScope(cell, scope);

            var sl = new StackLayout();
            RegisterTemplateName(scope, "sl", sl);
            var numericUpDown = new Stepper();
            RegisterTemplateName(scope, "numericUpDown", numericUpDown);

            sl.Style = (Style)FindStaticResource("LayoutPropStyle");

            var title = new Label();
            title.SetBinding(Label.TextProperty, new Binding("PropTitle"));
            title.Style = (Style)FindStaticResource("LabelPropStyle");
            sl.Children.Add(title);

            // Unlike the slider, the stepper's Maximum binding has no fallback value.
            numericUpDown.SetBinding(Stepper.MaximumProperty, new Binding("Maximum", BindingMode.TwoWay) {
                UpdateSourceEventName = "PropertyChanged"
            });
            numericUpDown.SetBinding(Stepper.MinimumProperty, new Binding("Minimum", BindingMode.TwoWay) {
                UpdateSourceEventName = "PropertyChanged"
            });
            numericUpDown.SetBinding(Stepper.ValueProperty, new Binding("Value", BindingMode.TwoWay) {
                UpdateSourceEventName = "PropertyChanged"
            });
            numericUpDown.HorizontalOptions = LayoutOptions.FillAndExpand;
            numericUpDown.VerticalOptions = LayoutOptions.FillAndExpand;
            numericUpDown.Unfocused += VisualElement_OnUnfocused;
            sl.Children.Add(numericUpDown);

            cell.View = sl;
            return cell;
        }

        /// <summary>
        /// Registers the element in the given scope and sets StyleId to the same name only when
        /// none is set, so an existing id is kept.
        /// </summary>
        private static void RegisterTemplateName(INameScope scope, string name, Element element) {
            scope.RegisterName(name, element);
            if (element.StyleId == null) {
                element.StyleId = name;
            }
        }
    }
}
