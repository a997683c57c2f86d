/*
 * Shows the pen's mode in the data context the XAML binds to and applies changes through the
 * `_apmgrDll` wrapper. The constructor binds DieSoon and initializes the library. It registers a
 * change callback whose delegate a GCHandle keeps alive, then runs a first refresh. Library
 * callbacks, the retry timer, visibility changes and radio clicks all lead to
 * RefreshActivePenConfigUI on the UI thread. That method recomputes every status flag and re-arms
 * a one-shot timer while a change is pending or the pen is not ready. Writes from radio clicks and
 * RestoreDefault call SetRequestMode on a worker task and refresh afterwards.
 */
using Dashboard;
using Dashboard.ActivePenManager;
using static Dashboard.ActivePenManager.APMgrLibDef;
using MvvmCommon;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Resx = Dashboard.Properties.Resources;

namespace Ui0052
{
	public partial class UserControlUI : UserControl
	{
		private IAPMgrLibWrapper _apmgrDll;
		/// <summary>
		/// Holds the callback delegate given to the library so the garbage collector cannot collect
		/// it while the library may still call it.
		/// </summary>
		private GCHandle _changehandler;

		private CustomDataContext DC { get; }

		private event SettingChangedEventHandler _SettingChangedEvent;

		private ReactiveProperty<bool> IsConfigurableRepeater { get; }

		public bool LoadedSuccess { get; }

		public static readonly DependencyProperty DieSoonProperty = DependencyProperty.Register(
			"DieSoon", typeof(bool), typeof(UserControlUI), new UIPropertyMetadata(false, OnDieSoon));
		/// <summary>
		/// Runs on any change of the bound DieSoon value, unregisters the callback and frees its
		/// handle; the empty catch swallows the exception thrown when the library was never
		/// initialized or the handle was never allocated or was already freed.
		/// </summary>
		private static void OnDieSoon(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctrl = d as UserControlUI;
			if (ctrl == null)
				return;

			try
			{
				ctrl._apmgrDll.UnregistAPMgrSettingChange((APMgrLibDef.APMgrSettingChangeHandler)ctrl._changehandler.Target);
				ctrl._changehandler.Free();
			}
			catch (Exception e1)
			{ }
		}

		private Timer retryTimer;
		/// <summary>
		/// Cached on the first refresh that finds no pending request; while it is null, IsReady and
		/// HasDefaultMode stay false.
		/// </summary>
		private ActivePenConfig _defMode = null;

		public UserControlUI(ICommonControl aCommonCtrl)
		{
			if (aCommonCtrl == null)
				return;

			var dashboardDC = aCommonCtrl.GetDashboardDataContext();

			DC = new CustomDataContext(dashboardDC);
			this.DataContext = DC;

			// The predicate always returns true, so no value is filtered out; its only effect is
			// to raise the settings-changed event for each IsConfigurable value.
			this.IsConfigurableRepeater = DC.IsConfigurable
				.Where(value =>
				{
					_SettingChangedEvent?.Invoke(this, null);
					return true;
				})
				.ToReactiveProperty();

			this.InitializeComponent();
			DC.CurrentConfig.Subscribe(ShowConfig, ex => { }, () => { });

			// On failure the constructor returns with LoadedSuccess false and no timer; every
			// refresh then returns before touching the timer.
			if (BindOnDieSoon(dashboardDC) == false)
				return;

			LoadedSuccess = InitializeActivePen();

			// Retry timer
			retryTimer = new Timer(2000);
			retryTimer.Elapsed += OnRetryTimedEvent;
			// Fires once per arming; only a refresh that still sees a pending or not-ready state
			// arms it again, so polling stops by itself.
			retryTimer.AutoReset = false;

			RefreshActivePenConfigUI();
		}

		// 전자펜 DLL 초기화
		private bool InitializeActivePen()
		{
			try
			{
				_apmgrDll = new APMgrLibWrapper();

				// Any failed step leaves LoadedSuccess false, and the registering item then never
				// shows the panel.
				if (_apmgrDll == null || APMgrLibDef.Failed(_apmgrDll.DllInitialize()))
					return false;

				_changehandler = GCHandle.Alloc(new APMgrLibDef.APMgrSettingChangeHandler(OnActivePenSettingChangeHandler), GCHandleType.Normal);
				if (APMgrLibDef.Failed(_apmgrDll.RegistAPMgrSettingChange((APMgrLibDef.APMgrSettingChangeHandler)_changehandler.Target)))
					return false;

				bool isConnected = false;
				if (APMgrLibDef.Failed(_apmgrDll.IsAvailableActivePen(ref isConnected)) || isConnected == false)
					return false;
			}
			catch (Exception e)
			{
				return false;
			}

			return true;
		}

