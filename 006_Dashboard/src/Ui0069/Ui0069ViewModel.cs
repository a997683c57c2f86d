/*
 * View model behind the fan-mode panel. The constructor reads the device's supported-mode mask and
 * its current mode through Ui0069Model; only when that succeeds does it create the set and restore
 * commands and set IsLoaded. Every set re-reads the device afterwards, so SelectedFanControl shows
 * what the hardware reports, and then calls UpdateStateOfRestoreDefaultButton. PDAliasCommand
 * offers the same get and set operations as numeric codes.
 */
using Dashboard;
using Dashboard.UiItem.Ui0069.Data;
using MvvmCommon;
using System;
using System.Windows;

namespace Ui0069
{
    public class Ui0069ViewModel {

        private readonly Ui0069Model _model;
        /// <summary>
        /// Bit masks tested against the value returned by GetEtmFanSupported.
        /// </summary>
        private static readonly int FanModeStandard = 1;
        private static readonly int FanModeCool = 4;
        private static readonly int FanModeQuiet = 32;

        public ReactiveProperty<bool> IsCoolSupported { get; } = new ReactiveProperty<bool>(false, DispatchType.CalledThread);

        public ReactiveProperty<bool> IsQuietSupported { get; } = new ReactiveProperty<bool>(false, DispatchType.CalledThread);

        public ReactiveProperty<FanModeSettings> SelectedFanControl { get; } =
            new ReactiveProperty<FanModeSettings>(FanModeSettings.None, DispatchType.CalledThread);

        public ReactiveCommand<FanModeSettings> SetFanControlCommand { get; }

        public ReactiveCommand RestoreDefaultCommand { get; }

        /// <summary>
        /// UserControlUI assigns this to raise its settings-changed event after a set.
        /// </summary>
        public Action UpdateStateOfRestoreDefaultButton { get; set; }

        public bool IsLoaded { get; }

        public Ui0069ViewModel(Ui0069Model model)
        {
            _model = model;

            // On failure the commands stay null and IsLoaded stays false; UserControlUI reports
            // that as LoadedSuccess, so PluginDLL does not assign the panel.
            if(!LoadSettings()) { return; }

            SetFanControlCommand = new ReactiveCommand<FanModeSettings>(fanModeSetting =>
            {
                // A failed write still falls through to the read-back below, so the selection ends
                // up matching whatever mode the device kept.
                if (!model.SetEtmFanMode(fanModeSetting))
                {
                    SelectedFanControl.Value = FanModeSettings.None;
                    MessageBox.Show(Dashboard.Properties.Resources.UI0069_Msg_ChangeModeFail,
                    Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }

                try
                {
                    int mode = _model.GetEtmFanMode();
                    // An undefined value maps to None and returns early, which skips the
                    // notification at the end; a failed read also gives None but still notifies.
                    if (!Enum.IsDefined(typeof(FanModeSettings), mode))
                    {
                        SelectedFanControl.Value = FanModeSettings.None;
                        return;
                    }

                    SelectedFanControl.Value = (FanModeSettings)mode;
                }
                catch (Exception)
                {
                    SelectedFanControl.Value = FanModeSettings.None;
                }
                
                UpdateStateOfRestoreDefaultButton?.Invoke();
            });

            RestoreDefaultCommand = new ReactiveCommand(() =>
            {
                // Restore is just a set to Standard, so it shares the read-back and the
                // notification.
                SetFanControlCommand.Execute(FanModeSettings.Standard);
            });

            IsLoaded = true;
        }

        /// <summary>
        /// This reads the device directly instead of trusting SelectedFanControl; a failed read
        /// counts as not default and clears the selection.
        /// </summary>
        public bool IsDefault()
        {
            try
            {
                int mode = _model.GetEtmFanMode();
                return (Enum.IsDefined(typeof(FanModeSettings), mode)) && (mode == (int)FanModeSettings.Standard);
            }
            catch (Exception)
            {
                SelectedFanControl.Value = FanModeSettings.None;
                return false;
            }
        }

        private bool LoadSettings()
        {
            int capability;
            try
            {
                capability = _model.GetEtmFanSupported();
            }
            catch (Exception)
            {
                return false;
            }

            // Example: a mask of 37 (1 + 4 + 32) passes and enables Cool and Quiet; 5 passes with
            // Cool only; 4 fails here because the Standard bit is missing; 1 fails the next check.
            if ((capability & FanModeStandard) != FanModeStandard)
            {
                //Standard is always supported but driver doesnt apparently. Dont load the UI
                return false;
            }

            if (((capability & FanModeCool) != FanModeCool) && ((capability & FanModeQuiet) != FanModeQuiet))
            {
                //Cool and Quiet is not supported at all, No need for this plugin. dont load the UI
                return false;
            }

            IsCoolSupported.Value = (capability & FanModeCool) == FanModeCool;
            IsQuietSupported.Value = (capability & FanModeQuiet) == FanModeQuiet;

            int mode;
            try
            {
                mode = _model.GetEtmFanMode();
            }
            catch (Exception)
            {
                return false;
            }

            // An undefined current mode leaves the selection at None but still counts as loaded.
            if (Enum.IsDefined(typeof(FanModeSettings), mode))
            {
                SelectedFanControl.Value = (FanModeSettings)mode;
            }

            return true;
        }

        public int PDAliasCommand(string cmd, string[] args, bool offline)
        {
            int mode;
            FanModeSettings option;
            int numerical;
            // cmd is matched case-sensitively; any other command, and Set with no arguments,
            // returns -1.
            switch (cmd)
            {
                case "Get":
                    mode = _model.GetEtmFanMode();
                    if (!Enum.IsDefined(typeof(FanModeSettings), mode))
                    {
                        return -1;
                    }

                    var setting = (FanModeSettings)mode;
                    // A defined mode other than these three, such as None, falls out of the switch
                    // and returns -1.
                    switch (setting)
                    {
                        case FanModeSettings.Standard:
                            return 0;
                        case FanModeSettings.Cool:
                            return 2;
                        case FanModeSettings.Quiet:
                            return 5;
                    }
                    break;
                case "Set":
                    if (args.Length == 0)
                    {
                        break;
                    }

                    // The argument is case-insensitive and accepts either the code or the name;
                    // for example, "Cool" becomes "cool", which selects Cool with code 2.
                    switch (args[0].ToLower())
                    {
                        case "0":
                        case "standard":
                            option = FanModeSettings.Standard;
                            numerical = 0;
                            break;
                        case "2":
                        case "cool":
                            option = FanModeSettings.Cool;
                            numerical = 2;
                            break;
                        case "5":
                        case "quiet":
                            option = FanModeSettings.Quiet;
                            numerical = 5;
                            break;
                        default:
                            return -1;
                    }

                    SetFanControlCommand.Execute(option);

                    // Success is judged by read-back: if the device still reports another mode
                    // after the set, the result is -1 instead of the requested code.
                    return SelectedFanControl.Value == option ? numerical : -1;
            }
            return -1;
        }
    }
}
