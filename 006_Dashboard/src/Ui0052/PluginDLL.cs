/*
 * Plugin entry for this dashboard item. The constructor turns on the help icon, help link and
 * restore button, loads a CommonControl against the shared dashboard context, and builds the
 * UserControlUI panel. The remaining overrides pass straight through to that panel.
 */
using Dashboard;

namespace Ui0052
{
	public class PluginDLL : BaseItems
	{
		private UserControlUI _Control;

		public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
		{
			DLLInfo.DisplayHelpIcon = true;
			DLLInfo.HelpLink = Dashboard.Properties.Resources.Ui0052_HelpLink;
			DLLInfo.DisplayRestoreButton = true;

			CommonControl com = new CommonControl(ui);
			// The assignment inside the condition stores Load's result in DLLInfo.Initialized and
			// tests it in one step.
			if (DLLInfo.Initialized = com.Load(ref GlobalDataContext))
			{
				DLLInfo.ItemName = com.ItemName();
				_Control = new UserControlUI(com);
				// If the control did not load, Panel stays unset while Initialized remains true.
				if (_Control.LoadedSuccess)
				{
					DLLInfo.Panel = _Control;
				}
			}
		}

		public override void SetSettingChangedEvent(SettingChangedEventHandler e)
		{
			// _Control is null when Load failed, and in that case the handler is dropped.
			_Control?.SetSettingChangedEvent(e);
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

		public override int PDAliasCommand(string cmd, string[] args, bool offline)
		{
			return _Control.PDAliasCommand(cmd, args, offline);
		}
	}
}
