using Dashboard;
using System.Windows;
using System.Windows.Controls;



namespace Ui0036 {
	/// <summary>
	/// This is required functions.
	/// </summary>
	public class PluginDLL: BaseItems
	{
		private UserControlUI _Control;

		public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
		{
			// help icon display
			DLLInfo.DisplayHelpIcon = true;

			DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0036_HelpLink;

			//create common control instance
			CommonControl CmnCtrl = new CommonControl(ui);

			//load info.xml setting and dashboard's object is loaded here.
			DLLInfo.Initialized = CmnCtrl.Load(ref GlobalDataContext);
			if (DLLInfo.Initialized) {
				DLLInfo.ItemName = CmnCtrl.ItemName();

				// create UserControl
				_Control = new UserControlUI(CmnCtrl);

				// Check the control is created successfully or not.
				if (_Control.LoadedSuccess)
				{
					DLLInfo.Panel = _Control;
				}
			}
		}


		public override void SetSettingChangedEvent(SettingChangedEventHandler e)
		{
			if(_Control != null) {
				_Control.SetSettingChangedEvent(e);
			}
		}

		public override bool RestoreDefault()
		{
			return _Control.RestoreDefault();
		}

		public override bool IsDefault()
		{
			return _Control.IsDefault();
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
