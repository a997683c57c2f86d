/*
 * Builds the Ui0048 plugin. After CommonControl loads, the model ID picks the panel type, its item
 * name and its help link. The panel is offered to the host only if it loaded, and the host's
 * setting calls go to it through the UserControlUIBase type.
 */
using System.Text.RegularExpressions;
using Dashboard;

namespace Ui0048
{
    /// <summary>
    /// ^CFMX / ^CFRZ は HModeDll の UserControlUILight、それ以外は UserControlUI を表示する
    /// </summary>
    public class PluginDLL : BaseItems
    {
        private UserControlUIBase _Control;

        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            DLLInfo.DisplayHelpIcon = true;
            DLLInfo.DisplayRestoreButton = true;

            CommonControl aCommonControl = new CommonControl(ui);
            DLLInfo.Initialized = aCommonControl.Load(ref GlobalDataContext);
            if (DLLInfo.Initialized)
            {
                // Both alternatives are anchored, so "CFRZ..." matches and "XCFMX" does not; a
                // null ModelId makes Regex.IsMatch throw ArgumentNullException.
                if (Regex.IsMatch(GlobalDataContext.ModelId, "^CFMX|^CFRZ"))
                {
                    DLLInfo.ItemName = Dashboard.Properties.Resources.UI0048_UI0014_ItemName;
                    DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0048_UI0014_HelpLink;
                    _Control = new UserControlUILight(aCommonControl);
                }
                else
                {
                    DLLInfo.ItemName = aCommonControl.ItemName();
                    DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0048_HelpLink;
                    _Control = new UserControlUI(aCommonControl);
                }
                // A panel that failed to load stays in _Control but is not shown.
                if (_Control.LoadedSuccess)
                {
                    DLLInfo.Panel = _Control;
                }
            }
        }

        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            if (_Control != null)
            {
                _Control.SetSettingChangedEvent(e);
            }
        }

        /// <summary>
        /// These forwarding calls need _Control, which exists only when Load succeeded.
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
