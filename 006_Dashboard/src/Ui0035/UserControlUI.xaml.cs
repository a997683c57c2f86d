/*
 * Backs the panel with a button that opens, through the shell, the app registered for
 * Ui0035Func.AppName, and gives the plugin wrapper fixed answers for defaults and settings
 * transfer. The constructor binds the dashboard data context and marks success only when a common
 * control is passed. A lock flag makes clicks that arrive while a launch is running do nothing.
 */
using System.Threading.Tasks;
using System;
using System.Diagnostics;
using Windows.System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Dashboard;
using static System.GC;

namespace Ui0035
{
    public partial class UserControlUI : UserControl
    {
        private ICommonControl _CommonCtrl;

        /// <summary>
        /// Stays false when the constructor returns early on a null common control, and PluginDLL
        /// attaches the panel only when this is true.
        /// </summary>
        public bool LoadedSuccess { get; private set; }

        private event SettingChangedEventHandler _SettingChangedEvent;
        /// <summary>
        /// Stays set from the start of a launch until one second after it, and clicks in that time
        /// are ignored.
        /// </summary>
        private bool BtnStartLocked { get; set; }


        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();

            // You must load the dashboard information.
            //   Please call the Load method first, to create your dashboard control.
            if (aCommonCtrl == null)
            {
                return;
            }

            this._CommonCtrl = aCommonCtrl;
            //
            // When you use the WPF, you can use the DataContext.
            //Load Global data context.
            //    Your dashboard data context.
            DashboardDateContext dashboardContext = _CommonCtrl.GetDashboardDataContext();
            this.DataContext = dashboardContext;

            this.LoadedSuccess = true;
        }


        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }


        public bool RestoreDefault()
        {
            return true;
        }


        public bool IsDefault()
        {
            return false;
        }



        private async void BtnSetting_ClickAsync(object sender, RoutedEventArgs e) {

            if (!this.BtnStartLocked) {
                try {
                    this.BtnStartLocked = true;


                    // cmd /C start hands AppName to the shell, which opens the handler for its
                    // scheme while the cmd window stays hidden. Disposing the Process object only
                    // releases its handle and does not end the launched program.
                    using (var launcher = new Process {
                        StartInfo = new ProcessStartInfo {
                            FileName = "cmd.exe",
                            Arguments = $"/C start {Ui0035Func.AppName}",
                            UseShellExecute = false,
                            WindowStyle = ProcessWindowStyle.Hidden,
                            CreateNoWindow = true
                        }
                    }) {
                        launcher.Start();
                    }

                    try {
                        // The one-second wait keeps BtnStartLocked set after Start returns, so a
                        // quick second click does not launch again.
                        await Task.Delay(1000);
                    }
                    catch (Exception) {
                    }
                }
                catch (Exception) {
                    // Only a failure to create or start the process reaches here, because
                    // exceptions from the delay are swallowed above.
                    MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }
                finally {
                    // Clears the lock on both success and failure so that the button works again.
                    this.BtnStartLocked = false;
                }
            }
        }


        public bool ImportSettings(object targetResource)
        {
            //not supported, Should return false.
            return false;
        }


        public bool ExportSettings(object targetResource)
        {
            //not supported, Should return false.
            return false;
        }



    }
}
