/*
 * Value converter that reports whether a bound DisplayOrientation equals the DisplayOrientation
 * passed as converter parameter, giving a checked state for each orientation choice. Converting
 * back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dashboard.UiItem.Ui0061.Data;

namespace Ui0061
{
    public sealed class SelectedDisplayOrientationToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, CultureInfo culture)
        {
            // extract the value
            DisplayOrientation currentValue;
            if (value is DisplayOrientation)
            {
                currentValue = (DisplayOrientation)value;
            }
            else
            {
                // A null value or one that is not a DisplayOrientation yields false instead of
                // throwing.
                return false;
            }

            //extract and assign display orinetation value to be compared
            DisplayOrientation comparedValue;
            if (parameter is DisplayOrientation)
            {
                comparedValue = (DisplayOrientation)parameter;
            }
            else
            {
                // A missing or wrongly typed parameter also yields false, so no choice shows as
                // checked.
                return false;
            }

            return currentValue == comparedValue;
        }

        public object ConvertBack(object value, Type type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
