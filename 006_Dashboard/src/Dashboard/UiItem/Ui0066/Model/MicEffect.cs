/*
 * Models one selectable microphone direction option with its labels, image and optional
 * noise-cancel setting. Items built over the same shared nullable direction property derive their
 * checked and enabled state from it. The two commands hand this item's direction id to the
 * callbacks supplied at construction.
 */
using Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface;
using MvvmCommon;
using System;
using System.Linq;

namespace Dashboard.UiItem.Ui0066.Model
{
    public class MicEffect
    {
                /// <summary>
        /// DB(データベース全体)
        /// </summary>
        public DashboardDateContext DB { get; private set; }

        public MicDirection Effect { get; private set; }

        public string Image { get;  private set;}
        public string Main { get;  private set;}
        public string Sub { get;  private set;}
 
        public bool HasNoiseCancel { get;  private set;}
        public bool IsFirstItem { get; set; }

        public ReactiveProperty<bool> IsChecked { get; private set; }

        public ReactiveProperty<bool> IsEnabled { get; private set; }
        private Action<MicDirection> _actEffect;

        public ReactiveProperty<MicNoiseCancel?> NoiseCancel { get; private set; }
        public ReactiveProperty<bool> IsEnabledNoiseCancel { get; private set; }
        public ReactiveProperty<bool> IsCheckedNoiseCancel { get; private set; }

        private Action<MicDirection> _actNoiseCancel;
        public ReactiveCommand OnEffectChanged { get; private set; } = new ReactiveCommand();
        public ReactiveCommand OnNoiseCancelChanged { get; private set; } = new ReactiveCommand();

        public MicEffect(DashboardDateContext db, ReactiveProperty<MicDirection?> effect, MicDirection id, 
            string image = "", 
            string main = "", 
            string sub = "",
            bool hasnoicecancel= false,
            MicNoiseCancel? noisecancel = MicNoiseCancel.Disable,
            Action<MicDirection> actEffect = null,
            Action<MicDirection> actNoiseCancel = null)
        {
            DB = db;
            Effect = id;
            Image = image;
            Main = main;
            Sub = sub;
            HasNoiseCancel = hasnoicecancel;
            NoiseCancel =  new ReactiveProperty<MicNoiseCancel?>(noisecancel, DispatchType.CalledThread);
            _actEffect = actEffect;
            _actNoiseCancel = actNoiseCancel;
            // True only while the shared property's value equals this item's id, so among items on
            // one property only those matching the current direction show as checked.
            IsChecked = effect.Select<MicDirection?, bool>(e => e == Effect).ToReactiveProperty();
            // A null shared value disables this option, whatever its id.
            IsEnabled = effect.Select(e => e.HasValue).ToReactiveProperty();
            // Noise cancel can be toggled only on the checked item and only when its setting is
            // not null; for example, checked with Disable gives true, while checked with null
            // gives false.
            IsEnabledNoiseCancel = ObservableHelper.CombineLatestAny(IsChecked, NoiseCancel, (chk, nc) => chk && nc.HasValue).ToReactiveProperty();
            // Both Disable and null read as unchecked.
            IsCheckedNoiseCancel = NoiseCancel.Select(e => e == MicNoiseCancel.Enable).ToReactiveProperty();
            // The callbacks are optional; with none supplied, the command does nothing.
            OnEffectChanged.SubscribeMethod(() =>
            {
                _actEffect?.Invoke(Effect);
            });
            OnNoiseCancelChanged.SubscribeMethod(() =>
            {
                _actNoiseCancel?.Invoke(Effect);
            });
        }
    }
    
}
