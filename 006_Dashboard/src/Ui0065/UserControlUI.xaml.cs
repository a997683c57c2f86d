/*
 * Settings panel for camera and presence-sensing features on two gateways. The constructor shows a
 * feature only if its capability was found true during load, links view-model commands to setter
 * calls, and registers a default check and restore action for each visible feature whose default
 * could be read. Every change goes through Change: call the setter, re-read all values with
 * Reload, then raise the setting-changed event. Gateway calls run synchronously through Get, so a
 * failure appears as a null value instead of an exception.
 */
using Dashboard;
using Dashboard.UiItem.Ui0065.Model;
using Dashboard.UiItem.Ui0065.ViewModel;
using Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface;
using Lorvolin.Cst.CstGatewaySdk_Interface;
using MvvmCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using static Ui0066.UserControlUI;
using CstFunction = Lorvolin.Cst.CstGatewaySdk_Interface.Function;
using Function = Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface.Function;
using Res = Dashboard.Properties.Resources;

namespace Ui0065
{
    public partial class UserControlUI : UserControl
    {
        private event SettingChangedEventHandler _SettingChangedEvent;
        private readonly ComfortalkGateway _comfortalk;
        private readonly CstGateway _cst;
        private readonly Ui0065ViewModel _vm;
        /// <summary>
        /// Holds one restore action for each feature whose default was read. RestoreDefault runs
        /// them in the order they were added.
        /// </summary>
        private readonly List<Action> _restore = new List<Action>();

        public bool LoadedSuccess { get; private set; }

