/*
 * Shows identity information for up to two batteries and keeps it current. Once the control is
 * loaded, it hooks its window's message procedure so each power-broadcast message triggers a
 * refresh. It also refreshes whenever the root group box becomes visible. A refresh queries slot
 * 1, queries slot 2 only when that slot exists, and sets labels and visibility for the name,
 * serial, disconnected or unknown state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using Dashboard;
using Dashboard.UiItem.Ui0062.BatteryInfo;

namespace Ui0062
{
    public partial class UserControlUI : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Windows power-broadcast message number, which WndProc checks to trigger a refresh.
        /// </summary>
        const int WM_POWERBROADCAST = 0x0218;

        private bool _bloaded = false;	// Control Load success status
        public bool LoadedSuccess
        {
            get { return _bloaded; }
        }
		
        public UserControlUI(Dashboard.ICommonControl aCommonCtrl)
        {
            InitializeComponent();
            // With no common control the constructor stops early. LoadedSuccess then stays false
            // and no Loaded handler is attached, so there is no message hook and no refresh on
            // load.
            if (aCommonCtrl == null)
                return;

            _bloaded = true;
            this.Loaded += UserControlUI_Loaded;
        }

        private void UserControlUI_Loaded(object sender, RoutedEventArgs e)
        {
            //To get System Power Message
            IntPtr hwnd = new WindowInteropHelper(Window.GetWindow(this)).EnsureHandle();
            // EnsureHandle creates the window handle if it does not exist yet, so the hook can be
            // added before the window is shown. Power messages then reach WndProc.
            HwndSource.FromHwnd(hwnd).AddHook(WndProc);

            UpdateBatteryInfo();
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_POWERBROADCAST)
            {
                UpdateBatteryInfo();
            }

            // Returning zero without setting handled lets the message continue to other handlers.
            return IntPtr.Zero;
        }

        private void RootGroupBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Refreshing when the group box becomes visible picks up battery changes made while it
            // was hidden.
            if ((bool)e.NewValue)
            {
                UpdateBatteryInfo();
            }
        }

        private void UpdateBatteryInfo()
        {
            batteryNum1.Content = Dashboard.Properties.Resources.UI0062_BatteryNum + " #1";
            batteryNum2.Content = Dashboard.Properties.Resources.UI0062_BatteryNum + " #2";

            GetBatteryInfo batteryInfo = new GetBatteryInfo();
            var val1 = batteryInfo.GetBatteryID(1);
            switch (val1.retCode)
            {
                case ReturnCode.Success:
                    batteryDisconnected1.Visibility = Visibility.Collapsed;
                    // A successful ID is expected to hold at least two space-separated parts. For
                    // "X 123" the name becomes "X" and the serial "123".
                    batteryName1.Text = val1.ID.Split(' ')[0];
                    batterySerial1.Text = val1.ID.Split(' ')[1];
                    batteryNameTitle1.Visibility = Visibility.Visible;
                    break;
                case ReturnCode.DisConnected:
                    batteryDisconnected1.Text = Dashboard.Properties.Resources.UI0062_Disconnected;
                    batteryDisconnected1.Visibility = Visibility.Visible;
                    batteryNameTitle1.Visibility = Visibility.Collapsed;
                    break;
                default:
                    batteryDisconnected1.Text = Dashboard.Properties.Resources.UI0062_BatteryUnknown;
                    batteryDisconnected1.Visibility = Visibility.Visible;
                    batteryNameTitle1.Visibility = Visibility.Collapsed;
                    break;
            }

            // Slot 2 is shown only when it exists; otherwise every slot-2 element is collapsed.
            if (batteryInfo.GetBatterySlotExist(2))
            {
                var val2 = batteryInfo.GetBatteryID(2);
                batteryNum2.Visibility = Visibility.Visible;
                switch (val2.retCode)
                {
                    case ReturnCode.Success:
                        batteryDisconnected2.Visibility = Visibility.Collapsed;
                        // Same split as slot 1: the first part is the name and the second is the
                        // serial.
                        batteryName2.Text = val2.ID.Split(' ')[0];
                        batterySerial2.Text = val2.ID.Split(' ')[1];
                        batteryNameTitle2.Visibility = Visibility.Visible;
                        break;
                    case ReturnCode.DisConnected:
                        batteryDisconnected2.Text = Dashboard.Properties.Resources.UI0062_Disconnected;
                        batteryDisconnected2.Visibility = Visibility.Visible;
                        batteryNameTitle2.Visibility = Visibility.Collapsed;
                        break;
                    default:
                        batteryDisconnected2.Text = Dashboard.Properties.Resources.UI0062_BatteryUnknown;
                        batteryDisconnected2.Visibility = Visibility.Visible;
                        batteryNameTitle2.Visibility = Visibility.Collapsed;
                        break;
                }
            }
            else
            {
                batteryNum2.Visibility = Visibility.Collapsed;
                batteryDisconnected2.Visibility = Visibility.Collapsed;
                batteryNameTitle2.Visibility = Visibility.Collapsed;
            }
        }

    }
}
