/*
 * Registers the pen settings item with the dashboard: it sets help and restore flags in DLLInfo,
 * loads a CommonControl and builds the panel from it. Every override forwards to that panel.
 */
using Dashboard;
using System.Linq;

namespace Ui0051
{
	public class PluginDLL : BaseItems
	{
		private UserControlUI _Control;

		public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
		{
			// has instance
			if (GlobalDataContext.UiItems.Where(uiItems => uiItems.UiItem.GetType() == typeof(Ui0069.PluginDLL)).Count() > 0)
				return;

			DLLInfo.DisplayHelpIcon = true;
			DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0051_HelpLink;
			DLLInfo.DisplayRestoreButton = true;

			CommonControl com = new CommonControl(ui);

			// The assignment inside the condition records Load's result in DLLInfo.Initialized.
			if (DLLInfo.Initialized = com.Load(ref GlobalDataContext))
			{
				DLLInfo.ItemName = com.ItemName();
				_Control = new UserControlUI(com);
				// The panel is published only when the pen initialized; otherwise the name and
				// Initialized are set but Panel stays unset.
				if(_Control.LoadedSuccess)
				{
					DLLInfo.Panel = _Control;
				}
			}
		}

		public override void SetSettingChangedEvent(SettingChangedEventHandler e)
		{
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

		/// <summary>
		/// Export
		/// </summary>
		/// <param name="targetResource">string TypeObject</param>
		/// <returns></returns>
		public override bool ExportSettings(object targetResource)
		{
			return _Control.ExportSettings(targetResource);
		}

		/// <summary>
		/// Import
		/// </summary>
		/// <param name="targetResource">string TypeObject</param>
		/// <returns></returns>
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
