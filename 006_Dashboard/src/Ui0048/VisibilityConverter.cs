/*
 * Maps a bool to Visible or Collapsed for one-way WPF bindings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ui0048
{
	public class VisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The value must be a bool; null or another type makes the cast throw.
			return ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw (new System.NotFiniteNumberException());
		}
	}
}