		// Binding DieSoon
		private bool BindOnDieSoon(DashboardDateContext dashboardDC)
		{
			try
			{
				var binding = new Binding();
				binding.Source = dashboardDC;
				binding.Path = new PropertyPath("DieSoon");
				binding.Mode = BindingMode.OneWay;
				binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
				BindingOperations.SetBinding(this, DieSoonProperty, binding);
			}
			catch (Exception e)
			{
				return false;
			}

			return true;
		}
		// Binding DieSoon

		private void OnActivePenSettingChangeHandler()
		{
			// While a change is in flight, library notifications are dropped; the refresh after
			// the write, or the retry timer, picks up the final state.
			if (DC.IsSetting.Value == true)
				return;

			this.Dispatcher.Invoke(() =>
			{
				RefreshActivePenConfigUI();
			});
		}

		private void OnRetryTimedEvent(Object source, ElapsedEventArgs e)
		{
			// Elapsed is raised on a thread-pool thread, so the refresh is marshalled to the
			// dispatcher.
			this.Dispatcher.Invoke(() =>
			{
				RefreshActivePenConfigUI();
			});
		}

		public void RefreshActivePenConfigUI()
		{
			if (LoadedSuccess == false)
				return;

			// 전자펜 현황 읽기
			var currentMode = new ActivePenConfig();
			var lastMode = new ActivePenConfig();
			bool isNormalMode = false;
			bool isReady = false;
			{
				// A request mode of all zeros means nothing is pending; any nonzero field, or a
				// failed read, counts as setting in progress. For example, Pressure 2 leaves
				// IsSetting true, skips the last-mode read and arms the timer.
				if (_apmgrDll.GetRequestMode(ref currentMode))
				{
					if (currentMode.Pressure == 0 && currentMode.Inertia == 0 && currentMode.Specialize == 0)
						DC.IsSetting.Value = false;
					else
						DC.IsSetting.Value = true;
				}
				else
					DC.IsSetting.Value = true;

				// Normal Mode이면
				if (DC.IsSetting.Value == false)
				{
					// 일반 Mode 설정
					if (_defMode == null)
					{
						ActivePenConfig rm = new ActivePenConfig();
						if (_apmgrDll.GetDefaultMode(ref rm))
							_defMode = rm;
					}

					// 현재 상태 설정
					if (_apmgrDll.GetLastMode(ref lastMode))
					{
						// Goes through an empty config before the read mode, so subscribers see
						// two assignments in a row.
						DC.CurrentConfig.Value = new ActivePenConfig();
						DC.CurrentConfig.Value = new ActivePenConfig(lastMode);
						isNormalMode = true;
					}
				}

				// Ready
				if (DC.IsSetting.Value == false)
					APMgrLibDef.Succeeded(_apmgrDll.IsEnableActivePen(ref isReady));
			}

			// Ready needs all three: the pen is enabled, the last mode was read, and a default
			// mode is cached.
			DC.IsReady.Value = (isReady && isNormalMode) && (_defMode != null);

			// retry setting
			if (DC.IsSetting.Value == true || DC.IsReady.Value == false)
			{
				// Next(1, 4) excludes 4, so the delay is 1000, 2000 or 3000 ms; for example, ret 3
				// gives 3000 ms.
				Random rd = new Random();
				int ret = rd.Next(1, 4);
				retryTimer.Interval = (ret * 1000);
				retryTimer.Enabled = true;
			}

			// Unlike IsReady, IsEnable reflects only the enable query.
			DC.IsEnable.Value = isReady;
			DC.HasLastMode.Value = isNormalMode;
			DC.HasDefaultMode.Value = (_defMode != null);
		}

		// A radio is checked when its group's field equals its Tag.
		private void ShowConfig(ActivePenConfig config)
		{
			foreach (var rButton in new[] { SpecializeRadioSmooth, SpecializeRadioHighSpeed, PressureRadioHigh, PressureRadioMid, PressureRadioLow, InertiaRadioLow, InertiaRadioMid, InertiaRadioHigh })
			{
				uint value = rButton.GroupName == "PressureGroup" ? config.Pressure : rButton.GroupName == "InertiaGroup" ? config.Inertia : config.Specialize;
				rButton.IsChecked = (uint)rButton.Tag == value;
			}
		}

