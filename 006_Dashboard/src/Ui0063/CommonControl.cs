/*
 * Holds the state for this item in the same way as the other items, and Load also checks that a
 * launchable program exists. Load stores the shared data context and the item name. It then builds
 * a control folder path from the context. It returns false when the program file is missing, and
 * the plugin treats that as a failed initialisation. The getters return whatever Load has set so
 * far, so any getter called before Load returns null.
 */
using Dashboard;
using System.IO;

namespace Ui0063
{
    /// <summary>
    /// 【必要なアイテムのため変更不可】
    /// CommonControl
    /// </summary>
    public class CommonControl : ICommonControl
    {
#region 【DLLでの作成が必要なもの】
        /// <summary>
        /// 【必要なアイテムのため変更不可】
        /// コンストラクタ
        /// </summary>
        /// <param name="ui">UiInfo(Shreddedクラス)</param>
        public CommonControl(InfoXmlSerializerUiItemModel ui)
        {
            _Items = ui;
        }
#endregion 【DLLでの作成が必要なもの】

#region 【アイテムごとに編集必要】
        /// <summary>
        /// 【必要なアイテムのため変更不可】
        /// アイテム初期化
        /// </summary>
        public bool Load(ref DashboardDateContext aDashboardDataContext)
        {
            // The context is stored first because the path built two steps later reads
            // ControlFolderPath from it.
            _DashboardDataContext = aDashboardDataContext;

            _ItemName = Dashboard.Properties.Resources.UI0063_ItemName;

            // ToString is not overridden, so it gives the full type name "Ui0063.CommonControl",
            // and Split('.')[0] takes "Ui0063". For example, a ControlFolderPath of "C:\Ctl" gives
            // "C:\Ctl\Ui0063".
            _DllControlPath = Path.Combine( _DashboardDataContext.ControlFolderPath, this.ToString().Split( '.' )[0] );

            #region LaunchApplication

            // 起動アプリケーション確認
            if( ! Ui0063Func.IsExistExecAppFile() ) {
                // Returning false here leaves the name, context and path already set, but
                // PluginDLL then builds no user control.
                return false;
            }

            #endregion LaunchApplication

            return true;
        }
#endregion 【アイテムごとに編集必要】

#region 【アイテムごとに編集必須】
        /// <summary>
        /// 【必要なアイテムのため変更不可】
        /// Items取得用
        /// </summary>
        public object Items()
        {
            return _Items;
        }

        /// <summary>
        /// 【必要なアイテムだし変更例もあるけど、変更したら動かなくなるかもしれない】
        /// ItemName
        /// </summary>
        public string ItemName()
        {
            return _ItemName;
        }

        #region 任意callRegister用
        /// <summary>
        /// 【必要なアイテムのため変更不可】
        /// 任意コントロール用の文字列取得用
        /// </summary>
        public string DllControlPath()
        {
            // Null until Load reaches the path step.
            return _DllControlPath;
        }
        #endregion 任意callRegister用

        /// <summary>
        /// 【必要なアイテムのため変更不可】
        /// DashboardDateContextの参照用
        /// </summary>
        public DashboardDateContext GetDashboardDataContext()
        {
            return _DashboardDataContext;
        }

        /// <summary>
        /// 【必要なアイテムのため変更不可】
        /// KHPボタンバインド用
        /// </summary>
        public ItemButtonDataCotext GetItemButtonDataContext()
        {
            return _ItemButtonBinding;
        }
#endregion 【アイテムごとに編集必須】

#region --- Local Data ---
        private InfoXmlSerializerUiItemModel _Items;
        private string _ItemName;
        private string _DllControlPath;
        private ItemButtonDataCotext _ItemButtonBinding;
        private DashboardDateContext _DashboardDataContext;
#endregion --- Local Data ---
    }
}
