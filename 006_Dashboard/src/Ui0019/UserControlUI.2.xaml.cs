/*
 * Panel for three hotkey options, Fn lock, sounds and show icon. The options are stored as DWORD
 * values under the HKCU key in SUBKEYHOTKEY and mirrored in three check boxes. Loading is gated:
 * Lidcheck.exe must not exit with 1, and a fixed uninstall entry must exist in HKLM. If the
 * manager window is not open yet, the grid is disabled and a timer polls for it. Each check box
 * handler writes the registry, then signals the manager window and reloads the boxes from the
 * registry. The signal is skipped while _PostSIM is off or when the three states equal those last
 * sent.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Threading;
using System.Diagnostics;

using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Ui0019
{
    /// <summary>
    /// UserControlUI.xaml 的互動邏輯
    /// </summary>
    public partial class UserControlUI : UserControl
    {
        private const string SUBKEYHOTKEY = @"Software\Lorvolin\Hotkey";
        private const string LOCKFN = "LockFn";
        private const string MAKESOUNDS = "MakeSounds";
        private const string SHOWICON = "ShowIcon";
        /// <summary>
        /// States last sent to the manager window; they are null until the constructor records the
        /// loaded values.
        /// </summary>
        private bool? _LastLockFn = null;
        private bool? _LastMakeSound = null;
        private bool? _LastShowIcon = null;
        /// <summary>
        /// While false, SendMessageToHotkeyManager returns without signalling. It stays false until
        /// settings are loaded in the constructor, and it is switched off briefly whenever code
        /// clears check boxes.
        /// </summary>
        private bool _PostSIM = false;

        private const string SIMGUID = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{943622A3-F5E9-464F-A025-90D02F3B8ACE}";

        /// <summary>
        /// 有成功loaded。
        /// 當啟動該元件時，當Program初始化時呼叫此值，不成功要從Control中移除。
        /// 不能以SetupFinishedSetValue來判斷，因為中韓只有移動條，判斷方法不同。
        /// </summary>
        public bool LoadedSuccess { get { return _bloaded; } }
        
        private bool _bloaded = false;
        
        private Dashboard.ICommonControl _CommonCtrl;
        // SIM view window necessary
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

        /// <summary>
        /// Stays false until the manager window is found; IsDefault reports true while it is false.
        /// </summary>
        private bool bFoundSIMWindow = false;
        private DispatcherTimer SIMWaitTimer;


        public UserControlUI(Dashboard.ICommonControl aCommonCtrl)
        {
            InitializeComponent();

            if (aCommonCtrl == null)
            {
                return;
            }

            // check lid switch
            Process proc = new Process();
            // Lidcheck.exe runs hidden from the Ui0019 subfolder of the control folder and is
            // awaited synchronously, so construction blocks until it exits.
            proc.StartInfo.FileName = System.IO.Path.Combine(aCommonCtrl.GetDashboardDataContext().ControlFolderPath, @"Ui0019\Lidcheck.exe");
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.UseShellExecute = false;
            try 
            {
                proc.Start();
                proc.WaitForExit();

                // Exit code 1 ends construction with the panel unloaded, and so does any failure
                // to start the program; every other exit code continues.
                if (proc.ExitCode == 1)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                return;
            }


            // SIM install ?
            if (!IsInstalledSIM())
                return;

            // findwindows 
            SIMWaitTimer = new DispatcherTimer(DispatcherPriority.Normal);
            SIMWaitTimer.Interval = new TimeSpan(0, 0, 0, 3, 0);
            SIMWaitTimer.Tick += new EventHandler(SIMWaitTimer_Tick);

            // The 3-second timer is created either way but started only when the window is
            // missing; the grid stays disabled until a tick finds the window.
            if (IsExistSIM())
            {
                bFoundSIMWindow = true;
            }
            else
            {
                bFoundSIMWindow = false;
                ControlGrid.IsEnabled = false;
                SIMWaitTimer.Start();
            }


            // _CommonCtrl and DataContext are assigned only after every gate has passed, so an
            // unloaded panel has no data context.
            _CommonCtrl = aCommonCtrl;
            this.DataContext = _CommonCtrl.GetDashboardDataContext();

            // Load Settings
            RestoreSettings();
            // _PostSIM turns on only after RestoreSettings, so filling the boxes from the registry
            // sends nothing. Recording the loaded states next means the first signal goes out only
            // on a real change.
            _PostSIM = true;
            _LastLockFn = CheckBox_UseFnLock.IsChecked;
            _LastMakeSound = CheckBox_MakeSound.IsChecked;
            _LastShowIcon = CheckBox_ShowIcon.IsChecked;


            _bloaded = true;
        }

        /// <summary>
        /// A missing key or any exception yields false; the 32-bit HKLM view is used.
        /// </summary>
        private bool RegKeyExist(string regKey)
        {
            try
            {
                using (RegistryKey hive = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey key = hive.OpenSubKey(regKey))
                {
                    if (key == null)
                        return false;
                    else
                        return true;
                }
            }
            catch
            {
                // do nothing here
            }

            return false;
        }
        private bool IsInstalledSIM()
        {
            return RegKeyExist(SIMGUID);
        }
        private bool IsExistSIM()
        {
            // Matches the manager by both window class and title; a zero handle means no such
            // window exists right now.
            IntPtr hwnd = FindWindow(@"Hotkey", @"Lorvolin Hotkey Manager");
            if (hwnd == IntPtr.Zero)
                return false;

            return true;
        }

        private void SIMWaitTimer_Tick(object sender, EventArgs e)
        {
            // Ticks repeat until the window appears. Then polling stops, the grid is enabled, and
            // the host's handler, if one is registered, is raised with null event arguments.
            if (IsExistSIM())
            {
                SIMWaitTimer.Stop();
                bFoundSIMWindow = true;
                ControlGrid.IsEnabled = true;

                if (_SettingChangedEvent != null)
                    _SettingChangedEvent(this, null);
            }
        }

        /// <summary>
        /// 設定GUI有所改變時的綁定事件
        /// </summary>
        /// <param name="aSettingChangedEvent">當UI改變時用的事件</param>
        public void SetSettingChangedEvent(Dashboard.SettingChangedEventHandler aSettingChangedEvent)
        {
            // 啟動時，此事件為Null
            _SettingChangedEvent = aSettingChangedEvent;
        }

        private event Dashboard.SettingChangedEventHandler _SettingChangedEvent;

        /// <summary> 還原設定值。 呼叫ApplySettings將對Control有效。</summary>
        public bool RestoreSettings()
        {
            int nValue_LockFn = -1;
            int nValue_MakeSounds = -1;
            int nValue_ShowIcon = -1;
            // CreateSubKey with writable false creates the key if it is absent and opens it
            // read-only, so a first run reads from an empty key.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SUBKEYHOTKEY, false))
            {
                try
                {
                    // A missing value makes GetValue return null, and a value that is not a DWORD
                    // fails the int cast; either exception is swallowed and the value stays -1.
                    nValue_LockFn = (int)key.GetValue(LOCKFN);
                }
                catch (System.Exception ex)
                {
                    // do nothing here
                }

                try
                {
                    nValue_MakeSounds = (int)key.GetValue(MAKESOUNDS);
                }
                catch (System.Exception ex)
                {
                    // do nothing here
                }

                try
                {
                    nValue_ShowIcon = (int)key.GetValue(SHOWICON);
                }
                catch (System.Exception ex)
                {
                    // do nothing here
                }
            }

            // Only a stored 1 checks a box; -1, 0 or any other number unchecks it. When Fn lock is
            // off the other two boxes are also disabled: for example, LockFn 0 with MakeSounds 1
            // leaves sounds checked but greyed out.
            if (nValue_LockFn == 1)
            {
                CheckBox_UseFnLock.IsChecked = true;
            }
            else
            {
                CheckBox_UseFnLock.IsChecked = false;

                CheckBox_MakeSound.IsEnabled = false;
                CheckBox_ShowIcon.IsEnabled = false;
            }

            if (nValue_MakeSounds == 1)
            {
                CheckBox_MakeSound.IsChecked = true;
            }
            else
            {
                CheckBox_MakeSound.IsChecked = false;
            }

            if (nValue_ShowIcon == 1)
            {
                CheckBox_ShowIcon.IsChecked = true;
            }
            else
            {
                CheckBox_ShowIcon.IsChecked = false;
            }
            return true;
        }

        /// <summary> 還原設定值。 套用後呼叫ApplySettings將對Control有效。</summary>
        public bool RestoreDefault()
        {
            // The boxes are cleared while _PostSIM is off, so any signal attempt they trigger
            // returns early; the single call below then sends once if the states changed. For
            // example, if (true, true, false) was last sent, clearing all three gives different
            // states and one signal.
            _PostSIM = false;
            CheckBox_UseFnLock.IsChecked = false;
            CheckBox_MakeSound.IsChecked = false;
            CheckBox_ShowIcon.IsChecked = false;
            _PostSIM = true;

            SendMessageToHotkeyManager();
            return true;
        }

        /// <summary>傳回是否為Default而無修改過設定。</summary>
        public bool IsDefault()
        {
            // Before the manager window appears, the panel reports defaults regardless of its
            // check boxes; IsChecked compared with true treats null as unchecked.
            if (!bFoundSIMWindow)
                return true;

            if (CheckBox_UseFnLock.IsChecked == true ||
               CheckBox_MakeSound.IsChecked == true ||
                CheckBox_ShowIcon.IsChecked == true )
            {
                return false;
            }

            return true;
        }

        // UseFN Lock
        private void CheckBox_UseFnLock_Checked(object sender, RoutedEventArgs e)
        {
            int nValue = 0;
            // Branches on IsChecked rather than on the event kind, so the same method serves both
            // checking and unchecking.
            if (CheckBox_UseFnLock.IsChecked == true)
            {
                nValue = 1;
                CheckBox_MakeSound.IsEnabled = true;
                CheckBox_ShowIcon.IsEnabled = true;
            }
            else
            {
                CheckBox_MakeSound.IsEnabled = false;
                CheckBox_ShowIcon.IsEnabled = false;

                // Turning Fn lock off also clears the dependent boxes while _PostSIM is off, so
                // the manager gets a single signal after LOCKFN is written below.
                _PostSIM = false;
                CheckBox_MakeSound.IsChecked = false;
                CheckBox_ShowIcon.IsChecked = false;
                _PostSIM = true;
            }
            // The registry is written before the signal, which passes 0 for both message
            // parameters; RestoreSettings then reloads the boxes from the registry.
            SetRegistryValue(LOCKFN, nValue);
            SendMessageToHotkeyManager();

            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }
        }

        // MakeSounds
        private void CheckBox_MakeSound_Checked(object sender, RoutedEventArgs e)
        {
            int nValue = 0;
            if (CheckBox_MakeSound.IsChecked == true)
            {
                nValue = 1;
            }
            SetRegistryValue(MAKESOUNDS, nValue);
            SendMessageToHotkeyManager();

            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }
        }

        // SHOWICON
        private void CheckBox_ShowIcon_Checked(object sender, RoutedEventArgs e)
        {
            int nValue = 0;
            if (CheckBox_ShowIcon.IsChecked == true)
            {
                nValue = 1;
            }
            SetRegistryValue(SHOWICON, nValue);
            SendMessageToHotkeyManager();

            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }
        }

        private bool SetRegistryValue(string name, int value)
        {
            try
            {
                // Unlike RestoreSettings, this opens the key writable, creating it if needed; any
                // failure returns false.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SUBKEYHOTKEY))
                {
                    key.SetValue(name, value, RegistryValueKind.DWord);
                }
                return true;
            }
            catch
            {
                // do nothing
            } 
            return false;
        }

        private bool SendMessageToHotkeyManager()
        {
            if (!_PostSIM)
                return true;

            bool? nLockFn = CheckBox_UseFnLock.IsChecked;
            bool? nMakeSound = CheckBox_MakeSound.IsChecked;
            bool? nShowIcon = CheckBox_ShowIcon.IsChecked;

            // For example, if (true, false, false) was last sent and the boxes still show that,
            // nothing is sent; any single differing state proceeds.
            if (nLockFn == _LastLockFn && nMakeSound == _LastMakeSound && nShowIcon == _LastShowIcon) 
                return true;
            
            // The window is looked up again on every send. If it has closed, FindWindow gives a
            // zero handle and the message has no target; the result of SendMessage is not checked.
            IntPtr hwnd = FindWindow(@"Hotkey", @"Lorvolin Hotkey Manager");
            SendMessage(hwnd, 0x80CC, 0, 0);
            _LastLockFn = nLockFn;
            _LastMakeSound = nMakeSound;
            _LastShowIcon = nShowIcon;

            // The last states are updated before this reload, so a call caused by the reload sends
            // only if the boxes then differ from what was just recorded.
            RestoreSettings();
            return true;
        }

        /// <summary>登入匯入功能</summary> 
        /// <param name="targetResource">資料容器。請參考各產品規格並配合使用。延伸為保留功能，目前傳入null。</param> 
        public bool ImportSettings(object targetResource)
        {
            // Returns false for any targetResource; ExportSettings below does the same.
            return false;
        }

        /// <summary>登入匯出功能</summary> 
        /// <param name="targetResource">資料容器。請參考各產品規格並配合使用。延伸為保留功能，目前傳入null。</param> 
        public bool ExportSettings(object targetResource)
        {
            return false;
        }
    }
}
