/*
 * Holds what the Ui0029 panel reads from its host: the item model given at construction and, once
 * Load has run, the item name, the shared data context and the plugin's control folder. Those
 * getters return null until Load.
 */
using System.IO;
using Dashboard;
using Dashboard.Properties;

namespace Ui0029
{
    public class CommonControl : ICommonControl
    {
        InfoXmlSerializerUiItemModel _Items;
        string _ItemName;
        string _DllControlPath;
        ItemButtonDataCotext _ItemButtonBinding;
        DashboardDateContext _DashboardDataContext;

        public CommonControl(InfoXmlSerializerUiItemModel ui)
        {
            _Items = ui;
        }

        public bool Load(ref DashboardDateContext aDashboardDataContext)
        {
            _DashboardDataContext = aDashboardDataContext;

            _ItemName = Dashboard.Properties.Resources.UI0029_ItemName;
            // ToString gives the type's full name, so its first dot-separated part is the
            // namespace root, "Ui0029", and the path is that folder under ControlFolderPath.
            _DllControlPath = Path.Combine(_DashboardDataContext.ControlFolderPath, ToString().Split('.')[0]);
            return true;
        }

        public object Items()
        {
            return _Items;
        }

        public string ItemName()
        {
            return _ItemName;
        }

        public string DllControlPath()
        {
            return _DllControlPath;
        }

        public DashboardDateContext GetDashboardDataContext()
        {
            return _DashboardDataContext;
        }

        public ItemButtonDataCotext GetItemButtonDataContext()
        {
            return _ItemButtonBinding;
        }
    }
}
