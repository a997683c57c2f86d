// <ui0045_Start>
using Dashboard;
// <ui0045_End>

namespace Ui0045
{
    /// <summary>
    /// Publishes the Ui0045 panel to the dashboard through the inherited DLLInfo fields, and
    /// forwards the host's settings callbacks to its UserControlUI.
    /// </summary>
    public class PluginDLL : BaseItems
    {
        private UserControlUI _Control;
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
            DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0045_HelpLink;
            DLLInfo.DisplayRestoreButton = true;

            CommonControl aCommonControl = new CommonControl(ui);
            // The Load result becomes DLLInfo.Initialized. Since Load always returns true, the
            // display name and the control are always set.
            DLLInfo.Initialized = aCommonControl.Load(ref GlobalDataContext);
            if (DLLInfo.Initialized)
            {
                DLLInfo.ItemName = aCommonControl.ItemName();
                _Control = new UserControlUI(aCommonControl);
                // Panel is assigned only when the control reports LoadedSuccess. Otherwise the
                // control is still kept in _Control and receives the calls below.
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
            // The host's change handler is handed on only when a control was created.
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
            // Answers come from the control; this class keeps no settings state of its own.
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
    }
}
