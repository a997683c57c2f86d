/*
 * Click handler whose OnClick matches the WPF RoutedEventHandler signature, so it can be attached
 * to Click.
 */
using System.Windows;

namespace Ui0034
{
    internal interface IUtilButtonClickHandler
    {
        void OnClick(object sender, RoutedEventArgs e);
    }
}
