using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Dashboard;


using static System.GC;
using System.IO;

namespace Ui0036
{
    public partial class UserControlUI : UserControl
    {

        private bool _bloaded = false;
        private ICommonControl _CommonCtrl;


        public bool LoadedSuccess
        {
            get { return _bloaded; }
        }

        public static readonly DependencyProperty DieSoonProperty =
            DependencyProperty.Register("DieSoon", typeof(bool), typeof(UserControlUI), new UIPropertyMetadata(false, OnDieSoon));
        public bool DieSoon
        {
            get { return (bool)GetValue(DieSoonProperty); }
            set { SetValue(DieSoonProperty, value); }
        }


        private event SettingChangedEventHandler _SettingChangedEvent;

        public UserControlUI(ICommonControl aCommonCtrl)
        {
            this.InitializeComponent();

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

            RestoreDefault();


            this._bloaded = true;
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
            return true;
        }


        private static void OnDieSoon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        private void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            try {
                // create ProcessStartInfo as well as set exact file name
                ProcessStartInfo psi = new ProcessStartInfo() {
                    FileName = Ui0036Func.GetExecAppFilePath()
                };
                // add setting working folder
                psi.WorkingDirectory = Path.GetDirectoryName(psi.FileName);

                // execute exe file
                using (Process.Start(psi)) { }
            }
            catch (Exception) {
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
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
