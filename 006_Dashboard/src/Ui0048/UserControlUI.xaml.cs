/*
 * Reads and changes touchscreen, digitizer pen and Windows-button hardware settings through three
 * native wrapper libraries, and mirrors the values into a data context that the child controls
 * bind to. The constructor loads the wrappers, probes which features the device supports and
 * stores their defaults. UpdateSettings later re-reads the live hardware state into the context
 * under a static lock that every setter also takes. Each child control's change event asks for
 * confirmation where needed, disables the panel and runs its setter through ExecuteRetryTaskAsync,
 * whose finally block refreshes the state and re-enables the panel. Native change notifications,
 * session unlocks and the Loaded event also trigger refreshes, and the DieSoon binding unregisters
 * the native callback.
 */
using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Threading;
using Lorvolin.Misc;
using Dashboard;
using Dashboard.TouchscreenManager;
using Dashboard.DigitizerManager;
using Dashboard.WinButtonManager;

namespace Ui0048
{
    public partial class UserControlUI : UserControlUIBase
    {
        private static readonly System.Object updateLockObj = new System.Object();

        #region 資源
        private ICommonControl _CommonCtrl = null;
        private ITSMgrLibWrapper _tsmgrDll = null;
        private IDPMgrLibWrapper _dpmgrDll = null;
        private WinButtonMgrLibWrapper _wbmodeDll = null;
        /// <summary>
        /// Normal GCHandle that keeps the managed delegate given to the native touch library
        /// reachable while the native side may still call it. It is freed only in OnDieSoon.
        /// </summary>
        private GCHandle _changeHandlerTouch;
        #endregion

        #region Default Value
        /// <summary>
        /// Fallback and restore values. The two enable flags become true once the matching library
        /// loads. The mode, state and bool defaults are filled by the Initialize* queries.
        /// RestoreDefault and IsDefault use them, and so does every refresh whose current-state
        /// query fails.
        /// </summary>
        private bool _defTSIsEnable = false;
        private bool _defDPIsEnable = false;
        private uint _defTSMode = 0u;
        private uint _defDPMode = 0u;
        private uint _defMppState = 0u;
        private bool _defIsEnableElectrostaticScanning = false;
        private uint _defWbMode = 0u;
        private bool _defDisableWithDock = false;
        private bool _defDisableWithDisplay = false;
        /// <summary>
        /// True only when the default pen protocol state is 1; states 0 and 2 both read as
        /// disabled, matching the 1/2 encoding used by ChangeMicrosoftPenProtocolState and the
        /// selector handlers.
        /// </summary>
        private bool _defMppIsEnable
        {
            get { return _defMppState == 1; }
        }
        #endregion

        private CustomDataContext _customDataContext = null;
        /// <summary>
        /// Set while a retried change or a confirmed restore is running, so that
        /// OnTouchscreenSettingChangeHandler drops notifications instead of refreshing partway
        /// through a change. It is a plain bool, also read from thread-pool tasks.
        /// </summary>
        private bool _isTaskExecute = false;

        #region Notify Setting Changed
        /// <summary>
        /// Holds a single subscriber stored by SetSettingChangedEvent; NotifySettingChanged raises
        /// it on the dispatcher after every refresh.
        /// </summary>
        private event SettingChangedEventHandler _SettingChangedEvent;

        /// <summary>
        /// BindOnDieSoon binds this property one-way to the dashboard context's DieSoon. Any change
        /// of its value invokes OnDieSoon, which releases the native callback.
        /// </summary>
        public static readonly DependencyProperty DieSoonProperty = DependencyProperty.Register("DieSoon", typeof(bool), typeof(UserControlUI), new UIPropertyMetadata(false, OnDieSoon));
        public bool DieSoon
        {
            get { return (bool)GetValue(DieSoonProperty); }
            set { SetValue(DieSoonProperty, value); }
        }
        #endregion

        #region ErrorFunction
        void ErrorModeSettingChange()
        {
            // Uses Invoke because callers include thread-pool paths and async continuations. The
            // message box is shown on the UI thread and blocks the caller until it is dismissed.
            Dispatcher.Invoke(() =>
            {
                System.Windows.MessageBox.Show(Dashboard.Properties.Resources.UI0048_Msg_ChangeModeFail, Dashboard.Properties.Resources.UI0048_ItemName, MessageBoxButton.OK);
            });
        }
        #endregion

        /// <summary>
        /// Touchscreen設定変更通知取得
        /// </summary>
        void OnTouchscreenSettingChangeHandler()
        {
            // Called by the native touch library's setting-change callback and on session
            // resumption. Returns at once while one of this control's own changes is in progress.
            // Otherwise it waits 500 ms on the thread pool and then checks the session flag and
            // the busy flag again before refreshing, so a notification that arrives while the
            // session is inactive or a change is running is dropped.
            if (_isTaskExecute)
            {
                return;
            }
            Task.Run(() => {
                System.Threading.Thread.Sleep(500);
                if ((false == _activeSession) || _isTaskExecute)
                {
                    return;
                }
                UpdateSettings();
            });
        }

        ~UserControlUI()
        {
        }

        /// <summary>
        /// Order matters: the data context must exist before BindOnDieSoon and the event hookups,
        /// and the wrappers must be created and the callback registered before InitializeSettings
        /// probes features. A null ICommonControl or a failed binding returns early, leaving the
        /// wrappers unloaded and the handlers unattached.
        /// </summary>
        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();
            if (aCommonCtrl == null)
            {
                return;
            }
            _CommonCtrl = aCommonCtrl;
            // Wraps the dashboard's data context and is set as the DataContext of baseDataContext,
            // so the child controls read every section's state from this object.
            _customDataContext = new CustomDataContext(_CommonCtrl.GetDashboardDataContext());
            baseDataContext.DataContext = _customDataContext;
            if (!BindOnDieSoon())
            {
                return;
            }
            // Each child control raises a typed event carrying the requested value; the handlers
            // below decide whether and how to apply it.
            this.TouchMode.ModeChangedEvent += new TouchModeSelectorControl.ModeChangedEventHandler(OnTouchModeChanged);
            this.DigitizerButtonMode.ModeChangedEvent += new DigitizerButtonModeSelectorControl.ModeChangedEventHandler(OnDigitizerButtonModeChanged);
            this.InputMode.ModeChangedEvent += new InputModeControl.ModeChangedEventHandler(OnInputModeChanged);
            this.TouchDisable.DisplaySettingChangedEvent += new TouchDisableControl.DisplaySettingChangedEventHandler(OnDisplaySettingChanged);
            this.TouchDisable.DockSettingChangedEvent += new TouchDisableControl.DockSettingChangedEventHandler(OnDockSettingChanged);
            this.WindowsButton.ModeSettingChangedEvent += new WindowsButtonControl.ModeSettingChangedEventHandler(OnWindowsButtonSettingChanged);
            this.InputSelectorTouchAndMpp.ModeChangedEvent += new InputSelectorTouchAndMpp.ModeChangedEventHandler(OnInputSelectorTouchAndMpp_ModeChanged);
            this.MicrosoftPenProtocolPowerSaving.PowerSavingSettingChangedEvent += new MicrosoftPenProtocolPowerSavingControl.PowerSavingSettingChangedEventHandler(OnMicrosoftPenProtocolPowerSavingSettingChanged);
            this.Loaded += OnLoaded;
            Microsoft.Win32.SystemEvents.SessionSwitch += new Microsoft.Win32.SessionSwitchEventHandler(SystemEvents_SessionSwitch);
            // Each initializer returns null when its library is absent or reports the feature
            // unsupported. Every later method treats a null wrapper as meaning the feature is not
            // present.
            _tsmgrDll = InitializeTouchPanelController();
            _dpmgrDll = InitializeDigitizerController();
            _wbmodeDll = InitializeWindowsButtionController();
            if (_tsmgrDll != null)
            {
                _defTSIsEnable = true;
                _customDataContext.touchpanel.supportEnable = true;
                // The delegate is wrapped in a GCHandle and registered through the handle's
                // Target, so the same object can later be passed to UnregistTSMgrSettingChange. If
                // registration fails, the touch wrapper is dropped, but _defTSIsEnable and
                // supportEnable stay true.
                _changeHandlerTouch = GCHandle.Alloc(
                    new TSMgrLibDef.TSMgrSettingChangeHandler(OnTouchscreenSettingChangeHandler),
                    GCHandleType.Normal);
                if (TSMgrLibDef.Failed(
                    _tsmgrDll.RegistTSMgrSettingChange(
                    (TSMgrLibDef.TSMgrSettingChangeHandler)_changeHandlerTouch.Target))
                )
                {
                    _tsmgrDll = null;
                }
            }
            if (_dpmgrDll != null)
            {
                _defDPIsEnable = true;
                _customDataContext.digitizer.supportEnable = true;
            }
            // The result is the OR of all section initializers: true when at least one section is
            // usable.
            _bloaded = InitializeSettings();
            // ModelId は変更通知が無いため、初期化後に各コントロールへ渡す
            InputMode.ModelId = _customDataContext.dashboard.ModelId;
            TouchMode.ModelId = _customDataContext.dashboard.ModelId;
            DigitizerButtonMode.ModelId = _customDataContext.dashboard.ModelId;
            InputSelectorTouchAndMpp.ModelId = _customDataContext.dashboard.ModelId;
        }

