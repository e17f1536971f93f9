/*
 * Negates a double for WPF bindings, so one bound value can drive a property in the opposite
 * direction; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BloodTest
{
    public class NegativeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return -((double)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
