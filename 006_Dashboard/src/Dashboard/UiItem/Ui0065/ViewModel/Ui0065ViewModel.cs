/*
 * Backs a settings screen for camera and presence-sensing features. Each setting is held in a
 * nullable ReactiveProperty, and the constructor derives two flags from it: an Enable flag, true
 * whenever a value is present, and a Check flag, true only for the setting's active value. The
 * flags are built with Select and ToReactiveProperty, so assigning a new setting value is enough
 * to update both. The Visible, Show and On members are declared here, but nothing in this class
 * sets them or subscribes to them.
 */
using System.Collections.ObjectModel;
#region インテリジェンス
using MvvmCommon;
using Lorvolin.Cst.CstGatewaySdk_Interface;
using Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface;
#endregion
using Dashboard.UiItem.Ui0066.Model;


namespace Dashboard.UiItem.Ui0065.ViewModel
{
    class Ui0065ViewModel
    {
        /// <summary>
        /// Holds the context passed to the constructor; nothing in this class reads it.
        /// </summary>
        public DashboardDateContext DB { get; private set; }
        public ReactiveProperty<bool> EnableCameraBlur { get; private set; }
        public ReactiveProperty<bool> CheckCameraBlur { get; private set; }
        public ReactiveProperty<bool> EnableCameraLightCorrect { get; private set; }
        public ReactiveProperty<bool> CheckCameraLightCorrect { get; private set; }
        public ReactiveProperty<bool> EnableCameraFaceFraming { get; private set; }
        public ReactiveProperty<bool> CheckCameraFaceFraming { get; private set; }
        public ReactiveProperty<bool> EnableWaL { get; private set; }
        public ReactiveProperty<bool> CheckWaL { get; private set; }
        public ReactiveProperty<bool> EnableWoA { get; private set; }
        public ReactiveProperty<bool> CheckWoA { get; private set; }
        public ReactiveProperty<bool> EnableExternalDisplayDisable { get; private set; }
        public ReactiveProperty<bool> CheckExternalDisplayDisableWaLWoA { get; private set; }
        public ReactiveProperty<bool> EnableoLD { get; private set; }
        public ReactiveProperty<bool> EnableLockTime { get; private set; }
        public ReactiveProperty<bool> CheckExternalDisplayDisableoLD { get; private set; }
        public ReactiveProperty<bool> EnableLookAwayPowerSaving { get; private set; }
        public ReactiveProperty<bool> CheckLookAwayPowerSaving { get; private set; }
        public ReactiveProperty<bool> CheckExternalDisplayDisableLookAwayPowerSaving { get; private set; }

        public ReactiveProperty<bool> IsIdle { get; private set; } = new ReactiveProperty<bool>(true);
        public ObservableCollection<ICheckDefault> Defaults { get; private set; } = new ObservableCollection<ICheckDefault>();

