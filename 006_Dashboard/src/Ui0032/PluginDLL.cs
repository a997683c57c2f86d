/*
 * Adapts the launcher-button control to the dashboard's item interface. The constructor loads a
 * CommonControl against the shared dashboard context and only then builds UserControlUI; the
 * overrides forward settings calls to that control.
 */
using Dashboard; // 추가
using System.Windows;
using System.Windows.Controls;
using Ui0034;

namespace Ui0032
{
	// 일단 그냥 사용
	public class PluginDLL : BaseItems // ***BaseItems***
	{
		private UserControlUI _Control;

		public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext) : base()
		{
			DLLInfo.DisplayRestoreButton = true;
			CommonControl aCommonCtrl = new CommonControl(ui);
			DLLInfo.Initialized = aCommonCtrl.Load(ref GlobalDataContext);
			if (DLLInfo.Initialized)
			{
				DLLInfo.ItemName = aCommonCtrl.ItemName();
				_Control = new UserControlUI(aCommonCtrl);
				// LoadedSuccess is true only when at least one button was built, so an empty or
				// unreadable folder leaves Panel unset.
				if (_Control.LoadedSuccess)
				{
					DLLInfo.Panel = _Control;
				}
			}
		}

		public override void SetSettingChangedEvent(SettingChangedEventHandler e)
		{
			if (_Control != null)
				_Control.SetSettingChangedEvent(e);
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
