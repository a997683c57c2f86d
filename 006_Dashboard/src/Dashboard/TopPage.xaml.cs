/*
 * Code-behind for the dashboard's main window. Startup loads default, user and admin settings into
 * one shared data context, then checks the BIOS manufacturer and opens a driver on a background
 * task. It then builds one main-item button per plugin listed in the items XML and sizes the
 * window from the smallest monitor work area. With a non-null pdAliasCommand the window is
 * zero-sized and hidden from the taskbar, and the application shuts down with PDAliasReturnCode
 * once loading ends. Otherwise a named-pipe service stays open whose callbacks marshal onto the UI
 * thread. Selection then flows from MainItem_Clicked through the sub-item list to SubItem_Clicked
 * and MoveFocus.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Dashboard.Common;
using Microsoft.Win32;
using Lorvolin.Misc;
using WpfModernStandby;
using Application = System.Windows.Application;
using IPlugin = Dashboard.IPlugin;
using ListBox = System.Windows.Controls.ListBox;
using Rectangle = System.Windows.Shapes.Rectangle;

#endregion

namespace Dashboard;

/// <summary>
/// TopPage.xaml の相互作用ロジック
/// </summary>
public partial class TopPage : Window
{
    /// <summary>
    /// Chains to the main constructor first, so these assignments override any names restored from
    /// the user settings XML. SetMainItems uses SelectedMainItemName to choose which main item to
    /// pseudo-click. MoveFocus consumes _scrollTargetUiItemName once the sub item is shown.
    /// </summary>
    public TopPage(bool aAdminMode, bool aDebugMode, bool aRestoreDefaultMode, string aRestoreDefaultTarget,
        string pdAliasCommand, string pdAliasSubCommand, string[] pdAliasArgs, string targetMi, string targetSi,
        string targetUi) : this(aAdminMode, aDebugMode, aRestoreDefaultMode, aRestoreDefaultTarget, pdAliasCommand,
        pdAliasSubCommand, pdAliasArgs)
    {
        _DashboardDataContext.SelectedMainItemName = targetMi;
        _DashboardDataContext.SelectedSubItemName = targetSi;
        _scrollTargetUiItemName = targetUi;
    }

    #region メンバ

    /// <summary>
    /// Holds the plugin most recently built in SetMainItems. It is assigned inside a
    /// Dispatcher.Invoke on the UI thread and read back on the loading task after that Invoke
    /// returns.
    /// </summary>
    private IPlugin _TmpPlugin;
    private readonly ItemsXML _MainItemsXML = new();
    /// <summary>
    /// Shared state for the whole window. It is passed by ref to the settings loaders, the settings
    /// control and each MiItems plugin, so their changes are visible here.
    /// </summary>
    private DashboardDateContext _DashboardDataContext;
    /// <summary>
    /// Main item whose panel is shown now. It is null while the settings page is open, because
    /// OpenSettingWindow clears it.
    /// </summary>
    private UserControlMainItem _SelectedMainItem;
    private UserControlSubItem _SelectedSubItem;
    /// <summary>
    /// Static, so the driver opened by the loading task is reachable from Window_Closing, which
    /// closes it.
    /// </summary>
    private static CMiscDLL cMiscDLL;
    /// <summary>
    /// Cancelled in Window_Closing to end the pipe-host loop, and disposed only in Window_Closed,
    /// after that cancellation.
    /// </summary>
    private readonly CancellationTokenSource _CancelEvent = new();
    /// <summary>
    /// A 1 ms timer that defers item loading until the dispatcher has finished the current work.
    /// Its tick stops it, so loading starts once per timer.
    /// </summary>
    private DispatcherTimer SetMainItemTimer;
    private DispatcherTimer EndRestoreDefaultModeTimer;
    /// <summary>
    /// True while the settings page is shown. OpenSettingWindow does nothing while it is set.
    /// </summary>
    private bool _bSelectedSettingButton;
    private UserControl _UCSettings;
    private readonly UserSettingXML UserSettingXMLManager = new();
    /// <summary>
    /// Both init flags make the next MoveFocus skip focus traversal and clear them.
    /// MainItem_Clicked sets _mainItemInit again on every main-item click.
    /// </summary>
    private bool _subItemInit = true;
    private bool _mainItemInit = true;
    /// <summary>
    /// Stored as SelectedMainItemName while settings are open, so SetMainItems reopens the settings
    /// page on the next start.
    /// </summary>
    private const string MIPDSETTINGS = "MiPDSettings";
    private ModernStandbyEvent _ModernStandby;
    private DispatcherTimer DisplayChangedTimer;
    /// <summary>
    /// One-shot scroll target. MoveFocus scrolls to it and then sets it to null.
    /// </summary>
    private string _scrollTargetUiItemName = "";

    #endregion

    #region コンストラクタ

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="aAdminMode">症状再現&Log採取モード</param>
    /// <param name="aDebugMode">デバッグ用モード</param>
    public TopPage(bool aAdminMode, bool aDebugMode, bool aRestoreDefaultMode, string aRestoreDefaultTarget,
        string pdAliasCommand, string pdAliasSubCommand, string[] pdAliasArgs)
    {
        // Named XAML elements such as UCProgressDots and InitializingLabel exist only after this
        // call.
        InitializeComponent();
        // Any command-line command runs without a taskbar entry. SetlayoutWindow also makes such a
        // window borderless and zero-sized.
        if (pdAliasCommand != null)
            ShowInTaskbar = false;

        // StartUp path: default skin only, no settings restore, no DataContext binding and no pipe
        // host. SetMainItemTimer_Tick closes the window once the driver check and item loading
        // end.
        if (pdAliasCommand == "StartUp")
        {
            _DashboardDataContext = new DashboardDateContext(CommonConstant.DEFAULT_SKIN);
            _DashboardDataContext.PDAliasCommand = pdAliasCommand;
            // The 1 ms interval makes the tick run after the constructor returns, not inside it.
            SetMainItemTimer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher)
            {
                Interval = new TimeSpan(0, 0, 0, 0, 1)
            };
            SetMainItemTimer.Tick += SetMainItemTimer_Tick;
            SetMainItemTimer.Start();
        }
        else
        {
            // The dots animate during loading; SetMainItems calls CountUp once per plugin.
            UCProgressDots.Start();

            _DashboardDataContext = new DashboardDateContext(CommonConstant.DEFAULT_SKIN);
            // Order matters: defaults first, then user settings over them, then the admin temp
            // file over both.
            UserSettingXMLManager.ResotreDataFromDafaultSettingsXML(ref _DashboardDataContext);
            UserSettingXMLManager.ResotreDataFromUserSettingsXML(ref _DashboardDataContext);

            // TempファイルからAdmin設定をインポートする
            var AdminSettingXMLManager = new AdminSettingXML();
            AdminSettingXMLManager.RestoreDataFromXML(ref _DashboardDataContext,
                CommonConstant.SETTING_TEMPFILE_NAME);

            // Plugin control folder next to the running assembly, with a trailing backslash.
            _DashboardDataContext.ControlFolderPath =
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Control\\";
            _DashboardDataContext.Administrator = CheckAdmin.IsRunAsAdmin();
            // Zero size keeps the window invisible until SetlayoutWindow computes the real size.
            DataContext = _DashboardDataContext;
            Width = 0;
            Height = 0;

            // Starts DisplayChangedTimer, whose tick redoes layout and reopens the current page
            // one second later.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;

            // A WorkArea change, for example a moved taskbar, redoes the layout immediately.
            SystemParameters.StaticPropertyChanged += SystemParameters_StaticPropertyChanged;
            SizeChanged += MainWindow_SizeChanged;

            if (aAdminMode) _DashboardDataContext.DisplayAdminSetting = true;

            if (aDebugMode) _DashboardDataContext.DebugMode = true;

            // In restore mode SetMainItems does not place any panels. It shows the restored label
            // and shuts the application down two seconds later.
            if (aRestoreDefaultMode)
            {
                _DashboardDataContext.RestoreDefaultMode = true;
                _DashboardDataContext.RestoreDefaultTarget = aRestoreDefaultTarget;
                InitializingLabel.Text = Properties.Resources.FRAMEWORK_RESTORING;
            }

            // Stored even when null. Null marks interactive mode for SetlayoutWindow, SetMainItems
            // and the pipe host below.
            _DashboardDataContext.PDAliasCommand = pdAliasCommand;
            _DashboardDataContext.PDAliasSubCommand = pdAliasSubCommand;
            _DashboardDataContext.PDAliasArgs = pdAliasArgs;
            _DashboardDataContext.PDAliasReturnCode = 0;

            // Built once and reused every time OpenSettingWindow shows the settings page.
            _UCSettings = new UserControlSettings(ref _DashboardDataContext);

            SetlayoutWindow();

            // Pipe host for commands sent by other processes. It starts only in interactive mode,
            // because a command run returns at once.
            Task.Run(async () =>
            {
                if (_DashboardDataContext.PDAliasCommand != null) return;

                try
                {
                    // Every callback follows the same pattern. It sets the code to -1, then runs
                    // the UI work through Dispatcher.Invoke, which blocks until that work ends. It
                    // returns 1 on success or 0 on an exception to the pipe caller. A -1 return
                    // means the work never assigned a code.
                    var model = new PDAliasServerModel();

                    // Close runs on the UI thread. If closing throws, the caller gets 0.
                    model.OnClose += () =>
                    {
                        _DashboardDataContext.PDAliasReturnCode = -1;
                        Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                Close();
                                _DashboardDataContext.PDAliasReturnCode = 1;
                            }
                            catch (Exception)
                            {
                                _DashboardDataContext.PDAliasReturnCode = 0;
                            }
                        }));
                        return _DashboardDataContext.PDAliasReturnCode;
                    };
                    // Brings the window forward through SetForeGround, restoring it first if
                    // minimized.
                    model.OnForeground += () =>
                    {
                        _DashboardDataContext.PDAliasReturnCode = -1;
                        Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                SetForeGround();
                                _DashboardDataContext.PDAliasReturnCode = 1;
                            }
                            catch (Exception)
                            {
                                _DashboardDataContext.PDAliasReturnCode = 0;
                            }
                        }));
                        return _DashboardDataContext.PDAliasReturnCode;
                    };
                    // Closes the window if it is already foreground, otherwise brings it forward.
                    model.OnForegroundOrClose += () =>
                    {
                        _DashboardDataContext.PDAliasReturnCode = -1;
                        Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                SetForegroundOrClose();
                                _DashboardDataContext.PDAliasReturnCode = 1;
                            }
                            catch (Exception)
                            {
                                _DashboardDataContext.PDAliasReturnCode = 0;
                            }
                        }));
                        return _DashboardDataContext.PDAliasReturnCode;
                    };
                    // A UI item matches when its ToString starts with item, it shows a restore
                    // button and it is not at its defaults. First evaluates the lazy Select only
                    // until one match, so only that item runs its Default command. With no match,
                    // First throws, the inner catch swallows it, and -1 is returned.
                    model.OnDefault += item =>
                    {
                        _DashboardDataContext.PDAliasReturnCode = -1;
                        Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                try
                                {
                                    var result = _DashboardDataContext.UiItems.Where(ui =>
                                            ui.UiItem.ToString().IndexOf(item) == 0 && ui.UiItem.DLLInfo.DisplayRestoreButton &&
                                            !ui.UiItem.IsDefault())
                                        .Select(ui => ui.UiItem.PDAliasCommand(@"Default", new[] { "" }, true));
                                    _DashboardDataContext.PDAliasReturnCode = result.First();
                                }
                                catch (Exception)
                                {
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }));
                        return _DashboardDataContext.PDAliasReturnCode;
                    };
                    // Min evaluates the whole sequence, so Default runs on every matching item and
                    // the lowest code is returned. For example codes 1, 0, 1 give 0. With no
                    // matching item Min throws, the inner catch keeps -1, and the outer handler
                    // that sets 0 is not reached.
                    model.OnDefaultAll += () =>
                    {
                        _DashboardDataContext.PDAliasReturnCode = -1;
                        Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                try
                                {
                                    var result = _DashboardDataContext.UiItems.Where(
                                            ui => ui.UiItem.DLLInfo.DisplayRestoreButton && !ui.UiItem.IsDefault())
                                        .Select(ui => ui.UiItem.PDAliasCommand(@"Default", new[] { "" }, true));
                                    _DashboardDataContext.PDAliasReturnCode = result.Min();
                                }
                                catch (Exception)
                                {
                                }
                            }
                            catch (Exception)
                            {
                                _DashboardDataContext.PDAliasReturnCode = 0;
                            }
                        }));
                        return _DashboardDataContext.PDAliasReturnCode;
                    };
                    // Prefix match on the item name as in OnDefault, but without the restore
                    // filters. Only the first match runs cmd with arg, and its code is returned.
                    model.OnCommand += (cmd, item, arg) =>
                    {
                        _DashboardDataContext.PDAliasReturnCode = -1;
                        Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                var result = _DashboardDataContext.UiItems.Where(ui => ui.UiItem.ToString().IndexOf(item) == 0)
                                    .Select(ui => ui.UiItem.PDAliasCommand(cmd, arg, true));
                                _DashboardDataContext.PDAliasReturnCode = result.First();
                            }
                            catch (Exception)
                            {
                            }
                        }));
                        return _DashboardDataContext.PDAliasReturnCode;
                    };
                    // Reuses the same navigation as a user click. A name with no matching panel
                    // leaves the page unchanged and still returns 1.
                    model.OnNavigate += (mi, si, ui) =>
                    {
                        _DashboardDataContext.PDAliasReturnCode = -1;
                        Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                NavigateToSpecifiedMiSiUi(mi, si, ui);
                                _DashboardDataContext.PDAliasReturnCode = 1;
                            }
                            catch (Exception)
                            {
                                _DashboardDataContext.PDAliasReturnCode = 0;
                            }
                        }));
                        return _DashboardDataContext.PDAliasReturnCode;
                    };

                    using (var host = new ServiceHost(model, new Uri(@"net.pipe://localhost")))
                    {
                        host.AddServiceEndpoint(typeof(IPDAliasContract), new NetNamedPipeBinding(), "PDAlias");
                        host.Open();
                        while (!_CancelEvent.IsCancellationRequested)
                        {
                            await Task.Delay(1000, _CancelEvent.Token);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }, _CancelEvent.Token);
        }
    }

    /// <summary>
    /// Records the three target names, finds the first placed panel whose DLL name matches mi, and
    /// clicks it. The foreach cast assumes every GridMainItem child is a UserControlMainItem. With
    /// no match, null is passed and MainItem_Clicked only resets _mainItemInit.
    /// </summary>
    private void NavigateToSpecifiedMiSiUi(string mi, string si, string ui)
    {
        _DashboardDataContext.SelectedMainItemName = mi;
        _DashboardDataContext.SelectedSubItemName = si;
        _scrollTargetUiItemName = ui;
        var list = new List<UserControlMainItem>();
        foreach (UserControlMainItem item in GridMainItem.Children)
        {
            list.Add(item);
        }

        var targetClickItem = list
            .Where(x => x.MainItemDllName == _DashboardDataContext.SelectedMainItemName).FirstOrDefault();

        MainItem_Clicked(targetClickItem, null);
    }

    #endregion

    /// <summary>
    /// ウィンドウサイズが変わった際にSetlayoutWindowChangedを呼び出す
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SystemParameters_StaticPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only the WorkArea property triggers a re-layout; other system-parameter changes are
        // ignored.
        if (e.PropertyName == "WorkArea") SetlayoutWindow();
    }

    /// <summary>
    /// ウィンドウのロード
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // Layout runs again here, now that the window exists and its Content has an actual size.
        SetlayoutWindow();

        // MainWindowハンドル取得
        _DashboardDataContext.hWndTopPage = new WindowInteropHelper(this).Handle;
        // The message hook below must be attached after the handle is read, because the hook is
        // added through HwndSource for that handle.
        _DashboardDataContext.TopPageLoaded = true;
        HwndSource.FromHwnd(_DashboardDataContext.hWndTopPage).AddHook(WndProc);

        // Registers the window handle with MessageSendMySelf.
        var MyselfMessager = new MessageSendMySelf();
        MyselfMessager.RegisterMessage(_DashboardDataContext.hWndTopPage);

        // ModernStandbyEvent is given this window.
        _ModernStandby = new ModernStandbyEvent(this, true);

        // Interactive loading starts here rather than in the constructor, so hWndTopPage and the
        // message hook exist before plugins load.
        SetMainItemTimer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher)
        {
            Interval = new TimeSpan(0, 0, 0, 0, 1)
        };
        SetMainItemTimer.Tick += SetMainItemTimer_Tick;
        SetMainItemTimer.Start();

        // Created but not started. SystemEvents_DisplaySettingsChanged starts it, and its tick
        // stops it again.
        DisplayChangedTimer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher)
        {
            Interval = new TimeSpan(0, 0, 0, 1, 0)
        };
        DisplayChangedTimer.Tick += DisplayChangedTimer_Tick;
    }

    /// <summary>
    /// closingのイベント
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Window_Closing(object sender, CancelEventArgs e)
    {
        // Flags the shared context that the window is closing.
        if (_DashboardDataContext != null) _DashboardDataContext.DieSoon = true;

        // Closes the driver opened by the loading task, if that task got far enough to create it.
        if (cMiscDLL != null) cMiscDLL.CloseDriver();

        // Ends the pipe-host loop in the background task.
        _CancelEvent.Cancel();
    }

    private void Window_Closed(object sender, EventArgs e)
    {
        // Disposal waits until Closed, so the Cancel in Window_Closing has already run.
        _CancelEvent.Dispose();
    }

    /// <summary>
    /// 他プロセスからMessageを受信した際のイベント
    /// </summary>
    /// <param name="hwnd"></param>
    /// <param name="msg"></param>
    /// <param name="wParam"></param>
    /// <param name="lParam"></param>
    /// <param name="handled"></param>
    /// <returns></returns>
    private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        // Only the two message numbers below are acted on. Every message returns IntPtr.Zero, and
        // only the first case sets handled.
        switch (msg)
        {
            case 32778: // msg=32778 自分のMainWindowがアクティブ化される
                SetForeGround();
                handled = true; // handledにtrueを設定
                break;
            case 34560: // msg=34560 UIアイテムのメッセージ受信
                // Invoke runs on the UI thread and blocks until the command returns.
                Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        // wParam becomes a four-digit item prefix; for example wParam 12 gives
                        // "Ui0012". The first UI item whose ToString starts with it runs
                        // PostMessage with lParam as text, and its code is stored in
                        // PDAliasReturnCode.
                        var item = $@"Ui{wParam.ToString("D4")}";

                        var result = _DashboardDataContext.UiItems.Where(ui => ui.UiItem.ToString().IndexOf(item) == 0)
                            .Select(ui => ui.UiItem.PDAliasCommand(@"PostMessage", new[] { lParam.ToString() }, true));
                        _DashboardDataContext.PDAliasReturnCode = result.First();
                    }
                    catch (Exception)
                    {
                    }
                }));
                break;
        }

        return IntPtr.Zero;
    }

    /// <summary>
    /// TopPageを前面表示
    /// </summary>
    private void SetForeGround()
    {
        // A minimized window is restored first so that bringing it forward makes it visible.
        if (WindowState == WindowState.Minimized) WindowState = WindowState.Normal;

        var handle = new WindowInteropHelper(this).Handle;
        var fw = new ForegroundWindow();
        fw.SetForeground(handle);
    }

    /// <summary>
    /// アクティブならウィンドウを閉じて、非アクティブなら前面表示
    /// </summary>
    private void SetForegroundOrClose()
    {
        var handle = new WindowInteropHelper(this).Handle;
        var fw = new ForegroundWindow();

        // Toggle: an active window closes, any other state brings it to the front. An exception
        // from Close is swallowed.
        if (fw.IsForeground(handle))
            try
            {
                Close();
            }
            catch (Exception)
            {
            }
        else
            SetForeGround();
    }

    /// <summary>
    /// Xmlから読込んだ情報でMainItemの生成
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SetMainItemTimer_Tick(object sender, EventArgs e)
    {
        // Stopping first makes this tick run once per timer start.
        SetMainItemTimer.Stop();

        var token = _CancelEvent.Token;

        // Driver checks and plugin loading run off the UI thread. Every UI change below goes
        // through Dispatcher.Invoke.
        var task1 = new Task(() =>
        {
            var err = MiscError.MISC_SUCCESS;

            try
            {
                // Null when the registry value is missing. Null matches neither name and takes the
                // failure path.
                var systemManufacturer = Registry
                    .GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "SystemManufacturer", null)
                    ?.ToString();

                // The manufacturer must equal one of two fixed strings exactly. Otherwise the
                // throw leaves err at MISC_SUCCESS, the catch turns it into MISC_UNKNOWN, and the
                // default case shows the invalid-signature label.
                if (new[] { "Lorvolin Corporation", "Lorvolin Connect Co., Ltd." }.FirstOrDefault(v =>
                        v == systemManufacturer) == null)
                    throw new Exception();

                // The embedded resource's bytes are read whole and handed to CMiscDLL.
                using (var stream = Assembly.GetExecutingAssembly()
                           .GetManifestResourceStream("Dashboard.Resources.PFunc"))
                {
                    var data = new byte[stream.Length];
                    stream.Read(data, 0, data.Length);
                    stream.Close();

                    cMiscDLL = new CMiscDLL(data);
                    err = cMiscDLL.OpenDriver();
                    // OpenDriver returning MISC_0021 is treated the same as success.
                    if (err == MiscError.MISC_0021)
                        err = MiscError.MISC_SUCCESS;

                    if (err != MiscError.MISC_SUCCESS)
                        throw new Exception();

                    string modelId = null;
                    // Model ID and model name are read with a length of 20 each. Either failure
                    // becomes MISC_NOT_CALLED, which shows the misc-error label.
                    err = cMiscDLL.GetModelNumber(MiscModelNoType.MODEL_NO_ID, ref modelId, 20);
                    if (err != MiscError.MISC_SUCCESS)
                    {
                        err = MiscError.MISC_NOT_CALLED;
                        throw new Exception();
                    }

                    string modelName = null;
                    err = cMiscDLL.GetModelNumber(MiscModelNoType.MODEL_NO_MODEL, ref modelName, 20);
                    if (err != MiscError.MISC_SUCCESS)
                    {
                        err = MiscError.MISC_NOT_CALLED;
                        throw new Exception();
                    }

                    // The context receives the driver and model values only after both reads
                    // succeed.
                    _DashboardDataContext.MiscDLL = cMiscDLL;
                    _DashboardDataContext.ModelId = modelId;
                    _DashboardDataContext.ModelName = modelName;
                }
            }
            catch (Exception)
            {
                // Exceptions thrown while err is still success become MISC_UNKNOWN. An error code
                // already set, such as one from OpenDriver, is kept and picks its case below.
                if (err == MiscError.MISC_SUCCESS)
                    err = MiscError.MISC_UNKNOWN;
            }

            // Success builds the items. MISC_NOT_CALLED and MISC_0021 show the misc-error label.
            // Any other code shows the invalid-signature label. Each failure stops the progress
            // dots.
            switch (err)
            {
                case MiscError.MISC_SUCCESS:
                    // Runs on this background task; SetMainItems marshals its own UI work.
                    SetMainItems();

                    // In restore mode the initializing overlay stays up, because SetMainItems
                    // replaces its label with the restored text.
                    if (_DashboardDataContext.RestoreDefaultMode == false)
                        Dispatcher.Invoke(new Action(() =>
                        {
                            UCProgressDots.Stop();
                            InitializingGrid.Visibility = Visibility.Collapsed;
                            SettingButtonGrid.Visibility = Visibility.Visible;
                        }), DispatcherPriority.Render);

                    break;
                case MiscError.MISC_NOT_CALLED:
                case MiscError.MISC_0021:
                    Dispatcher.Invoke(new Action(() =>
                    {
                        UCProgressDots.Stop();
                        InitializingLabel.Text = Properties.Resources.FRAMEWORK_MISC_ERROR;
                    }));
                    break;
                default:
                    Dispatcher.Invoke(new Action(() =>
                    {
                        UCProgressDots.Stop();
                        InitializingLabel.Text = Properties.Resources.FRAMEWORK_INVALID_SIGNATURE;
                    }));
                    break;
            }

            //normetix.exeの終了処理
            if (_DashboardDataContext.PDAliasCommand == "StartUp")
                Dispatcher.Invoke(new Action(() => { Close(); }));
        }, token);

        task1.Start();
    }

    /// <summary>
    /// Xmlから読込んだ情報でMainItem,SubItemの生成
    /// </summary>
    /// <returns>テスト実行結果</returns>
    private bool SetMainItems()
    {
        var appPath = CommonConstant.APP_ROOT;

        // Serves both as the next column index and as the count of panels placed so far.
        var ColumnCount = 0;
        UserControlMainItem FirstMainItem = null;
        UserControlMainItem SelectedMainItem = null;
        try
        {
            // Each plugin is constructed on the UI thread, one per MiItems entry in the items XML
            // order. Its result is checked here on the background task.
            foreach (var mi in _DashboardDataContext.ItemsXml.MiItems)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    // Dllの読込み＆実行＆タスク作成（XmlにあるDLLを順にロード）
                    _TmpPlugin = new MiItems(mi, ref _DashboardDataContext);
                    UCProgressDots.CountUp();
                }));
                // Dllの読込み＆実行＆タスク作成に成功したら
                if (_TmpPlugin != null && _TmpPlugin.DLLInfo.Initialized &&
                    _TmpPlugin.DLLInfo.Panel != null && !_DashboardDataContext.RestoreDefaultMode)
                {
                    // イベントハンドラ追加
                    ((UserControlMainItem)_TmpPlugin.DLLInfo.Panel).MainItem_ClickedEvent +=
                        MainItem_Clicked;
                    ((UserControlMainItem)_TmpPlugin.DLLInfo.Panel).SubItem_ClickedEvent +=
                        SubItem_Clicked;
                    ((UserControlMainItem)_TmpPlugin.DLLInfo.Panel).SubItemList_ClickedEvent +=
                        SubItemList_Clicked;

                    // Each placed panel gets a new column in row 0. All columns share the
                    // "MainItem" size group.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        // カラムを追加
                        var newCol = new ColumnDefinition
                        {
                            SharedSizeGroup = "MainItem"
                        };
                        GridMainItem.ColumnDefinitions.Add(newCol);
                        // Gridに配置
                        Grid.SetRow((UIElement)_TmpPlugin.DLLInfo.Panel, 0);
                        Grid.SetColumn((UIElement)_TmpPlugin.DLLInfo.Panel, ColumnCount);
                        ColumnCount++;
                        GridMainItem.Children.Add((UIElement)_TmpPlugin.DLLInfo.Panel);
                    }));

                    // The first placed panel is the fallback selection when no saved name matches.
                    if (ColumnCount == 1) FirstMainItem = (UserControlMainItem)_TmpPlugin.DLLInfo.Panel;

                    // With duplicate DLL names, the last matching panel wins.
                    if (_DashboardDataContext.SelectedMainItemName != null)
                        if (((UserControlMainItem)_TmpPlugin.DLLInfo.Panel).MainItemDllName ==
                            _DashboardDataContext.SelectedMainItemName)
                            SelectedMainItem = (UserControlMainItem)_TmpPlugin.DLLInfo.Panel;
                }
            }

            // Selection priority in interactive mode is a panel matching the saved name, then the
            // settings page if the saved name is MIPDSETTINGS, then the first panel. Command and
            // restore runs select nothing.
            if (ColumnCount != 0 && FirstMainItem != null)
                Dispatcher.Invoke(new Action(() =>
                {
                    // MainWindow起動時はサブアイテム表示無しで立ち上げるため
                    _DashboardDataContext.SetControlSizeForSubItemButtonChanged(((FrameworkElement)Content).ActualWidth,
                        ((FrameworkElement)Content).ActualHeight, MinWidth, MinHeight);
                    if (_DashboardDataContext.RestoreDefaultMode == false &&
                        _DashboardDataContext.PDAliasCommand == null)
                    {
                        if (SelectedMainItem != null)
                        {
                            SelectedMainItem.MainItemButton_PseudoClicked();
                            return;
                        }

                        if (_DashboardDataContext.SelectedMainItemName == MIPDSETTINGS)
                        {
                            OpenSettingWindow();
                            return;
                        }

                        FirstMainItem.MainItemButton_PseudoClicked();
                    }
                }));
        }
        catch (Exception)
        {
        }


        // Debug report with one line per UI item and a total. For example, items taking 120 ms and
        // 80 ms end with "Total(ms) : 200". Restore runs add each item's restore result.
        if (_DashboardDataContext.DebugMode)
            if (_DashboardDataContext.UiItemDebugInfo != null)
            {
                var debugInfoStr = @"";
                var Time = 0;
                foreach (var Debug in _DashboardDataContext.UiItemDebugInfo)
                {
                    if (_DashboardDataContext.RestoreDefaultMode)
                        debugInfoStr += @"UiItem : " + Debug.StrUiName + @", LoadSucess : " +
                                        Debug.bSuccess + @", Time(ms) : " + (int)Debug.Time.TotalMilliseconds +
                                        @", RestoreDefault : " + Debug.bRestoreDefault + "\n";
                    else
                        debugInfoStr += @"UiItem : " + Debug.StrUiName + @", Sucess : " + Debug.bSuccess +
                                        @", Time(ms) : " +
                                        (int)Debug.Time.TotalMilliseconds + "\n";
                    Time += (int)Debug.Time.TotalMilliseconds;
                }

                debugInfoStr += @"Total(ms) : " + Time;
                MessageBox.Show(debugInfoStr, Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }

        // Command runs exit one second later, using PDAliasReturnCode as the process exit code.
        if (_DashboardDataContext.PDAliasCommand != null)
        {
            var timer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher);
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += (_, __) => { Application.Current.Shutdown(_DashboardDataContext.PDAliasReturnCode); };
            timer.Start();
            return true;
        }

        // Restore runs show the restored label, then EndRestoreDefaultModeTimer shuts down after
        // two seconds.
        if (_DashboardDataContext.RestoreDefaultMode)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                UCProgressDots.Stop();
                InitializingLabel.Text = Properties.Resources.FRAMEWORK_RESTORED;
            }));

            EndRestoreDefaultModeTimer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher);
            EndRestoreDefaultModeTimer.Interval = new TimeSpan(0, 0, 0, 2, 0);
            EndRestoreDefaultModeTimer.Tick += EndRestoreDefaultModeTimer_Tick;
            EndRestoreDefaultModeTimer.Start();
            return true;
        }

        // True when at least one panel was placed in interactive mode; command and restore runs
        // return true above.
        if (ColumnCount != 0 && FirstMainItem != null)
            return true;

        return false;
    }

    /// <summary>
    /// Stops first so the shutdown is requested once.
    /// </summary>
    private void EndRestoreDefaultModeTimer_Tick(object sender, EventArgs e)
    {
        EndRestoreDefaultModeTimer.Stop();
        Application.Current.Shutdown();
    }

    /// <summary>
    /// ディスプレイ解像度変更時に呼び出されるイベント
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
    {
        DisplayChangedTimer.Start();
    }

    /// <summary>
    /// ディスプレイ解像度変更1秒後に呼び出されるイベント
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DisplayChangedTimer_Tick(object sender, EventArgs e)
    {
        // One-shot: each display change starts the timer, and this tick stops it.
        DisplayChangedTimer.Stop();

        SetlayoutWindow();

        // 現在表示中のMainItem再起動
        if (_SelectedMainItem != null)
        {
            // Clearing the field first keeps MainItem_Clicked from deselecting and reselecting the
            // same panel, so the page is rebuilt with the new sizes.
            var item = _SelectedMainItem;
            _SelectedMainItem = null;
            MainItem_Clicked(item, null);
        }
        // 現在表示中の設定画面(restart)
        else if (_bSelectedSettingButton)
        {
            // Clearing the flag lets OpenSettingWindow's guard pass, so the settings page is
            // rebuilt.
            _bSelectedSettingButton = false;
            OpenSettingWindow();
        }
    }

    /// <summary>
    /// ウィンドウサイズが変わった際の各コントロールのサイズ変更
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        //Content（RootGrid）のサイズを渡す
        _DashboardDataContext.SetControlSize(((FrameworkElement)Content).ActualWidth,
            ((FrameworkElement)Content).ActualHeight, MinWidth, MinHeight);

        // Same margin rule as MainItem_Clicked. A sub list with at most three row definitions
        // keeps a right margin; a longer list gets none. For example, StyleControlHeight 30 gives
        // left 20 and top 15, with right 20 or 0.
        if (_SelectedMainItem != null)
            if (((UserControlSubItemListView)_SelectedMainItem.SubItemListView).GridSubItem.RowDefinitions.Count <= 3)
                GridSubItemContent.Margin = new Thickness(_DashboardDataContext.StyleControlHeight / 1.5,
                    _DashboardDataContext.StyleControlHeight / 2, _DashboardDataContext.StyleControlHeight / 1.5, 0);
            else
                GridSubItemContent.Margin = new Thickness(_DashboardDataContext.StyleControlHeight / 1.5,
                    _DashboardDataContext.StyleControlHeight / 2, 0, 0);
    }

    /// <summary>
    /// NormeTixのウィンドウ・画面サイズ調整
    /// </summary>
    private void SetlayoutWindow()
    {
        // Command runs stay borderless and zero-sized. Setting AllowsTransparency after the window
        // has been shown throws, so the exception is swallowed.
        if (_DashboardDataContext.PDAliasCommand != null)
        {
            WindowStyle = WindowStyle.None;
            try
            {
                AllowsTransparency = true;
            }
            catch (Exception)
            {
            }

            Height = Width = 0;

            return;
        }


        Rect rMinWorkArea; //min WorkArea
        bool bIsSmallDisplay;
        // The 1920×1080 defaults remain only if enumeration throws before the first monitor is
        // read.
        var StretchDisplayNumberOrPitch = 1920.0;
        var StretchDisplayNumberOrPitch2 = 1080.0;

        try
        {
            // Only monitors whose effective and raw DPI could both be read are listed, with their
            // rectangles converted to 96-DPI units.
            var pStructure = SafeNativeMethods.GetDisplays();

            if (pStructure.Count != 0)
            {
                var least_display_pitch = 10.0;

                // Width, height and diagonal minima are taken separately, so the result can mix
                // monitors. For example, work areas 1920×1040 and 1280×1400 give 1280×1040.
                for (var i = 0; i < pStructure.Count; i++)
                {
                    var w = pStructure[i].Mon.rcWork.Right - pStructure[i].Mon.rcWork.Left;
                    var h = pStructure[i].Mon.rcWork.Bottom - pStructure[i].Mon.rcWork.Top;

                    if ((i == 0) || (w < StretchDisplayNumberOrPitch)) StretchDisplayNumberOrPitch = w;
                    if ((i == 0) || (h < StretchDisplayNumberOrPitch2)) StretchDisplayNumberOrPitch2 = h;
                    if ((i == 0) || (pStructure[i].PMS < least_display_pitch))
                        least_display_pitch = pStructure[i].PMS;
                }

                rMinWorkArea = new Rect(new System.Windows.Point(0.0, 0.0),
                    new System.Windows.Point(StretchDisplayNumberOrPitch, StretchDisplayNumberOrPitch2));
                _DashboardDataContext.rMinWorkArea = rMinWorkArea;
                // Small-display mode applies only with exactly one monitor whose work-area
                // diagonal is under 9 inches. Raw DPI is pixels per inch, so PMS is in inches.
                if ((least_display_pitch < 9) && (pStructure.Count == 1))
                {
                    bIsSmallDisplay = true;
                    _DashboardDataContext.IsSmallDisplay = true;
                }
                else
                {
                    bIsSmallDisplay = false;
                    _DashboardDataContext.IsSmallDisplay = false;
                }
            }
            else
            {
                // An empty monitor list falls through to the fallback below.
                throw new Exception();
            }
        }
        catch (Exception)
        {
            // The fallback keeps the previous small-display flag and clamps the size to the
            // primary work area that WPF reports.
            bIsSmallDisplay = _DashboardDataContext.IsSmallDisplay;

            //ワークエリアが描画領域より大きい場合は描画領域を採用する
            if (StretchDisplayNumberOrPitch > SystemParameters.WorkArea.Width)
                StretchDisplayNumberOrPitch = SystemParameters.WorkArea.Width;
            if (StretchDisplayNumberOrPitch2 > SystemParameters.WorkArea.Height)
                StretchDisplayNumberOrPitch2 = SystemParameters.WorkArea.Height;

            rMinWorkArea = new Rect(new System.Windows.Point(0.0, 0.0),
                new System.Windows.Point(StretchDisplayNumberOrPitch, StretchDisplayNumberOrPitch2));
            _DashboardDataContext.rMinWorkArea = rMinWorkArea;
        }

        // dBorderSpace is the two side borders. dWindowFrame is the caption plus the top and
        // bottom borders.
        var dBorderSpace = SystemParameters.ResizeFrameVerticalBorderWidth * 2;
        var dWindowFrame = SystemParameters.WindowCaptionHeight + SystemParameters.ResizeFrameHorizontalBorderHeight * 2;

        // A landscape work area uses star widths 5:885:100. A portrait one uses 0:1040:260 and
        // taller main-item rows.
        if (rMinWorkArea.Width > rMinWorkArea.Height)
        {
            SpaceAreaLeftWidth.Width = new GridLength(5, GridUnitType.Star);
            MainItemAreaWidth.Width = new GridLength(885, GridUnitType.Star);
            SpaceAreaRightWidth.Width = new GridLength(100, GridUnitType.Star);

            // A small display fills the whole work area and is maximized below.
            if (bIsSmallDisplay)
            {
                MainItemAreaHeight.Height = new GridLength(117, GridUnitType.Star);
                ContentAreaHeight.Height = new GridLength(693, GridUnitType.Star);

                MinHeight = rMinWorkArea.Height;
                MinWidth = rMinWorkArea.Width;
            }
            else
            {
                MainItemAreaHeight.Height = new GridLength(90, GridUnitType.Star);
                ContentAreaHeight.Height = new GridLength(720, GridUnitType.Star);

                // The window height is 90% of the client height plus the frame, and the width
                // follows a 990:810 aspect ratio. For example, height 1040 with a 30 frame gives
                // 1010×0.9=909 and MinHeight 939. The width is 909×990/810≈1111 plus borders, used
                // only if it fits the work width.
                MinHeight = (rMinWorkArea.Height - dWindowFrame) * 0.9 + dWindowFrame;
                var calcWidth = (rMinWorkArea.Height - dWindowFrame) * 0.9 * (990.0 / 810.0) + dBorderSpace;
                if (calcWidth <= rMinWorkArea.Width) MinWidth = calcWidth;
                else MinWidth = rMinWorkArea.Width;
            }
        }
        else
        {
            SpaceAreaLeftWidth.Width = new GridLength(0, GridUnitType.Star);
            MainItemAreaWidth.Width = new GridLength(1040, GridUnitType.Star);
            SpaceAreaRightWidth.Width = new GridLength(260, GridUnitType.Star);

            if (bIsSmallDisplay)
            {
                MainItemAreaHeight.Height = new GridLength(297, GridUnitType.Star);
                ContentAreaHeight.Height = new GridLength(1623, GridUnitType.Star);

                MinHeight = rMinWorkArea.Height;
                MinWidth = rMinWorkArea.Width;
            }
            else
            {
                MainItemAreaHeight.Height = new GridLength(198, GridUnitType.Star);
                ContentAreaHeight.Height = new GridLength(1722, GridUnitType.Star);

                MinHeight = (rMinWorkArea.Height - dWindowFrame) * 0.9 + dWindowFrame;
                // Portrait uses the same rule with a 1300:1920 aspect ratio.
                var calcWidth = (rMinWorkArea.Height - dWindowFrame) * 0.9 * (1300.0 / 1920.0) + dBorderSpace;
                if (calcWidth <= rMinWorkArea.Width) MinWidth = calcWidth;
                else MinWidth = rMinWorkArea.Width;
            }
        }

        // The window is centred in the primary work area, which SystemParameters.WorkArea reports.
        Width = MinWidth;
        Height = MinHeight;
        if (bIsSmallDisplay) WindowState = WindowState.Maximized;
        Top = (SystemParameters.WorkArea.Height - MinHeight) / 2 + SystemParameters.WorkArea.Top;
        Left = (SystemParameters.WorkArea.Width - MinWidth) / 2 + SystemParameters.WorkArea.Left;

        //Content（RootGrid）のサイズを渡す
        _DashboardDataContext.SetControlSize(((FrameworkElement)Content).ActualWidth,
            ((FrameworkElement)Content).ActualHeight, MinWidth, MinHeight);
    }


    /// <summary>
    /// 設定ボタンが押された際のイベント
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ButtonSettings_Clicked(object sender, RoutedEventArgs e)
    {
        OpenSettingWindow();
    }

    /// <summary>
    /// 最小化ボタンが押されたときのイベント
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ButtonMinimize_Clicked(object sender, RoutedEventArgs e)
    {
        WindowState = WindowState.Minimized;
    }

    /// <summary>
    /// 閉じるボタンが押されたときのイベント
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ButtonClose_Clicked(object sender, RoutedEventArgs e)
    {
        Close();
    }

    /// <summary>
    /// 設定ページ再起動
    /// SubItemの表示・非表示
    ///     表示項目なし:非表示
    ///     表示項目あり:表示
    /// </summary>
    private void OpenSettingWindow()
    {
        // Repeated clicks on the settings button do nothing. DisplayChangedTimer_Tick clears the
        // flag to force a rebuild.
        if (_bSelectedSettingButton == false)
        {
            if (_SelectedMainItem != null)
            {
                // The settings page replaces any main-item selection, so the panel is deselected
                // and cleared.
                _SelectedMainItem.Selected(false);
                _SelectedMainItem = null;
            }

            _SelectedSubItem = null;

            _bSelectedSettingButton = true;
            SettingButton.Selected = true;
            _DashboardDataContext.SelectedMainItemName = MIPDSETTINGS;

            // Saves MIPDSETTINGS immediately, so the next start reopens settings.
            UserSettingXMLManager.MakeXMLFile(_DashboardDataContext);

            SubItemBorder.Visibility = Visibility.Hidden;
            GridSubItemContent.Visibility = Visibility.Visible;

            SubItemLineGrid.Visibility = Visibility.Hidden;

            // サブアイテムリスト非表示
            SubItemList.Width = new GridLength(1, GridUnitType.Pixel);

            // In landscape the content is inset on both sides by the sub-item width plus the
            // control-height margin. In portrait only the control-height margin applies.
            if (_DashboardDataContext.rMinWorkArea.Width > _DashboardDataContext.rMinWorkArea.Height)
                GridSubItemContent.Margin = new Thickness(
                    _DashboardDataContext.StyleSubItemHeight + _DashboardDataContext.StyleControlHeight / 1.5,
                    _DashboardDataContext.StyleControlHeight / 2,
                    _DashboardDataContext.StyleSubItemHeight + _DashboardDataContext.StyleControlHeight / 1.5, 0);
            else
                GridSubItemContent.Margin = new Thickness(_DashboardDataContext.StyleControlHeight / 1.5,
                    _DashboardDataContext.StyleControlHeight / 2, _DashboardDataContext.StyleControlHeight / 1.5, 0);

            // The content grid holds only the settings control while it is shown.
            GridSubItemContent.Children.Clear();
            GridSubItemContent.Children.Add(_UCSettings);

            // スクロールを一番上もどす
            SubScroll.ScrollToTop();
            SubScroll.ScrollToLeftEnd();
        }
    }


    /// <summary>
    /// MainItemButtonClick
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void MainItem_Clicked(object sender, RoutedEventArgs e)
    {
        // Set on every call so the following MoveFocus skips focus traversal and only scrolls.
        _mainItemInit = true;

        // The sender may be null when NavigateToSpecifiedMiSiUi finds no panel. In that case
        // nothing below runs.
        var item = (UserControlMainItem)sender;

        if (item != null)
        {
            if (_SelectedMainItem != null) _SelectedMainItem.Selected(false);

            _SelectedMainItem = item;
            _SelectedMainItem.Selected(true);
            _DashboardDataContext.SelectedMainItemName = _SelectedMainItem.MainItemDllName;

            // The selection is saved on each click, so the last page viewed is restored at the
            // next start.
            UserSettingXMLManager.MakeXMLFile(_DashboardDataContext);

            // Choosing a main item leaves the settings page and unmarks its button.
            if (_bSelectedSettingButton)
            {
                _bSelectedSettingButton = false;
                SettingButton.Selected = false;
            }

            // Each main item owns its sub-item list view, which is swapped into the border here.
            SubItemBorder.Child = (UIElement)item.SubItemListView;

            var sub = (UserControlSubItemListView)item.SubItemListView;

            // A sub list with at most three row definitions is hidden, and the content takes the
            // full width.
            if (sub.GridSubItem.RowDefinitions.Count <= 3)
            {
                // サブアイテムリスト非表示
                SubItemBorder.Visibility = Visibility.Collapsed;
                SubItemLineGrid.Visibility = Visibility.Collapsed;
                GridSubItemContent.Visibility = Visibility.Visible;
                if (_DashboardDataContext.rMinWorkArea.Width > _DashboardDataContext.rMinWorkArea.Height)
                    GridSubItemContent.Margin = new Thickness(
                        _DashboardDataContext.StyleSubItemHeight + _DashboardDataContext.StyleControlHeight / 1.5,
                        _DashboardDataContext.StyleControlHeight / 2,
                        _DashboardDataContext.StyleSubItemHeight + _DashboardDataContext.StyleControlHeight / 1.5, 0);
                else
                    GridSubItemContent.Margin = new Thickness(_DashboardDataContext.StyleControlHeight / 1.5,
                        _DashboardDataContext.StyleControlHeight / 2, _DashboardDataContext.StyleControlHeight / 1.5,
                        0);
            }
            else
            {
                // サブアイテムリスト表示
                SubItemBorder.Visibility = Visibility.Visible;
                SubItemLineGrid.Visibility = Visibility.Visible;
                GridSubItemContent.Visibility = Visibility.Visible;
                SubItemList.Width = new GridLength(1, GridUnitType.Auto);
                SubItemLine.Width = new GridLength(1, GridUnitType.Pixel);
                SubItemContent.Width = new GridLength(1, GridUnitType.Star);
                GridSubItemContent.Margin = new Thickness(_DashboardDataContext.StyleControlHeight / 1.5,
                    _DashboardDataContext.StyleControlHeight / 2, 0, 0);
            }

            // Selects a sub item of the new list, so the content area shows it.
            sub.SubItem_PseudoClicked();
        }
    }

    /// <summary>
    /// SubItemButtonClick(SubItem, SubItemだが・・・)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void SubItem_Clicked(object sender, RoutedEventArgs e)
    {
        var item = (UserControlSubItem)sender;
        // Clicking the already selected sub item only re-runs focus handling and the scroll to the
        // target.
        if (_SelectedSubItem == item)
        {
            MoveFocus();
            return;
        }

        // スクロールを一番上もどす
        SubScroll.ScrollToTop();
        SubScroll.ScrollToLeftEnd();
        // サブアイテム表示
        _SelectedSubItem = item;
        // Replaces the content grid's child with the new sub item's content.
        ViewSelectedItemBody(_SelectedSubItem);

        _DashboardDataContext.SelectedSubItemName = _SelectedSubItem.SubItemDllName;

        UserSettingXMLManager.MakeXMLFile(_DashboardDataContext);

        // The 100 ms pause lets the new content lay out before focus moves and TranslatePoint
        // measures it for scrolling.
        await Task.Delay(100);
        MoveFocus();
    }

    private void MoveFocus()
    {
        // After the first call following a main-item click, keyboard focus is stepped forward past
        // each SubItemButton. This puts it in the content. The loop stops at the first focused
        // element of another type, or when nothing has focus.
        if (!_subItemInit && !_mainItemInit)
        {
            // サジェストショートカット機能
            // 直前にfocusが当たっていたサブアイテムと同じサブアイテムを表示するように開く
            UIElement largetUi = Keyboard.FocusedElement as UIElement;
            var figureType = typeof(SubItemButton);

            while (largetUi != null && largetUi.GetType() == figureType)
            {
                var request = new TraversalRequest(FocusNavigationDirection.Next);
                largetUi.MoveFocus(request);
                largetUi = Keyboard.FocusedElement as UIElement;
            }
        }
        else
        {
            _mainItemInit = false;
            _subItemInit = false;
        }


        // Runs on every call; an empty or null target does nothing, and the target is consumed
        // afterwards.
        ScrollSubItemToTargetUiItem(_scrollTargetUiItemName);
        _scrollTargetUiItemName = null;
    }

    /// <summary>
    /// SubItemListButtonClick
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SubItemList_Clicked(object sender, RoutedEventArgs e)
    {
        // The list columns are restored only when the menu button is visible, that is when its
        // ActualWidth is greater than zero.
        var item = (UserControlSubItemListView)sender;
        if (item.MenuButton.ActualWidth > 0)
        {
            SubItemList.Width = new GridLength(1, GridUnitType.Auto);
            SubItemLine.Width = new GridLength(1, GridUnitType.Pixel);
            SubItemContent.Width = new GridLength(1, GridUnitType.Star);
        }
    }

    /// <summary>
    /// サブアイテム表示切り替え
    /// 選択したアイテムをGridSubItemContentに表示＆他のアイテムをGridSubItemContentから削除
    /// </summary>
    /// <param name="subItem"></param>
    private void ViewSelectedItemBody(UserControlSubItem subItem)
    {
        // A null sub item, or one without content, leaves the current content in place.
        if (subItem != null && subItem.SubItemContent != null)
        {
            GridSubItemContent.Children.Clear();
            GridSubItemContent.Children.Add((UIElement)subItem.SubItemContent);
        }
    }

    private void ScrollSubItemToTargetUiItem(string targetUi)
    {
        if (string.IsNullOrEmpty(targetUi)) return;

        // The target type is named "<targetUi>.UserControlUI". Type.GetType with no assembly name
        // searches only the calling assembly and mscorlib, and an unresolved name ends the scroll.
        var ui = targetUi + @".UserControlUI";

        var targetType = Type.GetType(ui);

        if (null == targetType) return;

        // Expects the content grid's first child to be a UserControlSubItemContent. Scrolls to the
        // first UI item whose plugin type matches, using its top offset within GridSubItemContent.
        var children = ((UserControlSubItemContent)GridSubItemContent.Children[0]).GetSubItemContentUiItems().Children;
        foreach (UserControlUIItemTemplate child in children)
            if (child.GetPluginType() == targetType)
            {
                var coord = child.TranslatePoint(new System.Windows.Point(0, 0), GridSubItemContent);
                SubScroll.ScrollToVerticalOffset(coord.Y);
                break;
            }
    }


    /// <summary>
    /// Win32 monitor enumeration used by SetlayoutWindow to find each monitor's work area, DPI and
    /// physical size.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// Effective DPI gives the scaling to 96-DPI units; raw DPI gives the panel's physical
        /// pixels per inch.
        /// </summary>
        [Flags]
        public enum MONITOR_DPI_TYPE : uint
        {
            MDT_EFFECTIVE_DPI = 0,
            MDT_ANGULAR_DPI = 1,
            MDT_RAW_DPI = 2,
            MDT_DEFAULT = MDT_EFFECTIVE_DPI
        }

        [DllImport("user32.dll")]
        internal static extern bool EnumDisplayMonitors(IntPtr hdc, IntPtr lprcClip,
            MonitorEnumDelegate lpfnEnum, IntPtr dwData);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);

        /// <summary>
        /// GetDpiForMonitor returns an HRESULT, so zero means success.
        /// </summary>
        [DllImport("Shcore.dll")]
        internal static extern IntPtr GetDpiForMonitor(IntPtr hMonitor, MONITOR_DPI_TYPE dpiType,
            ref uint dpiX, ref uint dpiY); 

        internal delegate bool MonitorEnumDelegate(IntPtr hMonitor, IntPtr hdcMonitor,
            ref Rect lprcMonitor, IntPtr dwData);

        /// <summary>
        /// The layout must match Win32 MONITORINFO, and cbSize must be set before GetMonitorInfo is
        /// called.
        /// </summary>
        internal struct MONITORINFO
        {
            public int cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public uint dwFlags;
        }

        internal struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        internal struct SIZE
        {
            public uint X;
            public uint Y;
        }

        internal class DisplayInfoCollection : List<DisplayInfo>
        {
        }

        /// <summary>
        /// DPI holds effective DPI and PPI holds raw DPI. PMS is the work-area diagonal in inches.
        /// Mon holds the rectangles after conversion to 96-DPI units.
        /// </summary>
        internal class DisplayInfo
        {
            public SIZE DPI;
            public SIZE PPI;
            public double PMS;
            public MONITORINFO Mon;
        }

        /// <summary>
        /// EnumDisplayMonitors calls the callback once per monitor before returning, so the
        /// collection is complete when it is returned.
        /// </summary>
        internal static DisplayInfoCollection GetDisplays()
        {
            var enumerator = new DisplayEnumerator();
            enumerator.col = new DisplayInfoCollection();
            EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, enumerator.MonitorEnumCallback, IntPtr.Zero);
            return enumerator.col;
        }

        internal sealed class DisplayEnumerator
        {
            public DisplayInfoCollection col;

            internal bool MonitorEnumCallback(IntPtr hMonitor, IntPtr hdcMonitor,
                ref Rect lprcMonitor, IntPtr dwData)
            {
                var mi = new MONITORINFO();
                // GetMonitorInfo requires cbSize to equal the struct size.
                mi.cbSize = Marshal.SizeOf(mi);

                if (GetMonitorInfo(hMonitor, ref mi))
                {
                    var di = new DisplayInfo();
                    di.Mon = mi;
                    di.DPI.X = di.DPI.Y = di.PPI.X = di.PPI.Y = 0;
                    // A monitor is listed only if both DPI queries succeed; any other monitor is
                    // skipped silently.
                    if (GetDpiForMonitor(hMonitor, MONITOR_DPI_TYPE.MDT_EFFECTIVE_DPI,
                            ref di.DPI.X, ref di.DPI.Y) == IntPtr.Zero &&
                        GetDpiForMonitor(hMonitor, MONITOR_DPI_TYPE.MDT_RAW_DPI,
                            ref di.PPI.X, ref di.PPI.Y) == IntPtr.Zero
                       )
                    {
                        var w = di.Mon.rcWork.Right - di.Mon.rcWork.Left;
                        var h = di.Mon.rcWork.Bottom - di.Mon.rcWork.Top;
                        // Uses the work area in physical pixels, before the scaling below. For
                        // example, 1920×1040 at 96 raw DPI gives √(20²+10.83²)≈22.75 inches.
                        di.PMS = Math.Sqrt(w * w / (double)(di.PPI.X * di.PPI.X) + h * h / (double)(di.PPI.Y * di.PPI.Y));
                        // Divides by the effective scale to get 96-DPI units. For example, 2880
                        // pixels at 144 DPI becomes 1920.
                        di.Mon.rcWork.Left = (int)(di.Mon.rcWork.Left / (di.DPI.X / 96.0));
                        di.Mon.rcWork.Right = (int)(di.Mon.rcWork.Right / (di.DPI.X / 96.0));
                        di.Mon.rcWork.Bottom = (int)(di.Mon.rcWork.Bottom / (di.DPI.Y / 96.0));
                        di.Mon.rcWork.Top = (int)(di.Mon.rcWork.Top / (di.DPI.Y / 96.0));
                        di.Mon.rcMonitor.Left = (int)(di.Mon.rcMonitor.Left / (di.DPI.X / 96.0));
                        di.Mon.rcMonitor.Right = (int)(di.Mon.rcMonitor.Right / (di.DPI.X / 96.0));
                        di.Mon.rcMonitor.Bottom = (int)(di.Mon.rcMonitor.Bottom / (di.DPI.Y / 96.0));
                        di.Mon.rcMonitor.Top = (int)(di.Mon.rcMonitor.Top / (di.DPI.Y / 96.0));
                        col.Add(di);
                    }
                }

                // Returning true continues enumeration to the next monitor.
                return true;
            }
        }
    }
}
