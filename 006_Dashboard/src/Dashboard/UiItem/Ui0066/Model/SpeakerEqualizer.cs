/*
 * Models one speaker equalizer preset choice that is checked while the shared nullable preset
 * property equals its own id; its command passes that id to the callback given at construction.
 */
using MvvmCommon;
using Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface;
using System;
using System.Linq;

namespace Dashboard.UiItem.Ui0066.Model
{
    internal class SpeakerEqualizer
    {
        /// <summary>
        /// DB(データベース全体)
        /// </summary>
        public DashboardDateContext DB { get; private set; }

        public SpeakerPreset Preset { get; private set; }

        public string Main { get; private set; }

        public bool IsFirstItem { get; set; }

        public ReactiveProperty<bool> IsChecked { get; private set; }

        public ReactiveCommand OnPresetChanged { get; private set; } = new ReactiveCommand();

        public SpeakerEqualizer(DashboardDateContext db, ReactiveProperty<SpeakerPreset?> preset, SpeakerPreset id,
            string main,
            Action<SpeakerPreset> actNoiseCancel = null)
        {
            DB = db;
            Preset = id;
            Main = main;
            // A null shared preset leaves every item unchecked.
            IsChecked = preset.Select<SpeakerPreset?, bool>(e => e == Preset).ToReactiveProperty();
            OnPresetChanged.SubscribeMethod(() =>
            {
                // The callback arrives as actNoiseCancel but is called with this item's preset,
                // and it is captured by the lambda rather than kept in a field.
                actNoiseCancel?.Invoke(Preset);
            });
        }
    }
}
