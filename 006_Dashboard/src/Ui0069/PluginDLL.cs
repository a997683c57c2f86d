/*
 * Plugin entry for the fan-mode item. After CommonControl.Load succeeds, it requires the shared
 * MiscDLL and builds the model, the view model and UserControlUI. It then captures the view model
 * in the delegates used by restore, the default check and the alias command. If construction stops
 * early, those delegates stay null, and the overrides return fixed answers instead.
 */
using Dashboard;
using Dashboard.UiItem.Ui0069.Data;
using System;

namespace Ui0069
{
    public class PluginDLL : BaseItems {
        private UserControlUI _control;
        /// <summary>
        /// These delegates are assigned only after the view model exists, so null means
        /// construction stopped before that point.
        /// </summary>
        private readonly Func<bool> _restoreDefault;
        private readonly Func<bool> _isDefault;
        private readonly Func<string, string[], bool, int> _PDAliasCommand;

        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext globalDataContext)
        {
            DLLInfo.DisplayHelpIcon = true;
            DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0069_HelpLink;
            DLLInfo.DisplayRestoreButton = true;
            var commonControl = new CommonControl(ui);
            DLLInfo.Initialized = commonControl.Load(ref globalDataContext);

            if (DLLInfo.Initialized)
            {
                DLLInfo.ItemName = commonControl.ItemName();
                var misc = globalDataContext.MiscDLL;
                // Without the native helper nothing can be read, so the item is marked
                // uninitialized and no control or delegates are created.
                if (misc == null)
                {
                    DLLInfo.Initialized = false;
                    return;
                }

                var model = new Ui0069Model(misc);
                var vm = new Ui0069ViewModel(model);

                _control = new UserControlUI(globalDataContext, vm);

                // Restore runs the view model's command and then re-reads the device, so the
                // result reflects the mode actually reached, not just that the command ran.
                _restoreDefault = () =>
                {
                    vm.RestoreDefaultCommand.Execute();
                    return vm.IsDefault();
                };

                _isDefault = () => vm.IsDefault();

                _PDAliasCommand = (cmd, args, offline) => vm.PDAliasCommand(cmd, args, offline);

                // Initialized stays true even if the control did not load; only the panel
                // assignment is skipped.
                if (_control.LoadedSuccess)
                {
                    DLLInfo.Panel = _control;
                }
            }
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
            // With no view model this reports true rather than false.
            return _isDefault?.Invoke() ?? true;
        }

        public override bool ExportSettings(object targetResource)
        {
            return _control.ExportSettings(targetResource);
        }

        public override bool ImportSettings(object targetResource)
        {
            return _control.ImportSettings(targetResource);
        }

        public override int PDAliasCommand(string cmd, string[] args, bool offline)
        {
            // -1 is the failure code, which matches the view model's own failure return.
            return _PDAliasCommand?.Invoke(cmd, args, offline) ?? -1;
        }
    }
}
