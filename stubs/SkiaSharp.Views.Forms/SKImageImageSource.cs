// Stand-in for SkiaSharp.Views.Forms' SKImageImageSource: a Xamarin.Forms image source that holds
// an SKImage in a bindable Image property.
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public sealed class SKImageImageSource : ImageSource
    {
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(SKImage), typeof(SKImageImageSource), default(SKImage));

        public SKImage Image
        {
            get => (SKImage)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }
    }
}