        /// <summary>
        /// Starts true. Disconnect, logoff and lock clear it; connect, logon and unlock set it
        /// again. The delayed refresh in OnTouchscreenSettingChangeHandler reads it, and OnLoaded
        /// forces it back to true.
        /// </summary>
        private bool _activeSession = true;
        private void SystemEvents_SessionSwitch(object sender, Microsoft.Win32.SessionSwitchEventArgs e)
        {
            // Only a change from inactive to active triggers a refresh, for example SessionLock
            // followed by SessionUnlock. A second unlock while already active does nothing.
            // SessionRemoteControl and unknown reasons leave the flag unchanged.
            var prev = _activeSession;
            switch (e.Reason)
            {
                case Microsoft.Win32.SessionSwitchReason.ConsoleConnect:
                    _activeSession = true;
                    break;
                case Microsoft.Win32.SessionSwitchReason.ConsoleDisconnect:
                    _activeSession = false;
                    break;
                case Microsoft.Win32.SessionSwitchReason.RemoteConnect:
                    _activeSession = true;
                    break;
                case Microsoft.Win32.SessionSwitchReason.RemoteDisconnect:
                    _activeSession = false;
                    break;
                case Microsoft.Win32.SessionSwitchReason.SessionLogon:
                    _activeSession = true;
                    break;
                case Microsoft.Win32.SessionSwitchReason.SessionLogoff:
                    _activeSession = false;
                    break;
                case Microsoft.Win32.SessionSwitchReason.SessionLock:
                    _activeSession = false;
                    break;
                case Microsoft.Win32.SessionSwitchReason.SessionUnlock:
                    _activeSession = true;
                    break;
                case Microsoft.Win32.SessionSwitchReason.SessionRemoteControl:
                default:
                    break;
            }
            if ((false == prev) && _activeSession)
            {
                // Goes through the notification path, so the refresh is delayed by 500 ms and
                // skipped if a change is running.
                OnTouchscreenSettingChangeHandler();
            }
        }

        #region Initialize

        /// <summary>
        /// Dieイベント通知に登録
        /// </summary>
        private bool BindOnDieSoon()
        {
            // Binds DieSoon to the dashboard context so that OnDieSoon runs when that value
            // changes. Any exception returns false, which makes the constructor stop before
            // attaching handlers.
            try
            {
                Binding bind = new Binding();
                bind.Source = _CommonCtrl.GetDashboardDataContext();
                bind.Path = new PropertyPath("DieSoon");
                bind.Mode = BindingMode.OneWay;
                bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                BindingOperations.SetBinding(this, DieSoonProperty, bind);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Resets the session flag so that later delayed refreshes in
            // OnTouchscreenSettingChangeHandler pass the session check, then reads the current
            // hardware state into the context.
            _activeSession = true;
            UpdateSettings();
        }

        private bool InitializeSettings()
        {
            // Every initializer runs even after an earlier one succeeds, because |= does not
            // short-circuit. Each initializer also sets its own section's visibility flags.
            bool ressult = false;
            ressult |= this.InitializeTouchscreenMode();
            ressult |= this.InitializeDigitizerButtonMode();
            ressult |= this.InitializeInputMode();
            ressult |= this.InitializeDisableTouchscreen();
            ressult |= this.InitializeWindowsButton();
            ressult |= this.InitializeMicrosoftPenProtocolState();
            ressult |= this.InitializeTouchAndMpp();
            return ressult;
        }

        private void UpdateSettings()
        {
            // Holds the static lock while querying the enable states and updating each section, so
            // a setter on another thread cannot interleave with these reads. When a library is
            // missing or its query fails, the enable state falls back to its default, which is
            // true whenever that library loaded at startup.
            lock (updateLockObj)
            {
                bool isEnableTS = false;
                if ((_tsmgrDll == null) || !_tsmgrDll.IsEnableTouchPanel(ref isEnableTS))
                {
                    isEnableTS = _defTSIsEnable;
                }
                bool isEnableDP = false;
                if ((_dpmgrDll == null) || DPMgrLibDef.Failed(_dpmgrDll.IsEnableDigitizer(ref isEnableDP)))
                {
                    isEnableDP = _defDPIsEnable;
                }
                _customDataContext.touchpanel.enable = isEnableTS;
                _customDataContext.digitizer.enable = isEnableDP;

                // Each Update* method hides its section when the device it depends on is disabled;
                // otherwise it copies the current hardware values into the context.
                this.UpdateTouchscreenMode(isEnableTS);
                this.UpdateDigitizerButtonMode(isEnableDP);
                this.UpdateInputMode(isEnableTS, isEnableDP);
                this.UpdateDisableTouchscreen(isEnableTS);
                this.UpdateWindowsButton();
                this.UpdateMicrosoftPenProtocolState(isEnableTS);
                this.UpdateTouchAndMpp(isEnableTS);
            }
            // UIから設定がIgnoredされているか？
            bool isIgnoredUi = true;
            // A nonzero request mode means a touch mode change is still pending in the library. In
            // that case IgnoredUserInterface(false) keeps the controls disabled and the loading
            // indicator visible; otherwise the panel is re-enabled. This runs outside the lock,
            // after the values have been written.
            uint requestMode = 0;
            if ((_tsmgrDll != null) && _tsmgrDll.GetRequestMode(ref requestMode) && (requestMode != 0))
            {
                isIgnoredUi = false;
            }
            this.IgnoredUserInterface(isIgnoredUi);
            // Raised after every refresh, including refreshes started from thread-pool tasks,
            // which is why NotifySettingChanged marshals to the dispatcher.
            this.NotifySettingChanged();
        }

        /// <summary>
        /// 設定変更通知登録
        /// </summary>
        /// <param name="aSettingChangedEvent"></param>
        public override void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            // Replaces rather than adds: only the last handler passed here is raised.
            _SettingChangedEvent = aSettingChangedEvent;
        }
        #endregion

        #region Settings

