/*
 * Builds a data template whose cells stack a property title label above a 100 by 100 Skia canvas,
 * which OnPaintPropView paints.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Xml.Serialization;
using Amporis.Xamarin.Forms.ColorPicker;

namespace SketchChim.Pages.XAMLResources
{
    using SketchChim.SCDrawables;
    using SkiaSharp;
    using SkiaSharp.Views.Forms;

    public partial class PropertyDataTemplates : ResourceDictionary
    {
        private DataTemplate CreateDrawPropertyTemplate()
        {
            // The factory runs once for each cell that is created, so every cell gets its own
            // label, canvas and PaintSurface subscription.
            return new DataTemplate(() =>
            {
                var titleLabel = new Label();
                titleLabel.SetBinding(Label.TextProperty, "PropTitle");
                object labelStyle;
                // Looks in this dictionary first, then in the application resources when an
                // application exists; if neither has the key, the label keeps its default style,
                // and a value that is not a Style sets a null style.
                if (TryGetValue("LabelPropStyle", out labelStyle)
                    || (Application.Current != null && Application.Current.Resources.TryGetValue("LabelPropStyle", out labelStyle)))
                    titleLabel.Style = labelStyle as Style;

                var drawskia = new SKCanvasView
                {
                    StyleId = "drawskia",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 100,
                    WidthRequest = 100,
                    Margin = new Thickness(0, 0, 20, 0)
                };
                drawskia.PaintSurface += OnPaintPropView;

                var sl = new StackLayout
                {
                    StyleId = "sl",
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                sl.Children.Add(titleLabel);
                sl.Children.Add(drawskia);

                // Wrapping the layout in a ViewCell lets list views, whose items must be cells,
                // use this template.
                return new ViewCell { View = sl };
            });
        }
    }
}
