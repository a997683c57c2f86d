/*
 * A WPF multi-value converter that joins string inputs, putting a space after each one.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Ui0063
{
    public class StringConnectConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Starts empty, so an empty values array gives "".
            string buf = "";
            //どんどんつなげる
            foreach (Object value in values)
            {
                // For example, ["A", "B"] gives "A B ", with a trailing space. A null or
                // non-string entry turns the whole result into "", because a null is not a string.
                if (value is string)
                    buf = buf + (string)value + " ";
                else
                    return "";
            }
            return buf;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: binding back always throws.
            throw new NotSupportedException();
        }
    }
}
