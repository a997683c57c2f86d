/*
 * Holds the shared state the dashboard gives this plug-in: the item's XML model, its display name,
 * its DLL folder path and the dashboard data context. The constructor stores only the model, and
 * Load fills in the rest, so until Load has run the other getters return null. Load also reports
 * whether at least one notification tool is installed.
 */
using Dashboard;
using System.Reflection;
using System.Windows;

namespace Ui0050
{
    public class CommonControl : ICommonControl
    {
        InfoXmlSerializerUiItemModel _Items;
        string _ItemName;                           // 機能アイテム名
        string _DllControlPath;                     // DLLフォルダパス
        ItemButtonDataCotext _ItemButtonBinding;    // ［ボタン押下有無制御］のボタン押下を取得するためのバインディング設定
        DashboardDateContext _DashboardDataContext; // Dashboard DataContext

        public CommonControl(InfoXmlSerializerUiItemModel ui)
        {
            _Items = ui;
        }

        public bool Load(ref DashboardDateContext aDashboardDataContext)
        {
            _DashboardDataContext = aDashboardDataContext;
            _ItemName = Dashboard.Properties.Resources.UI0050_ItemName;

            // The folder path and the assembly name are joined with no separator, so
            // ControlFolderPath needs a trailing separator for the result to name a subfolder.
            // GetCallingAssembly gives the assembly whose code called Load.
            _DllControlPath = string.Format("{0}{1}", _DashboardDataContext.ControlFolderPath, System.Reflection.Assembly.GetCallingAssembly().GetName().Name);

            // Returning false here makes the plug-in mark itself uninitialized and build no page,
            // and one installed tool is enough to load.
            if (Ui0050Func.IsExistExecApp_LowTemperatureBurns() == false && Ui0050Func.IsExistExecApp_Dust() == false)
            {
                // 低温やけどの注意通知機能ツールと砂塵警告通知ツールの実行に必要なファイルが不存在であれば非表示
                return false;
            }

            return true;
        }

        #region "ICommonControl メンバ"

        /// <summary>
        /// FrameWorkXMLの機能バインディング向けデータ取得関数
        /// </summary>
        /// <returns>機能アイテム情報</returns>
        public object Items()
        {
            return _Items;
        }

        /// <summary>
        /// 機能アイテム名取得関数
        /// </summary>
        /// <returns>Dll</returns>
        public string ItemName()
        {
            return _ItemName;
        }

        /// <summary>
        /// DLLフォルダパス取得関数
        /// </summary>        
        /// <returns>Dll</returns>
        public string DllControlPath()
        {
            return _DllControlPath;
        }

        /// <summary>
        /// Dashboard DataContext取得関数
        /// </summary>        
        /// <returns>Dashboard DataContext</returns>
        public DashboardDateContext GetDashboardDataContext()
        {
            return _DashboardDataContext;
        }

        /// <summary>
        /// ［ボタン押下有無制御］のボタン押下を取得するためのバインディング設定取得関数
        /// </summary>
        /// <returns>バインディング設定</returns>
        public ItemButtonDataCotext GetItemButtonDataContext()
        {
            // This field is not assigned in this class, so the method returns null.
            return _ItemButtonBinding;
        }

        #endregion "ICommonControl メンバ"
    }
}
