using System;
using System.Globalization;
using Xamarin.Forms;

namespace SketchChim
{
    /// <summary>
    /// Shows a short decimal number (float) in an entry; text that is no number is handed on
    /// as it is, for the property to refuse.
    /// </summary>
    public class FloatboxConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : System.Convert.ToSingle(value, culture).ToString(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return float.TryParse(value as string, NumberStyles.Float, culture, out var f) ? (object)f : value;
        }
    }
}
