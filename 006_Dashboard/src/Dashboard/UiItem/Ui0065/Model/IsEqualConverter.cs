/*
 * A one-way WPF converter that reports whether the bound value equals the converter parameter.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Dashboard.UiItem.Ui0065.Model
{
    public class IsEqualConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return false;
            // Equals is type-sensitive, so an enum value never equals a string parameter.
            return value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
