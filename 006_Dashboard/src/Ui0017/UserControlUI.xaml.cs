/*
 * Panel that launches the KeySet.exe helper from the Control\Ui0017 folder beside the running
 * assembly, either from its button or through the "Set" alias command. It counts as loaded only
 * when a fixed uninstall entry exists in the 32-bit view of HKLM. It keeps no settings of its own:
 * the settings-changed handler is ignored, and the restore, default and import/export methods
 * return fixed values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.Reflection;

namespace Ui0017
{
    public partial class UserControlUI : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Built from the executing assembly's location rather than from ControlFolderPath, so the
        /// helper must sit in Control\Ui0017 under that assembly's folder.
        /// </summary>
        protected string _AppPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Control\Ui0017\KeySet.exe");

        private bool _bloaded = false;
        private Dashboard.ICommonControl _CommonCtrl;
        private const string _RegValue = @"InstallLocation";

        // 搜尋HKLM\Software\Microsoft\Windows\CurrentVersion\Uninstall底下的路徑。
        private const string _RegPath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\{943622A3-F5E9-464F-A025-90D02F3B8ACE}";
        /// <summary>
        /// 有成功loaded。
        /// 當啟動該元件時，當Program初始化時呼叫此值，不成功要從Control中移除。
        /// 不能以SetupFinishedSetValue來判斷，因為中韓只有移動條，判斷方法不同。
        /// </summary>
        public bool LoadedSuccess { get { return _bloaded; } }

        // 初始化本UI按鈕的介面
        public UserControlUI(Dashboard.ICommonControl aCommonCtrl)
        {
            InitializeComponent();

            if (aCommonCtrl == null)
            {
                return;
            }

            // 控制項的DateContext完成 GlobalDataContext
            _CommonCtrl = aCommonCtrl;
            this.DataContext = _CommonCtrl.GetDashboardDataContext();

            try
            {
                // RegistryView.Registry32 reads the 32-bit view, which on 64-bit Windows maps
                // SOFTWARE paths to WOW6432Node. Any exception, such as denied access, is
                // swallowed and leaves the panel unloaded.
                using (RegistryKey hive = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey key = hive.OpenSubKey(_RegPath))
                {
                    if (key != null)
                        _bloaded = true;
                }
            }
            catch
            {
            }
        }

        // $Button1按下要處理的事件
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Only the launch itself is checked; the user sees a localized error box when the
            // process could not be started.
            if (!StartKeySet())
            {
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
        }

        // 啟動KeySet程式，失敗時傳回false。
        private bool StartKeySet()
        {
            try
            {
                // Start the child process.
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = _AppPath;
                // The helper starts with its own folder as the working directory, so relative
                // paths it uses resolve there rather than in the dashboard's directory.
                psi.WorkingDirectory = System.IO.Path.GetDirectoryName(_AppPath);
                // Disposing the Process object only releases its handle; the helper keeps running
                // and this method returns without waiting for it.
                using (Process no_use = Process.Start(psi))
                {
                }
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }


        public void SetSettingChangedEvent(Dashboard.SettingChangedEventHandler aSettingChangedEvent)
        {
        }

        // 還原設定值。 呼叫ApplySettings將對Control有效。
        public bool RestoreDefault()
        {
            return true;
        }

        // 傳回是否為Default而無修改過設定。
        public bool IsDefault()
        {
            // Returns false on every call, unlike RestoreDefault, which returns true.
            return false;
        }


        // 登入匯入功能
        public bool ImportSettings(object targetResource)
        {
            return false;
        }

        // 登入匯出功能 
        public bool ExportSettings(object targetResource)
        {
            return false;
        }

        /// <summary> 呼叫函數集付入口。延伸 API 功能擴充統一呼叫方式。 </summary>
        /// <param name="cmd">內部命令。</param> 
        /// <param name="args">內部命令的參數。</param> 
        /// <param name="offline">DataModel 該字串集合用來敘述 Offline OS 下完成功能。</param> 
        public int PDAliasCommand(string cmd, string[] args, bool offline)
        {
            // The comparison is exact and case-sensitive: "Set" gives 0 on a successful launch and
            // -1 on failure, while "set", any other command or null gives -1.
            if (cmd == "Set")
            {
                return StartKeySet() ? 0 : -1;
            }
            return -1;
        }    
    
    
    }
}
