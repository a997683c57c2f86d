/*
 * Records the settings item's identity for the Ui1000 plugin. The constructor keeps the item
 * model, and Load stores the dashboard context, the localized item name and a control folder path
 * that the getters return. Load must run first.
 */
using System;
using System.IO;
using Dashboard;

namespace Ui1000
{
    public class CommonControl : ICommonControl
    {
        private readonly InfoXmlSerializerUiItemModel _Items;
        private          string            _ItemName;
        private          string            _DllControlPath;
        private          ItemButtonDataCotext _ItemButtonBinding;
        private DashboardDateContext _DashboardDataContext;

        public CommonControl(InfoXmlSerializerUiItemModel ui)
        {
            _Items = ui;
        }

        public bool Load(ref DashboardDateContext aDashboardDataContext)
        {
            _DashboardDataContext = aDashboardDataContext;
            _ItemName = Dashboard.Properties.Resources.UI1000_ItemName;
            // With ToString not overridden this is "Ui1000.CommonControl", so the path becomes
            // ControlFolderPath combined with Ui1000. Load never reports failure.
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