		public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
		{
			_SettingChangedEvent = aSettingChangedEvent;
		}

		public bool RestoreDefault()
		{
			if (DC?.IsConfigurable == null || DC.IsConfigurable.Value == false)
				return false;

			// Set before the write so that library callbacks are ignored until the closing
			// refresh.
			DC.IsSetting.Value = true;

			// event func
			new Action(async () =>
			{
				// 느릴 가능성 존재
				await Task.Run(new Action(() =>
				{
					// 환경 적용
					if (_apmgrDll.SetRequestMode(_defMode) == false)
					{
						MessageBox.Show(Resx.UI0048_Msg_ChangeModeFail, Resx.Ui0052_ItemName, MessageBoxButton.OK);
					}
				}));
				RefreshActivePenConfigUI();
			}).Invoke();


			return true;
		}

		public bool IsDefault()
		{
			// Reports default when the item is not configurable or the last mode cannot be read.
			if (DC?.IsConfigurable == null || DC.IsConfigurable.Value == false)
				return true;

			// 일반상태 불러오기
			var config = new ActivePenConfig();
			if (_apmgrDll.GetLastMode(ref config) == false)
				return true;

			DC.CurrentConfig.Value = new ActivePenConfig();
			DC.CurrentConfig.Value = new ActivePenConfig(config);

			// 현재상태와 일반상태 비교
			if (config.Pressure != _defMode.Pressure || config.Inertia != _defMode.Inertia || config.Specialize != _defMode.Specialize)
				return false;

			return true;
		}

		public bool ImportSettings(object targetResource)
		{
			return false;
		}

		public bool ExportSettings(object targetResource)
		{
			return false;
		}

		public int PDAliasCommand(string cmd, string[] args, bool offline)
		{
			// "Set" returns 0 and every other command returns -1; args and offline are not read.
			if (cmd == "Set")
				return 0;

			return -1;
		}

		protected virtual async void OnClick_RadioButton(object sender, RoutedEventArgs e)
		{
			// 선택한 Radio Button 확인
			if ((sender as RadioButton) is RadioButton rButton)
			{
				DC.CurrentConfig.Value = new ActivePenConfig();

				// 서비스 설정중상태
				DC.IsSetting.Value = true;

				// 일반상태 불러오기
				var lmConfig = new ActivePenConfig();
				if (_apmgrDll.GetLastMode(ref lmConfig) == false)
				{
					MessageBox.Show(Resx.UI0048_Msg_ChangeModeFail, Resx.Ui0052_ItemName, MessageBoxButton.OK);
					RefreshActivePenConfigUI();
					return;
				}

				// lmConfig is sent to the pen with the clicked group's field set to the tag, while
				// config is only displayed, with that field as uint.MaxValue. For example, a
				// PressureGroup tag of 2 sends Pressure 2 and shows MaxValue. A tag that is not a
				// uint sends the last mode unchanged.
				ActivePenConfig config = new ActivePenConfig(lmConfig);
				if (rButton.Tag is uint uTag)
				{
					if (rButton.GroupName == "PressureGroup")
					{
						lmConfig.Pressure = uTag;
						config.Pressure = uint.MaxValue;
					}
					else if (rButton.GroupName == "InertiaGroup")
					{
						lmConfig.Inertia = uTag;
						config.Inertia = uint.MaxValue;
					}
					else if (rButton.GroupName == "SpecializeGroup")
					{
						lmConfig.Specialize = uTag;
						config.Specialize = uint.MaxValue;
					}
					else
					{
						RefreshActivePenConfigUI();
						return;
					}
				}

				DC.CurrentConfig.Value = new ActivePenConfig(config);

				// 느릴 가능성 존재
				await Task.Run(new Action(() =>
				{
					// 환경 적용
					if (_apmgrDll.SetRequestMode(lmConfig) == false)
					{
						MessageBox.Show(Resx.UI0048_Msg_ChangeModeFail, Resx.Ui0052_ItemName, MessageBoxButton.OK);
					}
				}));

				RefreshActivePenConfigUI();
			}
		}

		private void StackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Refreshes each time the panel becomes visible.
			if ((bool)e.NewValue == true)
			{
				RefreshActivePenConfigUI();
			}
		}

		[Conditional("DEBUG")]
		void DebugPrint(string text) { }
	}
}//namespace Ui0052
