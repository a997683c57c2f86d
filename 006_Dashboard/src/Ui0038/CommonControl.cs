/*
 * Supplies a dashboard item with its item list, display name, control folder path and dashboard
 * context through the ICommonControl interface. The constructor stores the items, and Load must
 * run before the other getters return anything but null.
 */
using System;
using System.IO;
using System.Windows;
using Dashboard;

namespace Ui0038
{
    public class CommonControl : ICommonControl
    {
        private InfoXmlSerializerUiItemModel _Items;
        private String _ItemName;
        private String _DllControlPath;
        private ItemButtonDataCotext _ItemButtonBinding = null;
        private DashboardDateContext _DashboardDataContext;

        public CommonControl(InfoXmlSerializerUiItemModel ui)
        {
            _Items = ui;
        }

        public Boolean Load(ref DashboardDateContext aDashboardDataContext)
        {
            _DashboardDataContext = aDashboardDataContext;
            _ItemName = Dashboard.Properties.Resources.UI0038_ItemName;
            // ToString returns the full type name, "Ui0038.CommonControl", so its first segment
            // "Ui0038" is appended to ControlFolderPath.
            _DllControlPath = Path.Combine(_DashboardDataContext.ControlFolderPath, this.ToString().Split('.')[0]);
            return true;
        }

        public Object Items()
        {
            return _Items;
        }

        public String ItemName()
        {
            return _ItemName;
        }

        public String DllControlPath()
        {
            return _DllControlPath;
        }

        public DashboardDateContext GetDashboardDataContext()
        {
            return _DashboardDataContext;
        }

        public ItemButtonDataCotext GetItemButtonDataContext()
        {
            // _ItemButtonBinding is never assigned in this class, so this returns null.
            return _ItemButtonBinding;
        }
    }
}
