/*
 * Holds the per-item state for this control. The constructor keeps the XML-mapped model. Load must
 * run before the getters return meaningful values: it stores the shared data context, reads the
 * item name from resources and derives the control folder path. Load always returns true.
 */
using System;
using System.IO;

namespace Ui0017
{
    public class CommonControl : Dashboard.ICommonControl
    {
        // 這一個UI Control的管理物件
        private Dashboard.InfoXmlSerializerUiItemModel _Items;

        // 控制項名稱
        private string _ItemName;

        // 控制項的執行檔路徑
        private string _DllControlPath;

        // 控制按鈕的資料綁定
        private Dashboard.ItemButtonDataCotext _ItemButtonBinding;

        // 資料集
        private Dashboard.DashboardDateContext _DashboardDataContext;

        // 建構子
        public CommonControl(Dashboard.InfoXmlSerializerUiItemModel ui)
        {
            _Items = ui;
        }

        // 讀取控制項
        public bool Load(ref Dashboard.DashboardDateContext aDashboardDataContext)
        {
            _DashboardDataContext = aDashboardDataContext;
            _ItemName = Dashboard.Properties.Resources.UI0017_ItemName;

            // For the type name "Ui0017.CommonControl" the first dot-separated part is "Ui0017",
            // so the result is ControlFolderPath\Ui0017; a null data context or folder path throws
            // here.
            _DllControlPath = Path.Combine(_DashboardDataContext.ControlFolderPath, this.ToString().Split('.')[0]);

            return true;
        }

        // 傳出資料內容
        public object Items()
        {
            return _Items;
        }

        // 傳出控制項名稱
        public string ItemName()
        {
            return _ItemName;
        }

        // 傳出控制項路徑
        public string DllControlPath()
        {
            return _DllControlPath;
        }

        public Dashboard.DashboardDateContext GetDashboardDataContext()
        {
            return _DashboardDataContext;
        }

        public Dashboard.ItemButtonDataCotext GetItemButtonDataContext()
        {
            return _ItemButtonBinding;
        }
    }
}
