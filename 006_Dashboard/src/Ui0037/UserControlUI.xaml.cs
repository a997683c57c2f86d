using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading.Tasks;
using Dashboard;


using static System.GC;
using System.IO;

namespace Ui0037
{
    public partial class UserControlUI : UserControl
    {
        private bool _bloaded = false;
        private ICommonControl _CommonCtrl;

        // ----- for run app -----
        private const int CMD_RESULT_SUCCESS = 0;                                                   // execute cmd to run app  result - success
        private const int CMD_RESULT_FAILED = -1;                                                   // execute cmd to run app result - failed
        private const string FILE_PATH_BRECAL_EXE_FILE_INFO = "\\Control\\Ui0037\\Brecal.exe";      // default relative path of BRECAL.EXE, used as default
        private const string XML_BATTERY_RECAL_ID = "BATTERY_RECAL";                                // element stores BRECAL.EXE exact path
        private const string XML_FILE_PATH = "FilePath";                                            // child element name (type - string, type - WCHAR *)
        private const int XML_LOAD_TYPE_STR = 3;                                                    // value type to load (string)
        private bool m_fExistAPP;                                                                   // BRECAL.EXE is exist or not
        private const int EXEC_APP_WAIT = (1000 * 60 * 60);                                         // excuted process maything wait time = 1 hour.
        private string m_strBRECAL_EXE_FullPath = "";                                               // BRECAL.EXE full path

        public bool LoadedSuccess
        {
            get { return _bloaded; }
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

            // check existence of the BrecalExe
            m_fExistAPP = Get_BRecal_EXE_FullPath();
            if (!m_fExistAPP)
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

            // ----- set UI text -----
            btnStart.Content = Dashboard.Properties.Resources.UI0037_Start;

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


        // ----- utilt functions -----

        // valueChanged evnet which raised on Slider moved.
        private void Slider_PowerSaveLevel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_SettingChangedEvent != null) {
                _SettingChangedEvent(this, e);
            }
        }
        // SelectionChanged event which raised on ComboBox -> SwitchPowerPlan
        private void CmboBoxPowerPlan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_SettingChangedEvent != null) {
                _SettingChangedEvent(this, e);
            }
        }
        // Checked event which raised on Checkbox -> Custom
        private void ChkBox_Custom_Checked(object sender, RoutedEventArgs e)
        {
            if (_SettingChangedEvent != null) {
                _SettingChangedEvent(this, e);
            }
        }
        // Unchecked event which raised on Checkbox -> Custom
        private void ChkBox_Custom_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_SettingChangedEvent != null) {
                _SettingChangedEvent(this, e);
            }
        }




        /// <summary>
        /// Do alias command. It can be safely called from non-UI thread.
        /// </summary>
        /// <param name="cmd">Command for the alias.</param>
        /// <param name="args">Parameters for the command.</param>
        /// <returns>Value that represents process exit code or execution result.
        /// 0 = success.
        /// -1 = failed.
        /// </returns>
        public int PDAliasCommand(string cmd, string[] args, bool offline) {
            // "/silent" parameter is supported.
            if (cmd == Dashboard.PDAliasClientModel.Commands.Set.ToString())
            {
                // Parse forth parameter
                bool fSilent = false;
                if (args.Length == 1)
                {
                    foreach (string para in args)
                    {
                        string lcpara = para.ToLower();
                        if ((lcpara == "/silent") || (lcpara == "-silent"))
                        {
                            fSilent = true;
                        }
                        else
                        {
                            return CMD_RESULT_FAILED;
                        }
                    }
                }
                // run brecal
                return ExecBrecal(true, fSilent);
            }
            else
            {
                return CMD_RESULT_FAILED;
            }
        }


        /// <summary>
        /// Gets battery recalibration path from native dll UWP XML library
        /// </summary>
        /// <returns>True if Brecal.exe exists. The path is read from the xml file; if it is not set there, the default path is used.</returns>
        private bool Get_BRecal_EXE_FullPath()
        {
            bool lRetVal = false;
            string strDefValPath = null;        // default value of brecal path
            string strGetPath = null;           // acquired value of brecal path from xml file
            StringBuilder strExactPath = new StringBuilder(250);
            // set default brecal path
            strDefValPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + FILE_PATH_BRECAL_EXE_FILE_INFO;
            // read path from xml file.
            if (AppTeamCommon.Models.NativeMethods.PdUwpXmlLoadDefault(XML_BATTERY_RECAL_ID, XML_FILE_PATH, XML_LOAD_TYPE_STR, strExactPath, strExactPath.Capacity) != 0)
            {
                // set acquired value
                strGetPath = strExactPath.ToString();
                // check aquired value
                if (!string.IsNullOrEmpty(strGetPath) && !string.IsNullOrWhiteSpace(strGetPath))
                {
                    // change brecal path to aquired value
                    strDefValPath = strGetPath;
                }
            }
            //check brecal.exe existence
            if (File.Exists(strDefValPath))
            {
                // set brecal exe path
                m_strBRECAL_EXE_FullPath = strDefValPath;
                // set existence variable
                lRetVal = true;
            }

            return lRetVal;
        }




        /// <summary>
        ///  Execute Brecal tool
        /// </summary>
        /// <param name="bAlias">True: called from alias command, do not wait for the process to end</param>
        /// <param name="bSilent">True: execute silently, False: execute normally</param>
        private int ExecBrecal(bool bAlias, bool bSilent)
        {
            int iRetVal = CMD_RESULT_FAILED;

            try
            {
                // Start process
                using (Process process = new Process())
                {
                    process.StartInfo.FileName = this.m_strBRECAL_EXE_FullPath;
                    process.StartInfo.Arguments = bSilent ? "/silent" : "";
                    process.StartInfo.Verb = null;
                    if (!process.Start())
                    {
                        return CMD_RESULT_FAILED;
                    }

                    // do not wait return for async process. 
                    if (!bAlias)
                    {
                        // wait return for sync process. (normal use case)
                        process.WaitForExit(EXEC_APP_WAIT);
                        if (!process.HasExited)
                        {
                            // process did not end in time
                            return CMD_RESULT_FAILED;
                        }
                        // acquire process exit code
                        iRetVal = process.ExitCode;
                    }
                    // return with generalized success code
                    else
                    {
                        return CMD_RESULT_SUCCESS;
                    }
                }
            }
            catch (Exception)
            {
                return CMD_RESULT_FAILED;
            }

            return iRetVal;
        }



        /// <summary>
        ///  Setting button click event
        /// </summary>
        private async void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            // execute exe file
            if (await Task.Run(() => this.ExecBrecal(false, false)) == CMD_RESULT_FAILED)
            {
                MessageBox.Show(
                    Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED,
                    Dashboard.Properties.Resources.FRAMEWORK_APP_NAME,
                    MessageBoxButton.OK
                );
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
