using System;
using System.Globalization;
using Xamarin.Forms;

namespace SketchChim
{
    /// <summary>
    /// Tells whether a yes/no property is set at all: unset (null) shows the check box as undecided.
    /// </summary>
    public class CheckboxModeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? (object)false : null;
        }
    }
}
