/*
 * View model for two settings, CPU suppression and notify, each shown as a nullable
 * ReactiveProperty. Each setting is changed through a command that writes to Ui0072Model and then
 * reads the actual value back. The constructor loads both values only when
 * Ui0072Model.IsECMatching() holds; otherwise it returns early, leaving every command null and
 * IsLoaded false, so callers must check IsLoaded first. A null in either property marks a failed
 * write or read. After each command that runs to its end, UpdateStateOfRestoreDefaultButton is
 * invoked if it has been set.
 */
using MvvmCommon;
using System;
using System.Windows;

namespace Ui0072
{
    public class Ui0072ViewModel
    {
        private readonly Ui0072Model _model;

        public ReactiveProperty<bool?> SelectedCPUSuppression { get; } = new ReactiveProperty<bool?>(mode: DispatchType.CalledThread);
        public ReactiveProperty<Visibility> VisibilityCPUSuppression { get; } = new ReactiveProperty<Visibility>(Visibility.Visible, mode: DispatchType.CalledThread);
        public ReactiveProperty<bool?> SelectedNotify { get; } = new ReactiveProperty<bool?>(mode: DispatchType.CalledThread);

        public ReactiveCommand RestoreDefaultCommand { get; }
        /// <summary>
        /// Assigned by the view and called after each setting command finishes.
        /// </summary>
        public Action UpdateStateOfRestoreDefaultButton { get; set; }
        public bool IsLoaded { get; }

        public ReactiveCommand<bool> SetCPUSuppressionCommand { get; }
        public ReactiveCommand<bool> SetNotifyCommand { get; }

        public Ui0072ViewModel(Ui0072Model model)
        {
            _model = model;

            if (LoadSettings() == false)
                return;

            // Restoring defaults means requesting true for both settings. The lambda reads
            // SetCPUSuppressionCommand and SetNotifyCommand only when it runs, so it works even
            // though they are assigned below.
            RestoreDefaultCommand = new ReactiveCommand(() =>
            {
                SetCPUSuppressionCommand.Execute(true);
                SetNotifyCommand.Execute(true);
            });

            // The CPU suppression row is collapsed when the model reports no on/off support;
            // PDAliasCommand can check this again later.
            VisibilityCPUSuppression.Value = model.IsSupportCPUSuppressionOnOff() ? Visibility.Visible : Visibility.Collapsed;

            SetCPUSuppressionCommand = new ReactiveCommand<bool>((suppression) =>
            {
                // Without support the command does nothing, and it skips the restore-button
                // callback too.
                if (model.IsSupportCPUSuppressionOnOff() == false)
                    return;

                var result = model.EnableCPUSuppression(suppression);
                if (result == false)
                {
                    // Setting null marks the failure. The read below then replaces it with
                    // whatever the model now reports, or keeps it null if that read throws.
                    SelectedCPUSuppression.Value = null;
                    MessageBox.Show(Dashboard.Properties.Resources.UI0072_Msg_ChangeModeFail, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }

                try
                {
                    SelectedCPUSuppression.Value = _model.IsEnableCPUSuppression();
                }
                catch (Exception)
                {
                    SelectedCPUSuppression.Value = null;
                }

                UpdateStateOfRestoreDefaultButton?.Invoke();
            });

            SetNotifyCommand = new ReactiveCommand<bool>((notify) =>
            {
                // Follows the same write, then read-back pattern as the suppression command, but
                // with no support check.
                var result = model.SetNotify(notify);
                if (result == false)
                {
                    SelectedNotify.Value = null;
                    MessageBox.Show(Dashboard.Properties.Resources.UI0072_Msg_ChangeModeFail, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }

                try
                {
                    SelectedNotify.Value = _model.GetNotify();
                }
                catch (Exception)
                {
                    SelectedNotify.Value = null;
                }

                UpdateStateOfRestoreDefaultButton?.Invoke();
            });

            IsLoaded = true;
        }

        private bool LoadSettings()
        {
            if (Ui0072Model.IsECMatching())
            {
                SelectedCPUSuppression.Value = _model.IsEnableCPUSuppression();
                SelectedNotify.Value = _model.GetNotify();

                return true;
            };

            return false;            
        }

        /// <summary>
        /// Handles the alias command "Set SuppressionVisible …". It needs at least two arguments,
        /// though only the first is read. It re-checks support for the suppression row and returns
        /// 0; any other command or argument list returns -1.
        /// </summary>
        public int PDAliasCommand(string cmd, string[] args, bool offline)
        {
            if (cmd == "Set")
            {
                if (args.Length > 1)
                {
                    if (args[0] == "SuppressionVisible")
                    {
                        VisibilityCPUSuppression.Value = _model.IsSupportCPUSuppressionOnOff() ? Visibility.Visible : Visibility.Collapsed;
                        return 0;
                    }
                }
            }
            return -1;
        }

    }
}
