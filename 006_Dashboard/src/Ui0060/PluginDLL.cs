/*
 * Plugin entry for this dashboard item. It sets the help and restore options, loads a
 * CommonControl with the shared dashboard context, and creates the UserControlUI panel only after
 * a successful load. The other overrides forward to that panel.
 */
using Dashboard;

namespace Ui0060
{
    public class PluginDLL : BaseItems
    {
        private UserControlUI _Control;

        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            this.DLLInfo.DisplayHelpIcon = true;
            this.DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0060_HelpLink;
            this.DLLInfo.DisplayRestoreButton = true;
            var ctrl = new CommonControl(ui);
            // Initialized holds Load's result, and the item name and control are created only when
            // it is true.
            this.DLLInfo.Initialized = ctrl.Load(ref GlobalDataContext);

            if (this.DLLInfo.Initialized)
            {
                this.DLLInfo.ItemName = ctrl.ItemName();
                this._Control = new UserControlUI(ctrl);

                // Panel is attached only if the control loaded. Initialized stays true either way.
                if (this._Control.LoadedSuccess)
                {
                    this.DLLInfo.Panel = this._Control;
                }
            }
        }

        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            // _Control stays null when Load returned false, so the handler is passed on only when
            // a control exists.
            if (_Control != null)
            {
                _Control.SetSettingChangedEvent(e);
            }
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
