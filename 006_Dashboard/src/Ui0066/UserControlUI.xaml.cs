/*
 * Settings panel for microphone effects, speaker noise cancel and the speaker equalizer, all read
 * through one gateway. The constructor shows each group only when its capability is true, builds
 * the mic and equalizer option lists with callbacks into this class, and registers default checks
 * for functions whose default could be read. Each callback writes through Set, re-reads the
 * affected values and raises the setting-changed event. The static Get, also used by the Ui0065
 * panel, runs a gateway call synchronously and turns any exception into null.
 */
using Dashboard;
using Dashboard.UiItem.Ui0066.Model;
using Dashboard.UiItem.Ui0066.ViewModel;
using Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Res = Dashboard.Properties.Resources;

namespace Ui0066
{
    public partial class UserControlUI : UserControl
    {
        private event SettingChangedEventHandler _SettingChangedEvent;
        private readonly ComfortalkGateway _gateway;
        private readonly Ui0066ViewModel _vm;

        public bool LoadedSuccess { get; private set; }

        public UserControlUI(CommonControl aCommonCtrl)
        {
            InitializeComponent();
            if (aCommonCtrl == null)
            {
                return;
            }

            var db = aCommonCtrl.GetDashboardDataContext();
            var cap = ComfortalkGatewayWrapper.Capability;
            _gateway = ComfortalkGatewayWrapper.GetInstance();
            // The view model receives LoadMic and ToggleSpeakerNoiseCancel as callbacks.
            _vm = new Ui0066ViewModel(db, LoadMic, ToggleSpeakerNoiseCancel);
            _vm.IsShowMicGroup.Value = cap[Function.InternalMicEffect] == true;
            _vm.IsShowSpeakerNoiseCancelGroup.Value = cap[Function.InternalSpeakerNoiseCancel] == true;
            _vm.IsShowEqualizerGroup.Value = cap[Function.InternalSpeakerEqualizer] == true;

            if (_vm.IsShowMicGroup.Value)
            {
                // Only Uni and Omni can have noise cancel, and only when their own capability is
                // true. The other three entries never have it.
                AddMic(MicDirection.Disable, Res.UI0066_MicEffectOff, "", false);
                AddMic(MicDirection.Uni, Res.UI0066_Uni, Res.UI0066_UniNotes, cap[Function.InternalMicNoiseCancelUni] == true);
                AddMic(MicDirection.Omni, Res.UI0066_Omni, Res.UI0066_OmniNotes, cap[Function.InternalMicNoiseCancelOmni] == true);
                AddMic(MicDirection.ASR, Res.UI0066_ASR, "", false);
                AddMic(MicDirection.Record, Res.UI0066_Record, "", false);
                AddDefault(Function.InternalMicEffect, _vm.Effect, _vm.IsShowMicGroup);
                foreach (var mic in _vm.MicEffects.Where(m => m.HasNoiseCancel))
                {
                    // A mic with noise cancel is either Uni or Omni, so anything that is not Uni
                    // maps to the Omni function.
                    AddDefault(mic.Effect == MicDirection.Uni ? Function.InternalMicNoiseCancelUni : Function.InternalMicNoiseCancelOmni, mic.NoiseCancel, _vm.IsShowMicGroup);
                }
            }
            if (_vm.IsShowEqualizerGroup.Value)
            {
                foreach (var (preset, main) in new[] { (SpeakerPreset.Disable, Res.UI0066_EqualizerOff), (SpeakerPreset.HandsFree, Res.UI0066_HandsFree),
                    (SpeakerPreset.MovieAndMusic, Res.UI0066_MovieAndMusic), (SpeakerPreset.Standard, Res.UI0066_Standard) })
                {
                    _vm.SpeakerEqualizers.Add(new SpeakerEqualizer(db, _vm.Equalizer, preset, main, SetPreset));
                }
                AddDefault(Function.InternalSpeakerEqualizer, _vm.Equalizer, _vm.IsShowEqualizerGroup);
            }
            // This registration does not depend on the group being visible. The visibility
            // property is passed into the check.
            AddDefault(Function.InternalSpeakerNoiseCancel, _vm.SpkNoiseCancel, _vm.IsShowSpeakerNoiseCancelGroup);

            Reload();
            DataContext = _vm;
            LoadedSuccess = true;
        }

        private void AddMic(MicDirection mic, string main, string sub, bool hasNoiseCancel)
        {
            // All entries share _vm.Effect as the selected value and get SetMicEffect and
            // ToggleNoiseCancel as callbacks.
            _vm.MicEffects.Add(new MicEffect(_vm.DB, _vm.Effect, mic, "", main, sub, hasNoiseCancel, null, SetMicEffect, ToggleNoiseCancel));
        }

        /// <summary>
        /// 既定値が取得できた機能だけ既定値判定に加える
        /// </summary>
        private void AddDefault<T>(Function func, MvvmCommon.ReactiveProperty<T?> value, MvvmCommon.ReactiveProperty<bool> enable) where T : struct
        {
            // The default comes back as an int and is converted to T by numeric value. If the read
            // fails, the function is not added, so IsDefault and RestoreDefault skip it.
            var def = Get(() => _gateway.GetDefaultValueAsync(func.ToString()));
            if (def.HasValue)
            {
                _vm.Defaults.Add(new CheckDefault<T?>(func, value, (T)Enum.ToObject(typeof(T), def.Value), enable));
            }
        }

