/*
 * Wraps one dashboard UI item as a plugin. The constructor loads a CommonControl from the item
 * model and the shared data context, then builds a UserControlUI on it and exposes that as the
 * panel. The overridden settings methods pass straight through to that control.
 */
using Dashboard;
using Dashboard.Properties;

namespace Ui0007
{
    public class PluginDLL : BaseItems
    {
        /// <summary>
        /// Assigned only when the common control loaded, so it stays null otherwise.
        /// </summary>
        private UserControlUI _Control;

        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            //Help
            base.DLLInfo.DisplayHelpIcon = true;
            base.DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0007_HelpLink; //app內部Help連結
            //Restore 
            base.DLLInfo.DisplayRestoreButton = true;

            CommonControl commonControl = new CommonControl(ui);
            // A failed load leaves the item name, control and panel unset.
            base.DLLInfo.Initialized = commonControl.Load(ref GlobalDataContext);
            if (base.DLLInfo.Initialized)
            {
                base.DLLInfo.ItemName = commonControl.ItemName();

                this._Control = new UserControlUI(commonControl);
                // The panel is set only when the UI reports it loaded, so Initialized can be true
                // while the panel stays unset.
                if (this._Control.LoadedSuccess)
                {
                    //載入內容
                    base.DLLInfo.Panel = this._Control;
                }
            }
        }

        //UI內有顯示變更時會觸發事件
        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            // Skipped when loading never created the control.
            if (this._Control != null)
            {
                this._Control.SetSettingChangedEvent(e);
            }
        }

        //設定值還原預設
        public override bool RestoreDefault()
        {
            return this._Control.RestoreDefault();
        }


        //設定值是否為預設值
        public override bool IsDefault()
        {
            return this._Control.IsDefault();
        }

        public override bool ExportSettings(object targetResource)
        {
            return this._Control.ExportSettings(targetResource);
        }

        public override bool ImportSettings(object targetResource)
        {
            return this._Control.ImportSettings(targetResource);
        }
    }

}
