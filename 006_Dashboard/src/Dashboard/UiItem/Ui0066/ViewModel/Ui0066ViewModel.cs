/*
 * Exposes the audio settings screen state for binding: nullable current values for mic effect,
 * speaker noise cancel and equalizer, plus flags derived from them. The derived flags
 * IsEnableEffect, IsCheckedSpkNoiseCancel, IsEnableEqualizer and IsShowSpeakerGroup are only
 * assigned in the constructor, so they are null until it runs. The two commands hand the work back
 * to caller-supplied callbacks, so this class never calls the gateway itself.
 */
using System;
using System.Collections.ObjectModel;
using MvvmCommon;
using Dashboard.UiItem.Ui0066.Model;
using Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface;

namespace Dashboard.UiItem.Ui0066.ViewModel
{
    class Ui0066ViewModel
    {
        public DashboardDateContext DB { get; private set; }

        /// <summary>
        /// Starts false and is not changed anywhere in this class.
        /// </summary>
        public ReactiveProperty<Boolean> IsIdle { get; private set; } = new ReactiveProperty<Boolean>(false, DispatchType.CalledThread);

        public ObservableCollection<ICheckDefault> Defaults { get; private set; } = new ObservableCollection<ICheckDefault>();

        /// <summary>
        /// マイク制御内容
        /// </summary>
        public ReactiveProperty<MicDirection?> Effect { get; private set; } = new ReactiveProperty<MicDirection?>(null, DispatchType.CalledThread);
        public ReactiveProperty<Boolean> IsEnableEffect { get; private set; }
        public ReactiveProperty<Boolean> IsShowMicGroup { get; private set; } = new ReactiveProperty<bool>(false, DispatchType.CalledThread);

        /// <summary>
        /// マイク制御選択肢一覧
        /// </summary>
        public ObservableCollection<MicEffect> MicEffects { get; private set; } = new ObservableCollection<MicEffect>();

        /// <summary>
        /// マイク制御コマンド
        /// </summary>
        public ReactiveCommand OnMicEffect { get; private set; } = new ReactiveCommand();


        /// <summary>
        /// スピーカーノイズキャンセラー制御内容
        /// </summary>
        public ReactiveProperty<SpeakerNoiseCancel?> SpkNoiseCancel { get; private set; } = new ReactiveProperty<SpeakerNoiseCancel?>(null, DispatchType.CalledThread);
        public ReactiveProperty<Boolean> IsCheckedSpkNoiseCancel { get; private set; }
        public ReactiveProperty<Boolean> IsEnabledSpkNoiseCancel { get; private set; } = new ReactiveProperty<Boolean>(false, DispatchType.CalledThread);
        public ReactiveProperty<Boolean> IsShowSpeakerNoiseCancelGroup { get; private set; } = new ReactiveProperty<bool>(false, DispatchType.CalledThread);

        /// <summary>
        /// スピーカーノイズキャンセラー制御コマンド
        /// </summary>
        public ReactiveCommand OnSpkNoiseCancel { get; private set; } = new ReactiveCommand();


        /// <summary>
        /// スピーカーイコライザー制御内容
        /// </summary>
        public ReactiveProperty<SpeakerPreset?> Equalizer { get; private set; } = new ReactiveProperty<SpeakerPreset?>(null, DispatchType.CalledThread);
        public ReactiveProperty<Boolean> IsEnableEqualizer { get; private set; }
        public ReactiveProperty<Boolean> IsShowEqualizerGroup { get; private set; } = new ReactiveProperty<bool>(false, DispatchType.CalledThread);

        /// <summary>
        /// スピーカーイコライザー選択肢一覧
        /// </summary>
        public ObservableCollection<SpeakerEqualizer> SpeakerEqualizers { get; private set; } = new ObservableCollection<SpeakerEqualizer>();

        /// <summary>
        /// スピーカー制御グループ表示
        /// </summary>
        public ReactiveProperty<Boolean> IsShowSpeakerGroup { get; private set; }

        public Ui0066ViewModel(DashboardDateContext context, Action<MicDirection> micAction, Action spkAction)
        {
            DB = context;

            // Always passes all four direction flags combined, not the current Effect value; a
            // null micAction makes the command do nothing.
            OnMicEffect.SubscribeMethod(() => micAction?.Invoke(MicDirection.Uni | MicDirection.Omni | MicDirection.ASR | MicDirection.Record));

            OnSpkNoiseCancel.SubscribeMethod(() => spkAction?.Invoke());

            // Null and Undefined both disable the effect control; for example, Effect =
            // MicDirection.Uni gives true and Effect = MicDirection.Undefined gives false.
            IsEnableEffect                  = Effect.Select                     (x => x != null && x != MicDirection.Undefined).ToReactiveProperty();
            // Unlike the other checks, only null disables the noise cancel control; any non-null
            // value enables it.
            IsEnabledSpkNoiseCancel         = SpkNoiseCancel.Select             (x => x != null               ).ToReactiveProperty();
            // Lifted equality makes null unequal to Enable, so an unknown state shows as
            // unchecked.
            IsCheckedSpkNoiseCancel         = SpkNoiseCancel.Select             (x => x == SpeakerNoiseCancel.Enable).ToReactiveProperty();

            IsEnableEqualizer               = Equalizer.Select                  (x => x != null && x != SpeakerPreset.Undefined).ToReactiveProperty();
            // The speaker group shows when either sub-group shows, by combining the latest values
            // of both flags with OR; for example, noise cancel shown and equalizer hidden gives
            // true.
            IsShowSpeakerGroup              = IsShowSpeakerNoiseCancelGroup.CombineLatestAny(IsShowEqualizerGroup, (nc,eq) => nc | eq).ToReactiveProperty();
        }
    }
}
