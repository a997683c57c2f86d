/*
 * Holds the shared state the dashboard gives the UI0048 item: its XML model, display name, DLL
 * folder path and data context. The constructor keeps only the model, and Load fills in the rest
 * and always reports success. Until Load has run, the other getters return null.
 */
using System;
using System.IO;
using System.Windows;
using Dashboard;

namespace Ui0048
{
    /// <summary>
    /// 共通制御
    /// </summary>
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
            _ItemName = Dashboard.Properties.Resources.UI0048_ItemName;
            // ToString is not overridden here, so it returns the full type name, and the part
            // before the first dot is the namespace: "Ui0048.CommonControl" becomes "Ui0048".
            // Path.Combine adds a separator when one is needed, so the result names that subfolder
            // of ControlFolderPath.
            _DllControlPath = System.IO.Path.Combine(_DashboardDataContext.ControlFolderPath, this.ToString().Split('.')[0]);

            // No file is checked here, so this item always loads.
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
