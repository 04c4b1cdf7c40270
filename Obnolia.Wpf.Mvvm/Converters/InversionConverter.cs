/*
 * A binding converter that negates a boolean; any non-boolean value, null included, counts as
 * false and becomes true.
 */
using System.Windows;
using System.Windows.Data;

namespace Obnolia.Wpf.Mvvm.Converters
{
    public class InversionConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var inputValue = value is bool ? (bool)value : false;
            return !inputValue;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back throws, so it suits one-way bindings only.
            throw new System.NotImplementedException();
        }

    }
}
