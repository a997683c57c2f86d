/*
 * Builds the plugin entry for item Ui0072: the constructor wires a model over the dashboard's misc
 * driver wrapper, a view model and the user control, then stores delegates that the overrides
 * call. If setup stops early, those delegates stay null, so RestoreDefault reports false,
 * IsDefault true and PDAliasCommand -1. The startup check runs a static EC probe that needs no
 * instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dashboard;
using Lorvolin.Misc;

namespace Ui0072
{
    // Main DLL
    public class PluginDLL : BaseItems
    {
        private UserControlUI _control = null;

        // Delegate
        private readonly Func<bool> _restoreDefault;    // RestoreDefault call
        private readonly Func<bool> _isDefault;         // IsDefault call
        private readonly Func<string, string[], bool, int> _PDAliasCommand;

        public PluginDLL()
        {
        }

        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext globalDataContext)
        {
            #region DLLInfo (Public Member)

            DLLInfo.DisplayHelpIcon = true;
            DLLInfo.DisplayRestoreButton = true;
            #endregion

            // Initialize
            CommonControl commonCtrl = new CommonControl(ui);
            DLLInfo.Initialized = commonCtrl.Load(ref globalDataContext);
            if (DLLInfo.Initialized == false)
            {
                return;
            }
            DLLInfo.ItemName = commonCtrl.ItemName();

            CMiscDLL misc = globalDataContext.MiscDLL;
            // Without the misc driver no model is built: _control and the delegates stay null and
            // Panel stays unset, while Initialized remains true.
            if (misc == null)
            {
                return;
            }
            Ui0072Model model = new Ui0072Model(misc);
            Ui0072ViewModel vm = new Ui0072ViewModel(model);
            _control = new UserControlUI(globalDataContext, vm);

            // When an EC or notify-setting call fails, the model clears the matching selection in
            // the view model to null.
            model.CPUSuppressionFailedEvent = () => vm.SelectedCPUSuppression.Value = null;
            model.NotifyFailedEvent = () => vm.SelectedNotify.Value = null;
            // The delegate fields are readonly, so the lambdas must be assigned in the
            // constructor; they capture model and vm. RestoreDefault runs the view model's
            // command, then reports whether the model reads back as default.
            _restoreDefault = () => {
                vm.RestoreDefaultCommand.Execute();
                return model.IsDefault();
            };
            _isDefault = () => {
                return model.IsDefault();
            };
            _PDAliasCommand = (cmd, args, offline) =>
            {
                // The model handles the command first and its code is returned; the view model is
                // then given the same command.
                int ret = model.PDAliasCommand(cmd, args, offline);
                vm.PDAliasCommand(cmd, args, offline);
                return ret;
            };

            if (_control.LoadedSuccess == false)
            {
                return;
            }

            DLLInfo.Panel = _control;
        }

        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            if (_control != null)
            {
                _control.SetSettingChangedEvent(e);
            }
        }

        public override bool RestoreDefault()
        {
            return _restoreDefault?.Invoke() ?? false;
        }

        public override bool IsDefault()
        {
            return _isDefault?.Invoke() ?? true;
        }

        public override bool IsStartupRequired()
        {
            return Ui0072Model.IsECMatching();
        }
        public override int PDAliasCommand(string cmd, string[] args, bool offline)
        {
            return _PDAliasCommand?.Invoke(cmd, args, offline) ?? -1;
        }
    }
}
