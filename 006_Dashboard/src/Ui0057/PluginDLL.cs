/*
 * Plugin entry for this item. The constructor marks help as available, builds a CommonControl and
 * calls Load, and only when Load reports support does it set the item name and create the panel.
 * Settings import and export go to that panel. RestoreDefault always reports success and IsDefault
 * always reports false.
 */
using System.Windows;

using System.Windows.Controls;
using Dashboard;

namespace Ui0057
{
    public class PluginDLL : BaseItems
    {

        UserControlUI _Control;
        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            this.DLLInfo.DisplayHelpIcon = true;
            this.DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0057_HelpLink;

            CommonControl common = new CommonControl(ui);

            // Initialized holds Load's support check, so an unsupported device gets no item name
            // or panel.
            this.DLLInfo.Initialized = common.Load(ref GlobalDataContext);

            if (this.DLLInfo.Initialized)
            {
                this.DLLInfo.ItemName = common.ItemName();
                this.DLLInfo.Panel = _Control = new UserControlUI(common);
            }
        }
        public override bool RestoreDefault()
        {
            return true;
        }
        public override bool IsDefault()
        {
            return false;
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
