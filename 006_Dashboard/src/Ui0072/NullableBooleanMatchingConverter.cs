/*
 * Converts a nullable bool into whether it equals the bool given as the converter parameter;
 * converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace Ui0072
{
    public sealed class NullableBooleanMatchingConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter
          , System.Globalization.CultureInfo culture)
        {
            // Null or non-bool input falls through to false. For example, true with parameter true
            // gives true. The parameter must be a boxed bool.
            if (value is bool?)
            {
                var val = (bool?)value;
                if (val.HasValue)
                {
                    return (bool)parameter == (bool)val;
                }
            }
            return false;
        }

        public object ConvertBack(object value, Type type, object parameter
          , System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
