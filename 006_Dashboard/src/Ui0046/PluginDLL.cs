// <ui0046_Start>
using Dashboard;
// <ui0046_End>

namespace Ui0046
{
#pragma warning disable
    /// <summary>
    /// Registers the touch-help panel with the dashboard through the DLLInfo fields inherited from
    /// BaseItems, and forwards every host callback to the UserControlUI it creates.
    /// </summary>
    public class PluginDLL : BaseItems
    {
        /// <summary>
        /// フィールド/プロパティの内容
        /// _Control  UserControlUI クラスが、継承したクラス
        /// </summary>
        private UserControlUI _Control;

        /// <summary>
        /// Sets nothing and leaves _Control null.
        /// </summary>
        public PluginDLL() { }
        /// <summary>
        /// 引数付きコンストラクタ（呼出先：MainWindow.xaml.cs）
        /// BaseItemsから継承しています。 呼出し先でnewして、Panelを取り出してBind
        /// </summary>
        /// <param name="ui">Info.xml</param>
        /// <param name="GlobalDataContext">呼出先の保持情報</param>
        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            //初期設定
            DLLInfo.DisplayHelpIcon = true;
            DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0046_HelpLink;
            DLLInfo.DisplayRestoreButton = true;
 
            CommonControl aCommonControl = new CommonControl(ui);
            // Load always returns true, so this constructor always goes on to create _Control.
            DLLInfo.Initialized = aCommonControl.Load(ref GlobalDataContext);
            if (DLLInfo.Initialized)
            {
                DLLInfo.ItemName = aCommonControl.ItemName();
                _Control = new UserControlUI(aCommonControl);
                // LoadedSuccess is false when the command-line tool is missing from its install
                // folder. In that case Panel is not assigned, but _Control still exists and
                // receives the forwarded calls below.
                if (_Control.LoadedSuccess)
                {
                    DLLInfo.Panel = _Control;
              }
          }
        }

        /// <summary>
        /// XAML読み込み時に呼ばれる
        /// </summary>
        /// <param name="e"></param>
        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            // The stored handler is raised by the control whenever it reloads, resets or changes
            // the setting.
            if (_Control != null)
            {
                _Control.SetSettingChangedEvent(e);
            }
        }

        /// <summary>
        /// 共通表示部の初期化
        /// </summary>
        /// <returns></returns>
        public override bool RestoreDefault()
        {
            return _Control.RestoreDefault();
        }

        /// <summary>
        /// 共通表示部の初期確認
        /// </summary>
        /// <returns></returns>
        public override bool IsDefault()
        {
            return _Control.IsDefault();
        }

        /// <summary>
        /// エクスポート
        /// </summary>
        /// <param name="targetResource"></param>
        /// <returns></returns>
        public override bool ExportSettings(object targetResource)
        {

            return _Control.ExportSettings(targetResource);
        }
        /// <summary>
        /// インポート
        /// </summary>
        /// <param name="targetResource"></param>
        /// <returns></returns>
        public override bool ImportSettings(object targetResource)
        {
            return _Control.ImportSettings(targetResource);
        }

        /// <summary>
        /// sv2コマンドからの通知
        /// </summary>
        /// <param name="cmd">コマンド名</param>
        /// <param name="args">文字配列</param>
        /// <param name="offline">オフラインかどうか</param>
        /// <returns></returns>
        public override int PDAliasCommand(string cmd, string[] args, bool offline)
        {
            // Forwards host commands so that a posted settings-change notice can trigger a reload
            // in the panel; the panel always answers 0.
            return _Control.PDAliasCommand(cmd, args, offline);
        }
    }
#pragma warning restore
}
