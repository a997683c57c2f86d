/*
 * Settings panel that edits the notification options of a separate resident app and drives that
 * app through its executable and its main window. Each option is stored as a small number in XML
 * data through native load and save calls: default values are read at construction, and
 * current-user reads fall back to all-user data when they fail. Every write first takes the named
 * lock PPOPUP_LOCAL_MUTEX_NAME. If the lock is busy, the controls stay disabled and a 100 ms timer
 * retries; if the app's window is absent, a 3 s timer waits for it before settings are loaded.
 * After a write, the executable is run with a command such as /REFRESH and the host is told
 * through the single registered change event, while PDAliasCommand passes a fixed set of command
 * strings from callers straight to the executable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using System.Text;
using Dashboard;
using AppTeamCommon.Models;
using Common.Standard;

namespace Ui0038
{
    /// <summary>
    /// UserControlUI.xaml の相互作用ロジック
    /// </summary>
    public partial class UserControlUI : UserControl
    {
        // 常駐アプリ排他用Mutex名
        const string PPOPUP_LOCAL_MUTEX_NAME = "Lorvolin_PPOPUP_LOCAL_MUTEX_NAME";

        // 本UIのアイテム名
        const string UIITEM_NAME = "Ui0038";

        // 通知モード値の保存先のXML内の要素名（※PPopup([Local]ppopset.xml)と同一名称）
        const string PPOPUP_DATA_NOTIFY_MINIPOPUP = "PPOPUP_MiniPopup";
        /// <summary>
        /// Together with PPOPUP_DATA_NOTIFY_MINIPOPUP, these keys name the stored values; the same
        /// key is used for the default read, the current-user read, the all-user fallback read and
        /// the current-user write.
        /// </summary>
        const string PPOPUP_DATA_NOTIFY_FLASHICON = "PPOPUP_FlashIcon";
        const string PPOPUP_DATA_TASKTRAYICON = "PPOPUP_TaskTrayIcon";
        const string PPOPUP_DATA_NOTIFY_BEEPSOUND = "PPOPUP_BeepSound";

        // 通知モード値その他のデフォルト値
        const bool DEFAULT_MINIPOPUP = true;
        /// <summary>
        /// These constants only seed the default_ fields. LoadSettingDefault resets every field to
        /// its constant before reading, so a missing or out-of-range stored default falls back to
        /// these values.
        /// </summary>
        const bool DEFAULT_FLASHICON = false;
        const bool DEFAULT_TASKTRAYICON = false;
        const bool DEFAULT_BEEPSOUND = false;

        // ミニポップアップ表示時間の値に関しての定義
        const string PPOPUP_DATA_NOTIFY_MINIPOPUP_TIME = "PPOPUP_MiniPopupTime";
        const string PPOPUP_DATA_INITIAL_DLG_ENABLE = "PPOPUP_InitialDlgEnable";
        /// <summary>
        /// A stored time is accepted only from DEFAULT_MINIPOPUP_TIME_MIN to
        /// DEFAULT_MINIPOPUP_TIME_MAX. Values are seconds, so the fallback default of 3 selects
        /// combo index 3, because each item's index equals its time.
        /// </summary>
        const ushort DEFAULT_MINIPOPUP_TIME = 3;
        const ushort DEFAULT_MINIPOPUP_TIME_MIN = 0;
        const ushort DEFAULT_MINIPOPUP_TIME_MAX = 5;
        // ミニポップアップ表示時間の値のコンボボックス
        // 0:∞ 1:1秒 2:2秒 3:3秒 ... 5:5秒
        const int MINIPOPUP_TIMER_COUNT = 6;

        // 常駐アプリ表示系アイテムに反映されるデフォルト値(モード)について
        // ※ 本UI内の設定にて使用
        // ※ 本UIのアドバンス設定のリストア対象の値
        // ※ 他の常駐アプリ表示アイテムデフォルト値に使用されている場合とそうでない場合がある
        bool default_MiniPopup = DEFAULT_MINIPOPUP;     // ミニポップアップ表示
        /// <summary>
        /// Working copies of the defaults, overwritten by LoadSettingDefault from the stored
        /// default data. The property getters return them when a stored value cannot be used,
        /// RestoreDefault writes them back, and IsDefault compares against them.
        /// </summary>
        bool default_FlashIcon = DEFAULT_FLASHICON;     // アイコン点滅
        bool default_TaskTrayIcon = DEFAULT_TASKTRAYICON;     // タスクトレイアイコン
        bool default_BeepSound = DEFAULT_BEEPSOUND;     // ビープ音

        // ミニポップアップ表示時間
        ushort default_MiniPopupTime = DEFAULT_MINIPOPUP_TIME;

        // ウインドウクラス名
        const string PPOPUP_WCLASS = "PPOPUP";
        // 常駐アプリEXEファイル名
        const string EXEC_APP_FILE_NAME = "PPopup.exe";
        // 常駐アプリ起動待ち最大時間(msec)
        const int EXEC_APP_WAIT = 10000;

        // 通知モード反映コマンド
        const string CMD_NOTIFY_RFRESH = "/REFRESH";

        // タスクトレイアイコン表示コマンド
        const string CMD_ICON_ON = "/ICONON";

        // タスクトレイアイコン非表示コマンド
        const string CMD_ICON_OFF = "/ICONOFF";

        // ポップアップ展開コマンド
        const string CMD_SETTING = "/SETTING";

        // "パネル最新情報を確認します"
        const string CMD_CHECK = "/CHECK";
        // "WindowsUpdateの情報を確認します　ニュース・アップデート履歴"
        const string CMD_HISTORY_RSS = @"/HISTORY ppoprss" ;
        // "情報を確認します　おすすめ情報・Web限定オファー履歴"
        const string CMD_HISTORY_PRM = @"/HISTORY ppopprm" ;
        // "WindowsUpdateの情報を確認します　ダウンロード"
        const string CMD_DOWNLOAD = "/DOWNLOAD";

        // Lorvolineメッセージ表示
        const string CMD_ISENABLE_RSS = "/ISENABLE ppoprss";
        const string CMD_ISENABLE_PRM = "/ISENABLE ppopprm";

        // Lorvolineメッセージ表示設定
        const string CMD_ISENABLE_SETUP_RSS = "/ISENABLESETUP ppoprss";
        /// <summary>
        /// Sent by IsShowWebInformationButton and IsShowPromotionInformationButton. The
        /// executable's exit code decides whether the related button panel is shown: 1 shows it, 0
        /// hides it.
        /// </summary>
        const string CMD_ISENABLE_SETUP_PRM = "/ISENABLESETUP ppopprm";

        /// <summary>
        /// ExecApp treats exit code CMD_RESULT_FAILED (-1) as a failed command. CMD_RESULT_SUCCESS
        /// is what PDAliasCommand returns after queuing a tray-icon switch.
        /// </summary>
        const int CMD_RESULT_SUCCESS = 0;
        const int CMD_RESULT_FAILED = -1;
        /// <summary>
        /// This is the return code of the native XML load and save calls that means success. The
        /// same pair is reused to read /ISENABLESETUP exit codes, where 1 means show and 0 means
        /// hide.
        /// </summary>
        const int RESULT_XML_DATA_SUCCESS = 1;
        const int RESULT_XML_DATA_FAILED = 0;

        // Windowsメッセージ
        // Window(WM_COMMAND)
        const int WM_COMMAND = 0x0111;
        // IDM_SETUP
        const int IDM_SETUP = 0x8007;


        // ロード完了
        private bool _bloaded = false;

        // 初期化完了
        private bool _bInitialized = false;

        // 共通情報
        Dashboard.ICommonControl _CommonCtrl;
        // 通知モード変更イベント
        private event SettingChangedEventHandler _SettingChangedEvent = null;

        /// <summary>
        /// Polls every 3 seconds for the resident app's window and reloads settings when it
        /// appears. The timer is only created in UserControl_Loaded and is null before that, which
        /// is why LoadSettings starts it only after initialization.
        /// </summary>
        DispatcherTimer _timerCheckPPopup;
        /// <summary>
        /// Retries the named lock every CHECK_MUTEX_INTERVAL ms after a user change found the lock
        /// busy. It is started by each change handler and stopped by MutexReleaseWaitTimer_Tick.
        /// </summary>
        DispatcherTimer _timerCheckMutex;
        /// <summary>
        /// Counts failed lock retries and is reset to 0 whenever the retry timer is started or
        /// stopped. It must exceed CHECK_MUTEX_COUNT_MAX, which happens on the 31st failed tick at
        /// about 3.1 s, before the user gets an error.
        /// </summary>
        ushort _timerCheckMutexCount = 0;
        const uint CHECK_MUTEX_COUNT_MAX = 30;
        const int CHECK_MUTEX_INTERVAL = 100;

        /// <summary>
        /// デフォルト設定値の読み込み
        /// </summary>
        /// <returns>true:正常 false:エラー</returns>
        public bool LoadSettingDefault()
        {
            // Reads happen only under the lock named PPOPUP_LOCAL_MUTEX_NAME, the same lock every
            // write in this class takes. If GetMutex reports false, the method returns false and
            // the default_ fields keep their current values.
            using (CMultipleInstancePreventer transactionMutex = new CMultipleInstancePreventer(PPOPUP_LOCAL_MUTEX_NAME))
            {
                if (transactionMutex.GetMutex() == false)
                {
                    return false;
                }

                bool bLoad = true;
                ushort nValue = 0;

                try
                {
                    // Every default is reset to its constant first. A key that is missing,
                    // unreadable or out of range therefore ends up at the constant, not at a value
                    // left over from an earlier call.
                    default_MiniPopup = DEFAULT_MINIPOPUP;
                    default_MiniPopupTime = DEFAULT_MINIPOPUP_TIME;
                    default_BeepSound = DEFAULT_BEEPSOUND;
                    default_TaskTrayIcon = DEFAULT_TASKTRAYICON;
                    default_FlashIcon = DEFAULT_FLASHICON;

                    // nValue is shared across all the reads. LoadDefaultDataValue leaves it
                    // unchanged on failure, and each result is used only when the call returned
                    // true. Boolean keys accept only 0 or 1, so a stored 2 is ignored and the
                    // constant stays.
                    if (LoadDefaultDataValue(PPOPUP_DATA_NOTIFY_MINIPOPUP, ref nValue) == true)
                    {
                        if (nValue == 0 || nValue == 1)
                        {
                            // 無効以外の値であれば代入
                            default_MiniPopup = Convert.ToBoolean(nValue);
                        }
                    }
                    // The time accepts 0 to 5, matching DEFAULT_MINIPOPUP_TIME_MAX. A stored 0 is
                    // kept because it is the first combo entry, and a stored 6 is ignored, leaving
                    // 3.
                    if (LoadDefaultDataValue(PPOPUP_DATA_NOTIFY_MINIPOPUP_TIME, ref nValue) == true)
                    {
                        if (nValue <= 5)
                        {
                            // 無効以外の値であれば代入
                            default_MiniPopupTime = Convert.ToUInt16(nValue);
                        }
                    }
                    if (LoadDefaultDataValue(PPOPUP_DATA_NOTIFY_FLASHICON, ref nValue) == true)
                    {
                        if (nValue == 0 || nValue == 1)
                        {
                            // 無効以外の値であれば代入
                            default_FlashIcon = Convert.ToBoolean(nValue);
                        }
                    }
                    if (LoadDefaultDataValue(PPOPUP_DATA_NOTIFY_BEEPSOUND, ref nValue) == true)
                    {
                        if (nValue == 0 || nValue == 1)
                        {
                            // 無効以外の値であれば代入
                            default_BeepSound = Convert.ToBoolean(nValue);
                        }
                    }
                    if (LoadDefaultDataValue(PPOPUP_DATA_TASKTRAYICON, ref nValue) == true)
                    {
                        if (nValue == 0 || nValue == 1)
                        {
                            // 無効以外の値であれば代入
                            default_TaskTrayIcon = Convert.ToBoolean(nValue);
                        }
                    }
                    if (LoadDefaultDataValue(PPOPUP_DATA_NOTIFY_FLASHICON, ref nValue) == true)
                    {
                        if (nValue == 0 || nValue == 1)
                        {
                            // 無効以外の値であれば代入
                            default_FlashIcon = Convert.ToBoolean(nValue);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception from a read or a conversion makes the result false. Fields
                    // assigned before the exception keep their new values; the rest keep the
                    // constants set above.
                    bLoad = false;
                }

                // The constructor calls this method and ignores the result.
                return bLoad;
            }
        }

        /// <summary>
        /// デフォルトデータ取得
        /// B#27279対応で追加
        /// <param name="strXmlDataName">データ名</param>
        /// <param name="nValue">データ値格納先</param>
        /// <returns>true:正常 false:エラー</returns>
        public bool LoadDefaultDataValue(string strXmlDataName, ref ushort nValue)
        {
            bool bLoad = false;

            try
            {
                // This 10-character buffer's Capacity is passed as the buffer size to the native
                // call, and the text left in the buffer is parsed as the value.
                StringBuilder sb = new StringBuilder(10);
                // Any code other than RESULT_XML_DATA_SUCCESS is turned into an exception so that
                // it shares the single false path below.
                if (AppTeamCommon.Models.NativeMethods.PdUwpXmlLoadDefault(UIITEM_NAME , strXmlDataName, 0, sb, sb.Capacity) != RESULT_XML_DATA_SUCCESS)
                {
                    throw new Exception();
                }

                // Convert.ToUInt16 throws on non-numeric text or on a number outside 0..65535,
                // which also lands in the catch. nValue is assigned only after a successful parse,
                // so on failure the caller's value is untouched.
                nValue = Convert.ToUInt16(sb.ToString());
                bLoad = true;
            }
            catch (Exception)
            {
                bLoad = false;
            }

            return bLoad;
        }

        /// <summary>
        /// 設定データ取得
        /// <param name="strXmlDataName">データ名</param>
        /// <param name="nValue">データ値格納先</param>
        /// <returns>true:正常 false:エラー</returns>
        public bool LoadSettingDataValue(string strXmlDataName, ref ushort nValue)
        {
            bool bLoad = false;

            try
            {
                StringBuilder sb = new StringBuilder(10);
                // Tries the current user's data first, using the same 10-character buffer and mode
                // argument 0 as the default read.
                if (AppTeamCommon.Models.NativeMethods.PdUwpXmlLoadCurrentUser(UIITEM_NAME , strXmlDataName, 0, sb, sb.Capacity) != RESULT_XML_DATA_SUCCESS)
                {
                    throw new Exception();
                }

                nValue = Convert.ToUInt16(sb.ToString());
                bLoad = true;
            }
            catch (Exception)
            {
                // B#27279 対応のため、カレントユーザでのロードがエラーになったときのみ、
                // 全ユーザでのロードを試みます
                StringBuilder sb = new StringBuilder(10);
                // This all-user fallback runs only after the current-user read failed or its text
                // did not parse, and it passes 1 where the other calls pass 0. A parse exception
                // here is not caught in this method; it reaches the caller, where the property
                // getters catch it.
                if( AppTeamCommon.Models.NativeMethods.PdUwpXmlLoadAllUser(UIITEM_NAME , strXmlDataName, 1, sb, sb.Capacity) != RESULT_XML_DATA_SUCCESS )
                {
                    bLoad = false;
                }
                else
                {
                    nValue = Convert.ToUInt16(sb.ToString());
                    bLoad = true;
                }
            }

            return bLoad;
        }

        /// <summary>
        /// 設定データ保存
        /// <param name="strXmlDataName">データ名</param>
        /// <param name="nValue">データ値</param>
        /// <returns>true:正常 false:エラー</returns>
        public bool SaveSettingDataValue(string strXmlDataName, ushort nValue)
        {
            bool bSave = false;

            try
            {
                // The value is written as its decimal text, so true becomes "1" and a time of 5
                // becomes "5". The property setters ignore the returned flag.
                if (AppTeamCommon.Models.NativeMethods.PdUwpXmlSaveCurrentUser(UIITEM_NAME , strXmlDataName, 0, string.Format("{0}", nValue)) != RESULT_XML_DATA_SUCCESS)
                {
                    throw new Exception();
                }

                bSave = true;
            }
            catch (Exception)
            {
                bSave = false;
            }

            return bSave;
        }

        /// <summary>
        /// 通知モード（ミニポップアップ）
        /// </summary>
        public bool NotifyModeMiniPopup
        {
            get
            {
                try
                {
                    // デフォルト値は default_MiniPopup 
                    ushort nValue = Convert.ToUInt16(default_MiniPopup);
                    // Reads current-user data, then all-user data. Any read failure, or a value
                    // other than 0 or 1, throws into the catch, which returns default_MiniPopup; a
                    // stored 7 therefore reads as the default, not as true.
                    if (LoadSettingDataValue(PPOPUP_DATA_NOTIFY_MINIPOPUP, ref nValue) == false)
                    {
                        throw new Exception();
                    }
                    if (nValue != 0 && nValue != 1)
                    {
                        throw new Exception();
                    }
                    return Convert.ToBoolean(nValue);
                }
                catch (Exception)
                {
                    // 通知モード
                    // 設定値が存在しない場合はデフォルト値(OverWrit変更分)を返却にて対応
                    return default_MiniPopup;
                }
            }
            set
            {
                // XMLへの書き込みを行う
                ushort nValue = Convert.ToUInt16(value);
                // Writes 1 or 0 to current-user data only, and the success flag is dropped, so a
                // failed save is not reported from here.
                SaveSettingDataValue(PPOPUP_DATA_NOTIFY_MINIPOPUP, nValue);
            }
        }

        /// <summary>
        /// ミニポップアップ表示時間
        /// </summary>
        public ushort NotifyModeMiniPopupTime
        {
            get
            {
                // デフォルト値は default_FlashIcon 
                ushort nValue = Convert.ToUInt16(default_FlashIcon);

                try
                {
                    // A failed read throws, so the catch returns default_MiniPopupTime. The
                    // initial nValue is overwritten on success and is never returned on failure.
                    if (LoadSettingDataValue(PPOPUP_DATA_NOTIFY_MINIPOPUP_TIME, ref nValue) == false)
                    {
                        throw new Exception();
                    }
                    // 秒表示値より大きい場合はエラー
                    if (nValue > DEFAULT_MINIPOPUP_TIME_MAX)
                    {
                        throw new Exception();
                    }

                    // The result is 0 to 5, which equals the combo index of the matching item
                    // built in UserControl_Loaded.
                    return nValue;
                }
                catch (Exception)
                {
                    // 値が無い場合等は default_MiniPopupTime を代入
                    // B#27279 共通なので default_FlashIcon ではなく default_MiniPopupTime に
                    // 設定を合わせました
                    return default_MiniPopupTime;
                }
            }
            set
            {
                // XMLへの書き込みを行う
                Convert.ToUInt16(value);
                // There is no range check here. Callers pass either a combo item's Time (0 to 5)
                // or default_MiniPopupTime.
                SaveSettingDataValue(PPOPUP_DATA_NOTIFY_MINIPOPUP_TIME, value);
            }
        }

        /// <summary>
        /// 通知モード（フラッシュアイコン）
        /// </summary>
        public bool NotifyModeFlashIcon
        {
            get
            {
                // デフォルト値は default_FlashIcon 
                ushort nValue = Convert.ToUInt16(default_FlashIcon);

                try
                {
                    // Same pattern as NotifyModeMiniPopup: a read failure or a value outside 0 and
                    // 1 gives default_FlashIcon.
                    if (LoadSettingDataValue(PPOPUP_DATA_NOTIFY_FLASHICON, ref nValue) == false)
                    {
                        throw new Exception();
                    }
                    if (nValue != 0 && nValue != 1)
                    {
                        throw new Exception();
                    }

                    return Convert.ToBoolean(nValue);
                }
                catch (Exception)
                {
                    // 通知モード
                    // 設定値が存在しない場合はデフォルト値(OverWrit変更分)を返却にて対応
                    return default_FlashIcon;
                }
            }
            set
            {
                // XMLへの書き込みを行う
                ushort nValue = Convert.ToUInt16(value);
                SaveSettingDataValue(PPOPUP_DATA_NOTIFY_FLASHICON, nValue);
            }
        }

        /// <summary>
        /// 通知モード（ビープ音）
        /// </summary>
        public bool NotifyModeBeepSound
        {
            get
            {
                try
                {
                    // デフォルト値は default_BeepSound 
                    ushort nValue = Convert.ToUInt16(default_BeepSound);
                    // Same pattern as the other boolean getters: an unreadable value or one
                    // outside 0 and 1 gives default_BeepSound.
                    if (LoadSettingDataValue(PPOPUP_DATA_NOTIFY_BEEPSOUND, ref nValue) == false)
                    {
                        throw new Exception();
                    }
                    if (nValue != 0 && nValue != 1)
                    {
                        throw new Exception();
                    }

                    return Convert.ToBoolean(nValue);
                }
                catch (Exception)
                {
                    // 通知モード
                    // 設定値が存在しない場合はデフォルト値(OverWrit変更分)を返却にて対応
                    return default_BeepSound;
                }
            }
            set
            {
                // XMLへの書き込みを行う
                ushort nValue = Convert.ToUInt16(value);
                SaveSettingDataValue(PPOPUP_DATA_NOTIFY_BEEPSOUND, nValue);
            }
        }

        /// <summary>
        /// タスクトレイアイコン
        /// </summary>
        public bool TaskTrayIcon
        {
            get
            {
                try
                {
                    // デフォルト値は default_TaskTrayIcon
                    ushort nValue = Convert.ToUInt16(default_TaskTrayIcon);
                    // Same pattern again: an unreadable value or one outside 0 and 1 gives
                    // default_TaskTrayIcon.
                    if (LoadSettingDataValue(PPOPUP_DATA_TASKTRAYICON, ref nValue) == false)
                    {
                        throw new Exception();
                    }
                    if (nValue != 0 && nValue != 1)
                    {
                        throw new Exception();
                    }

                    return Convert.ToBoolean(nValue);
                }
                catch (Exception)
                {
                    // 通知モード
                    // 設定値が存在しない場合はデフォルト値(OverWrit変更分)を返却にて対応
                    return default_TaskTrayIcon;
                }
            }
            set
            {
                // XMLへの書き込みを行う
                ushort nValue = Convert.ToUInt16(value);
                SaveSettingDataValue(PPOPUP_DATA_TASKTRAYICON, nValue);
            }
        }

        /// <summary>
        /// ロード完了チェック
        /// </summary>
        public bool LoadedSuccess
        {
            get
            {
                // True only when the constructor received a common control and found both the
                // required directory and the executable. RestoreDefault uses the same flag to
                // decide whether to show its error.
                return _bloaded;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="aCommonCtrl">共通情報クラス</param>
        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();

            // A null common control leaves the control empty: no DataContext is set, the defaults
            // stay at their constants and _bloaded stays false.
            if (aCommonCtrl == null)
                return;
            _CommonCtrl = aCommonCtrl;

            // バインド
            this.DataContext = _CommonCtrl.GetDashboardDataContext();

            // ユーザーコントロールの必要ファイル存在チェック
            if (this.IsExsistControlFiles() == false)
                return;

            // Defaults are read only when the required files exist. The returned flag is ignored,
            // so _bloaded becomes true even if the lock was busy and the constant defaults were
            // kept.
            this.LoadSettingDefault();
            _bloaded = true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            // This guard makes a second Loaded event return at once, so timers are not created
            // twice and handlers are not attached twice.
            if (_bInitialized)
            {
                return;
            }

            // 初期化　※　パネル初期表示と、Back時の再表示で2回呼び出される可能性あり
            lblNotifyMode.Content = Dashboard.Properties.Resources.UI0038_NOTIFY_SUB_TITLE_MODE;
            lblMiniPopupTime.Content = Dashboard.Properties.Resources.UI0038_MINIPOPUP_TIME_LABEL;
            checkNotifyPopup.Content = Dashboard.Properties.Resources.UI0038_NOTIFY_MODE_POPUP;
            checkDispTaskTray.Content = Dashboard.Properties.Resources.UI0038_DISP_TASKTRAY;
            checkNotifyFlashIcon.Content = Dashboard.Properties.Resources.UI0038_NOTIFY_MODE_FLASH_ICON;
            checkNotifySound.Content = Dashboard.Properties.Resources.UI0038_NOTIFY_MODE_SOUND;

            lblNotifyContent.Content = Dashboard.Properties.Resources.UI0038_NOTIFY_SUB_TITLE_CONTENT;
            btnSetting.Content = Dashboard.Properties.Resources.FRAMEWORK_ADVANCED;

            lblNotifyConfirm.Content = Dashboard.Properties.Resources.UI0038_NOTIFY_SUB_TITLE_CONFIRM;
            btnCheck.Content = Dashboard.Properties.Resources.UI0038_CONFIRM_INFORMATION;
            btnHistory.Content = Dashboard.Properties.Resources.UI0038_CONFIRM_HISTORY;
            btnDownload.Content = Dashboard.Properties.Resources.UI0038_CONFIRM_DOWNLOAD;

            btnRestoreDefault.Content = Dashboard.Properties.Resources.FRAMEWORK_RESTORE_DEFAULT;

            // The selection handler is detached while the combo is rebuilt and preselected,
            // because Clear and setting SelectedIndex raise SelectionChanged and would otherwise
            // save a time and run /REFRESH. It is attached again at the end.
            cmbboxMinipopupTimer.SelectionChanged -= new SelectionChangedEventHandler(cmbboxMinipopupTimer_SelectionChanged);
            cmbboxMinipopupTimer.Items.Clear();
            // Items 0 and 1 use their own labels, and items 2 to 5 format their number into a
            // shared label, so each item's Time equals its index. LoadSettings relies on this to
            // select by Time.
            cmbboxMinipopupTimer.Items.Add( new MiniPopupTimerComboBoxItem(0, Dashboard.Properties.Resources.UI0038_MINIPOPUP_TIME_INFINITY) );
            cmbboxMinipopupTimer.Items.Add( new MiniPopupTimerComboBoxItem(1, Dashboard.Properties.Resources.UI0038_MINIPOPUP_TIME_SCALE_1) );
            for(int i = 2; i < MINIPOPUP_TIMER_COUNT; i++)
            {
                MiniPopupTimerComboBoxItem cb_item = new MiniPopupTimerComboBoxItem(Convert.ToUInt16(i), String.Format(Dashboard.Properties.Resources.UI0038_MINIPOPUP_TIME_SCALE,i));
                cmbboxMinipopupTimer.Items.Add(cb_item);
            }
            // R#78089・97748 で初期表示は∞を選択状態にする
            cmbboxMinipopupTimer.SelectedIndex = 0;
            // Both information panels start hidden; LoadSettings shows each one only when the
            // resident app reports it enabled.
            panelWebUpdate.Visibility = Visibility.Collapsed;
            panelPromotion.Visibility = Visibility.Collapsed;

            // The 3-second wait for the app's window and the lock retry timer are created here, so
            // both timer fields are null until the first Loaded event.
            _timerCheckPPopup = new DispatcherTimer(DispatcherPriority.Normal);
            _timerCheckPPopup.Interval = new TimeSpan(0, 0, 0, 3, 0);
            _timerCheckPPopup.Tick += new EventHandler(PPopupExeWaitTimer_Tick);

            _timerCheckMutex = new DispatcherTimer(DispatcherPriority.Normal);
            _timerCheckMutex.Interval = new TimeSpan(0, 0, 0, 0, CHECK_MUTEX_INTERVAL);
            _timerCheckMutex.Tick += new EventHandler(MutexReleaseWaitTimer_Tick);

            cmbboxMinipopupTimer.SelectionChanged += new SelectionChangedEventHandler(cmbboxMinipopupTimer_SelectionChanged);

            _bInitialized = true;
        }

        /// <summary>
        /// Each tick checks for the app's window, and while it is absent the timer keeps running
        /// with the controls disabled. Once the window is found, the timer stops, the controls come
        /// back and settings are loaded under the lock. If the lock is busy, that load is skipped
        /// and the timer is not restarted.
        /// </summary>
        private void PPopupExeWaitTimer_Tick(object sender, System.EventArgs e)
        {
            // 起動中を確認
            if (IsRunnningPPopup())
            {
                _timerCheckPPopup.Stop();
                EnableControls(true);
                using (CMultipleInstancePreventer transactionMutex = new CMultipleInstancePreventer(PPOPUP_LOCAL_MUTEX_NAME))
                {
                    if (transactionMutex.GetMutex() == false)
                    {
                        return;
                    }

                    // 設定読み込み
                    LoadSettings();
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Retries after a user change found the lock busy. Each failed tick increments the
        /// counter, and after more than CHECK_MUTEX_COUNT_MAX failures the timer stops, an error is
        /// shown and the controls are re-enabled. Once the lock is obtained, values are reloaded
        /// from storage, so the controls show what is stored; the change that started the wait is
        /// not written here.
        /// </summary>
        private void MutexReleaseWaitTimer_Tick(object sender, System.EventArgs e)
        {
            using (CMultipleInstancePreventer transactionMutex = new CMultipleInstancePreventer(PPOPUP_LOCAL_MUTEX_NAME))
            {
                if (transactionMutex.GetMutex() == false)
                {
                    _timerCheckMutexCount++;
                    if (_timerCheckMutexCount > CHECK_MUTEX_COUNT_MAX)
                    {
                        // タイマー停止
                        _timerCheckMutex.Stop();
                        _timerCheckMutexCount = 0;
                        // エラーメッセージボックス
                        MessageBox.Show(string.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, Dashboard.Properties.Resources.UI0038_ItemName), Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);

                        EnableControls(true);
                        RefreshDefaultButton();
                        return;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    _timerCheckMutex.Stop();
                    _timerCheckMutexCount = 0;
                    LoadSettings();
                    EnableControls(true);
                    RefreshDefaultButton();
                }
            }
        }

        /// <summary>
        /// 起動中であるかを確認
        /// </summary>
        /// <param name=""></param>
        /// <returns>起動中 true, 起動されていない falseを返す</returns>
        private bool IsRunnningPPopup()
        {
            IntPtr hPanelWnd = IntPtr.Zero;

            // The app counts as running when any top-level window with class PPOPUP_WCLASS exists.
            // The window title is not checked, since null is passed.
            hPanelWnd = NativeMethods.FindWindow(PPOPUP_WCLASS, null);
            if (hPanelWnd == IntPtr.Zero)
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// コントロール群の有効無効を設定する
        /// </summary>
        /// <param name="bEnable">有効無効ステータス</param>
        public void EnableControls(bool bEnable)
        {
            // Every editable control and button follows bEnable. When enabling, the flash-icon box
            // is then limited to the tray-icon box's checked state, so flashing is offered only
            // while the tray icon is shown.
            lblMiniPopupTime.IsEnabled = bEnable;
            checkNotifyPopup.IsEnabled = bEnable;
            checkDispTaskTray.IsEnabled = bEnable;
            checkNotifyFlashIcon.IsEnabled = bEnable;
            checkNotifySound.IsEnabled = bEnable;
            cmbboxMinipopupTimer.IsEnabled = bEnable;
            btnRestoreDefault.IsEnabled = bEnable;
            btnSetting.IsEnabled = bEnable;
            btnCheck.IsEnabled = bEnable;
            btnHistory.IsEnabled = bEnable;
            btnDownload.IsEnabled = bEnable;
            btnHistoryPromotion.IsEnabled = bEnable;

            if (bEnable)
            {
                // アイコン点滅はタスクトレイアイコンの表示状態に合わせる
                checkNotifyFlashIcon.IsEnabled = checkDispTaskTray.IsChecked.Value;
            }
        }

        /// <summary>
        /// 通知モードを読み込む
        /// </summary>
        /// <param name=""></param>
        /// <returns>読み込みに成功はtrue, 失敗はfalseを返す</returns>
        public bool LoadSettings()
        {
            // Without the app's window, the controls are disabled and false is returned. Once
            // UserControl_Loaded has created the timer, the 3 s poll is also started, so settings
            // load when the app appears.
            if( !IsRunnningPPopup() )
            {
                EnableControls(false);
                if (_bInitialized)
                {
                    _timerCheckPPopup.Start();
                }
                return false;
            }

            // イベント無効化
            checkNotifyPopup.Click -= new RoutedEventHandler(checkNotifyPopup_Click);
            checkNotifySound.Click -= new RoutedEventHandler(checkNotifySound_Click);
            checkDispTaskTray.Click -= new RoutedEventHandler(checkDispTaskTray_Click);
            checkNotifyFlashIcon.Click -= new RoutedEventHandler(checkNotifyFlashIcon_Click);
            // SelectionChanged fires when SelectedIndex is set below. Without this detach, loading
            // would write the time back and run /REFRESH, and each handler is reattached after the
            // values are in place.
            cmbboxMinipopupTimer.SelectionChanged -= new SelectionChangedEventHandler(cmbboxMinipopupTimer_SelectionChanged);

            // Each getter performs its own native read with the all-user fallback and returns the
            // default on failure, so these four lines make up to eight native calls.
            checkNotifyPopup.IsChecked = NotifyModeMiniPopup;
            checkNotifyFlashIcon.IsChecked = NotifyModeFlashIcon;
            checkNotifySound.IsChecked = NotifyModeBeepSound;
            checkDispTaskTray.IsChecked = TaskTrayIcon;

            if (checkDispTaskTray.IsChecked == false)
            {
                // タスクトレイアイコンが無効があれば、
                // アイコン点滅は無効
                checkNotifyFlashIcon.IsEnabled = false;
            }

            // The getter returns 0 to 5, so one of the six items built in UserControl_Loaded
            // matches; for example, a stored 2 selects index 2 and the loop stops there.
            ushort nMiniPopupTime = NotifyModeMiniPopupTime;
            for(int i = 0; i < cmbboxMinipopupTimer.Items.Count; i++)
            {
                if( (cmbboxMinipopupTimer.Items.GetItemAt(i) as MiniPopupTimerComboBoxItem).Time == nMiniPopupTime )
                {
                    cmbboxMinipopupTimer.SelectedIndex = i;
                    break;
                }
            }

            // イベント有効化
            checkNotifyPopup.Click += new RoutedEventHandler(checkNotifyPopup_Click);
            checkNotifySound.Click += new RoutedEventHandler(checkNotifySound_Click);
            checkDispTaskTray.Click += new RoutedEventHandler(checkDispTaskTray_Click);
            checkNotifyFlashIcon.Click += new RoutedEventHandler(checkNotifyFlashIcon_Click);
            cmbboxMinipopupTimer.SelectionChanged += new SelectionChangedEventHandler(cmbboxMinipopupTimer_SelectionChanged);

            // Each visibility check runs the executable and waits for it, for up to EXEC_APP_WAIT
            // ms each, while the lock taken by the caller is still held.
            panelWebUpdate.Visibility = Visibility.Collapsed;
            if (IsShowWebInformationButton() == true)
            {
                panelWebUpdate.Visibility = Visibility.Visible;
            }

            panelPromotion.Visibility = Visibility.Collapsed;
            if (IsShowPromotionInformationButton() == true)
            {
                panelPromotion.Visibility = Visibility.Visible;
            }

            // This runs after the checkboxes are set, so the restore button matches the
            // just-loaded values; IsDefault rereads them from storage.
            RefreshDefaultButton();

            return true;
        }

        /// <summary>
        /// パネル表示切替でパネル表示時に呼ばれる
        /// </summary>
        /// <param name=""></param>
        private void StackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
   			// Acts only when the panel becomes visible. The load is deferred through the
   			// dispatcher and is skipped silently when the lock is busy, leaving the controls as
   			// they were.
   			if ((bool)e.NewValue == true)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    using (CMultipleInstancePreventer transactionMutex = new CMultipleInstancePreventer(PPOPUP_LOCAL_MUTEX_NAME))
                    {
                        if (transactionMutex.GetMutex() == false)
                        {
                            return;
                        }

                        // 設定読み込み
                        LoadSettings();
                    }
                }));
            }
        }

        /// <summary>
        /// 通知モードが変更されたらユーザーアイテム本体へ通知する
        /// </summary>
        /// <param name="aSettingChangedEvent">通知先のイベントオブジェクト</param>
        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            // Only one handler is kept, so a later call replaces the earlier one. It is raised
            // after each change with the originating event args, or with null from RestoreDefault.
            _SettingChangedEvent = aSettingChangedEvent;
        }

        /// <summary>
        /// タスクトレイアイコン
        /// </summary>
        /// <param name="bDispMode">アイコン表示モード(TRUE:表示、FALSE:非表示)</param>
        /// <param name="bDispError">エラー表示モード(TRUE:有効、FALSE:無効)</param>
        /// <returns></returns>
        private bool UpdateTaskTrayIcon(bool bDispMode, bool bDispError)
        {
            // Runs /ICONON or /ICONOFF through the executable. With bDispError false, the message
            // here is suppressed and the caller shows its own.
            if (bDispMode == true)
            {
                if (ShowPPopupTaskTrayIcon() == false)
                {
                    // エラー表示
                    if (bDispError == true)
                    {
                        MessageBox.Show(string.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, checkDispTaskTray.Content.ToString()), Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                    }
                    return false;
                }
            }
            else
            {
                if (HidePPopupTaskTrayIcon() == false)
                {
                    // エラー表示
                    if (bDispError == true)
                    {
                        MessageBox.Show(string.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, checkDispTaskTray.Content.ToString()), Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                    }
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 復元ボタンを適合に応じて切り替える
        /// 通知モード・ミニポップアップ表示継続時間一定時間
        /// </summary>
        /// <param name=""></param>
        public void RefreshDefaultButton()
        {
            // IsDefault reads all five stored values, so the button state comes from storage, not
            // from the checkboxes.
            if (IsDefault() == true)
            {
                btnRestoreDefault.IsEnabled = false;
                return;
            }

            btnRestoreDefault.IsEnabled = true;
        }

        /// <summary>
        /// リストア処理 (デフォルト値に戻す)
        /// 通知モード
        /// saveフラグはfalse
        /// </summary>
        /// <param name=""></param>
        /// <returns>処理が成功した場合はtrueを返し、失敗した場合はfalseを返します</returns>
        public bool RestoreDefault()
        {
            try
            {
                // Defaults are written only while the app's window exists; otherwise the throw
                // below routes to the catch and nothing is written.
                if (IsRunnningPPopup() == true)
                {
                    // Each setter saves to current-user data and ignores its own result, so a
                    // failed save still reaches the change event and the method still returns
                    // true.
                    NotifyModeMiniPopup = default_MiniPopup;
                    NotifyModeFlashIcon = default_FlashIcon;
                    NotifyModeBeepSound = default_BeepSound;
                    NotifyModeMiniPopupTime = default_MiniPopupTime;
                    TaskTrayIcon = default_TaskTrayIcon;

                    // 表示を変えるため、モード変更通知イベントを使用
                    if (_SettingChangedEvent != null)
                        _SettingChangedEvent(this, null);
                }
                else
                {
                    throw new Exception();
                }

            }
            catch (Exception)
            {
                // エラーが発生してもリストア自体は継続する
                // フォームロード後にアドバンス設定のリストア操作が出来るので、
                // miniPopupにロード成功した場合のみリストアエラーチェックする
                if (_bloaded == true)
                {
                    // エラーメッセージそのものはリストアパネルを介していない場合に表示する
                    if (_CommonCtrl.GetDashboardDataContext().RestoreDefaultMode == false)
                    {
                        // The message is shown only when the control loaded and the restore was
                        // not requested through the host's restore mode. Every failure path
                        // returns false.
                        MessageBox.Show(string.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, Dashboard.Properties.Resources.UI0038_ItemName), Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// デフォルト値の反応
        /// 通知モード
        /// </summary>
        /// <param name=""></param>
        /// <returns>デフォルト状態の場合はtrueを返し、違う値の場合はfalseを返します</returns>
        public bool IsDefault()
        {
            // Makes five stored reads and compares each with its default. A value that cannot be
            // read comes back as its default, so an unreadable setting counts as default.
            if (NotifyModeMiniPopup == default_MiniPopup &&
                NotifyModeFlashIcon == default_FlashIcon &&
                NotifyModeBeepSound == default_BeepSound &&
                NotifyModeMiniPopupTime == default_MiniPopupTime &&
                TaskTrayIcon == default_TaskTrayIcon
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 「ポップアップで通知する」イベント
        /// </summary>
        private void checkNotifyPopup_Click(object sender, RoutedEventArgs e)
        {
            // Controls stay disabled while the write is in progress. If the lock is busy, they
            // stay disabled until MutexReleaseWaitTimer_Tick reloads or gives up.
            EnableControls(false);

            using (CMultipleInstancePreventer transactionMutex = new CMultipleInstancePreventer(PPOPUP_LOCAL_MUTEX_NAME))
            {
                // A busy lock hands over to the retry timer and returns before /REFRESH and the
                // change event, so the host is not told about this click.
                if (transactionMutex.GetMutex() == false)
                {
                    _timerCheckMutexCount = 0;
                    _timerCheckMutex.Start();
                    return;
                }

                // 通知モードの変更
                NotifyModeMiniPopup = (sender as CheckBox).IsChecked.Value;
                EnableControls(true);
                RefreshDefaultButton();
            }

            // /REFRESH runs after the using block, so the lock is already released when the
            // executable is started and waited on.
            if (RefreshNotifyMode() == false)
            {
                // エラーメッセージボックス
                MessageBox.Show(string.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, Dashboard.Properties.Resources.UI0038_ItemName), Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }

            // 通知モード変更イベントをコール
            if (_SettingChangedEvent != null)
                _SettingChangedEvent(this, e);
        }

        /// <summary>
        /// 「アイコン点滅する」イベント
        /// </summary>
        private void checkNotifyFlashIcon_Click(object sender, RoutedEventArgs e)
        {
            // Follows the same sequence as checkNotifyPopup_Click (disable, lock or retry, save,
            // re-enable, /REFRESH, change event) for the flash-icon value.
            EnableControls(false);

            using (CMultipleInstancePreventer transactionMutex = new CMultipleInstancePreventer(PPOPUP_LOCAL_MUTEX_NAME))
            {
                if (transactionMutex.GetMutex() == false)
                {
                    _timerCheckMutexCount = 0;
                    _timerCheckMutex.Start();
                    return;
                }

                // アイコン点滅モードの変更
                NotifyModeFlashIcon = (sender as CheckBox).IsChecked.Value;
                EnableControls(true);
                RefreshDefaultButton();
            }

            if (RefreshNotifyMode() == false)
            {
                // エラーメッセージボックス
                MessageBox.Show(string.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, Dashboard.Properties.Resources.UI0038_ItemName), Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }

            // 通知モード変更イベントをコール
            if (_SettingChangedEvent != null)
                _SettingChangedEvent(this, e);
        }

        /// <summary>
        /// 「ビープ音」イベント
        /// </summary>
        private void checkNotifySound_Click(object sender, RoutedEventArgs e)
        {
            // Follows the same sequence as checkNotifyPopup_Click for the beep-sound value.
            EnableControls(false);

            using (CMultipleInstancePreventer transactionMutex = new CMultipleInstancePreventer(PPOPUP_LOCAL_MUTEX_NAME))
            {
                if (transactionMutex.GetMutex() == false)
                {
                    _timerCheckMutexCount = 0;
                    _timerCheckMutex.Start();
                    return;
                }

                // ビープ音モードの変更
                NotifyModeBeepSound = (sender as CheckBox).IsChecked.Value;
                EnableControls(true);
                RefreshDefaultButton();
            }

            if (RefreshNotifyMode() == false)
            {
                // エラーメッセージボックス
                MessageBox.Show(string.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, Dashboard.Properties.Resources.UI0038_ItemName), Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }

            // 通知モード変更イベントをコール
            if (_SettingChangedEvent != null)
                _SettingChangedEvent(this, e);
        }

        /// <summary>
        /// 「アイコンを表示する」イベント
        /// </summary>
        private void checkDispTaskTray_Click(object sender, RoutedEventArgs e)
        {
            EnableControls(false);

            using (CMultipleInstancePreventer transactionMutex = new CMultipleInstancePreventer(PPOPUP_LOCAL_MUTEX_NAME))
            {
                if (transactionMutex.GetMutex() == false)
                {
                    _timerCheckMutexCount = 0;
                    _timerCheckMutex.Start();
                    return;
                }

                // タスクトレイアイコン表示モードの変更
                TaskTrayIcon = (sender as CheckBox).IsChecked.Value;
                // Flash icon is offered only while the tray icon is shown; EnableControls(true)
                // just below applies the same rule again from the checkbox state.
                checkNotifyFlashIcon.IsEnabled = (sender as CheckBox).IsChecked.Value;
                EnableControls(true);
                RefreshDefaultButton();
            }

            // The tray command runs outside the lock with its own message suppressed, so a failure
            // shows only the generic message below.
            if (UpdateTaskTrayIcon((sender as CheckBox).IsChecked.Value, false) == false)
            {
                // エラーメッセージボックス
                MessageBox.Show(string.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, Dashboard.Properties.Resources.UI0038_ItemName), Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }

            // 通知モード変更イベントをコール
            if (_SettingChangedEvent != null)
                _SettingChangedEvent(this, e);
        }

        /// <summary>
        /// 「詳細設定」イベント
        /// </summary>
        private void btnSetting_Click(object sender, RoutedEventArgs e)
        {
            // Opens the app's settings by posting to its window rather than starting the
            // executable. A missing window shows the launch-failure message.
            if (ShowPPopupSetting() == false)
            {
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// 「パネル最新情報を確認します」イベント
        /// </summary>
        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            // Runs /CHECK through the executable. A failed start, a timeout or an exit code of -1
            // shows the launch-failure message.
            if (CheckPPopupInformation() == false)
            {
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// 「WindowsUpdateの情報を確認します　ダウンロード」イベント
        /// </summary>
        private void btnDownload_Click(object sender, RoutedEventArgs e)
        {
            // Runs /DOWNLOAD, with the same failure handling as btnCheck_Click.
            if (CheckPPopupDownload() == false)
            {
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// 「WindowsUpdateの情報を確認します　ニュース・アップデート履歴」イベント
        /// </summary>
        private void btnHistory_Click(object sender, RoutedEventArgs e)
        {
            // Runs /HISTORY ppoprss, with the same failure handling as btnCheck_Click.
            if (ShowPPopupHistory() == false)
            {
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// 「情報を確認します　おすすめ情報・Web限定オファー履歴」イベント
        /// </summary>
        private void btnHistoryPromotion_Click(object sender, RoutedEventArgs e)
        {
            // Runs /HISTORY ppopprm, with the same failure handling as btnCheck_Click.
            if (ShowPPopupHistoryPromotion() == false)
            {
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
        }

        /// <summary>
        ///  ミニポップアップ表示時間コンボボックスのアイテム
        /// </summary>
        public class MiniPopupTimerComboBoxItem
        {
            /// <summary>
            /// The seconds value saved when this item is selected. It is fixed at construction and
            /// equals the item's index in the combo.
            /// </summary>
            private ushort m_time;
            private string m_name = "";

            public MiniPopupTimerComboBoxItem(ushort time, string name)
            {
                this.m_time = time;
                this.m_name = name;
            }

            public ushort Time
            {
                get { return m_time; }
            }
            public string Name
            {
                get { return m_name; }
            }

            /// <summary>
            /// Returns the label, which the ComboBox uses as display text unless a template or
            /// DisplayMemberPath is set.
            /// </summary>
            public override string ToString()
            {
                return m_name;
            }
        }

        private void cmbboxMinipopupTimer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = (ComboBox)sender;

            // 無効値が複数ある場合は、再度ロードしないと選択状態がデフォルト値のままに見える場合がある
            if (cb.SelectedIndex == -1)
            {
                return;
            }

            // From here the flow matches the checkbox handlers: disable, take the lock or start
            // the retry timer, save, re-enable, then run /REFRESH and raise the change event.
            EnableControls(false);

            using (CMultipleInstancePreventer transactionMutex = new CMultipleInstancePreventer(PPOPUP_LOCAL_MUTEX_NAME))
            {
                if (transactionMutex.GetMutex() == false)
                {
                    _timerCheckMutexCount = 0;
                    _timerCheckMutex.Start();
                    return;
                }

                ushort nCurrentMiniPopupTime = NotifyModeMiniPopupTime;

                // ミニポップアップ表示時間
                // スクロールアップでSelectedobjectが変更された場合は、
                // 設定が合っておらず、スルーしたいが、スクロールダウンすると、
                // 選択した値が SelectedItemであることが設定できないため。
                MiniPopupTimerComboBoxItem item = null;

                // Items are the MiniPopupTimerComboBoxItem objects built in UserControl_Loaded, so
                // the selected item's Time is the seconds value to save; for example, index 5
                // saves 5.
                item = (MiniPopupTimerComboBoxItem)cb.Items.GetItemAt(cb.SelectedIndex);

                if (item != null)
                {
                    NotifyModeMiniPopupTime = item.Time;
                }

                EnableControls(true);
                RefreshDefaultButton();
            }

            if (RefreshNotifyMode() == false)
            {
                // エラーメッセージボックス
                MessageBox.Show(string.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, Dashboard.Properties.Resources.UI0038_ItemName), Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }

            // 通知モード変更イベントをコール
            if (_SettingChangedEvent != null)
                _SettingChangedEvent(this, e);

        }

        /// <summary>
        /// デフォルトに戻すイベント
        /// </summary>
        private void btnRestoreDefault_Click(object sender, RoutedEventArgs e)
        {
            EnableControls(false);

            using (CMultipleInstancePreventer transactionMutex = new CMultipleInstancePreventer(PPOPUP_LOCAL_MUTEX_NAME))
            {
                if (transactionMutex.GetMutex() == false)
                {
                    _timerCheckMutexCount = 0;
                    _timerCheckMutex.Start();
                    return;
                }

                // デフォルトに戻す
                RestoreDefault();
                // RestoreDefault's result is not checked. LoadSettings then shows whatever is
                // stored and turns handlers off while it sets the controls, so no extra saves
                // happen.
                LoadSettings();
                EnableControls(true);
                RefreshDefaultButton();
            }

            // A single /REFRESH follows all five restored values, run after the lock is released.
            if (RefreshNotifyMode() == false)
            {
                // エラーメッセージボックス
                MessageBox.Show(string.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, Dashboard.Properties.Resources.UI0038_ItemName), Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }

        }

        /// <summary>
        /// 設定の復元を行う
        /// UI独自の保存形式であるため、UI独自処理
        /// <param name="targetResource">復元元のリソースオブジェクト</param>
        /// <returns>成功ならtrue、失敗ならfalse</returns>
        /// </summary> 
        public bool ImportSettings(object targetResource)
        {
            // 設定はXMLではないため設定のインポートは行わない
            return false;
        }

        /// <summary>
        /// 設定の書き出しを行う
        /// UI独自の保存形式であるため、UI独自処理
        /// <param name="targetResource">書き出し先のresourceオブジェクト</param>
        /// <returns>成功ならtrue、失敗ならfalse</returns>
        /// </summary> 
        public bool ExportSettings(object targetResource)
        {
            // 設定はXMLではないため設定のエクスポートは行わない
            return false;
        }

        /// <summary>
        /// 必要ファイルの存在チェック
        /// </summary>
        /// <returns>有：true  無：false</returns>
        public bool IsExsistControlFiles()
        {
            // ユーザーコントロール定義のディレクトリパス
            if (System.IO.Directory.Exists(((CommonControl)_CommonCtrl).DllControlPath()) == false)
                return false;

            // 常駐アプリケーションの実行ファイル
            if (System.IO.File.Exists(GetExecAppFilePath()) == false)
                return false;

            return true;
        }

        /// <summary>
        /// 常駐アプリケーション実行ファイルの取得
        /// </summary>
        /// <returns>アプリの実行ファイル（パス付き）</returns>
        public string GetExecAppFilePath()
        {
            // Joins DllControlPath and EXEC_APP_FILE_NAME with a backslash. _CommonCtrl must be a
            // CommonControl, or the cast throws InvalidCastException.
            return string.Format("{0}\\{1}", ((CommonControl)_CommonCtrl).DllControlPath(), EXEC_APP_FILE_NAME);
        }

        /// <summary>
        /// コマンドの実行
        /// </summary>
        /// <param name="strCmd">コマンド内容</param>
        /// <param name="nResult">コマンドの実行結果</param>
        /// <returns>bool：プロセスの起動状態（true:起動成功, false:起動失敗）</returns>
        private bool ExecApp(string strCmd, ref int nResult)
        {
            // Returns false when the process cannot be started, is still running after
            // EXEC_APP_WAIT (10 s), exits with -1, or throws. Otherwise nResult gets the exit code
            // and the result is true; for example, exit code 1 gives true with nResult 1.
            try
            {
                using (System.Diagnostics.Process p = new Process())
                {
                    p.StartInfo.FileName = GetExecAppFilePath();
                    p.StartInfo.Arguments = strCmd;

                    // 実行開始を確認
                    if (p.Start() == false)
                    {
                        // 起動失敗
                        return false;
                    }

                    // Blocks the calling UI thread for up to 10 s. A process that runs longer is
                    // not stopped by disposing the Process object and is reported as a failure.
                    p.WaitForExit(EXEC_APP_WAIT);

                    // 終了状態を確認
                    if (p.HasExited == false)
                    {
                        // 起動失敗
                        return false;
                    }
                    // Only -1 counts as failure here; other codes, including other negatives, are
                    // passed back for the caller to judge.
                    if (p.ExitCode == CMD_RESULT_FAILED)
                    {
                        return false;
                    }

                    // nResult is written only on success, so callers start it at CMD_RESULT_FAILED
                    // to tell a failed run apart.
                    nResult = p.ExitCode;
                }
            }
            catch (Exception)
            {
                // 通知モード反映エラーに関わるため、ここで処理を抜ける
                return false;
            }

            return true;
        }

        /// <summary>
        /// タスクトレイアイコン表示
        /// </summary>
        /// <param name=""></param>
        /// <returns>処理が成功した場合はtrueを返し、失敗した場合はfalseを返します</returns>
        private bool ShowPPopupTaskTrayIcon()
        {
            // Only ExecApp's true or false matters here and the exit code is discarded, as in the
            // other single-command wrappers below.
            int nCmdResult = CMD_RESULT_FAILED;

            return ExecApp(CMD_ICON_ON, ref nCmdResult);
        }

        /// <summary>
        /// タスクトレイアイコン非表示
        /// </summary>
        /// <param name=""></param>
        /// <returns>処理が成功した場合はtrueを返し、失敗した場合はfalseを返します</returns>
        private bool HidePPopupTaskTrayIcon()
        {
            int nCmdResult = CMD_RESULT_FAILED;

            return ExecApp(CMD_ICON_OFF, ref nCmdResult);
        }

        /// <summary>
        /// 通知モード切替を反映する
        /// </summary>
        /// <param name=""></param>
        /// <returns>処理が成功した場合はtrueを返し、失敗した場合はfalseを返します</returns>
        private bool RefreshNotifyMode()
        {
            int nCmdResult = CMD_RESULT_FAILED;

            return ExecApp(CMD_NOTIFY_RFRESH, ref nCmdResult);
        }


        /// <summary>
        /// 起動しているプロセスのメッセージを送信し、パネルを展開する。
        /// </summary>
        /// <param name=""></param>
        /// <returns>処理が成功した場合はtrueを返し、失敗した場合はfalseを返します</returns>
        private bool ShowPPopupSetting()
        {
            IntPtr target = IntPtr.Zero;
            target = NativeMethods.FindWindow(PPOPUP_WCLASS, null);
            if (target == IntPtr.Zero)
            {
                return false;
            }

            try
            {
                // Posts WM_COMMAND with IDM_SETUP in the low word and 0 in the high word, without
                // waiting for the window to handle it; PostMessage returns 0 on failure.
                if (NativeMethods.PostMessage(target, WM_COMMAND, (IntPtr)MakeWParam(IDM_SETUP, 0), (IntPtr)0) == 0)
                {
                    return false;
                }

                // Brings the app's window to the front after the post; the result is not checked.
                NativeMethods.SetForegroundWindow(target);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected long MakeWParam(int l, int h)
        {
            // Packs l as the low word and h as the high word of the WPARAM; the int result widens
            // to long and is cast to IntPtr by the caller.
            return MakeLong(l, h);
        }

        protected int MakeLong(int a, int b)
        {
            // Keeps the low 16 bits of a, then ORs in the low 16 bits of b shifted up by 16; the
            // trailing mask with -1 leaves the value unchanged. For example, a = 0x8007 and b = 0
            // give 0x00008007, while b = 1 would give 0x00018007.
            return (a & 0xffff) | ((int)(b & 0xffff) << 16) & unchecked((int)0xffffffff);
        }

        /// <summary>
        /// パネル最新情報を確認します
        /// </summary>
        /// <returns>処理が成功した場合はtrueを返し、失敗した場合はfalseを返します</returns>
        private bool CheckPPopupInformation()
        {
            int nCmdResult = CMD_RESULT_FAILED;

            return ExecApp(CMD_CHECK, ref nCmdResult);
        }

        /// <summary>
        /// WindowsUpdateのダウンロード画面を開く、を確認します
        /// </summary>
        /// <returns>処理が成功した場合はtrueを返し、失敗した場合はfalseを返します</returns>
        private bool CheckPPopupDownload()
        {
            int nCmdResult = CMD_RESULT_FAILED;

            return ExecApp(CMD_DOWNLOAD, ref nCmdResult);
        }

        /// <summary>
        /// ヒストリーを起動します(WindowsUpdate)
        /// </summary>
        /// <returns>処理が成功した場合はtrueを返し、失敗した場合はfalseを返します</returns>
        private bool ShowPPopupHistory()
        {
            int nCmdResult = CMD_RESULT_FAILED;

            return ExecApp(CMD_HISTORY_RSS, ref nCmdResult);
        }

        /// <summary>
        /// ヒストリーを起動します(プロモーション)
        /// </summary>
        /// <returns>処理が成功した場合はtrueを返し、失敗した場合はfalseを返します</returns>
        private bool ShowPPopupHistoryPromotion()
        {
            int nCmdResult = CMD_RESULT_FAILED;

            return ExecApp(CMD_HISTORY_PRM, ref nCmdResult);
        }

        /// <summary>
        /// WindowsUpdateメニュー情報を確認する
        /// </summary>
        /// <param name=""></param>
        /// <returns>処理結果（true:表示する / false:表示しない）</returns>
        private bool IsShowWebInformationButton()
        {
            int nCmdResult = CMD_RESULT_FAILED;

            if (ExecApp(CMD_ISENABLE_SETUP_RSS, ref nCmdResult) == false)
            {
                return false;
            }
            else
            {
                // Exit code 1 shows the panel, and 0 hides it. Any other code, or a failed run,
                // also hides it; for example, exit code 2 fails the second check and returns
                // false.
                if (nCmdResult == CMD_RESULT_FAILED)
                {
                    return false;
                }
                if (nCmdResult != RESULT_XML_DATA_SUCCESS && nCmdResult != RESULT_XML_DATA_FAILED)
                {
                    return false;
                }

                return Convert.ToBoolean(nCmdResult);
            }
        }

        /// <summary>
        /// プロモーション情報確認メニュー情報を確認する
        /// </summary>
        /// <param name=""></param>
        /// <returns>処理結果（true:表示する / false:表示しない）</returns>
        private bool IsShowPromotionInformationButton()
        {
            int nCmdResult = CMD_RESULT_FAILED;

            // Uses the same exit-code mapping as IsShowWebInformationButton, for the promotion
            // panel, through /ISENABLESETUP ppopprm.
            if (ExecApp(CMD_ISENABLE_SETUP_PRM, ref nCmdResult) == false)
            {
                return false;
            }
            else
            {
                if (nCmdResult == CMD_RESULT_FAILED)
                {
                    return false;
                }
                if (nCmdResult != RESULT_XML_DATA_SUCCESS && nCmdResult != RESULT_XML_DATA_FAILED)
                {
                    return false;
                }

                return Convert.ToBoolean(nCmdResult);
            }
        }

        /// <summary>
        /// 外部or内部アプリからの設定を操作する 
        /// </summary>
        /// <param name="cmd">コマンド名の文字列</param>
        /// <param name="args">コマンド文字列配列</param>
        /// <param name="offline">現在はtureで呼ばれることはない</param>
        /// <returns>結果は、0：成功 0以外は全て異常系。</returns>
        public int PDAliasCommand(string cmd, string[] args, bool offline)
        {
            // Set
            string strCmdSet = PDAliasClientModel.Commands.Set.ToString();

            // Only the Set command is handled; any other cmd returns CMD_RESULT_FAILED without
            // looking at args.
            if (cmd == strCmdSet)
            {
                int nCmdResult = CMD_RESULT_FAILED;

                // Arguments are matched case-insensitively, one at a time. Unknown entries are
                // skipped, and the first recognised one decides the result, so later arguments are
                // never examined; an empty args array returns CMD_RESULT_FAILED.
                foreach (string param in args)
                {
                    // 内部コマンドが存在した場合は、CMD差し替え
                    switch (param.ToLower())
                    {
                        case "/startup":
                        case "/setting":
                        case "/refresh":
                        case "/showtab ppophdd":
                        case "/hidetab ppophdd":
                        case "/showtab ppoprss":
                        case "/hidetab ppoprss":
                        case "/history ppoprss":
                        case "/showtab ppopreg":
                        case "/hidetab ppopreg":
                        case "/showtab ppopbat":
                        case "/hidetab ppopbat":
                        case "/showtab ppopanm":
                        case "/hidetab ppopanm":
                        case "/showtab ppopprm":
                        case "/hidetab ppopprm":
                        case "/history ppopprm":
                        case "/showtab ppoprcvr":
                        case "/hidetab ppoprcvr":
                        case "/showtab ppophdmi":
                        case "/hidetab ppophdmi":
                        case "/showtab ppopvsew":
                        case "/hidetab ppopvsew":
                        case "/isenable ppopreg":
                        case "/isenable ppophdd":
                        case "/isenable ppoprss":
                        case "/isenable ppopbat":
                        case "/isenable ppopanm":
                        case "/isenable ppopprm":
                        case "/initialdlg 0":
                        case "/initialdlg 1":
                        case "/check":
                        case "/download":
                        case "/isenable ppoprcvr":
                        case "/isenable ppophdmi":
                        case "/isenable ppopvsew":
                        case "/isenablesetup ppophdd":  // G4_NG#59959対応
                        case "/isenablesetup ppoprss":
                        case "/isenablesetup ppopreg":
                        case "/isenablesetup ppopbat":
                        case "/isenablesetup ppopanm":
                        case "/isenablesetup ppopprm":
                        case "/isenablesetup ppoprcvr":
                        case "/isenablesetup ppophdmi":
                        case "/isenablesetup ppopvsew":
                            // The lowered argument goes to the executable as its command line, and
                            // its exit code becomes the result. For example, /IsEnable ppoprss
                            // exiting with 1 returns 1, while a failed run returns -1.
                            if (ExecApp(param.ToLower(), ref nCmdResult) == false)
                                return CMD_RESULT_FAILED;
                            else
                                return nCmdResult;
                        // Tray-icon requests go through the UI thread, where the checkbox is set
                        // and its click handler run. The value is saved, /ICONON or /ICONOFF is
                        // run and the change event fires, just as for a user click.
                        case "/iconoff":
                        case "/iconon":
                            // GUI変更のために　Dispatcherで再起動
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // タスクトレイの表示切替　を呼び出し 
                                checkDispTaskTray.IsChecked = (param.ToLower() == "/iconon");
                                checkDispTaskTray_Click(checkDispTaskTray, new RoutedEventArgs());
                            }));

                            // Returns success as soon as the work is queued, before the switch has
                            // run. A later failure shows a message box but cannot change this
                            // result.
                            return CMD_RESULT_SUCCESS;
                    }
                }

                // 上記以外の場合はエラー
                return CMD_RESULT_FAILED;
            }

            return CMD_RESULT_FAILED;
        }

        #region APIリンク定義
        /// <summary>
        /// アクセスが必要な Win32 APIのリンクを提供
        /// </summary>
        /// <remarks>
        /// 他にアンマネージド リソースに関しての情報が必要な場合は、
        /// MSDNを参照して下さい。
        /// </remarks>
        internal static class NativeMethods
        {
            /// <summary>
            /// ウィンドウグループ内の最初の最上位ウィンドウの検索結果ハンドルを検索する。
            /// </summary>
            /// <param name="lpClassName">翼ウィンドウのクラス名</param>
            /// <param name="lpWindowName">ウィンドウ名</param>
            /// <returns>指定された文字列に一致するウィンドウのハンドル。見つからなかった場合は0</returns>
            [DllImport("user32.dll", SetLastError = true, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            internal static extern IntPtr FindWindow([MarshalAs(UnmanagedType.LPStr)] string lpClassName, [MarshalAs(UnmanagedType.LPStr)] string lpWindowName);

            /// <summary>
            /// 指定ハンドル(ウィンドウ）のアプリをフォアグランドで実行
            /// </summary>
            /// <param name="hWnd">アプリのウィンドウハンドル</param>
            [DllImport("user32.dll", SetLastError = true)]
            internal static extern bool SetForegroundWindow(IntPtr hWnd);

            /// <summary>
            /// 指定のアプリにメッセージをPOSTする
            /// </summary>
            /// <param name="hWnd">アプリのウィンドウハンドル</param>
            /// <param name="msg">ポストするメッセージ</param>
            /// <param name="wParam">第一パラメータ</param>
            /// <param name="lParam">第二パラメータ</param>
            [DllImport("user32.dll", SetLastError = true)]
            internal static extern int PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
        }
        #endregion

    }
}
