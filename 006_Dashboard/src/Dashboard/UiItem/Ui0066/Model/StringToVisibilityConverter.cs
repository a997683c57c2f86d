/*
 * Converts strings to Visibility for bindings, hiding empty text and passing any other type
 * through unchanged.
 */
using Dashboard.UiItem.Ui0066.ViewModel;
using MvvmCommon;
using System;

namespace Dashboard.UiItem.Ui0066.Model
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    internal class StringToVisibilityConverter : IValueConverter
    {
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            var str = value as string;

            // Null and "" give Collapsed, and "abc" gives Visible, while a non-string such as 42
            // skips this branch and comes back as 42.
            if (str != null || value == null)
                return string.IsNullOrEmpty(str)
                    ? System.Windows.Visibility.Collapsed
                    : System.Windows.Visibility.Visible;

            return value;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture) => throw new NotImplementedException();
    }
}
