/*
 * Tells whether a bound FanModeSettings value equals the one given as the converter parameter, and
 * returns a boxed bool. If either the value or the parameter is not a FanModeSettings, the result
 * is false and no error is raised. ConvertBack throws, so only one-way bindings work.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Ui0069;
using Dashboard.UiItem.Ui0069.Data;

namespace Ui0069
{
    public sealed class SelectedFanModeSettingsToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, CultureInfo culture)
        {
            FanModeSettings left;
            if (value is FanModeSettings)
            {
                left = (FanModeSettings)value;
            }
            else
            {
                return false;
            }

            FanModeSettings right;
            if (parameter is FanModeSettings)
            {
                right = (FanModeSettings)parameter;
            }
            else
            {
                return false;
            }

            return (left == right);
        }

        public object ConvertBack(object value, Type type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
