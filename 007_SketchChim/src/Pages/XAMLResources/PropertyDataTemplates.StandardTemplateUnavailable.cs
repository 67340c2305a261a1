/*
 * Builds, in code, a list cell that shows an item's background image with its name and icon laid
 * over it. A one-row grid holds the background image across all three columns, the name label
 * across the first two, and the icon in the last. Both images take their pictures through one-way
 * bindings that pass the item's `BackgroundImage` and `Image` values through the `ImageConverter`
 * resource into an `SKImageImageSource`. `CreateOneWayBinding` builds each of these bindings.
 */
using System;
using System.IO;

using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SketchChim;


namespace SketchChim.Pages.XAMLResources
{
    public partial class PropertyDataTemplates : ResourceDictionary
    {

        /// <summary>
        /// Each call returns a new cell with its own views, so cells are never shared between list
        /// rows.
        /// </summary>
        internal ViewCell CreateImageItemCell()
        {
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent
            };
            // The middle column takes whatever width the two auto-sized outer columns leave, so a
            // long name wraps there instead of pushing the icon out of the cell.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var backgroundSource = new SKImageImageSource();
            backgroundSource.SetBinding(SKImageImageSource.ImageProperty,
                CreateOneWayBinding("BackgroundImage", (IValueConverter)FindResource("ImageConverter")));
            var backgroundImage = new Image
            {
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill,
                HeightRequest = 50d,
                Source = backgroundSource
            };
            Grid.SetRow(backgroundImage, 0);
            Grid.SetColumn(backgroundImage, 0);
            // Spanning all columns and being added first keeps the background behind the label and
            // icon added later.
            Grid.SetColumnSpan(backgroundImage, 3);
            grid.Children.Add(backgroundImage);

            var nameLabel = new Label
            {
                Padding = new Thickness(8d),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)FindResource("LabelTemplateStyle"),
                LineBreakMode = LineBreakMode.WordWrap,
                IsEnabled = false,
                TextColor = Color.Gray,
                FontSize = 13d,
                Margin = new Thickness(12d, 5d, 0d, 5d)
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 0);
            Grid.SetColumnSpan(nameLabel, 2);
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            // No converter is given, so `TextEnabled` must already hold a bool for the label's
            // visibility to follow it.
            nameLabel.SetBinding(VisualElement.IsVisibleProperty, CreateOneWayBinding("TextEnabled", null));
            grid.Children.Add(nameLabel);

            var iconSource = new SKImageImageSource();
            iconSource.SetBinding(SKImageImageSource.ImageProperty,
                CreateOneWayBinding("Image", (IValueConverter)FindResource("ImageConverter")));
            var iconImage = new Image
            {
                Aspect = Aspect.Fill,
                WidthRequest = 30d,
                HeightRequest = 30d,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5d, 5d, 12d, 5d),
                Source = iconSource
            };
            Grid.SetRow(iconImage, 0);
            Grid.SetColumn(iconImage, 2);
            grid.Children.Add(iconImage);

            return new ViewCell { View = grid };
        }

        private static BindingBase CreateOneWayBinding(string path, IValueConverter converter)
        {
            var binding = new BindingExtension
            {
                Path = path,
                Mode = BindingMode.OneWay,
                UpdateSourceEventName = "PropertyChanged",
                Converter = converter
            };
            // The binding is produced with no XAML service provider, giving a plain `BindingBase`
            // usable from code.
            return ((IMarkupExtension<BindingBase>)binding).ProvideValue(null);
        }
    }
}
