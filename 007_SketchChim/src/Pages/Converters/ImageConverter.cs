using System;
using System.Globalization;
using SkiaSharp;
using Xamarin.Forms;

namespace SketchChim
{
    /// <summary>
    /// Shows a loaded image (a bitmap or an image) in an SKImageImageSource.
    /// </summary>
    public class ImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SKImage image)
                return image;
            return value is SKBitmap bitmap ? SKImage.FromBitmap(bitmap) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
