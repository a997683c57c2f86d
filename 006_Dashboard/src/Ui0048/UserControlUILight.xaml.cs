/*
 * Switches a device mode through HModeDllWrapper from five selector controls, each tied to one
 * mode number from 1 to 5. The constructor picks message texts by matching the model ID,
 * configures the selectors, then initializes the wrapper, registers a native change callback and
 * marks the supported and current modes. A click asks for confirmation, sends a request mode,
 * disables the panel and starts a 60-second timer. The change callback or the timer's timeout then
 * re-enables the panel and raises the settings-changed handler, while _lastMode tracks the
 * selector to revert to.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

using Dashboard.HModeDll;
using Dashboard;
using Properties = Dashboard.Properties;

namespace Ui0048
{
	/// <summary>
	/// UserControlUILight.xaml 的互動邏輯
	/// </summary>
	public partial class UserControlUILight : UserControlUIBase
	{
        /// <summary>
        /// Bound one-way to the data context's DieSoon in the constructor; any change of value runs
        /// OnDieSoon, which unregisters the native callback.
        /// </summary>
        public static readonly DependencyProperty DieSoonProperty = DependencyProperty.Register(
            "DieSoon", typeof(bool), typeof(UserControlUILight), new UIPropertyMetadata(false, OnDieSoon));

        public bool DieSoon
        {
            set { SetValue(DieSoonProperty, value); }
            get { return (bool)GetValue(DieSoonProperty); }
        }

		private ICommonControl _CommonCtrl;
		private HModeDllWrapper _hmodeDll;
		/// <summary>
		/// Keeps the callback delegate alive so it is not collected while native code holds it;
		/// freed in OnDieSoon.
		/// </summary>
		private GCHandle _changeHandler;
        private List<ModeSelectorControlLight> _modeControls;

        /// <summary>
        /// Mode reported by GetDefaultMode at construction, compared by IsDefault and requested by
        /// RestoreDefault.
        /// </summary>
        private UInt32 _defMode;
        /// <summary>
        /// Mode numbers compared by equality against each selector's Mode and the wrapper's last
        /// mode.
        /// </summary>
        private const UInt32 TOUCHMODE = 0x01;
        private const UInt32 PENMODE = 0x02;
        private const UInt32 PENTOUCHMODE = 0x03;
        private const UInt32 GLOVEMODE = 0x04;
        private const UInt32 WATERMODE = 0x05;

        /// <summary>
        /// Separate from the base class's private field, so this class raises it directly rather
        /// than through CallSettingChangedEventHandler.
        /// </summary>
        private event SettingChangedEventHandler _SettingChangedEvent;
		public override void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
		{
			_SettingChangedEvent = aSettingChangedEvent;
		}

		/// <summary>
		/// Fires once 60 seconds after a request is sent unless the change callback stops it first;
		/// TimerTick stops it on its first tick.
		/// </summary>
		private DispatcherTimer _dispatcherTimer;

        /// <summary>
        /// Failure path shared by the timeout and a failed request-mode read. Run through
        /// BeginInvoke on the UI thread, it hides Loading, reports failure, re-enables the panel,
        /// raises the change handler, clears the request with mode 0, then re-reads the last mode
        /// so the selectors and _lastMode match the wrapper.
        /// </summary>
        private void ErrorModeSettingChange()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Loading.Visibility = Visibility.Hidden;
                MessageBox.Show(Properties.Resources.UI0048_Msg_ChangeModeFail, Properties.Resources.UI0048_UI0014_ItemName, MessageBoxButton.OK);
                this.panelTouchScreenMode.IsEnabled = true;
                if (_SettingChangedEvent != null)
                {
                    _SettingChangedEvent(this, new RoutedEventArgs());
                }
                _hmodeDll.SetRequestMode(0);
                UInt32 dwCurrMode = 0;
                // If the last mode cannot be read, the selectors keep their state and _lastMode is
                // unchanged.
                if(_hmodeDll.GetLastMode(ref dwCurrMode))
                {
                    foreach(ModeSelectorControlLight modeControl in _modeControls)
                    {
                        modeControl.IsEnableMode(dwCurrMode);
                        if (modeControl.Mode == dwCurrMode)
                        {
                            _lastMode = modeControl;
                        }
                    }
                }
            }));
        }

		/// <summary>
		/// Native change callback registered in the constructor. Stopping the timer first keeps
		/// TimerTick from also reporting failure. A request mode of 0, the value
		/// ErrorModeSettingChange writes to clear a request, releases the panel; any other value
		/// returns without touching the UI.
		/// </summary>
		private void OnHModeSettingChangeHandler()
		{
			_dispatcherTimer.Stop();
            UInt32 dwRequestMode = 0;
            if (!_hmodeDll.GetRequestMode(ref dwRequestMode))
            {
                ErrorModeSettingChange();
                return;
            }
            else
            {
                if (dwRequestMode == 0)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.Loading.Visibility = Visibility.Hidden;
                        this.panelTouchScreenMode.IsEnabled = true;
                        if (_SettingChangedEvent != null)
                        {
                            _SettingChangedEvent(this, new RoutedEventArgs());
                        }
                    }));
                }
            }
		}
		
		/// <summary>
		/// Timeout: no callback arrived within the interval, so the request is treated as failed.
		/// </summary>
		private void TimerTick(object sender, EventArgs e)
		{
			_dispatcherTimer.Stop();
            ErrorModeSettingChange();
		}

        /// <summary>
        /// Message texts for one model family: a model ID regex and, per mode number, the title,
        /// detail and confirmation strings.
        /// </summary>
        private class CMessageInfo
        {
            public string modelRegex;
            public Dictionary<UInt32, CMessages> msgDic { get; private set; }
            public CMessageInfo(string modelRegex, Dictionary<UInt32, CMessages> dic)
            {
                this.modelRegex = modelRegex;
                this.msgDic = dic;
            }
            public class CMessages
            {
                public CMessages(string title, string detail, string confirm)
                {
                    this.title = title;
                    this.detail = detail;
                    this.confirm = confirm;
                }
                public string title { get; private set; }
                public string detail { get; private set; }
                public string confirm { get; private set; }
            }
        }

        /// <summary>
        /// Returns the first entry whose regex matches the data context's ModelId, or null when
        /// none does, which makes the constructor stop before configuring any selector. The ^
        /// anchors each pattern at the start of the ID.
        /// </summary>
        private CMessageInfo GetMessageInfo()
        {
            var messageInfos = new CMessageInfo[] {
                new CMessageInfo("^CFMX",
                    new Dictionary<uint, CMessageInfo.CMessages>()
                    {
                        { TOUCHMODE, new CMessageInfo.CMessages(Properties.Resources.UI0048_UI0014_TouchMode, Properties.Resources.UI0048_UI0014_TouchModeDetile, Properties.Resources.UI0048_UI0014_TouchModeConfirm_CFMX)},
                        { PENMODE, new CMessageInfo.CMessages(Properties.Resources.UI0048_UI0014_PenMode, Properties.Resources.UI0048_UI0014_PenModeDetile, Properties.Resources.UI0048_UI0014_PenModeConfirm)},
                        { PENTOUCHMODE, new CMessageInfo.CMessages(Properties.Resources.UI0048_UI0014_PenTouchMode, Properties.Resources.UI0048_UI0014_PenTouchModeDetile_CFMX, Properties.Resources.UI0048_UI0014_PenTouchModeConfirm_CFMX)},
                        { GLOVEMODE, new CMessageInfo.CMessages(Properties.Resources.UI0048_UI0014_GloveMode, Properties.Resources.UI0048_UI0014_GloveModeDetile, Properties.Resources.UI0048_UI0014_GloveModeConfirm)}
                    }
                ),
                new CMessageInfo("^CFRZ",
                    new Dictionary<uint, CMessageInfo.CMessages>()
                    {
                        { TOUCHMODE, new CMessageInfo.CMessages(Properties.Resources.UI0048_UI0014_TouchMode, Properties.Resources.UI0048_UI0014_TouchModeDetile, Properties.Resources.UI0048_UI0014_TouchModeConfirm_CFRZ)},
                        { PENTOUCHMODE, new CMessageInfo.CMessages(Properties.Resources.UI0048_UI0014_PenTouchMode, Properties.Resources.UI0048_UI0014_PenTouchModeDetile_CFRZ, Properties.Resources.UI0048_UI0014_PenTouchModeConfirm_CFRZ)},
                        { GLOVEMODE, new CMessageInfo.CMessages(Properties.Resources.UI0048_UI0014_GloveMode, Properties.Resources.UI0048_UI0014_GloveModeDetile, Properties.Resources.UI0048_UI0014_GloveModeConfirm)}
                    }
                )
            };
            foreach (var messageInfo in messageInfos)
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(_CommonCtrl.GetDashboardDataContext().ModelId,
                                                           messageInfo.modelRegex))
                {
                    return messageInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the texts for ctrl.Mode. A mode missing from the dictionary throws
        /// KeyNotFoundException on the first lookup, and the empty catch absorbs it, leaving that
        /// selector's texts unset; WATERMODE has no entry in either set, PENMODE none in the
        /// second.
        /// </summary>
        private void SetMessage(ref ModeSelectorControlLight ctrl, CMessageInfo msgInfo)
        {
            try
            {
                ctrl.Title = msgInfo.msgDic[ctrl.Mode].title;
                ctrl.Detail = msgInfo.msgDic[ctrl.Mode].detail;
                ctrl.ConfirmMsg = msgInfo.msgDic[ctrl.Mode].confirm;
                ctrl.NarratorTitle = msgInfo.msgDic[ctrl.Mode].title + " " + msgInfo.msgDic[ctrl.Mode].detail;
            }
            catch
            {
            }
        }
		/// <summary>
		/// Bindings and selectors are set up before the wrapper, so a wrapper failure still leaves
		/// configured selectors; _bloaded becomes true only when every wrapper call succeeds.
		/// </summary>
		public UserControlUILight(ICommonControl aCommonCtrl)
		{
			InitializeComponent();
			// With no common control, nothing beyond InitializeComponent runs and every field
			// stays at its default.
			if (aCommonCtrl == null)
			{
				return;
			}

            _CommonCtrl = aCommonCtrl;
            this.DataContext = _CommonCtrl.GetDashboardDataContext();
            Binding binding = new Binding();
            binding.Source = _CommonCtrl.GetDashboardDataContext();
            binding.Path = new PropertyPath("DieSoon"); ;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(this, DieSoonProperty, binding);

            var msgInfo = GetMessageInfo();
            if (msgInfo == null)
            {
                return;
            }

            _modeControls = new List<ModeSelectorControlLight>() { PenMode, PenTouchMode, TouchMode, GloveMode, WaterMode };

            PenMode.Mode            = PENMODE;
            PenMode.SupportMode     = HModeDllWrapper.SUPPORT_MODE_PEN;
            PenMode.ImgFile         = "\uE913";
            PenMode.Clicked         += RadioBtn_Mode_Checked;
            SetMessage(ref PenMode, msgInfo);

            PenTouchMode.Mode        = PENTOUCHMODE;
            PenTouchMode.SupportMode = HModeDllWrapper.SUPPORT_MODE_PENTOUCH;
            PenTouchMode.ImgFile     = "\uE914";
            PenTouchMode.Clicked     += RadioBtn_Mode_Checked;
            SetMessage(ref PenTouchMode, msgInfo);

            TouchMode.Mode              = TOUCHMODE;
            TouchMode.SupportMode       = HModeDllWrapper.SUPPORT_MODE_TOUCH;
            TouchMode.ImgFile           = "\uE915";
            TouchMode.Clicked           += RadioBtn_Mode_Checked;
            SetMessage(ref TouchMode, msgInfo);

            GloveMode.Mode          = GLOVEMODE;
            GloveMode.SupportMode   = HModeDllWrapper.SUPPORT_MODE_GLOVE;
            GloveMode.ImgFile       = "\uE916";
            GloveMode.Clicked       += RadioBtn_Mode_Checked;
            SetMessage(ref GloveMode, msgInfo);

            WaterMode.Mode          = WATERMODE;
            WaterMode.SupportMode   = HModeDllWrapper.SUPPORT_MODE_WATER;
            WaterMode.ImgFile       = "\uE95A";
            WaterMode.Clicked       += RadioBtn_Mode_Checked;
            SetMessage(ref WaterMode, msgInfo);

            UpdateScreenInputIcon();

			try
			{
				_dispatcherTimer = new DispatcherTimer(DispatcherPriority.Normal);
				_dispatcherTimer.Tick += new EventHandler(TimerTick);
				_dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 60);	// 60 Sec

				_hmodeDll = new HModeDllWrapper();

				// A nonzero result means initialization failed; the constructor then returns with
				// _bloaded false.
				uint result = _hmodeDll.DllInitialize();
				if (result != 0)
				{
					return;
				}
				// The delegate is held through a GCHandle so it outlives this call; the same
				// Target is passed to the unregister call in OnDieSoon.
				_changeHandler = GCHandle.Alloc(
					new HModeDllWrapper.TSMgrSettingChangeHandler(OnHModeSettingChangeHandler),
					GCHandleType.Normal);
				result = _hmodeDll.RegistTSMgrSettingChange(
					(HModeDllWrapper.TSMgrSettingChangeHandler)_changeHandler.Target);
				if (result != 0)
				{
					return;
				}

				if (!_hmodeDll.GetDefaultMode(ref _defMode))
				{
					return;
				}

				UInt32 dwSupportMode = 0;
				if (!_hmodeDll.GetSupportMode(ref dwSupportMode))
				{
					return;
				}
				if (dwSupportMode == 0)
				{
					return;
				}

				UInt32 dwCurrMode = 0;
				if (!_hmodeDll.GetLastMode(ref dwCurrMode))
				{
					return;
				}

                // Each selector receives the whole support mask, then the current mode, and sets
                // its own state from them.
                foreach (var modeControl in _modeControls)
                {
                    modeControl.IsSupportMode(dwSupportMode);
                }

                foreach (var modeControl in _modeControls)
                {
                    modeControl.IsEnableMode(dwCurrMode);
                }
                // Reached only when every wrapper call above succeeded; any exception skips it and
                // is absorbed by the catch below.
                _bloaded = true;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// When the data context's RestoreDefaultMode is set, the default mode is requested from
		/// the wrapper directly, without starting the timer or disabling the panel, and the change
		/// handler is raised; otherwise the selector whose Mode equals _defMode is checked. Returns
		/// false only when the direct request fails.
		/// </summary>
		public override bool RestoreDefault()
		{
			if (_CommonCtrl.GetDashboardDataContext().RestoreDefaultMode)
			{
				 if (!_hmodeDll.SetRequestMode(_defMode))
				{
					MessageBox.Show(Properties.Resources.UI0048_Msg_ChangeModeFail, Properties.Resources.UI0048_UI0014_ItemName, MessageBoxButton.OK);
					return false;
				}
				if (_SettingChangedEvent != null)
				{
					_SettingChangedEvent(this, new RoutedEventArgs());
				}
			}
			else
			{
                foreach (var modeControl in _modeControls)
                {
                    if (_defMode == modeControl.Mode)
                    {
                        modeControl.IsChecked = true;
                        break;
                    }
                }
			}
			return true;
		}

        /// <summary>
        /// True only when the wrapper reports a last mode equal to _defMode; a failed read counts
        /// as not default.
        /// </summary>
        public override bool IsDefault()
        {
            UInt32 dwCurrMode = 0;
            if (!_hmodeDll.GetLastMode(ref dwCurrMode))
            {
                return false;
            }

            if (_defMode != dwCurrMode)
            {
                return false;
            }
            return true;
        }

		/// <summary>
		/// Runs on every DieSoon change, true or false. If the constructor returned before
		/// registering, the null wrapper or unallocated handle throws and the catch absorbs it.
		/// </summary>
		private static void OnDieSoon(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			UserControlUILight ctrl = d as UserControlUILight;
			if (ctrl != null)
			{
                try
                {
                    ctrl._hmodeDll.UnregistTSMgrSettingChange(
                        (HModeDllWrapper.TSMgrSettingChangeHandler)ctrl._changeHandler.Target);
                    ctrl._changeHandler.Free();
                }
                catch(Exception)
                {
                }
			}
		}

		void UpdateScreenInputIcon()
		{
            panelTouchScreenMode.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Selector to revert to; null until the first click or ErrorModeSettingChange sets it.
        /// </summary>
        private object _lastMode = null;
		/// <summary>
		/// Clicked handler for all five selectors. A click on the selector held in _lastMode is
		/// ignored, and while _lastMode is null the first click only records its sender and sends
		/// no request.
		/// </summary>
		private void RadioBtn_Mode_Checked(object sender, RoutedEventArgs e)
		{
            ModeSelectorControlLight modeCtrl = sender as ModeSelectorControlLight;
            if(modeCtrl == null)
            {
                return;
            }
            if(_lastMode != null)
            {
                if (sender.Equals(_lastMode))
                {
                    return;
                }
            }
            else
            {
                _lastMode = sender;
                return;
            }

			// The body is posted back with Dispatcher.Invoke, so it runs on the UI thread; the
			// extra thread lets the click handler return before the confirmation dialog opens.
			System.Threading.Thread simpleThread = new System.Threading.Thread(() =>
			{
				this.Dispatcher.Invoke(new System.Action(() =>
				{
					UInt32 dwCurrMode = 0;
					if (!_hmodeDll.GetLastMode(ref dwCurrMode))
					{
						return;
					}
                    // Choosing the mode the wrapper already reports sends no request.
                    if (dwCurrMode == modeCtrl.Mode)
                    {
                        return;
                    }
  
                    if (MessageBoxResult.Yes == MessageBox.Show(modeCtrl.ConfirmMsg, Properties.Resources.UI0048_UI0014_ItemName, MessageBoxButton.YesNo))
                    {
                        this.Loading.Visibility = Visibility.Visible;
                        this.panelTouchScreenMode.IsEnabled = false;

                        // Only the selector equal to sender sends a request; on failure the UI is
                        // restored and the previous selector is checked again.
                        foreach (var modeControl in _modeControls)
                        {
                            if (modeControl.Equals(sender))
                            {
                                if (!_hmodeDll.SetRequestMode(modeControl.Mode))
                                {
                                    MessageBox.Show(Properties.Resources.UI0048_Msg_ChangeModeFail, Properties.Resources.UI0048_UI0014_ItemName, MessageBoxButton.OK);
                                    this.Loading.Visibility = Visibility.Hidden;
                                    this.panelTouchScreenMode.IsEnabled = true;
                                    ModeSelectorControlLight lastCtrl = _lastMode as ModeSelectorControlLight;
                                    if (lastCtrl != null)
                                    {
                                        lastCtrl.IsChecked = true;
                                    }
                                    return;
                                }
                            }
                        }
                        // After a successful send, sender becomes the revert target and the
                        // timeout starts; the change callback or TimerTick ends the wait.
                        _lastMode = sender;

                        _dispatcherTimer.Start();
                    }
                    else
                    {
                        ModeSelectorControlLight ctrl = _lastMode as ModeSelectorControlLight;
                        if(ctrl != null)
                        {
                            ctrl.IsChecked = true;
                        }
                    }
				}));
			});
			simpleThread.Start();

		}

        public override bool ImportSettings(object targetResource)
        {
            return false;
        }
        public override bool ExportSettings(object targetResource)
        {
            return false;
        }
    }
}
