/*
 * Plugin entry for this item. It sets the help and restore options, then runs CommonControl.Load,
 * which probes device capabilities. When any capability is available it builds the UserControlUI
 * panel, and the other overrides forward to that panel.
 */
using Dashboard;

namespace Ui0065
{
    public class PluginDLL : BaseItems
    {
        private UserControlUI _Control;

        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            DLLInfo.DisplayHelpIcon = true;
            DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0065_HelpLink;
            DLLInfo.DisplayRestoreButton = true;
            var commonControl = new CommonControl(ui);
            // Initialized is false when no capability answered true, and then no control is built.
            DLLInfo.Initialized = commonControl.Load(ref GlobalDataContext);

            if (DLLInfo.Initialized)
            {
                DLLInfo.ItemName = commonControl.ItemName();
                _Control = new UserControlUI(commonControl);
                if (_Control.LoadedSuccess)
                {
                    DLLInfo.Panel = _Control;
                }
                else
                {
                    // A control that fails to load also clears Initialized, so both failure paths
                    // leave the item uninitialized and without a panel.
                    DLLInfo.Initialized = false;
                }
            }
        }

        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            _Control?.SetSettingChangedEvent(e);
        }

        public override bool RestoreDefault()
        {
            return _Control.RestoreDefault();
        }

        public override bool IsDefault()
        {
            return _Control.IsDefault();
        }

        public override bool ExportSettings(object targetResource)
        {
            return _Control.ExportSettings(targetResource);
        }

        public override bool ImportSettings(object targetResource)
        {
            return _Control.ImportSettings(targetResource);
        }
    }
}
