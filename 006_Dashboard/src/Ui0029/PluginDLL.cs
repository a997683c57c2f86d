/*
 * Plugin entry for Ui0029. The constructor sets help info, loads a CommonControl and builds the V5
 * panel from it, offering the panel to the host only if it loaded. The overrides pass the host's
 * calls on to that panel.
 */
namespace Ui0029
{
    public class PluginDLL : Dashboard.BaseItems
    {
        private UserControlUI _Control = null;

        public PluginDLL(Dashboard.InfoXmlSerializerUiItemModel ui, ref Dashboard.DashboardDateContext GlobalDataContext)
        {
            DLLInfo.DisplayHelpIcon = true;
            DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0029_HelpLink;

            CommonControl ctrl = new CommonControl(ui);
            DLLInfo.Initialized = ctrl.Load(ref GlobalDataContext);
            if (DLLInfo.Initialized)
            {
                DLLInfo.ItemName = ctrl.ItemName();
                _Control = new UserControlUI_V5(ctrl);
                // A panel that failed to load is still kept in _Control but not shown, so the
                // forwarding calls below still reach it.
                if (_Control.LoadedSuccess)
                    DLLInfo.Panel = _Control;
            }
        }

        public override void SetSettingChangedEvent(Dashboard.SettingChangedEventHandler e)
        {
            if (_Control != null)
                _Control.SetSettingChangedEvent(e);
        }

        /// <summary>
        /// _Control is typed UserControlUI and these methods are not virtual, so the base versions
        /// run here.
        /// </summary>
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
