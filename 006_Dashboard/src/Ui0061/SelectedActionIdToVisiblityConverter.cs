/*
 * Value converter that shows an element only when the bound ActionId equals the ActionId converter
 * parameter and collapses it otherwise. It works one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dashboard.UiItem.Ui0061.Data;

namespace Ui0061
{
    public sealed class SelectedActionIdToVisiblityConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, CultureInfo culture)
        {
            if (!(value is ActionId))
            {
                // A null value or one that is not an ActionId collapses the element, so nothing
                // shows before a selection exists.
                return Visibility.Collapsed;
            }

            var currentValue = (ActionId)value;
            var comparedValue = (ActionId)parameter;

            return (currentValue == comparedValue) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
