/*
 * Reports whether a bound UInt32 equals the mode number given as the converter parameter string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ui0048
{
    public class WindowsButtonModeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Any parse or cast failure gives false: value 1u with parameter "1" is true, but
                // a boxed int 1 fails the unbox.
                uint mode = UInt32.Parse((string)parameter);
                if ((UInt32)value == mode)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw (new System.NotFiniteNumberException());
        }
    }
}
