/*
 * Holds the per-item data that the Ui0034 control reads: the serialized UI item, a resource name,
 * the dashboard context and a control folder path. Load must run before any getter except Items
 * returns a value. The button binding is never assigned here, so GetItemButtonDataContext returns
 * null.
 */
using Dashboard;
using System;
using System.IO;
using System.Windows;

namespace Ui0032
{
	public class CommonControl : ICommonControl
    {
        private InfoXmlSerializerUiItemModel _Items = null;
        private String _ItemName = null;
        private String _DllControlPath = null;
        private ItemButtonDataCotext _ItemButtonBinding = null;
        private DashboardDateContext _DashboardDataContext = null;
        public CommonControl(InfoXmlSerializerUiItemModel ui)
		{
            // 초기화 부분
            _Items = ui;
        }

        public bool Load(ref DashboardDateContext aDashboardDataContext)
        {
            _DashboardDataContext = aDashboardDataContext;
            _ItemName = Dashboard.Properties.Resources.UI0032_ItemName;
            // ToString on this class yields its full type name, so Split('.')[0] is the namespace:
            // "Ui0032.CommonControl" gives "Ui0032", and the path becomes
            // ControlFolderPath\Ui0032.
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
            return _ItemButtonBinding;
        }
	}
}
