/*
 * Holds the item model, the display name, the control folder path and the dashboard data context
 * that the Ui0037 user control reads back through GetDashboardDataContext. Load must run first and
 * always returns true, so the panel's appearance rests on the user control's own check for
 * Brecal.exe.
 */
using Dashboard;
using System.Windows;
using System.Windows.Controls;

using System.IO;


namespace Ui0037 {
	public class CommonControl: ICommonControl
	{
		private InfoXmlSerializerUiItemModel _Items;
		private string _ItemName;
		private string _DllControlPath;
		private ItemButtonDataCotext _ItemButtonBinding;
		private DashboardDateContext _DashboardDataContext;

		public CommonControl(InfoXmlSerializerUiItemModel ui)
		{
			this._Items = ui;
		}

		public bool Load(ref DashboardDateContext aDashboardDataContext)
		{
			//Global data context
			this._DashboardDataContext = aDashboardDataContext;

			this._ItemName = Dashboard.Properties.Resources.UI0037_ItemName;

			//user control folder path
			string dllFileName = (this.ToString().Split('.'))[0];
			// The default ToString gives Ui0037.CommonControl, so the folder name is Ui0037 under
			// ControlFolderPath.
			this._DllControlPath = Path.Combine(this._DashboardDataContext.ControlFolderPath, dllFileName);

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