        // カメラ設定
        public ReactiveProperty<bool> ShowCameraSettings { get; private set; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> VisibleCameraBlur { get; private set; } = new ReactiveProperty<bool>(false);
        /// <summary>
        /// A null value marks blur as unavailable and makes EnableCameraBlur false; every nullable
        /// setting below follows the same null convention.
        /// </summary>
        public ReactiveProperty<CameraSettingType?> CameraBlur { get; private set; } = new ReactiveProperty<CameraSettingType?>();
        public ReactiveCommand OnCameraBlur { get; private set; } = new ReactiveCommand();
        public ReactiveProperty<bool> VisibleCameraLightCorrect { get; private set; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<CameraSettingType?> CameraLightCorrect { get; private set; } = new ReactiveProperty<CameraSettingType?>();
        public ReactiveCommand OnCameraFaceFraming { get; private set; } = new ReactiveCommand();
        public ReactiveProperty<bool> VisibleCameraFaceFraming { get; private set; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<CameraSettingType?> CameraFaceFraming { get; private set; } = new ReactiveProperty<CameraSettingType?>();
        public ReactiveCommand OnCameraLightCorrect { get; private set; } = new ReactiveCommand();

        // AI設定
        public ReactiveProperty<bool> ShowCameraIntelligence { get; private set; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> VisibleWaL { get; private set; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<WalkAwayLockSetting?> WaL { get; private set; } = new ReactiveProperty<WalkAwayLockSetting?>();
        public ReactiveCommand OnWaL { get; private set; } = new ReactiveCommand();
        public ReactiveProperty<bool> VisibleWoA { get; private set; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<WakeOnApproachSetting?> WoA { get; private set; } = new ReactiveProperty<WakeOnApproachSetting?>();
        public ReactiveCommand OnWoA { get; private set; } = new ReactiveCommand();
        public ReactiveProperty<bool> VisibleExternalDisplayDisable { get; private set; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<ExternalDisplayEnableFunction?> ExternalDisplayEnable { get; private set; } = new ReactiveProperty<ExternalDisplayEnableFunction?>();
        public ReactiveCommand OnExternalDisplayDisableWaLWoA { get; private set; } = new ReactiveCommand();
        public ReactiveProperty<bool> VisibleoLD { get; private set; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<OnlookerDetectionSetting?> oLD { get; private set; } = new ReactiveProperty<OnlookerDetectionSetting?>();
        /// <summary>
        /// Unlike the other commands, this one carries an OnlookerDetectionSetting? argument with
        /// each execution.
        /// </summary>
        public ReactiveCommand<OnlookerDetectionSetting?> OnoLD { get; private set; } = new ReactiveCommand<OnlookerDetectionSetting?>();
        public ReactiveProperty<bool> VisibleLockTime { get; private set; } = new ReactiveProperty<bool>(false);
        /// <summary>
        /// -1 is the unset sentinel: EnableLockTime is true only for values of 0 or more, so 0
        /// enables the control and -1 disables it.
        /// </summary>
        public ReactiveProperty<int> LockTime { get; private set; } = new ReactiveProperty<int>(-1);
        public ReactiveCommand OnExternalDisplayDisableoLD { get; private set; } = new ReactiveCommand();
        public ReactiveProperty<bool> VisibleLookAwayPowerSaving { get; private set; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<LookAwayPowerSavingSetting?> LookAwayPowerSaving { get; private set; } = new ReactiveProperty<LookAwayPowerSavingSetting?>();
        public ReactiveCommand OnLookAwayPowerSaving { get; private set; } = new ReactiveCommand();
        public ReactiveCommand OnExternalDisplayDisableLookAwayPowerSaving { get; private set; } = new ReactiveCommand();

        /// <summary>
        /// The Enable and Check properties must be assigned here rather than in initializers,
        /// because C# field initializers cannot refer to the other instance properties they
        /// subscribe to.
        /// </summary>
        public Ui0065ViewModel(DashboardDateContext context)
        {
            DB = context;
            EnableCameraBlur = CameraBlur.Select(cam => cam.HasValue).ToReactiveProperty();
            EnableCameraLightCorrect = CameraLightCorrect.Select(cam => cam.HasValue).ToReactiveProperty();
            EnableCameraFaceFraming = CameraFaceFraming.Select(cam => cam.HasValue).ToReactiveProperty();
            EnableWaL = WaL.Select(ewal => ewal.HasValue).ToReactiveProperty();
            EnableWoA = WoA.Select(ewoa => ewoa.HasValue).ToReactiveProperty();
            // LockTime is the only non-nullable source, so availability is tested against the
            // sentinel rather than with HasValue.
            EnableLockTime = LockTime.Select(time => time >= 0).ToReactiveProperty();
            EnableoLD = oLD.Select(old => old.HasValue).ToReactiveProperty();
            // This one Enable flag covers all three external display check boxes below, because
            // they share the single ExternalDisplayEnable source.
            EnableExternalDisplayDisable = ExternalDisplayEnable.Select(x => x.HasValue).ToReactiveProperty();
            EnableLookAwayPowerSaving = LookAwayPowerSaving.Select(ewal => ewal.HasValue).ToReactiveProperty();

            // Under lifted nullable equality, comparing null with == yields false, so an
            // unavailable setting is always shown unchecked.
            CheckCameraBlur = CameraBlur.Select(x => x == CameraSettingType.Enable).ToReactiveProperty();
            CheckCameraLightCorrect = CameraLightCorrect.Select(x => x == CameraSettingType.Enable).ToReactiveProperty();
            CheckCameraFaceFraming = CameraFaceFraming.Select(x => x == CameraSettingType.Enable).ToReactiveProperty();
            CheckWaL = WaL.Select(x => x == WalkAwayLockSetting.On).ToReactiveProperty();
            // Wake on approach counts as checked only for Auto, not for any other setting value.
            CheckWoA = WoA.Select(x => x == WakeOnApproachSetting.Auto).ToReactiveProperty();
            // This box is checked only when the value is present and has neither the WAL nor the
            // WOA bit; having just one of the two leaves it unchecked. For example, a value with
            // only OLD set checks this box and the look-away box, but not the oLD one.
            CheckExternalDisplayDisableWaLWoA = ExternalDisplayEnable.Select(x => x.HasValue && (x & (ExternalDisplayEnableFunction.WAL | ExternalDisplayEnableFunction.WOA)) == 0).ToReactiveProperty();
            // Applies the same test to the OLD bit alone, independent of the WAL and WOA bits.
            CheckExternalDisplayDisableoLD = ExternalDisplayEnable.Select(x => x.HasValue && (x & ExternalDisplayEnableFunction.OLD) == 0).ToReactiveProperty();
            // Applies the same test to the LAPS bit, so a present value with no flags set checks
            // all three external display boxes.
            CheckExternalDisplayDisableLookAwayPowerSaving = ExternalDisplayEnable.Select(x => x.HasValue && (x & ExternalDisplayEnableFunction.LAPS) == 0).ToReactiveProperty();
            // Checked only for On; null or any other value leaves it unchecked.
            CheckLookAwayPowerSaving = LookAwayPowerSaving.Select(x => x == LookAwayPowerSavingSetting.On).ToReactiveProperty();
        }
    }
}
