using System;
using System.Globalization;
using System.Windows.Data;

namespace Ui0061
{
    /// Cast from bool to one of two values; ConvertBack gives true for the true value.
    public class BooleanConverter<T> : IValueConverter
    {
        public T True { get; set; }
        public T False { get; set; }

        public BooleanConverter(T trueValue, T falseValue)
        {
            True = trueValue;
            False = falseValue;
        }

        public object Convert(object value, Type type, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? True : False;
        }

        public object ConvertBack(object value, Type type, object parameter, CultureInfo culture)
        {
            return Equals(value, True);
        }
    }
}
