/*
 * Reports the pen power-saving radio choice to its owner through PowerSavingSettingChangedEvent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ui0048
{
    /// <summary>
    /// Microsoft Pen Protocol 省電力設定 (0: 省電力しない = MPP 有効, 1: 省電力する = MPP 無効)
    /// </summary>
    public partial class MicrosoftPenProtocolPowerSavingControl : UserControl
    {
        public delegate void PowerSavingSettingChangedEventHandler(uint savingstate);
        public event PowerSavingSettingChangedEventHandler PowerSavingSettingChangedEvent;

        public MicrosoftPenProtocolPowerSavingControl()
        {
            InitializeComponent();
        }

        private void OnPowerSavingClick(object sender, RoutedEventArgs e)
        {
            // The enable button sends 1 (power saving on, pen protocol off); any other sender
            // sends 0.
            PowerSavingSettingChangedEvent?.Invoke(sender == RadioBtn_PowerSavingEnable ? 1u : 0u);
        }
    }
}