        public UserControlUI(CommonControl aCommonCtrl)
        {
            InitializeComponent();
            // With a null control the constructor returns early, so LoadedSuccess stays false and
            // DataContext is never set.
            if (aCommonCtrl == null)
            {
                return;
            }

            _comfortalk = ComfortalkGatewayWrapper.GetInstance();
            _cst = CSTGateway.GetInstance();
            _vm = new Ui0065ViewModel(aCommonCtrl.GetDashboardDataContext());
            var cap = ComfortalkGatewayWrapper.Capability;
            var cst = CSTGateway.Capability;
            // Comparing with true hides a feature whose capability is false or null.
            _vm.VisibleCameraBlur.Value = cap[Function.InternalCameraBlur] == true;
            _vm.VisibleCameraLightCorrect.Value = cap[Function.InternalCameraBrightnessCorrection] == true;
            _vm.VisibleCameraFaceFraming.Value = cap[Function.InternalCameraFaceFraming] == true;
            _vm.ShowCameraSettings.Value = cap.Values.Any(v => v == true);
            // The lock-time combo is shown together with walk-away lock, because both depend on
            // the same capability.
            _vm.VisibleWaL.Value = _vm.VisibleLockTime.Value = cst[CstFunction.Wal] == true;
            _vm.VisibleWoA.Value = cst[CstFunction.Woa] == true;
            _vm.VisibleoLD.Value = cst[CstFunction.Ibs] == true;
            _vm.VisibleLookAwayPowerSaving.Value = cst[CstFunction.Laps] == true;
            _vm.VisibleExternalDisplayDisable.Value = cst[CstFunction.Sus] == true;
            _vm.ShowCameraIntelligence.Value = cst[CstFunction.Camera] == true;

            // Seconds are strings here. The selection handler compares Time.Value with the
            // LockTime read from the gateway.
            comboLockTime.ItemsSource = new[]
            {
                new Time { Seconds = "30", Display = Res.UI0065_WalkAwayLockComboItem1 },
                new Time { Seconds = "60", Display = Res.UI0065_WalkAwayLockComboItem2 },
                new Time { Seconds = "120", Display = Res.UI0065_WalkAwayLockComboItem3 },
                new Time { Seconds = "300", Display = Res.UI0065_WalkAwayLockComboItem4 },
            };

            // Each setter receives Disable or Off when its Check property is true, and Enable, On
            // or Auto otherwise. Onlooker detection instead passes the command's own value.
            _vm.OnCameraBlur.SubscribeMethod(() => Change(() => _comfortalk.SetCameraBlurAsync(_vm.CheckCameraBlur.Value ? CameraSettingType.Disable : CameraSettingType.Enable)));
            _vm.OnCameraLightCorrect.SubscribeMethod(() => Change(() => _comfortalk.SetCameraBrightnessCorrectAsync(_vm.CheckCameraLightCorrect.Value ? CameraSettingType.Disable : CameraSettingType.Enable)));
            _vm.OnCameraFaceFraming.SubscribeMethod(() => Change(() => _comfortalk.SetCameraFaceFramingAsync(_vm.CheckCameraFaceFraming.Value ? CameraSettingType.Disable : CameraSettingType.Enable)));
            _vm.OnWaL.SubscribeMethod(() => Change(() => _cst.SetWalkAwayLockAsync(_vm.CheckWaL.Value ? WalkAwayLockSetting.Off : WalkAwayLockSetting.On)));
            _vm.OnWoA.SubscribeMethod(() => Change(() => _cst.SetWakeOnApproachAsync(_vm.CheckWoA.Value ? WakeOnApproachSetting.Off : WakeOnApproachSetting.Auto)));
            _vm.OnoLD.SubscribeMethod(v => Change(() => _cst.SetOnlookerDetectionAsync(v.Value)));
            _vm.OnLookAwayPowerSaving.SubscribeMethod(() => Change(() => _cst.SetLookAwayPowerSavingAsync(_vm.CheckLookAwayPowerSaving.Value ? LookAwayPowerSavingSetting.Off : LookAwayPowerSavingSetting.On)));
            // All three external-display checkboxes edit one bit mask. A single checkbox covers
            // walk-away lock and wake-on-approach together.
            _vm.OnExternalDisplayDisableWaLWoA.SubscribeMethod(() => ToggleExternalDisplay(_vm.CheckExternalDisplayDisableWaLWoA.Value, ExternalDisplayEnableFunction.WAL | ExternalDisplayEnableFunction.WOA));
            _vm.OnExternalDisplayDisableoLD.SubscribeMethod(() => ToggleExternalDisplay(_vm.CheckExternalDisplayDisableoLD.Value, ExternalDisplayEnableFunction.OLD));
            _vm.OnExternalDisplayDisableLookAwayPowerSaving.SubscribeMethod(() => ToggleExternalDisplay(_vm.CheckExternalDisplayDisableLookAwayPowerSaving.Value, ExternalDisplayEnableFunction.LAPS));

            // The registration order here sets the order of _restore, and so the order in which
            // RestoreDefault writes the defaults back.
            AddDefault(_vm.VisibleCameraBlur, _vm.CameraBlur, () => _comfortalk.GetDefaultValueAsync(Function.InternalCameraBlur.ToString()), v => _comfortalk.SetCameraBlurAsync(v));
            AddDefault(_vm.VisibleCameraLightCorrect, _vm.CameraLightCorrect, () => _comfortalk.GetDefaultValueAsync(Function.InternalCameraBrightnessCorrection.ToString()), v => _comfortalk.SetCameraBrightnessCorrectAsync(v));
            AddDefault(_vm.VisibleCameraFaceFraming, _vm.CameraFaceFraming, () => _comfortalk.GetDefaultValueAsync(Function.InternalCameraFaceFraming.ToString()), v => _comfortalk.SetCameraFaceFramingAsync(v));
            AddDefault(_vm.VisibleWaL, _vm.WaL, () => _cst.GetDefaultValueAsync(CstFunction.Wal.ToString()), v => _cst.SetWalkAwayLockAsync(v));
            AddDefault(_vm.VisibleWoA, _vm.WoA, () => _cst.GetDefaultValueAsync(CstFunction.Woa.ToString()), v => _cst.SetWakeOnApproachAsync(v));
            AddDefault(_vm.VisibleoLD, _vm.oLD, () => _cst.GetDefaultValueAsync(CstFunction.Ibs.ToString()), v => _cst.SetOnlookerDetectionAsync(v));
            AddDefault(_vm.VisibleLookAwayPowerSaving, _vm.LookAwayPowerSaving, () => _cst.GetDefaultValueAsync(CstFunction.Laps.ToString()), v => _cst.SetLookAwayPowerSavingAsync(v));

            // LoadedSuccess is set last, so ComboLockTime_SelectionChanged ignores any selection
            // raised while values and DataContext are being set.
            Reload();
            DataContext = _vm;
            LoadedSuccess = true;
        }

