using Dashboard;
using Dashboard.UiItem.Ui0061.DataStore;
using System;
using System.Linq;
using UserExtension.Utility;


namespace Ui0061
{
	public class PluginDLL : BaseItems
	{
		private UserControlUI _Control;
		private readonly Func<bool> _RestoreDefault;
		private readonly Func<bool> _IsDefault;

		public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
		{
			if (GlobalDataContext.UiItems.Where(uiItems => uiItems.UiItem.GetType() == typeof(Ui0059.PluginDLL)).Count() > 0)
			{
				return;
			}
			DLLInfo.DisplayHelpIcon = true;
			DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0061_HelpLink;
			DLLInfo.DisplayRestoreButton = true;

			DLLInfo.Initialized = Initialize(GlobalDataContext);
			if (!DLLInfo.Initialized)
			{
				return;
			}

			DLLInfo.ItemName = Dashboard.Properties.Resources.UI0061_ItemName;
			
			var store = new RegStore();
			var model = new Ui0061Model(store);
			var vm = new Ui0061ViewModel(model);
			_Control = new UserControlUI(GlobalDataContext, vm);
			
			this._RestoreDefault = () =>
			{
				model.SetDefault();
				vm.ReloadConfig_Command.Execute();
				vm.InitializeUIState_Command.Execute();
				return !model.IsConfigCostomized();
			};
			this._IsDefault = () => !model.IsConfigCostomized();
			
			if (_Control.LoadedSuccess)
			{
				DLLInfo.Panel = _Control;
			}
		}

		private bool Initialize(DashboardDateContext GlobalDataContext)
		{
			if (!IsTargetModel(GlobalDataContext))
			{
				return false;
			}

			var store = new RegStore();
			if (!store.IsAvailable())
			{
				return false;
			}

			var rm = store.LoadMaster();
			var ra = store.LoadAssignDefault();
			if (rm == null || ra == null)
			{
				return false;
			}

			return true;
		}

		private bool IsTargetModel(DashboardDateContext GlobalDataContext)
		{
			return true;
		}

		#region IBaseItems

		public override void SetSettingChangedEvent(SettingChangedEventHandler e)
		{
			_Control?.SetSettingChangedEvent(e);
		}

		public override bool RestoreDefault() => _RestoreDefault?.Invoke() ?? true;

		public override bool IsDefault() => _IsDefault?.Invoke() ?? true;

		/// <summary>
		/// 別AP等で参照する設定を反映する
		/// </summary>
		/// <returns>「成功⇒true」「失敗⇒false」</returns>
		public override bool ExportSettings(object targetResource) => _Control.ExportSettings(targetResource);

		public override bool ImportSettings(object targetResource) => _Control.ImportSettings(targetResource);

		#endregion
	}
}
