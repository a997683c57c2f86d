/*
 * Settings-changed callback that carries WPF RoutedEventArgs, hence the System.Windows import.
 */
using System.Windows;

namespace Dashboard
{
    public delegate void SettingChangedEventHandler(object sender, RoutedEventArgs e);
}
