/*
 * Builds, in code, the view for one color property row: a stack holding a title label, a color
 * picker entry and a button. The bindings read PropTitle and read and write Value on the row's
 * binding context, with Value passed through the ColorConverter resource. Styles and the converter
 * are looked up by key through FindResource. The button's click goes to the owning
 * PropertyDataTemplates dictionary held in root, so root should be set before LoadDataTemplate
 * runs.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml.Diagnostics;

namespace SketchChim.Pages.XAMLResources
{
    public partial class PropertyDataTemplates : ResourceDictionary
    {
        private sealed partial class ColorPropertyTemplateLoader
        {
            internal object LoadDataTemplate()
            {
                StackLayout sl = new StackLayout
                {
                    Style = (Style)FindResource("LayoutPropStyle"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                var titleLabel = new Label { Style = (Style)FindResource("LabelPropStyle") };
                titleLabel.SetBinding(Label.TextProperty, new Binding("PropTitle"));
                sl.Children.Add(titleLabel);

                var colorEntry = new Amporis.Xamarin.Forms.ColorPicker.ColorPickerEntry
                {
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 150d,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // TwoWay lets a color picked in the entry flow back into Value, with
                // ColorConverter converting in both directions.
                colorEntry.SetBinding(Amporis.Xamarin.Forms.ColorPicker.ColorPickerEntry.ColorProperty,
                    new Binding("Value", BindingMode.TwoWay, (IValueConverter)FindResource("ColorConverter")));
                sl.Children.Add(colorEntry);

                var changeColorButton = new Button
                {
                    Text = "Ändere Farbe",
                };
                changeColorButton.Clicked += root.Button_Click;
                sl.Children.Add(changeColorButton);

                // Each call makes a new name scope, so the names sl, Focusable and btnColorChange
                // stay unique within each generated row.
                var nameScope = new NameScope();
                NameScope.SetNameScope(sl, nameScope);
                RegisterName(nameScope, "sl", sl);
                RegisterName(nameScope, "Focusable", colorEntry);
                RegisterName(nameScope, "btnColorChange", changeColorButton);

                return sl;
            }

            private static void RegisterName(INameScope nameScope, string name, Element element)
            {
                nameScope.RegisterName(name, element);
                // An existing StyleId is kept, and only an unset one takes the registered name.
                if (element.StyleId == null)
                {
                    element.StyleId = name;
                }
            }

            private object FindResource(string key)
            {
                // The owning dictionary is searched before the application-wide resources. A key
                // missing from both throws KeyNotFoundException instead of returning null.
                if (root != null && root.TryGetValue(key, out object value))
                {
                    return value;
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }

        private sealed partial class ColorPropertyTemplateLoader
        {
            internal object[] parentValues;
            internal PropertyDataTemplates root;
        }
    }
}
