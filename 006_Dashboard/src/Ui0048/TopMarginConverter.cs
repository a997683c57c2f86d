/*
 * Provides a UInt32 bit-test helper and a one-way WPF converter that negates a Thickness's top
 * margin.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ui0048
{
	public static class FlagExtension
	{
		public static bool IsFlaged(this UInt32 value, UInt32 target)
		{
			// True only when all bits of target are set in value: 0x03 with target 0x02 gives
			// true, 0x01 with 0x02 gives false.
			return (target == (value & target)) ? true : false;
		}
	}

	public class TopMarginConverterLight : System.Windows.Data.IValueConverter
	{
		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
            if (!(value is Thickness)) return value;
			Thickness margin = (Thickness)value;
            margin.Top *= -1;
            return margin;
		}

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
