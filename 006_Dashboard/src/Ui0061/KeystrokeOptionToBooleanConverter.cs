/*
 * Value converter that reports whether a bound KeystrokeOption equals the KeystrokeOption given as
 * converter parameter, turning the selected option into a true or false checked state. Converting
 * back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dashboard.UiItem.Ui0061.Data;

namespace Ui0061
{
    public sealed class KeystrokeOptionToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, CultureInfo culture)
        {
            // extract the value
            KeystrokeOption currentValue;
            if (value is KeystrokeOption)
            {
                currentValue = (KeystrokeOption)value;
            }
            else
            {
                // A null value or one that is not a KeystrokeOption yields false instead of
                // throwing.
                return false;
            }

            //extract and assign keystroke option value to be compared
            KeystrokeOption comparedValue;
            if (parameter is KeystrokeOption)
            {
                comparedValue = (KeystrokeOption)parameter;
            }
            else
            {
                // A missing or wrongly typed parameter also yields false, so nothing shows as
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
