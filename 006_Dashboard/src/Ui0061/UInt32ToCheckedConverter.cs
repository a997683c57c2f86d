/*
 * Value converter that returns true when a bound uint equals the converter parameter, giving one
 * checked state per value. It works one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Ui0061
{
    public sealed class UInt32ToCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, CultureInfo culture)
        {
            if (!(value is uint))
            {
                return false;
            }

            // for radio-button purpose
            uint source = (uint)value;
            // The parameter must be a boxed uint for this unboxing to succeed.
            uint result = (uint)parameter;

            return source == result;
        }

        public object ConvertBack(object value, Type type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
