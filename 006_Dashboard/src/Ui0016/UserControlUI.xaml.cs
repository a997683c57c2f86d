/*
 * Panel for the tablet-button item. It binds to the shared dashboard data context and labels its
 * one button from resources. When clicked, that button opens the tablet button page of the Windows
 * Control Panel. Its slider, combo box and check box handlers only raise the settings-changed
 * handler supplied by the host. Its default, import and export methods return fixed results.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Diagnostics;

namespace Ui0016
{
    /// <summary>
    /// UserControlUI.xaml 的互動邏輯
    /// </summary>
    public partial class UserControlUI : UserControl
    {
        /// <summary>
        /// 有成功loaded。
        /// 當啟動該元件時，當Program初始化時呼叫此值，不成功要從Control中移除。
        /// 不能以SetupFinishedSetValue來判斷，因為中韓只有移動條，判斷方法不同。
        /// </summary>
        public bool LoadedSuccess { get { return _bloaded; } }

        private bool _bloaded = false;

        private Dashboard.ICommonControl _CommonCtrl;

        // 初始化本UI按鈕的介面
        public UserControlUI(Dashboard.ICommonControl aCommonCtrl)
        {
            InitializeComponent();

            // With a null control object the panel stays unloaded, so the plugin does not attach
            // it.
            if (aCommonCtrl == null)
            {
                return;
            }

            // the control datacontext === global datacontext
            _CommonCtrl = aCommonCtrl;
            // Bindings in the panel resolve against the same DashboardDateContext object that was
            // passed to CommonControl.Load.
            this.DataContext = _CommonCtrl.GetDashboardDataContext();

            // be default
            RestoreDefault();

            btnSetting.Content = Dashboard.Properties.Resources.FRAMEWORK_SETTINGS;

            _bloaded = true;
        }

        /// <summary>
        /// 設定GUI有所改變時的綁定事件
        /// </summary>
        /// <param name="aSettingChangedEvent">當UI改變時用的事件</param>
        public void SetSettingChangedEvent(Dashboard.SettingChangedEventHandler aSettingChangedEvent)
        {
            // 啟動時，此事件為Null
            _SettingChangedEvent = aSettingChangedEvent;
        }

        /// <summary>
        /// Holds at most the one handler last passed to SetSettingChangedEvent, since that method
        /// assigns rather than adds; it stays null until the host calls it.
        /// </summary>
        private event Dashboard.SettingChangedEventHandler _SettingChangedEvent;

        // 還原設定值。 呼叫ApplySettings將對Control有效。
        public bool RestoreDefault()
        {
            return true;
        }

        // 傳回是否為Default而無修改過設定。
        public bool IsDefault()
        {
            return true;
        }

        //數值改變時的function
        private void Slider_PowerSaveLevel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The null check lets these controls change before the host has registered a handler
            // without throwing.
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }
        }


        private void CmboBoxPowerPlan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }
        }
        private void ChkBox_Custom_Checked(object sender, RoutedEventArgs e)
        {
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }
        }

        private void ChkBox_Custom_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }
        }

        // 登入匯入功能
        /// <summary>登入匯入功能</summary> 
        /// <param name="targetResource">資料容器。請參考各產品規格並配合使用。延伸為保留功能，目前傳入null。</param> 
        public bool ImportSettings(object targetResource)
        {
            // Returns false for any targetResource, including null; ExportSettings below behaves
            // the same way.
            return false;
        }

        // 登入匯出功能 
        /// <summary>登入匯出功能</summary> 
        /// <param name="targetResource">資料容器。請參考各產品規格並配合使用。延伸為保留功能，目前傳入null。</param> 
        public bool ExportSettings(object targetResource)
        {
            return false;
        }

        private void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            // control.exe opens the Control Panel item by its canonical name. The using block only
            // releases the Process object; it neither waits for nor closes the opened window.
            using (Process.Start("control.exe", "/name Microsoft.TabletPCSettings /page buttons")) { }
        }
    }
}
