/*
 * Builds the plugin entry for this dashboard item. The constructor sets the help and restore
 * options and loads a CommonControl against the shared dashboard context; only if that load
 * succeeds does it create the UserControlUI. The control becomes the panel only when it reports
 * LoadedSuccess, and the overrides pass settings events, restore and default checks through to it.
 */
using System.Windows;
using Dashboard;

namespace Ui0071
{
    public class PluginDLL : BaseItems
    {
        private UserControlUI _Control;

        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
            : base()
        {
            DLLInfo.DisplayHelpIcon = true;
            DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0071_HelpLink;
            DLLInfo.DisplayRestoreButton = true;

            CommonControl CommonCtrl = new CommonControl(ui);
            DLLInfo.Initialized = CommonCtrl.Load(ref GlobalDataContext);
            if (DLLInfo.Initialized)
            {
                DLLInfo.ItemName = CommonCtrl.ItemName();
                _Control = new UserControlUI(CommonCtrl);
                // A control whose reads failed is still kept in _Control but is not shown as the
                // panel.
                if (_Control.LoadedSuccess)
                {
                    DLLInfo.Panel = _Control;
                }
            }
        }

        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            // _Control stays null when Load returns false, hence the check.
            if (_Control != null)
                _Control.SetSettingChangedEvent(e);
        }

        public override bool RestoreDefault()
        {
            return _Control.RestoreDefault();
        }

        public override bool IsDefault()
        {
            return _Control.IsDefault();
        }
    }
}
