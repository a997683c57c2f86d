/*
 * Connects the notification-warning settings page to the dashboard host through the BaseItems
 * members. The constructor sets the help and restore-button options, runs CommonControl.Load and
 * builds the UserControlUI only when Load succeeds. DLLInfo.Initialized ends up true only if both
 * Load and the page construction succeed, and only then is the page placed in DLLInfo.Panel. The
 * overrides forward their calls to that page.
 */
using Dashboard;
using Lorvolin.Misc;

namespace Ui0050
{
    public class PluginDLL : BaseItems
    {
        private UserControlUI _Control = null;

        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            // 編集箇所①
            // 一般設定情報の設定
            DLLInfo.DisplayHelpIcon = true;
            DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0050_HelpLink;  // F1押下時のヘルプへのパスを指定   
            DLLInfo.DisplayRestoreButton = true;    // 初期化ボタンを表示する

            CommonControl commonCtrl = new CommonControl(ui);
            // Load returns false when neither notification tool file exists, and then the item
            // stays uninitialized and no page is created.
            DLLInfo.Initialized = commonCtrl.Load(ref GlobalDataContext);

            // 編集箇所②
            // 機能アイテム名
            if (DLLInfo.Initialized)
            {            
                DLLInfo.ItemName = commonCtrl.ItemName();

                //個別設定情報コントロールの初期化
                _Control = new UserControlUI(commonCtrl);

                // UI設定が成功したかを判断
                if (_Control.LoadedSuccess == true)
                {
                    DLLInfo.Panel = _Control;
                }
                else
                {
                    // The page was created but reported failure, so it is not shown and the item
                    // counts as uninitialized.
                    DLLInfo.Initialized = false;
                }
            }
        }

        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            if (_Control != null)
            {
                _Control.SetSettingChangedEvent(e);
            }
        }

        /// <summary>
        /// 各画面の初期表示状態を"規定値"に戻す
        /// </summary>
        /// <returns>true:設定完了</returns>
        public override bool RestoreDefault()
        {
            // These forwarding methods use _Control without a null check. It is null when Load
            // returned false, so they need an initialized item.
            return _Control.RestoreDefault();
        }

        /// <summary>
        /// 現在の各画面表示状態が"規定値"そのものであるか取得する
        /// </summary>
        /// <returns>true：デフォルトである</returns>
        public override bool IsDefault()
        {
            return _Control.IsDefault();
        }

        /// <summary>
        /// 現在の各画面表示状態の出力を行う
        /// </summary>
        /// <returns>true:成功</returns>
        public override bool ExportSettings(System.Object targetResource)
        {
            return _Control.ExportSettings(targetResource);
        }

        /// <summary>
        /// "targetResource"(バックアップファイル)から設定を読み込み、各画面へ反映する
        /// </summary>
        /// <returns>true:成功</returns>
        public override bool ImportSettings(System.Object targetResource)
        {
            return _Control.ImportSettings(targetResource);
        }
    }
}
