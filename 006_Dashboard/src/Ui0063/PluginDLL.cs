/*
 * Connects this item to the host through BaseItems. The constructor sets the help options, runs
 * CommonControl.Load and, only when Load succeeds, sets the item name and builds the
 * UserControlUI. The control becomes the panel only when it reports LoadedSuccess. The overrides
 * pass settings, default-state and import/export requests on to that control.
 */
namespace Ui0063
{
    using Dashboard;

    /// <remarks>アイテムごとに編集必須</remarks>
    /// <summary>
    /// 【必要なアイテムのため変更不可】
    /// PluginDLL
    /// </summary>
    /// <remarks>このクラスのコンストラクタを編集しないでください</remarks>
    public class PluginDLL : BaseItems
    {
        /// <summary>
        /// Stays null when Load returns false.
        /// </summary>
        private UserControlUI _Control;
        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            // Helpボタンクリックイベントを使用する場合は下記をfalseにする
            DLLInfo.DisplayHelpIcon = true;
            DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0063_HelpLink;

            CommonControl aControl = new CommonControl(ui);
            // Initialized holds Load's result. When it is false, no name, control or panel is set.
            DLLInfo.Initialized = aControl.Load(ref GlobalDataContext);

            if (DLLInfo.Initialized)
            {
                DLLInfo.ItemName = aControl.ItemName();

                _Control = new UserControlUI(aControl);
                // LoadedSuccess is false when the control's constructor returned early, and then
                // Panel stays unset even though _Control exists.
                if (_Control.LoadedSuccess)
                {
                    DLLInfo.Panel = _Control;
                }
            }
        }

        /// <remarks>アイテムごとに編集必須</remarks>
        /// <summary>
        /// 編集したらユーザーコントロールも編集してね
        /// 【必要なアイテムのため削除・変更不可】
        /// 設定画面変更を知らせるデリゲート
        /// </summary>
        /// <param name="e">イベントハンドラ生成用</param>
        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            // This is the only override that checks for null; it does nothing when Load failed.
            if( _Control != null )
            {
                _Control.SetSettingChangedEvent(e);
            }
        }

        /// <summary>
        /// 【必要なアイテムのため削除・変更不可】
        /// ユーザーコントロールを「Default」状態にする
        /// </summary>
        public override bool RestoreDefault()
        {
            // Unlike SetSettingChangedEvent, this uses _Control directly, so it requires that Load
            // succeeded.
            return _Control.RestoreDefault();
        }

        /// <summary>
        /// 【必要なアイテムのため削除・変更不可】
        /// ユーザーコントロールが「Default」状態かを返す
        /// </summary>
        public override bool IsDefault()
        {
            // Same requirement as RestoreDefault: _Control must have been created.
            return _Control.IsDefault();
        }

        /// <summary>
        /// 設定のエクスポートをユーザーコントロールに依頼する
        /// </summary>
        public override bool ExportSettings(object targetResource)
        {
            // The control's export always returns false.
            return _Control.ExportSettings(targetResource);
        }

        /// <summary>
        /// 設定のインポートをユーザーコントロールに依頼する
        /// </summary>
        public override bool ImportSettings(object targetResource)
        {
            // The control's import always returns false.
            return _Control.ImportSettings(targetResource);
        }
    }
}
