/*
 * Holds the context for this dashboard item. The constructor keeps the item model, and Load has to
 * run before the name, control path and dashboard context getters return anything but null. Load
 * stores the shared dashboard context, takes the item name from resources and builds the control
 * folder path.
 */
using System;
using Dashboard;
using System.IO;
namespace Ui0069
{
    public class CommonControl : ICommonControl
    {
        private InfoXmlSerializerUiItemModel _Items;
        private string _ItemName;
        private string _DllControlPath;
        private ItemButtonDataCotext _ItemButtonBinding;
        private DashboardDateContext _DashboardDataContext;

        public CommonControl(InfoXmlSerializerUiItemModel ui)
        {
            _Items = ui;
        }

        public bool Load(ref DashboardDateContext aDashboardDataContext)
        {
            _DashboardDataContext = aDashboardDataContext;
            _ItemName = Dashboard.Properties.Resources.UI0069_ItemName;
            // ToString is not overridden, so it gives the full type name "Ui0069.CommonControl".
            // Splitting on '.' keeps "Ui0069", so the path is ControlFolderPath plus a "Ui0069"
            // subfolder.
            _DllControlPath = Path.Combine(_DashboardDataContext.ControlFolderPath, this.ToString().Split(new[] { '.' })[0]);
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
