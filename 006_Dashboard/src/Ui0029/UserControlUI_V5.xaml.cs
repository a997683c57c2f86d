/*
 * Shows and changes wireless LAN band settings by running an external helper executable with
 * command-line switches and reading its exit code as a bit-flag status word. Four preset Process
 * objects share ExitedHandler, which decodes that status into the nested data context and then
 * restores the cursor through RefreshUi_80211a. Each change disables the switches, shows a wait
 * cursor, closes any open wireless toolbox window and starts a process, and the UI settles only
 * when that process exits. Update_80211a queries the state at construction and whenever the panel
 * becomes visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using Microsoft.Win32;

using Dashboard;
using System.Linq;

namespace Ui0029
{
    public partial class UserControlUI_V5 : UserControlUI

    {
        // internal set values
        private class Ui0029DataContext_V5 : INotifyPropertyChanged
        {
            /// <summary>
            /// Gate whether each switch group is enabled; the query and set paths clear them before
            /// a helper runs, and ExitedHandler sets them from the returned status.
            /// </summary>
            private bool _canSwitch80211a;
            /// <summary>
            /// Three-state: null when the state is unknown (failure, no adapter, adapter disabled
            /// in BIOS), false when 802.11a is off or unsupported or the adapter is disabled, true
            /// when it is on.
            /// </summary>
            private bool? _is80211aEnabled;
            private string _wlan5GText = Dashboard.Properties.Resources.UI0029_Mode5G;
            private string _wlanDualText = Dashboard.Properties.Resources.UI0029_ModeDual;
            private bool _canSwitchWlan1;
            private bool _canSwitchWlan2;
            private bool _isDualWlanMode;
            private bool _isTglLater;
            private WirelessMode _wlan1Mode;
            private WirelessMode _wlan2Mode;
            /// <summary>
            /// Stays Collapsed until a status with RADIOSTATE_IS_TGL_LATER and without
            /// RADIOSTATE_IS_6GHZ reaches Set5ghzOnlyModeView.
            /// </summary>
            private Visibility _wlan5GVisibility = System.Windows.Visibility.Collapsed;

            public bool CanSwitch80211a
            {
                get { return _canSwitch80211a; }
                set { _canSwitch80211a = value; NotifyPropertyChanged("CanSwitch80211a"); }
            }

            public bool? Is80211aEnabled
            {
                get { return _is80211aEnabled; }
                set { _is80211aEnabled = value; NotifyPropertyChanged("Is80211aEnabled"); }
            }

            public bool CanSwitchWlan1
            {
                get { return _canSwitchWlan1; }
                set { _canSwitchWlan1 = value; NotifyPropertyChanged("CanSwitchWlan1"); }
            }

            public bool CanSwitchWlan2
            {
                get { return _canSwitchWlan2; }
                set { _canSwitchWlan2 = value; NotifyPropertyChanged("CanSwitchWlan2"); }
            }

            public bool IsDualWlanMode
            {
                get { return _isDualWlanMode; }
                set { _isDualWlanMode = value; NotifyPropertyChanged("IsDualWlanMode"); }
            }

            public bool IsTglLater
            {
                get { return _isTglLater; }
                set { _isTglLater = value; NotifyPropertyChanged("IsTglLater"); }
            }

            public string Wlan5GText
            {
                get { return _wlan5GText; }
                set { _wlan5GText = value; NotifyPropertyChanged("Wlan5GText"); }
            }

            public string WlanDualText
            {
                get { return _wlanDualText; }
                set { _wlanDualText = value; NotifyPropertyChanged("WlanDualText"); }
            }

            public WirelessMode Wlan1Mode
            {
                get { return _wlan1Mode; }
                set { _wlan1Mode = value; NotifyPropertyChanged("Wlan1Mode"); }
            }

            public WirelessMode Wlan2Mode
            {
                get { return _wlan2Mode; }
                set { _wlan2Mode = value; NotifyPropertyChanged("Wlan2Mode"); }
            }

            public Visibility Wlan5GVisibility
            {
                get { return _wlan5GVisibility; }
                set { _wlan5GVisibility = value; NotifyPropertyChanged("Wlan5GVisibility"); }
            }

            /// <summary>
            /// Set by the outer control's constructor from the common control, so the dashboard
            /// context is reachable through this data context.
            /// </summary>
            public DashboardDateContext dashboard { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Passes the literal property name, which must match the property exactly or bound
            /// controls will not refresh.
            /// </summary>
            private void NotifyPropertyChanged(String name)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
            }

        };

        /// <summary>
        /// Per-adapter band mode decoded from the status word; Dual is chosen when both the 11a and
        /// 11bg bits are set, and None disables that adapter's switch.
        /// </summary>
        public enum WirelessMode : int
        {
            None = 0,
            Hz24G = 1,
            Hz5G = 2,
            Dual = 3
        };

        // Ui0029 status flag - for support OEM DLL
        private static readonly int RADIOSTATE_WLAN_EXIST = 1;
        /// <summary>
        /// Bits of the helper's exit code, each tested with IsFlaged; for example, status 205
        /// (1+4+8+64+128) means the adapter is present, BIOS and adapter are enabled, and 802.11a
        /// is supported and enabled.
        /// </summary>
        private static readonly int RADIOSTATE_11A_SUPPORTED = 4;
        private static readonly int RADIOSTATE_11A_ENABLED = 8;
        private static readonly int RADIOSTATE_WLAN_BIOSENABLED = 64;
        private static readonly int RADIOSTATE_WLAN_ADAPTERENABLED = 128;
        private static readonly int RADIOSTATE_11BG_ENABLED = 2048;

        // for support dual wlan
        private static readonly int RADIOSTATE_WLAN2_EXIST = 4096;
        /// <summary>
        /// Second-adapter flags are the first adapter's flags shifted left by 12 bits: 1&lt;&lt;12
        /// = 4096, 64&lt;&lt;12 = 262144, 2048&lt;&lt;12 = 8388608.
        /// </summary>
        private static readonly int RADIOSTATE_WLAN2_11A_SUPPORTED = 16384;
        private static readonly int RADIOSTATE_WLAN2_11A_ENABLED = 32768;
        private static readonly int RADIOSTATE_WLAN2_BIOSENABLED = 262144;
        private static readonly int RADIOSTATE_WLAN2_ADAPTERENABLED = 524288;
        private static readonly int RADIOSTATE_WLAN2_11BG_ENABLED = 8388608;
        // proset enabled or not
        private static readonly int RADIOSTATE_PROSET_EXIST = 16777216;

        // gaming 5g only mode
        private static readonly int RADIOSTATE_IS_TGL_LATER = 33554432;
        /// <summary>
        /// Read only inside Set5ghzOnlyModeView, so it has no effect unless RADIOSTATE_IS_TGL_LATER
        /// is also set.
        /// </summary>
        private static readonly int RADIOSTATE_IS_6GHZ = 67108864;

        // if re-init again
        private static readonly int RADIOSTATE_FAILURE = int.MinValue;

        // for switch wlan arguments
        private static readonly string WLAN_ARGUMENT_1ST_DUAL = "/set1stDual";
        /// <summary>
        /// RadioWlan_Click joins one first-adapter and one second-adapter switch into a single
        /// argument string for switchWirelessModeProcess.
        /// </summary>
        private static readonly string WLAN_ARGUMENT_1ST_24G = "/set1st24G";
        private static readonly string WLAN_ARGUMENT_1ST_5G = "/set1st5G";
        private static readonly string WLAN_ARGUMENT_2ND_DUAL = "/set2ndDual";
        private static readonly string WLAN_ARGUMENT_2ND_24G = "/set2nd24G";
        private static readonly string WLAN_ARGUMENT_2ND_5G = "/set2nd5G";
        private ICommonControl _CommonCtrl = null;
        /// <summary>
        /// Cursor saved just before the wait cursor is shown and put back by RefreshUi_80211a; it
        /// starts null, so a restore before any save sets Cursor to null.
        /// </summary>
        private Cursor cursorOrg = null;
        // flag for trigger narrator
        private bool narratorFlag_BR = false;
        /// <summary>
        /// Set when the user clicks a radio group, and cleared in RadioButtonIsEnabledChanged once
        /// focus has moved back to that group's checked button.
        /// </summary>
        private bool narratorFlag_Wlan1 = false;
        private bool narratorFlag_Wlan2 = false;
        /// <summary>
        /// Serializes Update_80211a so two threads cannot both see is11aProcess as idle and start
        /// it twice.
        /// </summary>
        private object _updateLockObj = new object();
        /// <summary>
        /// Created once and restarted for each call; the first three keep the fixed argument set in
        /// the constructor, while switchWirelessModeProcess gets its argument just before each
        /// start.
        /// </summary>
        Process on11aProcess = new Process();
        Process off11aProcess = new Process();
        Process is11aProcess = new Process();
        Process switchWirelessModeProcess = new Process();
        private Ui0029DataContext_V5 _dataContext = new Ui0029DataContext_V5();

        /// <summary>
        /// With a null common control the control gets no data context; if the helper executable is
        /// missing no process is configured; in both cases _bloaded is not set here.
        /// </summary>
        public UserControlUI_V5(ICommonControl aCommonCtrl)
        {
            InitializeComponent();

            if (aCommonCtrl == null)
                return;
            _CommonCtrl = aCommonCtrl;
            _dataContext.dashboard = _CommonCtrl.GetDashboardDataContext();
            DataContext = _dataContext;

            if (!Ui0029Func.IsExistExecAppFile())
                return;

            on11aProcess.StartInfo.FileName = Ui0029Func.GetExecAppFilePath();
            // EnableRaisingEvents must be true for Exited to fire; all four processes share
            // ExitedHandler, which tells them apart by the sender.
            on11aProcess.EnableRaisingEvents = true;
            on11aProcess.Exited += new EventHandler(ExitedHandler);
            on11aProcess.StartInfo.Arguments = "/on11a";

            off11aProcess.StartInfo.FileName = Ui0029Func.GetExecAppFilePath();
            off11aProcess.EnableRaisingEvents = true;
            off11aProcess.Exited += new EventHandler(ExitedHandler);
            off11aProcess.StartInfo.Arguments = "/off11a";

            is11aProcess.StartInfo.FileName = Ui0029Func.GetExecAppFilePath();
            is11aProcess.EnableRaisingEvents = true;
            is11aProcess.Exited += new EventHandler(ExitedHandler);
            is11aProcess.StartInfo.Arguments = "/is11a";

            switchWirelessModeProcess.StartInfo.FileName = Ui0029Func.GetExecAppFilePath();
            switchWirelessModeProcess.EnableRaisingEvents = true;
            switchWirelessModeProcess.Exited += new EventHandler(ExitedHandler);
            switchWirelessModeProcess.StartInfo.Arguments = "";

            // Starts the first status query; the result reports only whether the helper was
            // started, while the radio state arrives later in ExitedHandler.
            this._bloaded = Update_80211a();
        }

        // support OEM DLL
        public void ExitedHandler(object sender, EventArgs e)
        {
            // Exited is raised on a worker thread, so the dialog is marshalled with
            // Dispatcher.Invoke; a sender that is not a Process keeps the failure status.
            int nStatus = RADIOSTATE_FAILURE;
            Process retProcess = sender as Process;
            if (retProcess != null)
                nStatus = retProcess.ExitCode;

            // RADIOSTATE_FAILURE is int.MinValue, the sign bit alone, so IsFlaged treats every
            // negative exit code as a failure, for example -1.
            if (IsFlaged(nStatus, RADIOSTATE_FAILURE))
            {
                // Failure re-enables every switch and marks all states unknown; set processes then
                // show the error and re-query with Update_80211a, returning before the cursor is
                // restored, while a failed is11a query falls through to RefreshUi_80211a.
                _dataContext.CanSwitch80211a = true;
                _dataContext.CanSwitchWlan1 = true;
                _dataContext.CanSwitchWlan2 = true;
                _dataContext.Is80211aEnabled = null;
                _dataContext.Wlan1Mode = WirelessMode.None;
                _dataContext.Wlan2Mode = WirelessMode.None;

                // notify user set failure
                if (retProcess == on11aProcess || retProcess == off11aProcess || retProcess == switchWirelessModeProcess)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageBox.Show(Application.Current.MainWindow, String.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, _CommonCtrl.ItemName()), Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                    }));
                    Update_80211a();
                    return; // don't refresh UI
                }
            }
            else
            {
                // Checks run in order and the first missing flag decides; for example, status 197
                // (1+4+64+128) passes the first four checks and stops at the missing enabled bit
                // 8, giving Is80211aEnabled false with switching allowed. CanSwitchWlan2 is left
                // as it is on this path.
                if (!IsFlaged(nStatus, RADIOSTATE_WLAN_EXIST))
                {
                    // no exist wlan hardware
                    _dataContext.CanSwitch80211a = false;
                    _dataContext.CanSwitchWlan1 = false;
                    _dataContext.Is80211aEnabled = null;
                }
                else if (!IsFlaged(nStatus, RADIOSTATE_WLAN_BIOSENABLED))
                {
                    _dataContext.CanSwitch80211a = false;
                    _dataContext.CanSwitchWlan1 = false;
                    _dataContext.Is80211aEnabled = null;
                }
                else if (!IsFlaged(nStatus, RADIOSTATE_WLAN_ADAPTERENABLED))
                {
                    _dataContext.CanSwitch80211a = false;
                    _dataContext.CanSwitchWlan1 = false;
                    _dataContext.Is80211aEnabled = false;
                }
                else if (!IsFlaged(nStatus, RADIOSTATE_11A_SUPPORTED))
                {
                    _dataContext.CanSwitch80211a = false;
                    _dataContext.CanSwitchWlan1 = false;
                    _dataContext.Is80211aEnabled = false;
                }
                else if (!IsFlaged(nStatus, RADIOSTATE_11A_ENABLED))
                {
                    _dataContext.Is80211aEnabled = false;
                    _dataContext.CanSwitch80211a = true;
                    _dataContext.CanSwitchWlan1 = true;
                }
                else
                {
                    _dataContext.Is80211aEnabled = true;
                    _dataContext.CanSwitch80211a = true;
                    _dataContext.CanSwitchWlan1 = true;
                }

                // Per-adapter band modes are read only when the TGL-later bit is set; otherwise
                // the dual-adapter and TGL-later views are switched off and Wlan1Mode and
                // Wlan2Mode keep their previous values.
                if (IsFlaged(nStatus, RADIOSTATE_IS_TGL_LATER))
                {
                    Set5ghzOnlyModeView(nStatus);
                }
                else
                {
                    _dataContext.IsDualWlanMode = false;
                    _dataContext.IsTglLater = false;
                }
            }

            RefreshUi_80211a();
        }

        /// <summary>
        /// True only when every bit of mask is set in status; for example, IsFlaged(205, 8) is true
        /// because 205 &amp; 8 = 8.
        /// </summary>
        private bool IsFlaged(int status, int mask)
        {
            return (status & mask) == mask;
        }

        /// <summary>
        /// Runs after the first-adapter availability chain, so SetWlan1ModeValue can still turn
        /// CanSwitchWlan1 off when neither band is enabled. The 6 GHz bit swaps in the 6G texts and
        /// sets Wlan5GVisibility to Collapsed.
        /// </summary>
        private void Set5ghzOnlyModeView(int lStatus)
        {
            // Only Mode - Create 1st and 2nd UI
            if (IsFlaged(lStatus, RADIOSTATE_WLAN2_EXIST))
            {
                _dataContext.IsDualWlanMode = true;
                _dataContext.IsTglLater = true;

                SetWlan1ModeValue(lStatus);
                SetWlan2ModeValue(lStatus);
            }
            else // Only Mode - Create only 1st UI
            {
                _dataContext.IsDualWlanMode = false;
                _dataContext.IsTglLater = true;

                SetWlan1ModeValue(lStatus);
            }

            if (IsFlaged(lStatus, RADIOSTATE_IS_6GHZ))
            {
                _dataContext.Wlan5GText = Dashboard.Properties.Resources.UI0029_Mode6G;
                _dataContext.Wlan5GVisibility = Visibility.Collapsed;
                _dataContext.WlanDualText = Dashboard.Properties.Resources.UI0029_ModeDual_6G;
            }
            else
            {
                _dataContext.Wlan5GText = Dashboard.Properties.Resources.UI0029_Mode5G;
                _dataContext.Wlan5GVisibility = Visibility.Visible;
                _dataContext.WlanDualText = Dashboard.Properties.Resources.UI0029_ModeDual;
            }

        }

        /// <summary>
        /// Dual is tested first because a status with both bits 8 and 2048 (for example 2056) would
        /// also match each single-band test below.
        /// </summary>
        private void SetWlan1ModeValue(int lStatus)
        {
            if (IsFlaged(lStatus, RADIOSTATE_11A_ENABLED) && IsFlaged(lStatus, RADIOSTATE_11BG_ENABLED))
            {
                _dataContext.Wlan1Mode = WirelessMode.Dual;
            }
            else if (IsFlaged(lStatus, RADIOSTATE_11BG_ENABLED))
            {
                _dataContext.Wlan1Mode = WirelessMode.Hz24G;
            }
            else if (IsFlaged(lStatus, RADIOSTATE_11A_ENABLED))
            {
                _dataContext.Wlan1Mode = WirelessMode.Hz5G;
            }
            else
            {
                _dataContext.Wlan1Mode = WirelessMode.None;
                _dataContext.CanSwitchWlan1 = false;
            }
        }

        /// <summary>
        /// Availability and mode are decided separately, and a mode of None then forces
        /// CanSwitchWlan2 off even if every availability bit was set; second-adapter presence is
        /// checked by the caller.
        /// </summary>
        private void SetWlan2ModeValue(int lStatus)
        {
            if (!IsFlaged(lStatus, RADIOSTATE_WLAN2_BIOSENABLED))
            {
                _dataContext.CanSwitchWlan2 = false;
            }
            else if (!IsFlaged(lStatus, RADIOSTATE_WLAN2_ADAPTERENABLED))
            {
                _dataContext.CanSwitchWlan2 = false;
            }
            else if (!IsFlaged(lStatus, RADIOSTATE_WLAN2_11A_SUPPORTED))
            {
                _dataContext.CanSwitchWlan2 = false;
            }
            else
            {
                _dataContext.CanSwitchWlan2 = true;
            }

            if (IsFlaged(lStatus, RADIOSTATE_WLAN2_11A_ENABLED) && IsFlaged(lStatus, RADIOSTATE_WLAN2_11BG_ENABLED))
            {
                _dataContext.Wlan2Mode = WirelessMode.Dual;
            }
            else if (IsFlaged(lStatus, RADIOSTATE_WLAN2_11BG_ENABLED))
            {
                _dataContext.Wlan2Mode = WirelessMode.Hz24G;
            }
            else if (IsFlaged(lStatus, RADIOSTATE_WLAN2_11A_ENABLED))
            {
                _dataContext.Wlan2Mode = WirelessMode.Hz5G;
            }
            else
            {
                _dataContext.Wlan2Mode = WirelessMode.None;
                _dataContext.CanSwitchWlan2 = false;
            }
        }

        // Support cancel switch wireless tool box
        private const int WM_CLOSE = 0x0010;
        /// <summary>
        /// Used to find the process that owns the toolbox window, so that only that process is
        /// closed.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, Int32 Msg, Int32 wParam, Int32 lParam);

        //  terminate wireless tool box which is open in the background
        public bool TerminateWirelessToolbox()
        {
            // A zero handle means no toolbox window is open, which counts as success; a zero
            // thread id means the owner could not be read, and callers then skip starting the
            // helper.
            var hw = UserControlUI_V4.FindWirelessToolbox();
            if (IntPtr.Zero == hw)
            {
                return true; // not a error
            }

            var processId = (uint) 0;
            var threadId = GetWindowThreadProcessId(hw, out processId);
            if (threadId == 0) return false;

            // Only a process named wtoolbox.exe in the current session whose id matches the window
            // owner is sent WM_CLOSE. The wait lasts at most 1000 ms, and true is returned whether
            // or not the process has exited. Exceptions, such as MainModule being unreadable for
            // another process, are swallowed so the next candidate is tried.
            var processes = Process.GetProcessesByName("wtoolbox");
            using (var currentProcess = Process.GetCurrentProcess())
            foreach (var p in processes)
            {
                try
                {
                    if (p.MainModule.ModuleName == "wtoolbox.exe" && p.SessionId == currentProcess.SessionId &&
                        p.Id == processId)
                    {
                        SendMessage(hw, WM_CLOSE, 0, 0);

                        p.WaitForExit(1000);
                        break;
                    }
                }
                catch
                {
                }
            }
            // Process.GetProcessesByName returns handles owned by the caller, so each one is
            // disposed after the loop.
            foreach (var p in processes)
                p.Dispose();
            return true;
        }

        /// <summary>
        /// Restores the saved cursor asynchronously on the UI thread, so it can be called from
        /// worker threads; always returns true.
        /// </summary>
        public bool RefreshUi_80211a()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Cursor = cursorOrg;
            }));

            return true;
        }

        /// <summary>
        /// Returns true only when the on or off helper started, and the new state arrives later via
        /// ExitedHandler. A missing helper reports 802.11a as off rather than unknown.
        /// </summary>
        public bool SetStatus_80211a(bool bEnable)
        {
            bool bRet = false;

            if (!Ui0029Func.IsExistExecAppFile())
            {
                _dataContext.Is80211aEnabled = false;
                RefreshUi_80211a();
                return bRet;
            }

            try
            {
                if (this.TerminateWirelessToolbox())
                {
                    // Setting wanted process
                    Process wantToProcess;
                    if (bEnable == true)
                        wantToProcess = on11aProcess;
                    else
                        wantToProcess = off11aProcess;

                    bRet = wantToProcess.Start();
                }
            }
            catch
            {
                // Process.Start failures land here: the user is told, the state becomes unknown,
                // and the switch is re-enabled so another attempt can be made.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.Show(Application.Current.MainWindow, String.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, _CommonCtrl.ItemName()), Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }));

                _dataContext.Is80211aEnabled = null;
                _dataContext.CanSwitch80211a = true;
                RefreshUi_80211a();
            }
            return bRet;
        }

        // 80211a state
        private bool Update_80211a()
        {
            // A query that is already running counts as success, so overlapping visibility changes
            // do not start a second is11a process.
            lock (_updateLockObj)
            {
                if (IsProcessWorking(is11aProcess))
                {
                    return true;
                }

                // All switches stay disabled while the query runs, and ExitedHandler enables them
                // again from the status.
                _dataContext.CanSwitch80211a = false;
                _dataContext.CanSwitchWlan1 = false;
                _dataContext.CanSwitchWlan2 = false;

                if (!Ui0029Func.IsExistExecAppFile())
                {
                    _dataContext.Wlan1Mode = WirelessMode.None;
                    _dataContext.Wlan2Mode = WirelessMode.None;
                    _dataContext.Is80211aEnabled = null;
                    return false;
                }

                bool bRet = false;
                try
                {
                    bRet = TerminateWirelessToolbox();
                    if (bRet)
                        bRet = is11aProcess.Start();

                    // When the helper was not started, no Exited event will follow, so the
                    // switches are re-enabled here.
                    if (bRet == false)
                    {
                        _dataContext.CanSwitch80211a = true;
                        _dataContext.CanSwitchWlan1 = true;
                        _dataContext.CanSwitchWlan2 = true;
                    }
                }
                catch
                {
                    // An exception from Start clears the modes to unknown but leaves the switches
                    // disabled.
                    _dataContext.Wlan1Mode = WirelessMode.None;
                    _dataContext.Wlan2Mode = WirelessMode.None;
                    _dataContext.Is80211aEnabled = null;
                }
                return bRet;
            }
        }

        /// <summary>
        /// HasExited throws when the Process object has never been started, so an unstarted process
        /// counts as not working.
        /// </summary>
        private bool IsProcessWorking(Process process)
        {
            try
            {
                if (!process.HasExited)
                    return true;
            }
            catch
            {
            }

            return false;
        }

        private void Change_80211a(bool bValue)
        {
            // Ignores the change unless _bloaded is true, which the constructor sets from its
            // first Update_80211a. The cursor swap uses a blocking Invoke because this runs on a
            // Task.Run thread.
            if (!this._bloaded)
                return;

            _dataContext.CanSwitch80211a = false;
            this.Dispatcher.Invoke(new Action(() =>
            {
                cursorOrg = this.Cursor;
                this.Cursor = System.Windows.Input.Cursors.Wait;
            }));
            this.SetStatus_80211a(bValue);
        }

        private void _radio80211a_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is read on the UI thread before Task.Run, since the background task must
            // not touch the control; _SettingChangedEvent fires once the helper is started, not
            // when it finishes.
            bool enable = _radio80211a_e.IsChecked ?? false;
            this.narratorFlag_BR = true;
            Task.Run(() =>
            {
                Change_80211a(enable);

                if (_SettingChangedEvent != null)
                    _SettingChangedEvent(this, e);
            });
        }

        /// <summary>
        /// Each click rebuilds the full command from both groups; for example, first Dual and
        /// second 5G checked gives "/set1stDual /set2nd5G", and with no second-group choice the
        /// trailing space is trimmed to "/set1stDual". Nothing is sent when no button in either
        /// group is checked.
        /// </summary>
        private void RadioWlan_Click(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            switch (radioButton.GroupName)
            {
                case "Wlan1":
                    this.narratorFlag_Wlan1 = true;
                    break;
                case "Wlan2":
                    this.narratorFlag_Wlan2 = true;
                    break;
            }

            string command = string.Join(" ", new[] { GetWirelessSwitchComand1(), GetWirelessSwitchCommand2() }).Trim();
            if (string.IsNullOrWhiteSpace(command))
                return;
            SwitchWirelessCommand(command);

            string GetWirelessSwitchComand1()
            {
                if (radioWlan1stDual.IsChecked ?? false)
                    return WLAN_ARGUMENT_1ST_DUAL;
                else if (radioWlan1st24g.IsChecked ?? false)
                    return WLAN_ARGUMENT_1ST_24G;
                else if (radioWlan1st5g.IsChecked ?? false)
                    return WLAN_ARGUMENT_1ST_5G;
                return "";
            }

            string GetWirelessSwitchCommand2()
            {
                if (radioWlan2ndDual.IsChecked ?? false)
                    return WLAN_ARGUMENT_2ND_DUAL;
                else if (radioWlan2nd24g.IsChecked ?? false)
                    return WLAN_ARGUMENT_2ND_24G;
                else if (radioWlan2nd5g.IsChecked ?? false)
                    return WLAN_ARGUMENT_2ND_5G;
                return "";
            }

            // The returned Task is not awaited, so the click handler returns at once while the
            // switches are disabled and the helper starts in the background.
            Task SwitchWirelessCommand(string parameter)
            {
                return Task.Run(new Action(() =>
                {
                    DisableUiContorol();
                    SwitchWirelessMode(parameter);

                    if (this._SettingChangedEvent != null)
                        this._SettingChangedEvent(this, e);
                }));
            }
        }

        /// <summary>
        /// Same gate as Change_80211a, but all three switch groups are disabled, and ExitedHandler
        /// re-enables them from the next status.
        /// </summary>
        private void DisableUiContorol()
        {
            if (this._bloaded == false)
                return;

            _dataContext.CanSwitch80211a = false;
            _dataContext.CanSwitchWlan1 = false;
            _dataContext.CanSwitchWlan2 = false;

            this.Dispatcher.Invoke(new Action(() =>
            {
                cursorOrg = this.Cursor;
                this.Cursor = System.Windows.Input.Cursors.Wait;
            }));
        }

        /// <summary>
        /// Writes the argument into the shared switchWirelessModeProcess before starting it; a
        /// missing helper clears both modes and restores the cursor but leaves the switches
        /// disabled.
        /// </summary>
        private void SwitchWirelessMode(string argument)
        {
            if (!Ui0029Func.IsExistExecAppFile())
            {
                _dataContext.Wlan1Mode = WirelessMode.None;
                _dataContext.Wlan2Mode = WirelessMode.None;
                RefreshUi_80211a();
                return;
            }

            try
            {
                if (this.TerminateWirelessToolbox())
                {
                    var process = switchWirelessModeProcess;
                    process.StartInfo.Arguments = argument;
                    process.Start();
                }
            }
            catch
            {
                // On a start exception the user is told, both modes become None, and both adapter
                // switches are re-enabled for a retry.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.Show(Application.Current.MainWindow, String.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, _CommonCtrl.ItemName()), Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }));

                _dataContext.Wlan1Mode = WirelessMode.None;
                _dataContext.Wlan2Mode = WirelessMode.None;
                _dataContext.CanSwitchWlan1 = true;
                _dataContext.CanSwitchWlan2 = true;
                RefreshUi_80211a();
            }
        }

        private void StackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Each time the panel becomes visible, the state is re-queried off the UI thread, and
            // Update_80211a skips the query if one is still running.
            if (e.NewValue is true)
                Task.Run(() => Update_80211a());
        }

        private void RadioButtonIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Moves keyboard focus back to a checked radio button when it becomes enabled again,
            // only for a group whose narrator flag was set by a click, and clears the flag so
            // focus moves once per click.
            if (!(bool) e.NewValue) // radioButton.IsEnabled == false
                return;

            RadioButton radioButton = sender as RadioButton;
            if (!radioButton.IsChecked.GetValueOrDefault())
                return;
                
            switch (radioButton.GroupName)
            {
                case "BR":
                    if (!narratorFlag_BR) return;

                    radioButton.Focus();
                    narratorFlag_BR = false;
                    break;
                case "Wlan1":
                    if (!narratorFlag_Wlan1) return;

                    radioButton.Focus();
                    narratorFlag_Wlan1 = false;
                    break;
                case "Wlan2":
                    if (!narratorFlag_Wlan2) return;

                    radioButton.Focus();
                    narratorFlag_Wlan2 = false;
                    break;
            }
        }
       
    }

}
