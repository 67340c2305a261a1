/*
 * Converts through a hex string: the SCColor's GetColor text goes to Color.FromHex, and on the way
 * back Color.ToHex builds a new SCColor.
 */
using System;
using System.Globalization;
using SketchChim.SCProperties.Color;
using Xamarin.Forms;

namespace SketchChim
{
    /// <summary>
    /// Binds a colour property (an SCColor) to a Xamarin colour.
    /// </summary>
    public class ColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any other type shows as Color.Default.
            return value is SCColor color ? Color.FromHex(color.GetColor()) : Color.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a Color gives null.
            return value is Color color ? new SCColor(color.ToHex()) : null;
        }
    }
}
