using System;
using System.Globalization;
using Xamarin.Forms;

namespace SketchChim
{
    /// <summary>
    /// Binds a float property to a slider, whose value is a double.
    /// </summary>
    public class SliderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? 0d : System.Convert.ToDouble(value, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? 0f : System.Convert.ToSingle(value, culture);
        }
    }
}
