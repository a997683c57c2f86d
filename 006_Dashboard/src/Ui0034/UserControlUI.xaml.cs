using System;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Lorvolin.BasicUi;
using Lorvolin.BasicUi.Model;
using Dashboard;


using static System.GC;
using Lorvolin.BasicUi.Commons;
using Lorvolin.BasicUi.WpfUtilities.Primitives.Models;
using Lorvolin.BasicUi.WpfUtilities.Adapters;
using Lorvolin.BasicUi.WpfUtilities.Primitives;
using Lorvolin.BasicUi.IoCs;
using Lorvolin.BasicUi.WpfUtilities;
using Lorvolin.BasicUi.WpfUtilities.Converters;

namespace Ui0034 {
    public partial class UserControlUI: UserControl {
        private bool _bloaded = false;
        private ICommonControl _CommonCtrl;

        public bool LoadedSuccess {
            get { return _bloaded; }
        }

        private event SettingChangedEventHandler _SettingChangedEvent;

        public UserControlUI(ICommonControl aCommonCtrl) {
            this.InitializeComponent();

            // You must load the dashboard information.
            //   Please call the Load method first, to create your dashboard control.
            if (aCommonCtrl == null) {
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


        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent) {
            _SettingChangedEvent = aSettingChangedEvent;
        }


        public bool RestoreDefault() {
            return true;
        }


        public bool IsDefault() {
            return true;
        }



        public bool ImportSettings(object targetResource) {
            //not supported, Should return false.
            return false;
        }


        public bool ExportSettings(object targetResource) {
            //not supported, Should return false.
            return false;
        }



    }

    internal class UtilButtonExecuteURIClickHandler: IUtilButtonClickHandler {
        private string _uriScheme;
        private string _parameter;
        private bool _administratorPrivilege;

        public UtilButtonExecuteURIClickHandler(string uriScheme, string param, bool adminPrivilege) {
            this._uriScheme = uriScheme;
            this._parameter = param;
            this._administratorPrivilege = adminPrivilege;
        }


        public void OnClick(object sender, RoutedEventArgs e) {
            try {
                var launcher = new Process {
                    StartInfo = new ProcessStartInfo {
                        FileName = "cmd.exe",
                        Arguments = "/C start " + EscapeForCmd(this._uriScheme + this._parameter),
                        WindowStyle = ProcessWindowStyle.Hidden,
                        CreateNoWindow = true,
                        WorkingDirectory = System.Environment.CurrentDirectory
                    }
                };

                if (this._administratorPrivilege) {
                    launcher.StartInfo.UseShellExecute = true;
                    launcher.StartInfo.Verb = "runas";
                }
                else {
                    launcher.StartInfo.UseShellExecute = false;
                }

                launcher.Start();
            }
            catch (Exception) {
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
        }

        // escape the characters that cmd.exe treats as command operators
        private static string EscapeForCmd(string value) {
            var escaped = new StringBuilder();
            foreach (char c in value) {
                if ("^&|<>()".IndexOf(c) >= 0) {
                    escaped.Append('^');
                }
                escaped.Append(c);
            }
            return escaped.ToString();
        }
    }

    internal class UtilButtonExecuteFileClickHandler: IUtilButtonClickHandler {
        private string _fileName;
        private string _parameter;
        private bool _administratorPrivilege;

        public UtilButtonExecuteFileClickHandler(string file, string param, bool adminPrivilege) {
            this._fileName = file;
            this._parameter = param;
            this._administratorPrivilege = adminPrivilege;
        }

        public void OnClick(object sender, RoutedEventArgs e) {
            try {
                if (this._administratorPrivilege) {
                    Process.Start(new ProcessStartInfo() {
                        UseShellExecute = true,
                        WorkingDirectory = Environment.CurrentDirectory,
                        FileName = this._fileName,
                        Arguments = this._parameter,
                        Verb = "runas"
                    });
                }
                else {
                    Process.Start(this._fileName, this._parameter);
                }
            }
            catch (Exception) {
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
        }
    }
}
