using Dashboard;
using System.Windows;
using System.Windows.Controls;



namespace Ui0037 {
	public class PluginDLL: BaseItems
	{
		private UserControlUI _Control;

		public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
		{
			//Help icon setting
			DLLInfo.DisplayHelpIcon = true;
			DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0037_HelpLink;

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
					//the UserControl with extension .cs must be added to the WPF UI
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

		public override int PDAliasCommand(string cmd, string[] args, bool offline) {
			return _Control.PDAliasCommand(cmd, args, offline);
		}
	}
}