        public override bool RestoreDefault()
        {
            // Applies each supported default in turn and returns false at the first failure;
            // settings written before that point stay changed. Hidden or unsupported sections are
            // skipped. When both the power-saving section and the combined selector are visible,
            // the pen protocol state is written twice.
            Func<bool> restoreTask = () =>
            {
                if (_customDataContext.inputmode.visibility)
                {
                    // EnableTouchPanel and EnableDigitizer return false when their wrapper is
                    // null, but inputmode.visibility is set only when both wrappers existed at
                    // initialization.
                    if (!this.EnableTouchPanel(_defTSIsEnable))
                    {
                        return false;
                    }
                    if (!this.EnableDigitizer(_defDPIsEnable))
                    {
                        return false;
                    }
                }
                if (_customDataContext.touchpanel.modeSelectorAvailable)
                {
                    if (!this.ChangeTouchMode(_defTSMode)) { return false; }
                }
                if (_customDataContext.digitizer.modeSelectorAvailable)
                {
                    if (!this.ChangeDigitizerButtonMode(_defDPMode)) { return false; }
                }
                if (_customDataContext.touchpanel.supportDock)
                {
                    if (!this.ChangeDisableWithDock(_defDisableWithDock)) { return false; }
                }
                if (_customDataContext.touchpanel.supportDisplay)
                {
                    if (!this.ChangeDisableWithDisplay(_defDisableWithDisplay)) { return false; }
                }
                if (_customDataContext.mpppowersaving.visibility == Visibility.Visible)
                {
                    if (!this.ChangeMicrosoftPenProtocolState(_defMppState)) { return false; }
                }
                if (_customDataContext.inputSelectorTouchAndMpp.visibility == Visibility.Visible)
                {
                    if (!this.ChangeMicrosoftPenProtocolState(_defMppState)) { return false; }
                    if (!this.EnableElectrostaticScanning(_defIsEnableElectrostaticScanning)) { return false; }
                }
                if (_customDataContext.touchpanel.supportWindowsButton)
                {
                    if (!this.ChangeWindowsButtonMode(_defWbMode)) { return false; }
                }
                return true;
            };
            bool ret = false;
            // When the dashboard context's RestoreDefaultMode is set, the defaults are applied
            // without a prompt, without disabling the panel, and without a refresh or an error
            // message. Otherwise the user must confirm, with No as the default button.
            if (_CommonCtrl.GetDashboardDataContext().RestoreDefaultMode)
            {
                ret = restoreTask();
            }
            else
            {
                var r = System.Windows.Forms.MessageBox.Show(Dashboard.Properties.Resources.UI0048_RestoreDefaultConfirm, Dashboard.Properties.Resources.UI0048_ItemName,
                    System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.None, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                if (System.Windows.Forms.DialogResult.Yes != r)
                {
                    return false;
                }
                // The busy flag blocks notification-driven refreshes during the writes. The
                // explicit UpdateSettings afterwards re-reads the hardware, re-enables the panel
                // and notifies the host before the flag is cleared.
                this._isTaskExecute = true;
                this.IgnoredUserInterface(false);
                ret = restoreTask();
                this.UpdateSettings();
                this._isTaskExecute = false;
                if (ret == false)
                {
                    ErrorModeSettingChange();
                }
            }
            return ret;
        }


        /// <summary>
        /// Compares the context's current values with the stored defaults, section by section,
        /// checking only sections that are available or visible. Any mismatch returns false.
        /// </summary>
        public override bool IsDefault()
        {
            // Returns true at once, skipping every later comparison, whenever the input-mode
            // support and available masks differ. In InitializeInputMode both masks receive the
            // same bits.
            if (_customDataContext.inputmode.supportMode != _customDataContext.inputmode.availableMode)
            {
                return true;
            }
            if (_customDataContext.touchpanel.modeSelectorAvailable)
            {
                if (_customDataContext.touchpanel.currentMode != _defTSMode)
                {
                    return false;
                }
            }
            if (_customDataContext.digitizer.modeSelectorAvailable)
            {
                if (_customDataContext.digitizer.currentMode != _defDPMode)
                {
                    return false;
                }
            }
            if (_customDataContext.inputmode.visibility)
            {
                // Builds the expected default input mask from the two enable defaults; for
                // example, both libraries loaded gives Touch | Digitizer.
                uint tmpMode = 0u;
                tmpMode |= _defTSIsEnable ? InputModes.Touch : 0u;
                tmpMode |= _defDPIsEnable ? InputModes.Digitizer : 0u;
                if (_customDataContext.inputmode.currentMode != tmpMode)
                {
                    return false;
                }
            }
            if (_customDataContext.touchpanel.supportDock)
            {
                if (_customDataContext.touchpanel.currentDock != _defDisableWithDock)
                {
                    return false;
                }
            }
            if (_customDataContext.touchpanel.supportDisplay)
            {
                if (_customDataContext.touchpanel.currentDisplay != _defDisableWithDisplay)
                {
                    return false;
                }
            }
            if (_customDataContext.mpppowersaving.visibility == Visibility.Visible)
            {
                if (_defMppState != _customDataContext.touchpanel.currentMicrosoftPenProtocolState)
                {
                    return false;
                }
            }
            if (_customDataContext.inputSelectorTouchAndMpp.visibility == Visibility.Visible)
            {
                {
                    // The combined selector stores pen protocol as a flag, so the flag is mapped
                    // back to the state encoding before the comparison: set gives 1, clear gives
                    // 2. A default state of 0 therefore never matches while this section is
                    // visible.
                    uint tmpState = _customDataContext.inputSelectorTouchAndMpp.currentMode.IsFlaged(InputSelectorTouchAndMpp_Modes.Mpp)
                                    ? 1u : 2u;
                    if (_defMppState != tmpState)
                    {
                        return false;
                    }
                }
                {
                    // The selector's Touch flag mirrors whether electrostatic scanning is enabled.
                    var tmpES = _customDataContext.inputSelectorTouchAndMpp.currentMode.IsFlaged(InputSelectorTouchAndMpp_Modes.Touch);
                    if (_defIsEnableElectrostaticScanning != tmpES)
                    {
                        return false;
                    }
                }
            }
            if (_customDataContext.touchpanel.supportWindowsButton)
            {
                if (_defWbMode != _customDataContext.touchpanel.currentWindowsButtonMode)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Dieイベント通知　通知したら解放する
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnDieSoon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Runs when DieSoon changes. If the callback handle is still allocated, it unregisters
            // the callback from the touch library, swallowing any exception, and then frees the
            // handle. The IsAllocated check makes a second call do nothing.
            UserControlUI uc = d as UserControlUI;
            if (uc != null)
            {
                if (uc._changeHandlerTouch.IsAllocated)
                {
                    try
                    {
                        uc._tsmgrDll.UnregistTSMgrSettingChange(
                            (TSMgrLibDef.TSMgrSettingChangeHandler)uc._changeHandlerTouch.Target);
                    }
                    catch { } // try無しにしたplugin開発者に配慮
                    uc._changeHandlerTouch.Free();
                }
            }
        }

        /// <summary>
        /// Like the other Change* setters, returns true without doing anything when the wrapper is
        /// missing, and writes under the static lock. The context is updated only after the library
        /// accepts the value, so a failure leaves the cached value unchanged.
        /// </summary>
        private bool ChangeTouchMode(uint mode)
        {
            lock (updateLockObj)
            {
                if (_tsmgrDll == null)
                {
                    return true;
                }
                // SetRequestMode returns a bool, unlike most touch calls here, whose return codes
                // are checked with TSMgrLibDef.Failed.
                if (!_tsmgrDll.SetRequestMode(mode))
                {
                    return false;
                }
                _customDataContext.touchpanel.currentMode = mode;
            }
            return true;
        }

        private bool ChangeDigitizerButtonMode(uint mode)
        {
            lock (updateLockObj)
            {
                if (_dpmgrDll == null)
                {
                    return true;
                }
                if (DPMgrLibDef.Failed(_dpmgrDll.SetDigitizerButtonMode(mode)))
                {
                    return false;
                }
                _customDataContext.digitizer.currentMode = mode;
            }
            return true;
        }

        private bool ChangeInputMode(uint mode)
        {
            // Both calls are always made, even if the first fails, and the result is true only
            // when both succeed. For example, a mode of Touch alone enables the touch panel and
            // disables the digitizer.
            bool isEnableTS = mode.IsFlaged(InputModes.Touch);
            bool isEnableDP = mode.IsFlaged(InputModes.Digitizer);
            var ret1 = this.EnableTouchPanel(isEnableTS);
            var ret2 = this.EnableDigitizer(isEnableDP);
            return ret1 && ret2;
        }

        private bool EnableTouchPanel(bool enable)
        {
            // Unlike the Change* setters, returns false when the wrapper is missing.
            if (_tsmgrDll == null)
            {
                return false;
            }
            lock (updateLockObj)
            {
                if (_tsmgrDll.EnableTouchPanel(enable))
                {
                    // Only the Touch bit of the input mask changes, so the digitizer bit
                    // maintained by EnableDigitizer is preserved.
                    if (enable)
                    {
                        _customDataContext.inputmode.currentMode |= InputModes.Touch;
                    }
                    else
                    {
                        _customDataContext.inputmode.currentMode &= ~InputModes.Touch;
                    }
                    return true;
                }
                return false;
            }
        }

        private bool EnableDigitizer(bool enable)
        {
            if (_dpmgrDll == null)
            {
                return false;
            }
            lock (updateLockObj)
            {
                if (DPMgrLibDef.Succeeded(_dpmgrDll.EnableDigitizer(enable)))
                {
                    if (enable)
                    {
                        _customDataContext.inputmode.currentMode |= InputModes.Digitizer;
                    }
                    else
                    {
                        _customDataContext.inputmode.currentMode &= ~InputModes.Digitizer;
                    }
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Writes electrostatic scanning through the touch library and mirrors the result into the
        /// Touch flag of the combined selector's mode, leaving its Mpp flag alone.
        /// </summary>
        private bool EnableElectrostaticScanning(bool enable)
        {
            if (_tsmgrDll == null)
            {
                return false;
            }
            lock (updateLockObj)
            {
                if (TSMgrLibDef.Succeeded(_tsmgrDll.EnableElectrostaticScanning(enable)))
                {
                    if (enable)
                    {
                        _customDataContext.inputSelectorTouchAndMpp.currentMode |= InputSelectorTouchAndMpp_Modes.Touch;
                    }
                    else
                    {
                        _customDataContext.inputSelectorTouchAndMpp.currentMode &= ~InputSelectorTouchAndMpp_Modes.Touch;
                    }
                    return true;
                }
                return false;
            }
        }

        private bool ChangeDisableWithDock(bool enable)
        {
            lock (updateLockObj)
            {
                if (_tsmgrDll == null)
                {
                    return true;
                }
                if (TSMgrLibDef.Failed(_tsmgrDll.DisableWithDock(enable)))
                {
                    return false;
                }
                _customDataContext.touchpanel.currentDock = enable;
            }
            return true;
        }

        private bool ChangeDisableWithDisplay(bool enable)
        {
            lock (updateLockObj)
            {
                if (_tsmgrDll == null)
                {
                    return true;
                }
                if (TSMgrLibDef.Failed(_tsmgrDll.DisableWithDisplay(enable)))
                {
                    return false;
                }
                _customDataContext.touchpanel.currentDisplay = enable;
            }
            return true;
        }

        private bool ChangeWindowsButtonMode(uint mode)
        {
            lock (updateLockObj)
            {
                if (_wbmodeDll == null)
                {
                    return true;
                }
                // Treats any result with the top bit (0x80000000) set as failure. Every other
                // result counts as success, including nonzero results without that bit.
                if ((0x80000000u & _wbmodeDll.SetWinButtonParamSet(mode)) != 0)
                {
                    return false;
                }
                _customDataContext.touchpanel.currentWindowsButtonMode = mode;
            }
            return true;
        }

        private bool ChangeMicrosoftPenProtocolState(uint state)
        {
            lock (updateLockObj)
            {
                if (_tsmgrDll == null)
                {
                    return true;
                }
                if (TSMgrLibDef.Failed(_tsmgrDll.SetStateMicrosoftPenProtocol(state)))
                {
                    return false;
                }
                _customDataContext.touchpanel.currentMicrosoftPenProtocolState = state;
                // Only state 1 sets the selector's Mpp flag; 2, 0 or any other state clears it.
                if (state == 1u)
                {
                    _customDataContext.inputSelectorTouchAndMpp.currentMode |= InputSelectorTouchAndMpp_Modes.Mpp;
                }
                else
                {
                    _customDataContext.inputSelectorTouchAndMpp.currentMode &= ~InputSelectorTouchAndMpp_Modes.Mpp;
                }
            }
            return true;
        }

        public override bool ImportSettings(object targetResource)
        {
            return false;
        }

        public override bool ExportSettings(object targetResource)
        {
            return false;
        }

        #endregion

        #region Tasks

        /// <summary>
        /// リトライ付き非同期実行
        /// </summary>
        /// <param name="task">実行関数(BOOLで実関数指定)</param>
        /// <param name="retryMax">リトライ回数</param>
        /// <param name="wait">リトライ毎の待ち時間</param>
        /// <returns></returns>
        async private Task<bool> ExecuteRetryTaskAsync(Func<bool> task, uint retryMax, TimeSpan wait)
        {
            // Runs the task on the thread pool up to retryMax times, waiting the given delay after
            // each failed attempt, and returns true on the first success. With retryMax 5 and a 1
            // ms wait, five failures cost five attempts and five delays before false is returned;
            // retryMax 0 runs nothing. The finally block always clears the busy flag and calls
            // UpdateSettings.
            try
            {
                _isTaskExecute = true;
                uint count = 0;
                while (count < retryMax)
                {
                    bool bRET = await Task.Run(task);
                    if (bRET)
                    {
                        // Returning from inside try still runs the finally block first, so a
                        // success also triggers the refresh.
                        return bRET;
                    }
                    await Task.Delay(wait);
                    count++;
                }
            }
            finally
            {
                _isTaskExecute = false;
                UpdateSettings();
            }
            return false;
        }

        /// <summary>
        /// 入力デバイスの変更通知取得
        /// </summary>
        /// <param name="mode"></param>
        async private void OnTouchModeChanged(uint mode)
        {
            // Ignores the event when the selector is unavailable or the requested mode equals the
            // cached one.
            if (false == _customDataContext.touchpanel.modeSelectorAvailable)
            {
                return;
            }
            if (_customDataContext.touchpanel.currentMode == mode)
            {
                return;
            }
            // Whether to confirm depends on the registry value read by IsConfirmationNeed; the
            // dialog itself is shown from a thread-pool task.
            if (this.IsConfirmationNeed())
            {
                var bRET = await Task.Run(() => TouchMode.ShowConfirmMessage(mode));
                if (MessageBoxResult.Yes != bRET)
                {
                    // On any answer but Yes, the cached mode is reset to 0 and a refresh on the
                    // thread pool re-reads the mode from the library. While a request is pending,
                    // UpdateTouchscreenMode skips that read and the cache stays 0. UpdateSettings
                    // also re-enables the panel.
                    _customDataContext.touchpanel.currentMode = 0u;
                    await Task.Run(() =>
                    {
                        this.IgnoredUserInterface(false);
                        UpdateSettings();
                    });
                    return;
                }
            }
            // Disables the controls and shows the loading indicator until the refresh in
            // ExecuteRetryTaskAsync runs.
            IgnoredUserInterface(false);
            Func<bool> task = new Func<bool>(() => { return this.ChangeTouchMode(mode); });
            if (await this.ExecuteRetryTaskAsync(task, 5, TimeSpan.FromMilliseconds(1)))
            {
                return;
            }
            this.ErrorModeSettingChange();
        }

        /// <summary>
        /// デジタイザボタンモード変更通知取得
        /// </summary>
        /// <param name="mode"></param>
        async private void OnDigitizerButtonModeChanged(uint mode)
        {
            // Same flow as OnTouchModeChanged, but without a confirmation prompt.
            if (false == _customDataContext.digitizer.modeSelectorAvailable)
            {
                return;
            }
            if (_customDataContext.digitizer.currentMode == mode)
            {
                return;
            }
            IgnoredUserInterface(false);
            Func<bool> task = new Func<bool>(() => { return this.ChangeDigitizerButtonMode(mode); });
            if (await this.ExecuteRetryTaskAsync(task, 5, TimeSpan.FromMilliseconds(1)))
            {
                return;
            }
            this.ErrorModeSettingChange();
        }

        async private void OnInputModeChanged(uint mode)
        {
            if (_customDataContext.inputmode.currentMode == mode)
            {
                return;
            }
            // Input mode changes always ask for confirmation, regardless of IsConfirmationNeed.
            var bRET = await Task.Run(() => InputMode.ShowConfirmMessage(mode));
            if (MessageBoxResult.Yes != bRET)
            {
                _customDataContext.inputmode.currentMode = 0u;
                await Task.Run(() =>
                {
                    this.IgnoredUserInterface(false);
                    UpdateSettings();
                });
                return;
            }
            IgnoredUserInterface(false);
            Func<bool> task = new Func<bool>(() => { return this.ChangeInputMode(mode); });
            if (await this.ExecuteRetryTaskAsync(task, 5, TimeSpan.FromMilliseconds(1)))
            {
                return;
            }
            this.ErrorModeSettingChange();
        }

        async private void OnInputSelectorTouchAndMpp_ModeChanged(uint mode)
        {
            // Confirmation is always requested. The requested mask is split into two writes:
            // electrostatic scanning from the Touch flag, then pen protocol state 1 or 2 from the
            // Mpp flag. For example, Touch alone enables scanning and sets state 2.
            if (_customDataContext.inputSelectorTouchAndMpp.currentMode == mode)
            {
                return;
            }

            var bRET = await Task.Run(() => this.InputSelectorTouchAndMpp.ShowConfirmMessage(mode));
            if (MessageBoxResult.Yes != bRET)
            {
                _customDataContext.inputSelectorTouchAndMpp.currentMode = 0u;
                await Task.Run(() =>
                {
                    this.IgnoredUserInterface(false);
                    UpdateSettings();
                });
                return;
            }
            IgnoredUserInterface(false);
            {
                bool isEnableTS = mode.IsFlaged(InputSelectorTouchAndMpp_Modes.Touch);
                bool isEnableMpp = mode.IsFlaged(InputSelectorTouchAndMpp_Modes.Mpp);
                uint stateMpp = isEnableMpp ? 1u : 2u;

                Func<bool> task = new Func<bool>(() => { return this.EnableElectrostaticScanning(isEnableTS); });
                // The pen protocol write runs only if the scanning write succeeded. Each retry run
                // refreshes in its own finally block, and the panel is not disabled again before
                // the second write.
                if (!await this.ExecuteRetryTaskAsync(task, 5, TimeSpan.FromMilliseconds(1)))
                {
                    this.ErrorModeSettingChange();
                    return;
                }

                task = new Func<bool>(() => { return this.ChangeMicrosoftPenProtocolState(stateMpp); });
                if (!await this.ExecuteRetryTaskAsync(task, 5, TimeSpan.FromMilliseconds(1)))
                {
                    this.ErrorModeSettingChange();
                    return;
                }
            }
        }

        /// <summary>
        /// The dock, display and Windows-button handlers share one flow: skip if the value is
        /// unchanged, disable the panel, run the setter with up to five tries 1 ms apart, and show
        /// the error message if all of them fail.
        /// </summary>
        async private void OnDisplaySettingChanged(bool enable)
        {
            if (_customDataContext.touchpanel.currentDisplay == enable)
            {
                return;
            }
            IgnoredUserInterface(false);
            Func<bool> task = new Func<bool>(() => { return this.ChangeDisableWithDisplay(enable); });
            if (await this.ExecuteRetryTaskAsync(task, 5, TimeSpan.FromMilliseconds(1)))
            {
                return;
            }
            this.ErrorModeSettingChange();
        }

        async private void OnDockSettingChanged(bool enable)
        {
            if (_customDataContext.touchpanel.currentDock == enable)
            {
                return;
            }
            IgnoredUserInterface(false);
            Func<bool> task = new Func<bool>(() => { return this.ChangeDisableWithDock(enable); });
            if (await this.ExecuteRetryTaskAsync(task, 5, TimeSpan.FromMilliseconds(1)))
            {
                return;
            }
            this.ErrorModeSettingChange();
        }

        async private void OnWindowsButtonSettingChanged(uint mode)
        {
            if (_customDataContext.touchpanel.currentWindowsButtonMode == mode)
            {
                return;
            }
            IgnoredUserInterface(false);
            Func<bool> task = new Func<bool>(() => { return this.ChangeWindowsButtonMode(mode); });
            if (await this.ExecuteRetryTaskAsync(task, 5, TimeSpan.FromMilliseconds(1)))
            {
                return;
            }
            this.ErrorModeSettingChange();
        }

        async private void OnMicrosoftPenProtocolPowerSavingSettingChanged(uint savingstate)
        {
            // Maps the power-saving control's value to a pen protocol state: 0 becomes 1 and 1
            // becomes 2. Any other value leaves 0, which is then written unless it equals the
            // cached state.
            uint state = 0;
            switch (savingstate)
            {
                case 0: state = 1u; break;
                case 1: state = 2u; break;
            }
            if (false == _customDataContext.touchpanel.supportMicrosoftPenProtocolState)
            {
                return;
            }
            if (_customDataContext.touchpanel.currentMicrosoftPenProtocolState == state)
            {
                return;
            }
            IgnoredUserInterface(false);
            Func<bool> task = new Func<bool>(() => { return this.ChangeMicrosoftPenProtocolState(state); });
            if (await this.ExecuteRetryTaskAsync(task, 5, TimeSpan.FromMilliseconds(1)))
            {
                return;
            }
            this.ErrorModeSettingChange();
        }

        /// <summary>
        /// Passing true enables the controls and collapses the loading indicator; passing false
        /// disables the controls and shows the indicator.
        /// </summary>
        private void IgnoredUserInterface(bool ignored)
        {
            Visibility loadingVisibility = Visibility.Visible;
            if (ignored)
            {
                loadingVisibility = Visibility.Collapsed;
            }
            _customDataContext.usercontrol.enable = ignored;
            _customDataContext.loading.visibility = loadingVisibility;
        }

        private void NotifySettingChanged()
        {
            // Uses Invoke because UpdateSettings also runs on thread-pool threads. The handler is
            // raised synchronously on the UI thread, with this control as the sender.
            this.Dispatcher.Invoke(() =>
            {
                if (_SettingChangedEvent != null)
                {
                    _SettingChangedEvent(this, new RoutedEventArgs());
                }
            });
        }

        /// <summary>
        /// Reads a Confirmation value under this control's registry key, from the current user
        /// first and from the local machine only when the user value is absent. A missing value
        /// means confirm, 0 means skip, and any other number means confirm. Any exception, such as
        /// a non-int value failing the int? cast, also means confirm.
        /// </summary>
        private bool IsConfirmationNeed()
        {
            Func<bool> checkLogic = () =>
            {
                int? ret = null;
                using (var hkcu = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Lorvolin\NormeTix\Control\Ui0048"))
                {
                    ret = (int?)(hkcu?.GetValue("Confirmation", null));
                }
                if (ret == null)
                {
                    using (var hklm = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Lorvolin\NormeTix\Control\Ui0048"))
                    {
                        ret = (int?)(hklm?.GetValue("Confirmation", null));
                    }
                }
                return (null != ret) ? ret != 0 : true;
            };
            try
            {
                return checkLogic();
            }
            catch (Exception)
            {
                return true;
            }
        }
        #endregion

        #region 初期化関数

        /// <summary>
        /// Returns null if the wrapper cannot be constructed, reports the native library
        /// unavailable, fails DllInitialize, or reports no touch panel; each null path disposes the
        /// wrapper first. A failed or throwing support query is taken as supported, so only an
        /// explicit false answer drops the wrapper.
        /// </summary>
        private ITSMgrLibWrapper InitializeTouchPanelController()
        {
            ITSMgrLibWrapper ret = null;
            try
            {
                ret = new TSMgrLibWrapper();
                if (!((UnManagedDll)ret).IsAvailable)
                {
                    ((UnManagedDll)ret).Dispose();
                    ret = null;
                    return ret;
                }
                if (TSMgrLibDef.Failed(ret.DllInitialize()))
                {
                    ((UnManagedDll)ret).Dispose();
                    ret = null;
                    return ret;
                }
                {
                    bool support = false;
                    try
                    {
                        // The throw sends a failure code into the same catch as a native
                        // exception, and both set support to true.
                        if (TSMgrLibDef.Failed(ret.IsAvailableTouchPanel(ref support)))
                        {
                            throw new Exception();
                        }
                    }
                    catch
                    {
                        support = true;
                    }
                    finally
                    {
                        if (!support)
                        {
                            ((UnManagedDll)ret).Dispose();
                            ret = null;
                        }
                    }
                }
                return ret;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same probing as the touch controller, but without a DllInitialize step. An unavailable
        /// library or an explicit not-supported answer yields null, while a failed or throwing
        /// query keeps the wrapper.
        /// </summary>
        private IDPMgrLibWrapper InitializeDigitizerController()
        {
            IDPMgrLibWrapper ret = null;
            try
            {
                ret = new DigitizerMgrLibWrapper();
                if (!((UnManagedDll)ret).IsAvailable)
                {
                    ((UnManagedDll)ret).Dispose();
                    ret = null;
                    return ret;
                }
                {
                    bool support = false;
                    try
                    {
                        if (DPMgrLibDef.Failed(ret.IsAvailableDigitizer(ref support)))
                        {
                            throw new Exception();
                        }
                    }
                    catch
                    {
                        support = true;
                    }
                    if (!support)
                    {
                        ((UnManagedDll)ret).Dispose();
                        ret = null;
                    }
                }
                return ret;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// No availability check is made; only an exception from the constructor yields null.
        /// InitializeWindowsButton later decides from NVRAM whether the button feature exists.
        /// </summary>
        private WinButtonMgrLibWrapper InitializeWindowsButtionController()
        {
            try
            {
                return new WinButtonMgrLibWrapper();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Hides the selector first, then enables it only if the default mode and support mask can
        /// be read and at least two modes remain after masking. For example, a mask with the Touch
        /// and Glove bits gives modeCount 2, so the selector appears; Touch alone gives 1 and keeps
        /// it hidden. GetDefaultMode writes _defTSMode even when later checks fail.
        /// </summary>
        private bool InitializeTouchscreenMode()
        {
            _customDataContext.touchpanel.modeSelectorAvailable = false;
            _customDataContext.touchpanel.visibility = false;
            if (_tsmgrDll == null)
            {
                return false;
            }
            if (!this._tsmgrDll.GetDefaultMode(ref _defTSMode))
            {
                return false;
            }
            uint tmpSupportMode = 0u;
            if (!this._tsmgrDll.GetSupportMode(ref tmpSupportMode) || tmpSupportMode == 0u)
            {
                return false;
            }
            // For model IDs matching the regex prefix, bit 0x10 is cleared from the support mask
            // before the mask is stored and counted.
            const uint supportModeMask = ~0x00000010u;
            if (System.Text.RegularExpressions.Regex.IsMatch(_customDataContext.dashboard.ModelId, "^CFXZ"))
            {
                tmpSupportMode &= supportModeMask;
            }
            _customDataContext.touchpanel.supportMode = tmpSupportMode;
            int modeCount = 0;
            modeCount += tmpSupportMode.IsFlaged(TouchModeSupportBit.Touch) ? 1 : 0;
            modeCount += tmpSupportMode.IsFlaged(TouchModeSupportBit.Pen) ? 1 : 0;
            modeCount += tmpSupportMode.IsFlaged(TouchModeSupportBit.PenTouch) ? 1 : 0;
            modeCount += tmpSupportMode.IsFlaged(TouchModeSupportBit.Glove) ? 1 : 0;
            modeCount += tmpSupportMode.IsFlaged(TouchModeSupportBit.Water) ? 1 : 0;
            modeCount += tmpSupportMode.IsFlaged(TouchModeSupportBit.Auto) ? 1 : 0;
            if (modeCount < 2)
            {
                return false;
            }
            _customDataContext.touchpanel.modeSelectorAvailable = true;
            _customDataContext.touchpanel.visibility = true;
            return true;
        }

        /// <summary>
        /// The button mode selector is shown only when the support mask has both the Eraser and
        /// RightClick bits; a failed default or support query leaves it hidden.
        /// </summary>
        private bool InitializeDigitizerButtonMode()
        {
            _customDataContext.digitizer.visibility = false;
            _customDataContext.digitizer.modeSelectorAvailable = false;
            if (_dpmgrDll == null)
            {
                return false;
            }
            if (DPMgrLibDef.Failed(_dpmgrDll.GetDigitizerButtonDefaultMode(ref _defDPMode)))
            {
                return false;
            }
            uint tmpSupportMode = 0u;
            if (DPMgrLibDef.Failed(_dpmgrDll.GetDigitizerButtonSupportMode(ref tmpSupportMode)))
            {
                return false;
            }
            _customDataContext.digitizer.supportMode = tmpSupportMode;
            bool hasEraser = tmpSupportMode.IsFlaged(DigitizerButtonModeSupportBit.Eraser);
            bool hasRClick = tmpSupportMode.IsFlaged(DigitizerButtonModeSupportBit.RightClick);
            bool isSelectorAvailable = hasEraser && hasRClick;

            _customDataContext.digitizer.modeSelectorAvailable = isSelectorAvailable;
            _customDataContext.digitizer.visibility = isSelectorAvailable;
            return isSelectorAvailable;
        }

        /// <summary>
        /// Requires both wrappers. Support and available bits are added per device according to
        /// supportEnable, and the section is visible only when both Touch and Digitizer are
        /// supported. The bits are ORed in, so a later call would not clear earlier ones.
        /// </summary>
        private bool InitializeInputMode()
        {
            _customDataContext.inputmode.visibility = false;
            if (_tsmgrDll == null)
            {
                return false;
            }
            if (_dpmgrDll == null)
            {
                return false;
            }
            if (_customDataContext.touchpanel.supportEnable)
            {
                _customDataContext.inputmode.supportMode |= InputModes.Touch;
                _customDataContext.inputmode.availableMode |= InputModes.Touch;
            }
            if (_customDataContext.digitizer.supportEnable)
            {
                _customDataContext.inputmode.supportMode |= InputModes.Digitizer;
                _customDataContext.inputmode.availableMode |= InputModes.Digitizer;
            }
            bool visibility = _customDataContext.inputmode.IsSupport(InputModes.Touch) && _customDataContext.inputmode.IsSupport(InputModes.Digitizer);
            _customDataContext.inputmode.visibility = visibility;
            return visibility;
        }

        private bool InitializeDisableTouchscreen()
        {
            _customDataContext.touchpanel.supportDock = false;
            _customDataContext.touchpanel.supportDisplay = false;
            if (_tsmgrDll == null)
            {
                return false;
            }
            {
                // The preferred probe is IsSupportDisableWithDock. If that query fails or throws,
                // a fallback counts the feature as supported when neither the default query nor
                // the current-state query returns 0x80000003. The default value is read in both
                // paths for later fallbacks.
                try
                {
                    bool tmpSupport = false;
                    if (TSMgrLibDef.Succeeded(_tsmgrDll.IsSupportDisableWithDock(ref tmpSupport)))
                    {
                        _customDataContext.touchpanel.supportDock = tmpSupport;
                        // The result of reading the default is not checked here.
                        _tsmgrDll.GetDefaultDisableWithDock(ref _defDisableWithDock);
                    }
                    else
                    {
                        throw new Exception("Function is not implimented.");
                    }
                }
                catch (Exception)
                {
                    {
                        try
                        {
                            bool tmpCurDisable = false;
                            // 失敗＝＝未実装判定
                            if ((0x80000003u != _tsmgrDll.GetDefaultDisableWithDock(ref _defDisableWithDock))
                                && (0x80000003u != _tsmgrDll.IsDisableWithDock(ref tmpCurDisable)))
                            {
                                _customDataContext.touchpanel.supportDock = true;
                            }
                        }
                        catch (Exception)
                        {
                            // 未実装なら抜けるだけ
                        }
                    }
                }
            }
            {
                // Same two-stage probe, this time for disabling touch according to the display
                // setting.
                try
                {
                    bool tmpSupport = false;
                    if (TSMgrLibDef.Succeeded(_tsmgrDll.IsSupportDisableWithDisplay(ref tmpSupport)))
                    {
                        _customDataContext.touchpanel.supportDisplay = tmpSupport;
                        _tsmgrDll.GetDefaultDisableWithDisplay(ref _defDisableWithDisplay);
                    }
                    else
                    {
                        throw new Exception("Function is not implimented.");
                    }
                }
                catch (Exception)
                {
                    {
                        try
                        {
                            bool tmpCurDisable = false;
                            // 失敗＝＝未実装判定
                            if ((0x80000003u != _tsmgrDll.GetDefaultDisableWithDisplay(ref _defDisableWithDisplay))
                                && (0x80000003u != _tsmgrDll.IsDisableWithDisplay(ref tmpCurDisable)))
                            {
                                _customDataContext.touchpanel.supportDisplay = true;
                            }
                        }
                        catch (Exception)
                        {
                            // 未実装なら抜けるだけ
                        }
                    }
                }
            }
            // supportDisable is true if either dock or display disabling is supported;
            // UpdateDisableTouchscreen recomputes it on each refresh.
            bool visibility = _customDataContext.touchpanel.supportDock || _customDataContext.touchpanel.supportDisplay;
            _customDataContext.touchpanel.supportDisable = visibility;
            return visibility;
        }

        /// <summary>
        /// Support is assumed once the default state can be read, then replaced by the explicit
        /// support answer when that query succeeds. Any exception means unsupported, and the
        /// power-saving section stays collapsed.
        /// </summary>
        private bool InitializeMicrosoftPenProtocolState()
        {
            _customDataContext.touchpanel.supportMicrosoftPenProtocolState = false;
            _customDataContext.mpppowersaving.visibility = Visibility.Collapsed;
            if (_tsmgrDll == null)
            {
                return false;
            }
            // MPPOFF有効化対象はCFQV固定！
            if (!Regex.IsMatch(this._customDataContext.dashboard.ModelId, "^CFQV"))
            {
                return false;
            }
            bool supported = false;
            try
            {
                if (TSMgrLibDef.Succeeded(_tsmgrDll.GetDefaultStateMicrosoftPenProtocol(ref _defMppState)))
                {
                    supported = true;
                    bool tmpIsSupported = false;
                    if (TSMgrLibDef.Succeeded(_tsmgrDll.IsSupportStateMicrosoftPenProtocol(ref tmpIsSupported)))
                    {
                        supported = tmpIsSupported;
                    }
                }
            }
            catch (Exception)
            {
                supported = false;
            }
            _customDataContext.touchpanel.supportMicrosoftPenProtocolState = supported ? true : false;
            _customDataContext.mpppowersaving.visibility = supported ? Visibility.Visible : Visibility.Collapsed;
            return supported;
        }

        /// <summary>
        /// Builds the combined selector's masks from two probes: electrostatic scanning and pen
        /// protocol support. Failed queries count as unsupported and reset the matching default.
        /// The section becomes available only when the mask holds more than one of the Touch, Mpp
        /// and TouchMpp bits.
        /// </summary>
        private bool InitializeTouchAndMpp()
        {
            _customDataContext.inputSelectorTouchAndMpp.available = false;
            _customDataContext.inputSelectorTouchAndMpp.visibility = Visibility.Collapsed;
            if (_tsmgrDll == null)
            {
                return false;
            }
            // TouchとMPPの一体選択対象はCFSR,CFQR固定！
            if (!Regex.IsMatch(this._customDataContext.dashboard.ModelId, "^CFSR")
                && !Regex.IsMatch(this._customDataContext.dashboard.ModelId, "^CFQR"))
            {
                return false;
            }

            _customDataContext.inputSelectorTouchAndMpp.supportMode = InputModes.None;
            _customDataContext.inputSelectorTouchAndMpp.availableMode = InputModes.None;
            {
                bool tmpSupportedES = false;
                try
                {
                    if (TSMgrLibDef.Failed(_tsmgrDll.IsSupportEnableElectrostaticScanning(ref tmpSupportedES)))
                    {
                        tmpSupportedES = false;
                    }
                    if (TSMgrLibDef.Failed(_tsmgrDll.QueryDefaultEnableElectrostaticScanning(ref _defIsEnableElectrostaticScanning)))
                    {
                        _defIsEnableElectrostaticScanning = false;
                    }
                }
                catch (Exception)
                {
                    tmpSupportedES = false;
                }
                // Scanning is offered only when the touch panel itself was found, since the
                // constructor sets supportEnable only after the touch wrapper loads.
                if (tmpSupportedES && _customDataContext.touchpanel.supportEnable)
                {
                    _customDataContext.inputSelectorTouchAndMpp.supportMode |= InputSelectorTouchAndMpp_Modes.Touch;
                    _customDataContext.inputSelectorTouchAndMpp.availableMode |= InputSelectorTouchAndMpp_Modes.Touch;
                }
            }
            {
                bool tmpSupportedMpp = false;
                try
                {
                    if (TSMgrLibDef.Failed(_tsmgrDll.IsSupportStateMicrosoftPenProtocol(ref tmpSupportedMpp)))
                    {
                        tmpSupportedMpp = false;
                    }
                    if (TSMgrLibDef.Failed(_tsmgrDll.GetDefaultStateMicrosoftPenProtocol(ref _defMppState)))
                    {
                        _defMppState = 0u;
                    }
                }
                catch (Exception)
                {
                    tmpSupportedMpp = false;
                }
                if (tmpSupportedMpp)
                {
                    _customDataContext.inputSelectorTouchAndMpp.supportMode |= InputSelectorTouchAndMpp_Modes.Mpp;
                    _customDataContext.inputSelectorTouchAndMpp.availableMode |= InputSelectorTouchAndMpp_Modes.Mpp;
                }
            }
            {
                int modeCount = 0;
                var tmpSupportMode = _customDataContext.inputSelectorTouchAndMpp.supportMode;
                modeCount += tmpSupportMode.IsFlaged(InputSelectorTouchAndMpp_ModeSupportBit.Touch) ? 1 : 0;
                modeCount += tmpSupportMode.IsFlaged(InputSelectorTouchAndMpp_ModeSupportBit.Mpp) ? 1 : 0;
                modeCount += tmpSupportMode.IsFlaged(InputSelectorTouchAndMpp_ModeSupportBit.TouchMpp) ? 1 : 0;
                if (modeCount <= 1)
                {
                    return false;
                }
            }
            _customDataContext.inputSelectorTouchAndMpp.available = true;
            _customDataContext.inputSelectorTouchAndMpp.visibility = Visibility.Visible;
            return true;
        }

        /// <summary>
        /// The Windows button counts as supported only when NVRAM config entry 130 reads with a
        /// return of 0, a type of 0 and its low bit set. The default parameter set is then read,
        /// without checking its return value.
        /// </summary>
        private bool InitializeWindowsButton()
        {
            if (_wbmodeDll == null)
            {
                return false;
            }
            CMiscDLL misc = _CommonCtrl.GetDashboardDataContext().MiscDLL;
            uint regValue = 0u;
            byte regType = 0;
            if ((0 == misc.GetNVRAMConfig(ref regType, 130, ref regValue))
                && (regType == 0)
                && (0 != (regValue & 1u)))
            {
                _customDataContext.touchpanel.supportWindowsButton = true;
            }
            if (_customDataContext.touchpanel.supportWindowsButton)
            {
                uint defMode = 0;
                _wbmodeDll.GetWinButtonDefalutParamSet(ref defMode);
                _defWbMode = defMode;
            }
            return _customDataContext.touchpanel.supportWindowsButton;
        }

        #endregion

        #region 更新関数

        /// <summary>
        /// Hides the selector when touch is disabled. Otherwise it shows the selector if available
        /// and copies the library's last mode into the context, except while a request mode is
        /// pending, when the cached value is left as it is.
        /// </summary>
        private void UpdateTouchscreenMode(bool isEnableTS)
        {
            if (_tsmgrDll == null)
            {
                return;
            }
            if (!isEnableTS)
            {
                _customDataContext.touchpanel.visibility = false;
                return;
            }
            _customDataContext.touchpanel.visibility = _customDataContext.touchpanel.modeSelectorAvailable;
            if (!_customDataContext.touchpanel.modeSelectorAvailable)
            {
                return;
            }
            uint requestMode = 0;
            if (_tsmgrDll.GetRequestMode(ref requestMode) && requestMode != 0)
            {
                return;
            }
            try
            {
                uint tmpLastMode = 0;
                if (_tsmgrDll.GetLastMode(ref tmpLastMode))
                {
                    _customDataContext.touchpanel.currentMode = tmpLastMode;
                }
            }
            catch { } // try無しにしたplugin開発者に配慮
        }

        /// <summary>
        /// Same pattern for the digitizer button mode: hidden when the digitizer is off; otherwise
        /// the current mode is read and stored only on success.
        /// </summary>
        private void UpdateDigitizerButtonMode(bool isEnableDP)
        {
            if (_dpmgrDll == null)
            {
                return;
            }
            if (!isEnableDP)
            {
                _customDataContext.digitizer.visibility = false;
                return;
            }
            _customDataContext.digitizer.visibility = _customDataContext.digitizer.modeSelectorAvailable;
            if (!_customDataContext.digitizer.modeSelectorAvailable)
            {
                return;
            }
            try
            {
                uint tmpDigitizerButtonMode = 0;
                if (DPMgrLibDef.Succeeded(_dpmgrDll.GetDigitizerButtonMode(ref tmpDigitizerButtonMode)))
                {
                    _customDataContext.digitizer.currentMode = tmpDigitizerButtonMode;
                }
            }
            catch { } // try無しにしたplugin開発者に配慮
        }

        /// <summary>
        /// Recomputes the input mask purely from the two enable states passed in; for example,
        /// touch on and digitizer off gives Touch alone.
        /// </summary>
        private void UpdateInputMode(bool isEnableTS, bool isEnableDP)
        {
            if (_tsmgrDll == null)
            {
                return;
            }
            if (_dpmgrDll == null)
            {
                return;
            }
            if (!_customDataContext.inputmode.visibility)
            {
                return;
            }
            uint currentMode = InputModes.None;
            currentMode |= (isEnableTS ? InputModes.Touch : InputModes.None);
            currentMode |= (isEnableDP ? InputModes.Digitizer : InputModes.None);
            _customDataContext.inputmode.currentMode = currentMode;
        }

        /// <summary>
        /// When touch is off, the disable section is hidden by clearing supportDisable. Otherwise
        /// supportDisable is recomputed and each supported option is read, falling back to its
        /// default when the query fails.
        /// </summary>
        private void UpdateDisableTouchscreen(bool isEnableTS)
        {
            if (_tsmgrDll == null)
            {
                return;
            }
            if (!isEnableTS)
            {
                _customDataContext.touchpanel.supportDisable = false;
                return;
            }
            // Bitwise OR on bools, so both sides are evaluated.
            _customDataContext.touchpanel.supportDisable = _customDataContext.touchpanel.supportDock | _customDataContext.touchpanel.supportDisplay;
            if (!_customDataContext.touchpanel.supportDisable)
            {
                return;
            }
            if (_customDataContext.touchpanel.supportDock)
            {
                bool tmpCurDockState = false;
                if (TSMgrLibDef.Succeeded(_tsmgrDll.IsDisableWithDock(ref tmpCurDockState)))
                {
                    _customDataContext.touchpanel.currentDock = tmpCurDockState;
                }
                else
                {
                    _customDataContext.touchpanel.currentDock = _defDisableWithDock;
                }
            }
            if (_customDataContext.touchpanel.supportDisplay)
            {
                bool tmpCurDisplayState = false;
                if (TSMgrLibDef.Succeeded(_tsmgrDll.IsDisableWithDisplay(ref tmpCurDisplayState)))
                {
                    _customDataContext.touchpanel.currentDisplay = tmpCurDisplayState;
                }
                else
                {
                    _customDataContext.touchpanel.currentDisplay = _defDisableWithDisplay;
                }
            }
        }

        /// <summary>
        /// Shows the power-saving section only when the touch wrapper is loaded, support is
        /// confirmed and touch is enabled. The current state falls back to the default when its
        /// query fails.
        /// </summary>
        private void UpdateMicrosoftPenProtocolState(bool isEnableTS)
        {
            if (_tsmgrDll == null)
            {
                _customDataContext.mpppowersaving.visibility = Visibility.Collapsed;
                return;
            }
            if (!_customDataContext.touchpanel.supportMicrosoftPenProtocolState)
            {
                _customDataContext.mpppowersaving.visibility = Visibility.Collapsed;
                return;
            }
            if (!isEnableTS)
            {
                _customDataContext.mpppowersaving.visibility = Visibility.Collapsed;
                return;
            }
            _customDataContext.mpppowersaving.visibility = Visibility.Visible;
            {
                uint tmpCurrentMppState = 0;
                if (TSMgrLibDef.Succeeded(_tsmgrDll.GetStateMicrosoftPenProtocol(ref tmpCurrentMppState)))
                {
                    _customDataContext.touchpanel.currentMicrosoftPenProtocolState = tmpCurrentMppState;
                }
                else
                {
                    _customDataContext.touchpanel.currentMicrosoftPenProtocolState = _defMppState;
                }
            }
        }
        /// <summary>
        /// Rebuilds the combined selector's mask from live values, with default fallbacks: scanning
        /// on sets Touch and state 1 sets Mpp. For example, scanning on with state 2 gives Touch
        /// only. Visibility is left unchanged when the section was never available.
        /// </summary>
        private void UpdateTouchAndMpp(bool isEnableTS)
        {
            if (_tsmgrDll == null)
            {
                return;
            }
            if (!_customDataContext.inputSelectorTouchAndMpp.available)
            {
                return;
            }
            if (!isEnableTS)
            {
                _customDataContext.inputSelectorTouchAndMpp.visibility = Visibility.Collapsed;
                return;
            }
            _customDataContext.inputSelectorTouchAndMpp.visibility = Visibility.Visible;
            uint currentMode = InputSelectorTouchAndMpp_Modes.None;
            {
                bool tmpEnableTS = false;
                if (TSMgrLibDef.Succeeded(_tsmgrDll.IsEnableElectrostaticScanning(ref tmpEnableTS)))
                {
                    currentMode |= tmpEnableTS ? InputSelectorTouchAndMpp_Modes.Touch : InputSelectorTouchAndMpp_Modes.None;
                }
                else
                {
                    currentMode |= _defIsEnableElectrostaticScanning ? InputSelectorTouchAndMpp_Modes.Touch : InputSelectorTouchAndMpp_Modes.None;
                }
            }
            {
                uint tmpMppState = 0u;
                if (TSMgrLibDef.Succeeded(_tsmgrDll.GetStateMicrosoftPenProtocol(ref tmpMppState)))
                {
                    currentMode |= ((1u == tmpMppState) ? InputSelectorTouchAndMpp_Modes.Mpp : InputSelectorTouchAndMpp_Modes.None);
                }
                else
                {
                    currentMode |= _defMppIsEnable ? InputSelectorTouchAndMpp_Modes.Mpp : InputSelectorTouchAndMpp_Modes.None;
                }
            }
            _customDataContext.inputSelectorTouchAndMpp.currentMode = currentMode;
        }

        /// <summary>
        /// Stores whatever GetWinButtonParamSet leaves in currentMode; the call's return value is
        /// not checked.
        /// </summary>
        private void UpdateWindowsButton()
        {
            if (_wbmodeDll == null)
            {
                return;
            }
            if (!_customDataContext.touchpanel.supportWindowsButton)
            {
                return;
            }
            uint currentMode = 0;
            _wbmodeDll.GetWinButtonParamSet(ref currentMode);
            _customDataContext.touchpanel.currentWindowsButtonMode = currentMode;
        }

        #endregion
    }
}
