using System;
using System.Globalization;
using Xamarin.Forms;

namespace SketchChim
{
    /// <summary>
    /// Binds a yes/no property, which may be unset, to a check box; unset shows unchecked.
    /// </summary>
    public class CheckboxConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
