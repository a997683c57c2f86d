/*
 * Holds the per-item state for the tablet-button control and decides at Load time whether the item
 * is available at all. Load stores the shared data context and the resource name, then returns
 * false unless the TabletButtons key under HKLM can be opened. The plugin uses that result as its
 * Initialized flag. A nested helper wraps the Win32 GetSystemMetrics call for a tablet check.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Ui0016
{
    public class CommonControl : Dashboard.ICommonControl
    {
        // 這一個UI Control的管理物件，看7.-D13-UD UI Structure Ver.1.4.zh-TW.docx
        private Dashboard.InfoXmlSerializerUiItemModel _Items;

        // 控制項名稱
        private string _ItemName;

        // 控制按鈕的資料綁定
        private Dashboard.ItemButtonDataCotext _ItemButtonBinding;

        // 資料集
        private Dashboard.DashboardDateContext _DashboardDataContext;

        private class UiCheckSystem
        {
            [DllImport("User32.dll")]
            private static extern int GetSystemMetrics(int nIndex);

            // http://msdn.microsoft.com/en-us/library/dn473498.aspx
            // http://msdn.microsoft.com/en-us/library/windows/desktop/ms724385.aspx
            private const int SM_TABLETPC = 86;

            /// <summary>
            /// GetSystemMetrics returns nonzero when the queried metric applies, and
            /// Convert.ToBoolean maps any nonzero int to true.
            /// </summary>
            public static bool IsTabletPC()
            {
                return Convert.ToBoolean(GetSystemMetrics(SM_TABLETPC));
            }
        }
        /// <summary>
        /// Only the key's existence matters: it is opened read-only and closed at once, and any
        /// exception, such as denied access, counts as absent.
        /// </summary>
        private bool IsExistRegistryTabletPCButtons()
        {
            RegistryKey rk;
            String reg_key;

            reg_key = @"SYSTEM\CurrentControlSet\Control\TabletPC\TabletButtons";

            try
            {
                rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(reg_key);

                if (rk == null)
                {
                    return false;
                }
                rk.Close();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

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

            // The name is set before the registry check, so ItemName() returns it even after Load
            // has returned false.
            _ItemName = Dashboard.Properties.Resources.UI0016_ItemName;

            if (!IsExistRegistryTabletPCButtons())
            {
                return false;
            }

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

        //傳出Panel繪製的Database
        public Dashboard.DashboardDateContext GetDashboardDataContext()
        {
            return _DashboardDataContext;
        }

        //傳出ButtonGroup繪製的Database
        public Dashboard.ItemButtonDataCotext GetItemButtonDataContext()
        {
            // No code in this class assigns _ItemButtonBinding, so this returns null.
            return _ItemButtonBinding;
        }
    }
}