        /// <summary>
        /// 既定値が取得できた機能だけ既定値判定と既定値への復元に加える
        /// </summary>
        private void AddDefault<T>(ReactiveProperty<bool> visible, ReactiveProperty<T?> value, Func<Task<int>> getDefault, Func<T, Task<bool>> setter) where T : struct
        {
            // A hidden feature is not queried. A hidden or unreadable default leaves the feature
            // out of both IsDefault and RestoreDefault.
            var def = visible.Value ? Get(getDefault) : null;
            if (def.HasValue)
            {
                // The gateway returns the default as an int, which is converted to T by numeric
                // value; for example, 1 becomes the member of T whose value is 1.
                var d = (T)Enum.ToObject(typeof(T), def.Value);
                _vm.Defaults.Add(new Dashboard.UiItem.Ui0066.Model.CheckDefault<T?>(typeof(T), value, d, visible));
                // d is captured for each call, so every restore action writes its own feature's
                // default. The setter's result is discarded.
                _restore.Add(() => Get(() => setter(d)));
            }
        }

        private void Reload()
        {
            // IsIdle is false while the blocking reads run. Hidden features are set to null and
            // are not read.
            _vm.IsIdle.Value = false;
            _vm.CameraBlur.Value = _vm.VisibleCameraBlur.Value ? Get(() => _comfortalk.GetCameraBlurAsync()) : null;
            _vm.CameraLightCorrect.Value = _vm.VisibleCameraLightCorrect.Value ? Get(() => _comfortalk.GetCameraBrightnessCorrectAsync()) : null;
            _vm.CameraFaceFraming.Value = _vm.VisibleCameraFaceFraming.Value ? Get(() => _comfortalk.GetCameraFaceFramingAsync()) : null;
            _vm.WaL.Value = _vm.VisibleWaL.Value ? Get(() => _cst.GetWalkAwayLockAsync()) : null;
            // Lock time becomes -1 when it is hidden or cannot be read, which matches none of the
            // combo's seconds.
            _vm.LockTime.Value = (_vm.VisibleLockTime.Value ? Get(() => _cst.GetWalkAwayLockIntervalForLockAsync()) : null) ?? -1;
            _vm.WoA.Value = _vm.VisibleWoA.Value ? Get(() => _cst.GetWakeOnApproachAsync()) : null;
            _vm.oLD.Value = _vm.VisibleoLD.Value ? Get(() => _cst.GetOnlookerDetectionAsync()) : null;
            _vm.LookAwayPowerSaving.Value = _vm.VisibleLookAwayPowerSaving.Value ? Get(() => _cst.GetLookAwayPowerSavingAsync()) : null;
            _vm.ExternalDisplayEnable.Value = _vm.VisibleExternalDisplayDisable.Value ? Get(() => _cst.GetExternalDisplayEnableAsync()) : null;
            _vm.IsIdle.Value = true;
        }

        private void Change(Func<Task<bool>> setter)
        {
            // The setter's result is ignored; Reload then re-reads the gateway, so the view shows
            // what the device holds either way.
            Get(setter);
            Reload();
            _SettingChangedEvent?.Invoke(this, null);
        }

        /// <summary>
        /// 「外部ディスプレイ接続時は無効」のチェックに合わせて、対象機能の有効ビットを立てる/落とす
        /// </summary>
        private void ToggleExternalDisplay(bool disabled, ExternalDisplayEnableFunction functions)
        {
            // An unknown mask is treated as 0. Example: with value OLD and disabled true for
            // WAL|WOA, the mask sent is OLD|WAL|WOA; disabled false for OLD would then send
            // WAL|WOA.
            var value = _vm.ExternalDisplayEnable.Value ?? 0;
            Change(() => _cst.SetExternalDisplayEnableAsync(disabled ? value | functions : value & ~functions));
        }

        private void ComboLockTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores events before load completes, selections that are not a Time, and the
            // interval already read, so Reload setting LockTime does not trigger another write.
            if (LoadedSuccess && comboLockTime.SelectedItem is Time time && time.Value != _vm.LockTime.Value)
            {
                Change(() => _cst.SetWalkAwayLockIntervalForLockAsync(time.Value));
            }
        }

        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }

        public bool RestoreDefault()
        {
            // Every restore action runs even if an earlier one failed. Then the state is re-read,
            // and the result reports whether every tracked feature now matches its default.
            _restore.ForEach(restore => restore());
            Reload();
            _SettingChangedEvent?.Invoke(this, null);
            return IsDefault();
        }

        public bool IsDefault()
        {
            // Returns true when no defaults were registered, because All on an empty list is true.
            return _vm.Defaults.All(d => d.IsDefault());
        }

        public bool ExportSettings(object targetResource)
        {
            // Export and import are not supported here.
            return false;
        }

        public bool ImportSettings(object targetResource)
        {
            return false;
        }
    }
}
