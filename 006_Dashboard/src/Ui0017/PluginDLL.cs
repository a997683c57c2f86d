/*
 * Entry point for this item. It sets the help icon and link, runs CommonControl.Load, and on
 * success names the item and builds the UserControlUI panel. The panel is attached only if it
 * found its install registry key. Besides the usual settings, default and import/export
 * forwarding, it passes PDAliasCommand calls to the panel, so the "Set" command starts the same
 * helper program as the panel's button.
 */
using Dashboard;

namespace Ui0017
{
    /// <summary>
    /// 啟動時初始化控制類別，透過此類別。和具體內容作業類別進行分離，這一個單位可以做單元測試。
    /// </summary>
    public class PluginDLL : Dashboard.BaseItems
    {
        private UserControlUI _Control;

        // 啟動時初始化控制類別
        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            DLLInfo.DisplayHelpIcon = true;
            DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0017_HelpLink;

            // 產生繪製ButtonGroup以及Panel繪製的Database
            CommonControl CommonCtrl = new CommonControl(ui);
            DLLInfo.Initialized = CommonCtrl.Load(ref GlobalDataContext);

            if (DLLInfo.Initialized)
            {
                DLLInfo.ItemName = CommonCtrl.ItemName();

                _Control = new UserControlUI(CommonCtrl);

                // When the registry key is missing the panel is still created and kept in _Control
                // but not shown, so the forwarding methods below still reach it.
                if (_Control.LoadedSuccess)
                {
                    DLLInfo.Panel = _Control;
                }
            }
        }

        // 設定GUI有所改變時的綁定事件
        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            if (_Control != null)
            {
                _Control.SetSettingChangedEvent(e);
            }
        }

        // 還原本元件預設值。 呼叫ApplySettings將對Control有效。
        public override bool RestoreDefault()
        {
            return _Control.RestoreDefault();
        }

        // 確認是否與預設值相同。
        public override bool IsDefault()
        {
            return _Control.IsDefault();
        }

        // 功能 
        public override bool ExportSettings(object targetResource)
        {
            return _Control.ExportSettings(targetResource);
        }
        // 功能 
        public override bool ImportSettings(object targetResource)
        {
            return _Control.ImportSettings(targetResource);
        }

        /// <summary> 呼叫函數集付入口。延伸 API 功能擴充統一呼叫方式。 </summary>
        /// <param name="cmd">內部命令。</param> 
        /// <param name="args">內部命令的參數。</param> 
        /// <param name="offline">DataModel 該字串集合用來敘述 Offline OS 下完成功能。</param> 
        public override int PDAliasCommand(string cmd, string[] args, bool offline)
        {
            // Returns 0 when the "Set" command launched the helper and -1 in every other case, as
            // decided by UserControlUI.PDAliasCommand.
            return _Control.PDAliasCommand(cmd, args, offline);
        }
    }
}