        internal static T? Get<T>(Func<Task<T>> getter) where T : struct
        {
            try
            {
                // Task.Run moves the call off the caller's thread before blocking on Result, so
                // the call's continuations do not need the blocked UI thread. A fault surfaces as
                // an AggregateException and is caught below.
                return Task.Run(getter).Result;
            }
            catch (Exception)
            {
                // Any exception becomes null, and callers store that null as the value.
                return null;
            }
        }

        private static bool Set(Func<Task<bool>> setter)
        {
            // A failed call returns null, which counts as false.
            return Get(setter) == true;
        }

        private void Reload()
        {
            if (_vm.IsShowMicGroup.Value)
            {
                // Mic values are reloaded through the view model's command rather than read
                // directly here.
                _vm.OnMicEffect.Execute();
            }
            if (_vm.IsShowSpeakerNoiseCancelGroup.Value)
            {
                _vm.SpkNoiseCancel.Value = Get(() => _gateway.GetSpeakerNoiseCancelAsync());
            }
            if (_vm.IsShowEqualizerGroup.Value)
            {
                _vm.Equalizer.Value = Get(() => _gateway.GetSpeakerEqualizerAsync());
            }
            _vm.IsIdle.Value = true;
        }

        /// <summary>
        /// マイク効果と、指定した向きのノイズリダクションを読み直す
        /// </summary>
        private void LoadMic(MicDirection mics)
        {
            _vm.Effect.Value = Get(() => _gateway.GetEffectAsync());
            // MicDirection is used as flags: Uni re-reads only Uni's noise cancel, and a combined
            // value re-reads every matching mic that has noise cancel.
            foreach (var mic in _vm.MicEffects.Where(m => m.HasNoiseCancel && mics.HasFlag(m.Effect)))
            {
                mic.NoiseCancel.Value = Get(() => _gateway.GetNoiseCancelAsync(mic.Effect));
            }
        }

        private void SetMicEffect(MicDirection mic)
        {
            Set(() => _gateway.SetEffectAsync(mic));
            // The effect and that direction's noise cancel are read back afterwards, so the view
            // shows the device's state even if the write failed.
            LoadMic(mic);
            _SettingChangedEvent?.Invoke(this, null);
        }

        private void ToggleNoiseCancel(MicDirection mic)
        {
            // The new value is the opposite of the one shown. A null shown value counts as not
            // enabled and becomes Enable.
            var value = _vm.MicEffects.First(m => m.Effect == mic).NoiseCancel.Value == MicNoiseCancel.Enable ? MicNoiseCancel.Disable : MicNoiseCancel.Enable;
            Set(() => _gateway.SetNoiseCancelAsync(mic, value));
            LoadMic(mic);
            _SettingChangedEvent?.Invoke(this, null);
        }

        private void ToggleSpeakerNoiseCancel()
        {
            // Here too a null value toggles to Enable.
            var value = _vm.SpkNoiseCancel.Value == SpeakerNoiseCancel.Enable ? SpeakerNoiseCancel.Disable : SpeakerNoiseCancel.Enable;
            Set(() => _gateway.SetSpeakerNoiseCancelAsync(value));
            _vm.SpkNoiseCancel.Value = Get(() => _gateway.GetSpeakerNoiseCancelAsync());
            _SettingChangedEvent?.Invoke(this, null);
        }

        private void SetPreset(SpeakerPreset preset)
        {
            Set(() => _gateway.SetSpeakerEqualizerAsync(preset));
            _vm.Equalizer.Value = Get(() => _gateway.GetSpeakerEqualizerAsync());
            _SettingChangedEvent?.Invoke(this, null);
        }

        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }

        public bool RestoreDefault()
        {
            foreach (var d in _vm.Defaults)
            {
                // Each default is written back with the setter for its function, in registration
                // order. Any other function is skipped.
                switch ((Function)d.GetFunction())
                {
                    case Function.InternalMicEffect:
                        Set(() => _gateway.SetEffectAsync((MicDirection)d.GetDefault()));
                        break;
                    case Function.InternalMicNoiseCancelUni:
                        Set(() => _gateway.SetNoiseCancelAsync(MicDirection.Uni, (MicNoiseCancel)d.GetDefault()));
                        break;
                    case Function.InternalMicNoiseCancelOmni:
                        Set(() => _gateway.SetNoiseCancelAsync(MicDirection.Omni, (MicNoiseCancel)d.GetDefault()));
                        break;
                    case Function.InternalSpeakerNoiseCancel:
                        Set(() => _gateway.SetSpeakerNoiseCancelAsync((SpeakerNoiseCancel)d.GetDefault()));
                        break;
                    case Function.InternalSpeakerEqualizer:
                        Set(() => _gateway.SetSpeakerEqualizerAsync((SpeakerPreset)d.GetDefault()));
                        break;
                }
            }
            // Everything is re-read once after all the writes, and the result reports whether
            // every tracked function now matches its default.
            Reload();
            _SettingChangedEvent?.Invoke(this, null);
            return IsDefault();
        }

        public bool IsDefault()
        {
            // An empty defaults list counts as default.
            return _vm.Defaults.All(d => d.IsDefault());
        }

        public bool ExportSettings(object targetResource)
        {
            // Export and import are not supported.
            return false;
        }

        public bool ImportSettings(object targetResource)
        {
            return false;
        }
    }
}
