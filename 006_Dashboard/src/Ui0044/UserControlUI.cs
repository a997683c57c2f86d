/*
 * Panel for one dashboard item whose only action is a start button that launches the app
 * registered for AppName's URI scheme. It keeps no settings. RestoreDefault does nothing and
 * reports success, IsDefault always reports false, and import and export always return false.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Dashboard;



namespace Ui0044
{
    /// <summary>
    /// UserControlUI.xaml 的互動邏輯
    /// </summary>
    public partial class UserControlUI : UserControl
    {
        #region Fields
        private ICommonControl _CommonCtrl;

        private event SettingChangedEventHandler _SettingChangedEvent;
        #endregion

        #region Properties

        public Boolean LoadedSuccess { get; private set; }

        /// <summary>
        /// Set while a launch is in progress, so repeated clicks during it are ignored.
        /// </summary>
        private bool BtnStartLocked { get; set; }

        #endregion

        #region Constructors

        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();


            // A null control leaves LoadedSuccess false and DataContext unset.
            if (aCommonCtrl == null)
            {
                return;
            }
            this._CommonCtrl = aCommonCtrl;
            this.DataContext = this._CommonCtrl.GetDashboardDataContext();

            RestoreDefault();   // Initialize

            this.LoadedSuccess = true;

        }
        #endregion

        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            this._SettingChangedEvent = aSettingChangedEvent;
        }

        public bool RestoreDefault()
        {
            return true;
        }

        public bool IsDefault()
        {
            return false;
        }

        private async void BtnStart_ClickAsync(object sender, RoutedEventArgs e)
        {
            // The handler runs on the UI thread, so this check-and-set can't interleave with
            // another click before the first await.
            if (BtnStartLocked) return;
            try
            {
                BtnStartLocked = true;
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = "cmd.exe";
                // start hands the URI on to its registered handler. cmd runs with no window, and
                // its Process object is disposed at once without waiting for it to exit.
                psi.Arguments = "/C start " + Ui0044Func.AppName;
                psi.UseShellExecute = false;
                psi.WindowStyle = ProcessWindowStyle.Hidden;
                psi.CreateNoWindow = true;
                using (Process.Start(psi)) { }
                try
                {
                    // Keeps the lock for one second after launching, so clicks during that second
                    // do nothing. The finally block then releases the lock on every path,
                    // including the returns.
                    await Task.Delay(1000);
                }
                catch (Exception)
                {
                    return;
                }
            }
            catch (Exception)
            {
                // Reached when cmd.exe itself cannot be started; a failure inside the launched app
                // is not seen here.
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED,
                Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                return;
            }
            finally
            {
                BtnStartLocked = false;
            }
        }
        #region Export/Import Setting
        public bool ImportSettings(object targetResource)
        {
            return false;
        }
        public bool ExportSettings(object targetResource)
        {
            return false;
        }
        #endregion
    }
}
