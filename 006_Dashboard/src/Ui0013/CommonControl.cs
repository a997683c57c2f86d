/*
 * Holds the per-item state for this dashboard control. The constructor keeps the XML-mapped item
 * model. Load must run before the getters return anything but null: it stores the shared dashboard
 * data context, reads the display name from resources and builds the control's folder path. Load
 * always reports success.
 */
using System;
using System.IO;

namespace Ui0013
{
    public class CommonControl : Dashboard.ICommonControl
    {
        // 這一個UI Control的管理物件，看7.-D13-UD UI Structure Ver.1.4.zh-TW.docx
        private Dashboard.InfoXmlSerializerUiItemModel _Items;

        // 控制項名稱
        private string _ItemName;

        // 控制項的執行檔路徑
        private string _DllControlPath;

        // 控制按鈕的資料綁定
        private Dashboard.ItemButtonDataCotext _ItemButtonBinding;

        // 資料集
        private Dashboard.DashboardDateContext _DashboardDataContext;

        // 初始化控制項，為固定的流程，3行
        // 建構子
        public CommonControl(Dashboard.InfoXmlSerializerUiItemModel ui)
        { 
            _Items = ui;
        }

        // 讀取控制項，此控制項為最簡單的IO裝置，資料內容暫不實做。看Device type是否有支援。
        // 開機系統非固定的load，為透過Item listing順序進行load。
        // GlobalDataContext為全域，於Control中對於__GlobalDataContext往上以及往底線同步偵錯
        public bool Load(ref Dashboard.DashboardDateContext aDashboardDataContext)
        {
            _DashboardDataContext = aDashboardDataContext;
            _ItemName = Dashboard.Properties.Resources.UI0013_ItemName;

            // ToString() gives the full type name, so for "Ui0013.CommonControl" the split yields
            // "Ui0013" and the path becomes ControlFolderPath\Ui0013. A null data context or null
            // ControlFolderPath makes this line throw.
            _DllControlPath = Path.Combine(_DashboardDataContext.ControlFolderPath, this.ToString().Split('.')[0]);

            return true;
        }

        // 傳出真正的資料內容，此為_ItemValue原指標，若有二份以上複本會有問題。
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
