/*
 * Holds what the dashboard asks of an item: the item model given at construction, plus the
 * dashboard data context, localized name and control folder path set by Load. Load must run before
 * those getters return values.
 */
using Dashboard;
using MvvmCommon;
using System;
using System.Windows;
using System.Windows.Controls;
using Resx = Dashboard.Properties.Resources;
using Dashboard.ActivePenManager;
using System.Runtime.Remoting.Messaging;
using System.IO;

namespace Ui0051
{
	public class CommonControl : ICommonControl
	{
		private InfoXmlSerializerUiItemModel _Items;             // UI item list
		private string _ItemName;                           // UI item name 
		private string _DllControlPath;                     // UI dll control path
		private ItemButtonDataCotext _ItemButtonBinding;

		// 공용 DC 포인터
		private DashboardDateContext _DashboardDataContext = null;

		public CommonControl(InfoXmlSerializerUiItemModel ui)
		{
			_Items = ui;
		}

		public bool Load(ref DashboardDateContext aDashboardDataContext)
		{
			_DashboardDataContext = aDashboardDataContext;
			_ItemName = Resx.UI0051_ItemName;
			// ToString gives the full type name "Ui0051.CommonControl", so Split('.')[0] is
			// "Ui0051" and the path is ControlFolderPath joined with "Ui0051".
			_DllControlPath = System.IO.Path.Combine(_DashboardDataContext.ControlFolderPath, ToString().Split('.')[0]);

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
