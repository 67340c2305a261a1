/*
 * Builds the visual for one list cell: a one-row grid where a background image covers all three
 * columns, a word-wrapped name label covers the first two, and a 30x30 icon sits in the last. The
 * image converter and label style come from FindResource, which searches the entries of
 * parentValues in order and then the application resources, and throws if neither has the key.
 * Both images and the label's visibility are bound to the cell's binding context.
 */
using System.Collections.Generic;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace SketchChim.Pages.XAMLResources
{
    public partial class PropertyDataTemplates : global::Xamarin.Forms.ResourceDictionary
    {
        private sealed partial class OnlyIconTemplateLoader
        {
            /// <summary>
            /// Resource scopes searched in array order, where the first match wins; when null, only
            /// application resources are searched.
            /// </summary>
            internal object[] parentValues;
            internal PropertyDataTemplates root;

            /// <summary>
            /// Returns a ViewCell wrapping the grid; it throws KeyNotFoundException if
            /// "ImageConverter" or "LabelTemplateStyle" cannot be resolved.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill,
                    BackgroundColor = Color.Transparent
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Auto, Star, Auto: the middle column takes the leftover width, which pushes the
                // icon column to the right edge.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var backgroundSource = new SKImageImageSource();
                // The converter turns the bound BackgroundImage value into what
                // SKImageImageSource.ImageProperty takes.
                backgroundSource.SetBinding(SKImageImageSource.ImageProperty,
                    new Binding("BackgroundImage", BindingMode.OneWay, (IValueConverter)FindResource("ImageConverter"))
                    {
                        UpdateSourceEventName = "PropertyChanged"
                    });
                var backgroundImage = new Image
                {
                    Aspect = Aspect.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill,
                    Source = backgroundSource
                };
                // Added first, so it is drawn behind the label and icon that share its cell.
                Grid.SetRow(backgroundImage, 0);
                Grid.SetColumn(backgroundImage, 0);
                Grid.SetColumnSpan(backgroundImage, 3);
                grid.Children.Add(backgroundImage);

                var nameLabel = new Label
                {
                    Padding = new Thickness(8d),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Style = (Style)FindResource("LabelTemplateStyle"),
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 11d,
                    Margin = new Thickness(10d, 10d, 0d, 30d)
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 0);
                // Spanning columns 0 and 1 lets long names wrap across the free width without
                // running under the icon.
                Grid.SetColumnSpan(nameLabel, 2);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                // Binding to TextEnabled hides or shows only the label; the background and icon
                // stay visible.
                nameLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("TextEnabled", BindingMode.OneWay)
                    {
                        UpdateSourceEventName = "PropertyChanged"
                    });
                grid.Children.Add(nameLabel);

                var iconSource = new SKImageImageSource();
                iconSource.SetBinding(SKImageImageSource.ImageProperty,
                    new Binding("Image", BindingMode.OneWay, (IValueConverter)FindResource("ImageConverter"))
                    {
                        UpdateSourceEventName = "PropertyChanged"
                    });
                var iconImage = new Image
                {
                    Aspect = Aspect.Fill,
                    WidthRequest = 30d,
                    HeightRequest = 30d,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0d, 0d, 10d, 30d),
                    Source = iconSource
                };
                Grid.SetRow(iconImage, 0);
                Grid.SetColumn(iconImage, 2);
                grid.Children.Add(iconImage);

                return new ViewCell { View = grid };
            }

            private object FindResource(string key)
            {
                // With a null array the search goes straight to the application resources.
                if (parentValues != null)
                {
                    foreach (var value in parentValues)
                    {
                        // Each entry is tried as a dictionary and then as an element's Resources,
                        // so an earlier entry always wins over a later one.
                        if (value is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var resource))
                            return resource;
                        if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out resource))
                            return resource;
                    }
                }
                // The ?. guards a missing Application.Current, so the lookup falls through to the
                // exception and raises no NullReferenceException.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationResource))
                    return applicationResource;
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
