/*
 * Dashboard item wrapper that loads a CommonControl from the item description. Only when that load
 * succeeds does it read the item name, create the UserControlUI battery panel and expose the panel
 * for this item.
 */
using System.Windows.Controls;
using Dashboard;
using Microsoft.Win32;

namespace Ui0062
{
    public class PluginDLL : Dashboard.BaseItems
    {
        private UserControlUI _Control = null;

        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            CommonControl cControl = new CommonControl(ui);
            DLLInfo.Initialized = cControl.Load(ref GlobalDataContext);

            if (DLLInfo.Initialized == true)
            {
                DLLInfo.ItemName = cControl.ItemName();
                _Control = new UserControlUI(cControl);
                // The panel is published only if the control accepted the CommonControl; otherwise
                // DLLInfo.Panel is not assigned here.
                if (_Control.LoadedSuccess == true)
                {
                    DLLInfo.Panel = _Control;
                }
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
    }
}
