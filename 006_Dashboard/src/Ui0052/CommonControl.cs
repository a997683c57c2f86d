/*
 * Keeps the item model from the constructor and, after Load, the dashboard context and an item
 * name read from resources, returning them through the getters. _ItemButtonBinding is never
 * assigned in this class, so its getter returns null.
 */
using Dashboard;

namespace Ui0052
{
	public class CommonControl : ICommonControl
	{
		private InfoXmlSerializerUiItemModel _Items;
		private string _ItemName;
		private ItemButtonDataCotext _ItemButtonBinding;
		private DashboardDateContext _DashboardDataContext;

		public CommonControl(InfoXmlSerializerUiItemModel ui)
		{
			_Items = ui;
		}

		public bool Load(ref DashboardDateContext aDashboardDataContext)
		{
			_DashboardDataContext = aDashboardDataContext;
			_ItemName = Dashboard.Properties.Resources.Ui0052_ItemName;
			// Load always returns true, so the plugin built on this class always counts as
			// initialized.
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
