/*
 * Builds two code-defined DataTemplates for a property list: a cell with a single button whose
 * text is bound two-way to Title, and a cell with a label bound to PropTitle, a ColorPickerEntry
 * bound two-way to Value through the ColorConverter resource, and a second button. Each generated
 * cell gets its own NameScope, and its elements are registered there through RegisterName, which
 * also fills in StyleId. Both templates attach the same Button_Click handler, and styles and the
 * converter are looked up with FindResource when each cell is built.
 */
#pragma warning disable CS0105
using Amporis.Xamarin.Forms.ColorPicker;
using SketchChim;
using SketchChim.Pages.XAMLResources;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
#pragma warning restore CS0105

namespace SketchChim.Pages.XAMLResources {
    public partial class PropertyDataTemplates : ResourceDictionary {

        private DataTemplate CreateButtonPropertyTemplate() {
            // The factory lambda runs once for every cell the list creates, so each cell gets
            // fresh controls and its own scope instead of shared instances.
            return new DataTemplate(() => {
                var cell = new ViewCell();
                var scope = new NameScope();
                // A separate scope per cell lets every cell reuse the name "sl" without the names
                // colliding across cells.
                NameScope.SetNameScope(cell, scope);

                var layout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Fill,
                    HeightRequest = 50d,
                    Margin = new Thickness(10d)
                };
                RegisterName(scope, "sl", layout);

                var button = new Button();
                button.Clicked += Button_Click;
                button.SetBinding(Button.TextProperty, new Binding("Title", BindingMode.TwoWay) {
                    UpdateSourceEventName = "PropertyChanged"
                });
                button.Unfocused += VisualElement_OnUnfocused;
                // The explicit cast throws InvalidCastException if the resource found is not a
                // Style.
                button.Style = (Style)FindResource("ButtonPropStyle");
                layout.Children.Add(button);

                cell.View = layout;
                return cell;
            });
        }

        private DataTemplate CreateColorPropertyTemplate() {
            return new DataTemplate(() => {
                var cell = new ViewCell();
                var scope = new NameScope();
                NameScope.SetNameScope(cell, scope);

                var layout = new StackLayout();
                RegisterName(scope, "sl", layout);
                layout.Style = (Style)FindResource("LayoutPropStyle");

                var label = new Label();
                label.SetBinding(Label.TextProperty, new Binding("PropTitle"));
                label.Style = (Style)FindResource("LabelPropStyle");
                layout.Children.Add(label);

                var colorEntry = new ColorPickerEntry {
                    WidthRequest = 150d,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                RegisterName(scope, "Focusable", colorEntry);
                // The converter translates in both directions between the bound Value and the
                // picker's Color.
                colorEntry.SetBinding(ColorPickerEntry.ColorProperty,
                    new Binding("Value", BindingMode.TwoWay, (IValueConverter)FindResource("ColorConverter")));
                layout.Children.Add(colorEntry);

                var changeButton = new Button { Text = "Ändere Farbe" };
                RegisterName(scope, "btnColorChange", changeButton);
                // This is the same handler the single-button template uses.
                changeButton.Clicked += Button_Click;
                layout.Children.Add(changeButton);

                cell.View = layout;
                return cell;
            });
        }

        /// <summary>
        /// StyleId is only filled in when still null, so an id set earlier on the element is kept.
        /// </summary>
        private static void RegisterName(INameScope scope, string name, Element element) {
            scope.RegisterName(name, element);
            if (element.StyleId == null) {
                element.StyleId = name;
            }
        }
    }
}
