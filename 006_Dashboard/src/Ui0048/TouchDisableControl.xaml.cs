/*
 * Reports each check box click through its own event: the display box through
 * DisplaySettingChangedEvent, the dock box through DockSettingChangedEvent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ui0048
{
    /// <summary>
    /// ディスプレイ / ドック連動でタッチスクリーンを無効にする設定
    /// </summary>
    public partial class TouchDisableControl : UserControl
    {
        public delegate void DisplaySettingChangedEventHandler(bool enable);
        public event DisplaySettingChangedEventHandler DisplaySettingChangedEvent;
        public delegate void DockSettingChangedEventHandler(bool enable);
        public event DockSettingChangedEventHandler DockSettingChangedEvent;

        public TouchDisableControl()
        {
            InitializeComponent();
        }

        private void OnDisplayClick(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable, so an indeterminate state is sent as false.
            DisplaySettingChangedEvent?.Invoke(checkDisplay.IsChecked == true);
        }

        private void OnDockClick(object sender, RoutedEventArgs e)
        {
            DockSettingChangedEvent?.Invoke(checkDock.IsChecked == true);
        }
    }
}
