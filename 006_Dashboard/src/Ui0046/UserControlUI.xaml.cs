/*
 * Provides the panel that switches a touch-operation help utility on or off and opens its
 * settings. Every action runs the utility's command-line tool with a switch through ExecApp, which
 * waits up to ten seconds and turns the exit code into a result; the status switch returns the
 * on/off state as that code. Before reading or resetting, the code looks for the utility's window.
 * When the window is absent, it disables the controls and lets a three-second DispatcherTimer poll
 * until the window appears, then reloads. The constructor must find the tool for LoadedSuccess to
 * be true, and the timer exists only after the first Loaded event.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;


#pragma warning disable
namespace Ui0046
#pragma warning restore
{
    /// <summary>
    /// UI項目のUserControl
    /// </summary>
    public partial class UserControlUI : UserControl
    {
#region 変数
        private const string APP_BOOT_WINDOW_NAME_32 = "Lorvolin Touch Operation Help Utility Boot WClass";

        private const string EXEC_APP_FILE_NAME = "tophcmd.exe";

        /// <summary>
        /// Number of milliseconds ExecApp waits for the tool to exit; a tool still running after 10
        /// s counts as a failure.
        /// </summary>
        private const int EXEC_APP_WAIT = 10000;

        private const bool DEFAULT_SUPPORT = true;

        private const string CMD_STATUS_GET      = "/get";
        private const string CMD_STATUS_ENABLE   = "/enable";
        private const string CMD_STATUS_DISABLE  = "/disable";
        private const string CMD_DEFAULT         = "/default";
        private const string CMD_SETTING = "/setting";

        private const string REG_APPKEY = @"Software\Lorvolin\touchoph";
        private const string REG_VALUE_ENABLE_APP = "EnableApp";
        private const string REG_VALUE_SCALE = "Scale";
        private const string REG_VALUE_HIDE_INSIDE = "HideInsideAction";

        private const bool INIT_ENABLE_APP = true;
        private const double INIT_SCALE = 2.0;
        /// <summary>
        /// IsDefault compares the stored Scale value with INIT_SCALE × MATH_SCALE = 2.0 × 1000.0 =
        /// 2000.0.
        /// </summary>
        private const double MATH_SCALE = 1000.0;
        private const bool HIDE_APP_INSIDE = false;

        /// <summary>
        /// An exit code of -1 is read as failure; the same value also seeds each result holder
        /// before ExecApp fills it.
        /// </summary>
        private const int CMD_RESULT_FAILED = -1;

        private const int WM_APP = 0x8000;
        /// <summary>
        /// WM_APP 0x8000 plus 0x24B gives 0x824B, which is 33355 in decimal; PDAliasCommand
        /// compares its first argument with this value.
        /// </summary>
        private const int WM_NOTIFY_CHANGE_SETTING = WM_APP + 0x24B;

        /// <summary>
        /// ログイン時にTOU-E-A/Hの起動を待つ
        /// </summary>
        private DispatcherTimer _timerCheckTouchOph = null;

        /// <summary>
        /// LoadedSuccessメソッド使用のための変数
        /// </summary>
        private bool _bloaded = false;
        /// <summary>
        /// Loadedで、初回に初期化したらtrue；
        /// </summary>
        private bool _bInitialized = false;
        /// <summary>公共部使用の通信変数宣言</summary>
        private Dashboard.ICommonControl _CommonCtrl;

#endregion

#region プライベート関数
        /// <summary>自身のある場所を記憶 </summary>
        private string _MainModuleFolder { get; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
            @"Lorvolin\touchoph");

        /// <summary>
        /// ウィンドウを検索する
        /// </summary>
        /// <param name="lpClassName">クラス名</param>
        /// <param name="lpWindowName">ウィンドウ名</param>
        /// <returns>見つかったウィンドウのハンドル、無ければIntPtr.Zero</returns>
        [DllImport("user32.dll", SetLastError = true)]
#pragma warning disable // ネーミング
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
#pragma warning restore

        /// <summary>
        /// アプリケーションの制御を起動
        /// </summary>
        /// <param name="strCmd">立ち上げ用 制御文字</param>
        /// <param name="nResult">起動結果を取得する受け皿</param>
        /// <returns></returns>
        private bool ExecApp(string strCmd, ref int nResult)
        {
            try
            {
                // The tool is started by file name, with the install folder as the working
                // directory. An exception from a failed start is caught below and reported as
                // false.
                using (var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = EXEC_APP_FILE_NAME,
                    Arguments = strCmd,
                    WorkingDirectory = _MainModuleFolder
                }))
                {

                // WaitForExit blocks the calling thread, here the UI thread, for up to
                // EXEC_APP_WAIT. On timeout the tool keeps running and the call returns false.
                p.WaitForExit(EXEC_APP_WAIT);
                if (!p.HasExited)
                {
                    return false;
                }

                if (p.ExitCode == CMD_RESULT_FAILED)
                {
                    return false;
                }

                // nResult is written only on success, so callers keep their -1 seed on every
                // failure path.
                nResult = p.ExitCode;
                }
            }
            catch (Exception)
            {
                return false;
            }

                return true;
        }

        /// <summary>
        /// タッチオペレーション対応の設定画面を表示する
        /// </summary>
        /// <returns>タッチオペレーションヘルプの制御の起動結果</returns>
        private bool ShowTcouhSupportSetting()
        {
            int nResult = CMD_RESULT_FAILED;

            return ExecApp(CMD_SETTING, ref nResult);
        }

        /// <summary>
        /// ユーザ設定のタッチオペレーション対応の初期化
        /// </summary>
        /// <returns>タッチオペレーションヘルプの制御の起動結果</returns>
        private bool SetDefaultTcouhSupportSetting()
        {
            int nResult = CMD_RESULT_FAILED;

            return ExecApp(CMD_DEFAULT, ref nResult);
        }

        /// <summary>
        /// ユーザ設定のタッチオペレーション対応の◯/×を取得
        /// </summary>
        /// <returns>タッチオペレーションヘルプの制御の起動結果</returns>
        private bool GetTouchSupportStatus(ref bool bStatus)
        {
            int nResult = CMD_RESULT_FAILED;

            if (!ExecApp(CMD_STATUS_GET, ref nResult))
            {
                return false;
            }

            try
            {
                // Convert.ToBoolean on an int yields false for 0 and true for any other value, so
                // exit code 0 means off and 1 means on. An exit code of -1 never reaches this line
                // because ExecApp rejects it.
                bStatus = Convert.ToBoolean(nResult);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ユーザ設定のタッチオペレーション対応の◯/×を設定
        /// </summary>
        /// <returns>タッチオペレーションヘルプの制御の起動結果</returns>
        private bool SetTouchSupportStatus(bool bStatus)
        {
            int nResult = CMD_RESULT_FAILED;

            // The requested state picks /enable or /disable. The exit code is not examined beyond
            // ExecApp's -1 test.
            return ExecApp(bStatus ? CMD_STATUS_ENABLE : CMD_STATUS_DISABLE, ref nResult);
        }

        /// <summary>
        /// タッチオペレーションヘルプの制御が動いてるかチェック
        /// </summary>
        /// <returns>タッチオペレーションヘルプが起動していなければ、false</returns>
        private bool IsRunnningTouchOph()
        {
            // Only the window class is matched; a null window name accepts any title. A zero
            // handle means the utility is not running.
            IntPtr p = FindWindow(APP_BOOT_WINDOW_NAME_32, null);

            if (p == IntPtr.Zero)
            {
                return false;
            }

            return true;
        }
#endregion

#region Events
        /// <summary>
        /// SettingChanged</summary>
        private event Dashboard.SettingChangedEventHandler _SettingChangedEvent;
#endregion

        /// <summary>メソッド使用のための変数、public提供用</summary>
        public bool LoadedSuccess { get { return _bloaded; } }

        /// <summary>
        /// A null aCommonCtrl or a missing tool leaves LoadedSuccess false, so the plug-in does not
        /// attach the panel. The tool's presence is checked only here, at construction.
        /// </summary>
        public UserControlUI(Dashboard.ICommonControl aCommonCtrl)
        {
            InitializeComponent();
            if (aCommonCtrl == null)
            {
                return;
            }

            _CommonCtrl = aCommonCtrl;
            this.DataContext = _CommonCtrl.GetDashboardDataContext();
            if (!File.Exists(Path.Combine(this._MainModuleFolder, EXEC_APP_FILE_NAME)))
            {
                return;
            }

            // Setting IsChecked in code raises no Click event, so this initial check sends nothing
            // to the tool.
            checkBoxSupport.IsChecked = DEFAULT_SUPPORT;
            _bloaded = true;
        }

        /// <summary>
        /// ロード時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // ダッシュボードは画面遷移で初期化できないので
            if (_bInitialized)
            {
                // Loaded fires each time the control re-enters the visual tree. This flag keeps
                // the timer and its Tick handler from being created a second time.
                return;
            }
            btnSetting.Content = Dashboard.Properties.Resources.FRAMEWORK_ADVANCED;
            checkBoxSupport.Content = Dashboard.Properties.Resources.UI0046_SupportTouch;
            lblDescription.Content = Dashboard.Properties.Resources.UI0046_Description;
            _timerCheckTouchOph = new DispatcherTimer(DispatcherPriority.Normal);
            // The timer is created stopped and polls every 3 seconds once LoadData or
            // RestoreDefault starts it.
            _timerCheckTouchOph.Interval = new TimeSpan(0, 0, 0, 3, 0);
            _timerCheckTouchOph.Tick += new EventHandler(TouchOphExeWaitTimer_Tick);

            _bInitialized = true;
        }

        private void TouchOphExeWaitTimer_Tick(object sender, EventArgs e)
        {
            if (IsRunnningTouchOph())
            {
                // The timer is stopped before reloading; LoadData then finds the window and does
                // not restart it.
                _timerCheckTouchOph.Stop();

                EnableControls(true);

                LoadData(false);
            }
        }

        /// <summary>
        /// 機能に使用するものの活性化
        /// </summary>
        /// <param name="bEnable"></param>
        public void EnableControls(bool bEnable)
        {
            checkBoxSupport.IsEnabled = bEnable;
            btnSetting.IsEnabled = bEnable;
            lblDescription.IsEnabled = bEnable;
        }

        /// <summary>
        /// ユーザ設定読込み
        /// </summary>
        /// <returns>true:成功  false:失敗</returns>
        public bool LoadData(bool bDispErr = true)
        {
            // TOU-E-A/H 起動待ちチェック
            if (!IsRunnningTouchOph())
            {
                // While the utility is not running, the controls stay disabled. Before the first
                // Loaded event the timer does not exist, so it is started only once _bInitialized
                // is true.
                EnableControls(false);

                if (_bInitialized)
                {
                    _timerCheckTouchOph.Start();
                }
            }
            else
            {
                bool bTouchOphSupport = false;

                //bTouchOphSupportを制御呼び出し真偽値が格納
                if (!GetTouchSupportStatus(ref bTouchOphSupport))
                {
                    if (bDispErr)
                    {
                        MessageBox.Show(
                            string.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_GET_FAILED, _CommonCtrl.ItemName()),
                            Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                    }
                    return false;
                }

                //bTouchOphSupportの真偽によってチェックボックスを活性化させるかさせないか
                checkBoxSupport.IsChecked = bTouchOphSupport;

                // The settings button is usable only while support is on.
                btnSetting.IsEnabled = checkBoxSupport.IsChecked.GetValueOrDefault();
            }

            // The event is raised on both the waiting path and a successful read, but not after a
            // failed read, which returns false above.
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, null);
            }

            return true;
        }


        public void SetSettingChangedEvent(Dashboard.SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }

        /// <summary>
        /// ユーザ設定の初期化
        /// </summary>
        /// <returns>true:成功  false:失敗</returns>
        public bool RestoreDefault()
        {
            // The current state is captured first so that a failure can put the checkbox back.
            bool bSupport = checkBoxSupport.IsChecked.GetValueOrDefault();

            try
            {
                // TOU-E-A/H 起動待ちチェック
                if (!IsRunnningTouchOph())
                {
                    EnableControls(false);

                    if (_bInitialized)
                    {
                        _timerCheckTouchOph.Start();
                    }

                    // Throwing jumps to the shared catch, which reports the failure and restores
                    // the checkbox.
                    throw new Exception();
                }
                    
                if (!this.SetDefaultTcouhSupportSetting())
                {
                    throw new Exception();
                }

                // After /default succeeds, the checkbox shows DEFAULT_SUPPORT (on) without asking
                // the tool again.
                checkBoxSupport.IsChecked = DEFAULT_SUPPORT;

                btnSetting.IsEnabled = checkBoxSupport.IsChecked.GetValueOrDefault();

                if (_SettingChangedEvent != null)
                {
                    _SettingChangedEvent(this, null);
                }

                return true;
            }
            catch (Exception)
            {
                if (_bloaded)
                {
                    // RestoreDefaultMode in the shared context suppresses the per-item message
                    // box, but the checkbox is still reverted. When the panel never loaded,
                    // neither the message nor the revert happens.
                    if (!_CommonCtrl.GetDashboardDataContext().RestoreDefaultMode)
                    {
                        MessageBox.Show(
                        string.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, _CommonCtrl.ItemName()),
                        Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                    }

                    checkBoxSupport.IsChecked = bSupport;
                }
                return false;
            }
        }
        /// <summary>
        /// ユーザ設定が初期値かどうか
        /// </summary>
        /// <returns></returns>
        public bool IsDefault()
        {
            try
            {
                // OpenSubKey returns null when the key is absent; GetValue on that null then
                // throws, and the catch returns false. Missing values fall back to defaults that
                // pass each test.
                using (RegistryKey subKey = Registry.CurrentUser.OpenSubKey(REG_APPKEY))
                {
                    // Default means EnableApp is true, Scale is exactly 2000.0, HideInsideAction
                    // is false and the checkbox is checked. Example: a stored Scale of 1500 gives
                    // 1500.0 != 2000.0, so the result is false.
                    return 
                        Convert.ToBoolean(subKey.GetValue(REG_VALUE_ENABLE_APP, INIT_ENABLE_APP))
                        && (Convert.ToDouble(subKey.GetValue(REG_VALUE_SCALE, INIT_SCALE * MATH_SCALE)) == INIT_SCALE * MATH_SCALE)
                        && !(Convert.ToBoolean(subKey.GetValue(REG_VALUE_HIDE_INSIDE, HIDE_APP_INSIDE)))
                        && (bool)checkBoxSupport.IsChecked;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 再表示設定の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            if ((bool)e.NewValue)
            {
                // The reload is queued on the dispatcher instead of running inside the
                // visibility-change handler, and it runs silently because bDispErr is false.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    LoadData(false);
                }));
            }
        }

        /// <summary>
        /// タッチオペレーション対応設定ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            // A /setting run that is still going after ten seconds also counts as a failure and
            // shows this message.
            if (!this.ShowTcouhSupportSetting())
            {
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED,
                    Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// タッチオペレーション対応チェックボックスクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxSupport_Click(object sender, RoutedEventArgs e)
        {
            // By the time Click fires, the checkbox has already toggled, so IsChecked holds the
            // requested new state.
            CheckBox control = (CheckBox)sender;

            if (!this.SetTouchSupportStatus((bool)control.IsChecked))
            {
                MessageBox.Show(
                    string.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, _CommonCtrl.ItemName()),
                    Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                // On failure the toggle is undone, so the checkbox keeps matching the tool's
                // state, and no change event is raised.
                control.IsChecked = !control.IsChecked;
            }
            else
            {
                if (_SettingChangedEvent != null)
                {
                    _SettingChangedEvent(this, e);
                }
            }
            // This line runs on both paths, so the settings button follows whatever state the
            // checkbox ends with.
            btnSetting.IsEnabled = (bool)control.IsChecked;
        }

        /// <summary>
        /// シリアライズ用: ユーザ設定読込み
        /// </summary>
        /// <returns>常にfalse</returns>
        public bool ImportSettings(object
#pragma warning disable // パラメーターである 'targetResource' は、現在のメソッドまたはコンストラクターのコードから参照されていません。
            targetResource
#pragma warning restore
            )
        {
            // The host always receives false from import, and targetResource is not read.
            return false;
        }

        /// <summary>
        /// シリアライズ用: ユーザ設定書出し
        /// </summary>
        /// <returns>常にfalse</returns>
        public bool ExportSettings(object
#pragma warning disable // パラメーターである 'targetResource' は、現在のメソッドまたはコンストラクターのコードから参照されていません。
            targetResource
#pragma warning restore
            )
        {
            return false;
        }

        /// <summary>
        /// コマンド受け取り[PostMessage]読込み
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="args"></param>
        /// <param name="offline"></param>
        /// <returns>常に0</returns>
        public int PDAliasCommand(string cmd, string[] args, bool offline)
        {
            // Both the "PostMessage" and "Post" command names are accepted.
            if (cmd == "PostMessage" || cmd == "Post")
            {
                try
                {
               //通知時、引数で指定したメッセージ (PostMessageの場合) がTOU-E-​A/Hの設定変更通知であれば、リロードを行う
                    if (uint.Parse(args[0]) == WM_NOTIFY_CHANGE_SETTING)
                    {
                        // args[0] must be the message number in decimal: "33355" matches and
                        // queues a silent reload. "0x824B", a missing or null args array, or any
                        // other text throws inside the try and is ignored.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            LoadData(false);
                        }));
                    }
                }
                catch(Exception)
                {
                    //変換に失敗しても使わない。
                }
            }
            // The result is 0 whether or not the command was recognised.
            return 0;
        }
    }
}
