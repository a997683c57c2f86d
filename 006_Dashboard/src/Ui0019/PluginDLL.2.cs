/*
 * Entry point for the hotkey item. It sets the help icon and link, runs CommonControl.Load with
 * the shared data context, and on success stores the item name and builds the UserControlUI panel.
 * The panel is attached only if it says it loaded. The other overrides pass settings-changed
 * registration, default handling and import/export straight through to the panel.
 */
namespace Ui0019
{
    /// <summary>
    /// 啟動時初始化控制類別，透過此類別。和具體內容作業類別進行分離，這一個單位可以做單元測試。
    /// </summary>
    public class PluginDLL : Dashboard.BaseItems
    {
        private UserControlUI _Control;

        /// <summary>啟動時初始化控制類別</summary>
        /// <param name="ui">由XML映射結構化的類別</param>
        /// <param name="GlobalDataContext">此為主程式的GlobalDataContext，由於參考型別會得到主程式Program的每一個欄位值</param>
        public PluginDLL(Dashboard.InfoXmlSerializerUiItemModel ui, ref Dashboard.DashboardDateContext GlobalDataContext)
        {
            DLLInfo.DisplayHelpIcon = true;
            DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0019_HelpLink;

            // 產生繪製ButtonGroup以及Panel繪製的Database
            CommonControl CommonCtrl = new CommonControl(ui);
            DLLInfo.Initialized = CommonCtrl.Load(ref GlobalDataContext);

            if (DLLInfo.Initialized)
            {
                DLLInfo.ItemName = CommonCtrl.ItemName();

                _Control = new UserControlUI(CommonCtrl);

                // The panel stays unloaded if the lid-check program fails to start or exits with
                // 1, if the uninstall entry is missing, or if no control object was given; it is
                // then kept in _Control but not shown.
                if (_Control.LoadedSuccess)
                {
                    DLLInfo.Panel = _Control;
                }
            }
        }

        /// <summary>
        /// 設定GUI有所改變時的綁定事件
        /// </summary>
        /// <param name="e">當UI改變時用的事件</param>
        public override void SetSettingChangedEvent(Dashboard.SettingChangedEventHandler e)
        {
            if (_Control != null)
            {
                _Control.SetSettingChangedEvent(e);
            }
        }

        /// <summary> 還原本元件預設值。 呼叫ApplySettings將對Control有效。</summary>
        public override bool RestoreDefault()
        {
            // Throws NullReferenceException if Initialized was false, since _Control is then null.
            return _Control.RestoreDefault();
        }

        /// <summary> 確認是否與預設值相同。</summary>
        public override bool IsDefault()
        {
            return _Control.IsDefault();
        }

        /// <summary>載入註冊機碼專屬的匯出功能。</summary>
        /// <param name="targetResource">資料容器。請參考各產品規格並配合使用。延伸為保留功能，目前傳入null。</param>
        public override bool ExportSettings(object targetResource)
        {
            return _Control.ExportSettings(targetResource);
        }

        /// <summary>載入註冊機碼專屬的匯入功能。</summary>
        /// <param name="targetResource"></param>
        public override bool ImportSettings(object targetResource)
        {
            return _Control.ImportSettings(targetResource);
        }
    }
}
