/*
 * Turns a bound value into a WPF Visibility: only a boxed true gives Visible, and false, null or
 * any non-bool value gives Collapsed. ConvertBack throws, so bindings that use it must be one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ui0069
{
    public sealed class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
