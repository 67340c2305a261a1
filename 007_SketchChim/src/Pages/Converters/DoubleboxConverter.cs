using System;
using System.Globalization;
using Xamarin.Forms;

namespace SketchChim
{
    /// <summary>
    /// Shows a decimal number (double) in an entry; text that is no number is handed on
    /// as it is, for the property to refuse.
    /// </summary>
    public class DoubleboxConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : System.Convert.ToDouble(value, culture).ToString(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return double.TryParse(value as string, NumberStyles.Float, culture, out var d) ? (object)d : value;
        }
    }
}
