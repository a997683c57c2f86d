/*
 * Shows and switches the battery economy charging mode through a helper executable. Construction
 * locates the executable, from a path stored under the ChgBMode default settings or else beside
 * this assembly, and reads the default mode. The first Loaded event reads whether the mode is
 * usable and its current state from current-user settings, falling back to all-user settings, and
 * sets the radio buttons; each later showing of the panel rereads the state. Checking a radio
 * button runs the executable and waits for it, while m_fUpdateIndicateNow keeps checks made by
 * code from launching it.
 */
using AppTeamCommon.Models;
using Dashboard;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Ui0005
{
    /// <summary>
    /// Interaction logic for UserControlUI
    /// </summary>
    public partial class UserControlUI : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Section name passed to every settings lookup; the key constants below are looked up
        /// within it.
        /// </summary>
        private const string XML_CHG_BMODE_ID               = "ChgBMode";
        private const string XML_FILE_PATH                  = "FilePath";

        private const string XML_KEY_TARGET_EXE_CHG_MODE    = "ChgMode";
        private const string XML_KEY_TARGET_EXE_ECO_STATE   = "EcoState";
        /// <summary>
        /// Appended to this assembly's folder when the default settings hold no path.
        /// </summary>
        private const string FILE_PATH_CHGBMODE_EXE_FILE_INFO = "\\Control\\Ui0005\\ChgBMode.exe";
        private const string XML_KEY_DEFAULT_ECO_MODE       = "ECO_MODE";
        /// <summary>
        /// The two default flags are always set as a pair; enable false and disable true make full
        /// charge the default until Get_DefaultInfoFromXML reads otherwise.
        /// </summary>
        private const bool DEFAULT_ENABLE_ECO_MODE          = false;
        private const bool DEFAULT_DISABLE_ECO_MODE         = true;
        /// <summary>
        /// Read only on the first Loaded event, so visibility refreshes never revisit it; false
        /// greys out and clears both buttons.
        /// </summary>
        private bool m_fUse_ECO_Mode                        = false;
        /// <summary>
        /// Last known economy state; Update_TARGET_APP_Status compares a fresh reading with it to
        /// decide whether to rewrite the buttons.
        /// </summary>
        private bool m_fECO_Mode                            = false;
        private bool m_fBusyExecuteNow                      = false;
        /// <summary>
        /// Set while code changes IsChecked, so the Checked handlers skip launching the executable.
        /// </summary>
        private bool m_fUpdateIndicateNow                   = false;
        /// <summary>
        /// True only when the constructor found the executable; the plugin publishes the panel only
        /// then.
        /// </summary>
        private bool _bloaded;
        /// <summary>
        /// Makes the Loaded initialization run once, since WPF can raise Loaded again, and keeps
        /// visibility refreshes off until it has succeeded.
        /// </summary>
        private bool _bProcInitialized = false;
        private bool m_fDefulat_Enable_EcoMode              = DEFAULT_ENABLE_ECO_MODE;

        private ICommonControl _CommonCtrl;

        private event SettingChangedEventHandler _SettingChangedEvent;

        public bool LoadedSuccess
        {
            get { return _bloaded; }
        }

        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();

            // With a null argument the buttons get no text and _bloaded stays false.
            if (aCommonCtrl == null)
            {
                return;
            }
            _CommonCtrl     = aCommonCtrl;

            _radioEnable.Content                    = Dashboard.Properties.Resources.UI0005_IDC_TEXT_ENABLE;
            _radioDisable.Content                   = Dashboard.Properties.Resources.UI0005_IDC_TEXT_DISABLE;

            this.DataContext                        = _CommonCtrl.GetDashboardDataContext();

            // Without the executable the defaults are not read and the panel reports a failed
            // load.
            if (false == GetTargetEXE_FullPath())
            {
                return;
            }

            Get_DefaultInfoFromXML();

            _bloaded = true;

            return;
        }

        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }

        /// <summary>
        /// In restore-default mode this runs the executable with the argument matching the default
        /// and leaves the buttons to the next refresh. Otherwise it only sets the buttons, and
        /// because m_fUpdateIndicateNow is not set, a button that becomes checked runs the
        /// executable through its Checked handler. Returns true whatever the exit code.
        /// </summary>
        public bool RestoreDefault()
        {
            if (_CommonCtrl.GetDashboardDataContext().RestoreDefaultMode)
            {
                string cmdLine;
                if (false == m_fDefulat_Enable_EcoMode)
                {
                    // Change mode to battery set 100%
                    cmdLine = TARGET_EXE_COMMAND_DISABLE;
                }
                else
                {
                    // Change mode to battery set 80%
                    cmdLine = TARGET_EXE_COMMAND_ENABLE;
                }
                Execute_And_Wait_TARGET_APP(cmdLine);
            }
            else
            {
                _radioEnable.IsChecked                  = m_fDefulat_Enable_EcoMode;
                _radioDisable.IsChecked                 = m_fDefulat_Disable_EcoMode;
            }
            return true;
        }

        /// <summary>
        /// IsChecked is nullable but always compared with plain bools; while the mode is unusable
        /// both buttons are false, and since the defaults always hold one true and one false this
        /// then returns false.
        /// </summary>
        public bool IsDefault()
        {
            if ((_radioEnable.IsChecked  == m_fDefulat_Enable_EcoMode) &&
                (_radioDisable.IsChecked == m_fDefulat_Disable_EcoMode))
            {
                return true;
            }

            return false;
        }

        private void Get_DefaultInfoFromXML()
        {
            StringBuilder currentValueRet = new StringBuilder(250);
            // A nonzero return is taken as success and the buffer as the stored text; a zero
            // return keeps the constant defaults.
            int ret = NativeMethods.PdUwpXmlLoadDefault(XML_CHG_BMODE_ID, XML_KEY_DEFAULT_ECO_MODE, 3, currentValueRet, currentValueRet.Capacity);

            if (ret != 0)
            {
                try
                {
                    // Convert to interger, and then check result. '0' is mean DISABLE, '!0' is mean ENABLE 
                    Int32 iValue = Convert.ToInt32(currentValueRet.ToString());
                    // Example: stored text 0 keeps full charge as the default, while 1 or any
                    // other integer makes economy the default; non-numeric text shows the
                    // conversion message and keeps the previous defaults.
                    if (0 == iValue)
                    {
                        m_fDefulat_Enable_EcoMode = DEFAULT_ENABLE_ECO_MODE;
                        m_fDefulat_Disable_EcoMode = DEFAULT_DISABLE_ECO_MODE;
                    }
                    else
                    {
                        m_fDefulat_Enable_EcoMode = true;
                        m_fDefulat_Disable_EcoMode = false;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }
            }
            else
            {
                // Not reading from xml, default value is used.
            }

            return;
        }
        /// <summary>
        /// If the executable is missing, _bProcInitialized stays false, so the next Loaded event
        /// retries and visibility changes do nothing.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_bProcInitialized)
            {
                return;
            }

            if (false == GetTargetEXE_FullPath())
            {
                return;
            }

            m_fUse_ECO_Mode = GetUseEcoModeInfo();

            // fInit true forces the buttons to be written even when the reread state matches the
            // initial false.
            Update_TARGET_APP_Status(true);

            _bProcInitialized = true;
        }

        /// <summary>
        /// A non-blank path from the default settings overrides the assembly-relative one; the
        /// chosen path is stored only if the file exists, so m_strTargetAPP_FullPath keeps its
        /// earlier value when this returns false.
        /// </summary>
        private bool GetTargetEXE_FullPath()
        {
            bool fRet = false;
            string strGetPath = null;

            // Real module path 
            strGetPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + FILE_PATH_CHGBMODE_EXE_FILE_INFO;

            string strPath      = null;
            StringBuilder currentValueRet = new StringBuilder(250);
            int ret = NativeMethods.PdUwpXmlLoadDefault(XML_CHG_BMODE_ID, XML_FILE_PATH, 3, currentValueRet, currentValueRet.Capacity);

            if (ret != 0)
            {
                strPath = currentValueRet.ToString();
                if (!string.IsNullOrEmpty(strPath) && !string.IsNullOrWhiteSpace(strPath))
                {
                    strGetPath = strPath;
                }
            }

            //File exit check
            if (File.Exists(strGetPath))
            {
                m_strTargetAPP_FullPath = strGetPath;
                fRet = true;
            }
            return fRet;
        }
        /// <summary>
        /// Blocks the UI thread up to 60000 ms for the executable to exit and returns its exit
        /// code, or -1 when the file is missing or the start fails. If the process has not exited
        /// in time, reading ExitCode throws, the inner catch shows the launch-failed message, and
        /// -1 is returned.
        /// </summary>
        private int Execute_And_Wait_TARGET_APP(string Arguments)
        {
            int iRet = -1;

            const int WAIT_VALUE_FOR_TARGET_APP_EXIT = 60000;

            m_fBusyExecuteNow = true;
            try
            {
                using (Process process       = new Process())
                {
                    process.StartInfo.FileName  = m_strTargetAPP_FullPath;

                    // WorkingDirectory (“”) no parameter is set. When this value is not set, the working directory returns the same value as UWP app CurrentDirectory
                    process.StartInfo.WorkingDirectory  = "";
                    process.StartInfo.Arguments         = Arguments;

                    process.StartInfo.Verb      = null;

                    if (File.Exists(process.StartInfo.FileName))
                    {
                        try
                        {
                            process.Start();

                            process.WaitForExit(WAIT_VALUE_FOR_TARGET_APP_EXIT);
                            iRet = process.ExitCode;
                        }
                        catch (Exception)
                        {
                            MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
            m_fBusyExecuteNow = false;

            return iRet;
        }
        /// <summary>
        /// Reads ChgMode from current-user settings, and from all-user settings only when the
        /// current-user lookup returns zero. Only the value 1 gives true; 0, other numbers and
        /// failed lookups give false, and non-numeric text shows the message and gives false
        /// without trying the all-user value.
        /// </summary>
        private bool GetUseEcoModeInfo()
        {
            const bool USE_DEFAULT_USE_ECO_MODE     = false;

            const int USE_ECO_MODE_DISABLE          = 0;
            const int USE_ECO_MODE_ENABLE           = 1;

            bool ret_fUse_ECO_Mode                  = USE_DEFAULT_USE_ECO_MODE;
            StringBuilder currentValueRet = new StringBuilder(250);
            int xRet = NativeMethods.PdUwpXmlLoadCurrentUser(XML_CHG_BMODE_ID, XML_KEY_TARGET_EXE_CHG_MODE, 0, currentValueRet, currentValueRet.Capacity);

            if (xRet != 0)
            {
                try
                {
                    if (Convert.ToInt32(currentValueRet.ToString()) == USE_ECO_MODE_ENABLE)
                    {
                        ret_fUse_ECO_Mode = true;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }
            }
            else
            {
                // User profile not available
                xRet = NativeMethods.PdUwpXmlLoadAllUser(XML_CHG_BMODE_ID, XML_KEY_TARGET_EXE_CHG_MODE, 1, currentValueRet, currentValueRet.Capacity);
                if (xRet != 0)
                {
                    try
                    {
                        if (Convert.ToInt32(currentValueRet.ToString()) == USE_ECO_MODE_ENABLE)
                        {
                            ret_fUse_ECO_Mode = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                    }
                }
                else
                {
                    // Get system profile fail, no way to get value correctly
                    return ret_fUse_ECO_Mode;
                }
            }

            return ret_fUse_ECO_Mode;
        }

        /// <summary>
        /// Same lookup order and parsing as GetUseEcoModeInfo, for the EcoState key; only the value
        /// 1 means economy charging is on.
        /// </summary>
        private bool GetEcoModeInfo()
        {
            const bool DEFAULT_ECO_MODE             = false;

            const int ECO_MODE_STATE_DISABLE        = 0;
            const int ECO_MODE_STATE_ENABLE         = 1;

            bool ret_fECO_Mode                      = DEFAULT_ECO_MODE;
            StringBuilder currentValueRet = new StringBuilder(250);
            int xRet = NativeMethods.PdUwpXmlLoadCurrentUser(XML_CHG_BMODE_ID, XML_KEY_TARGET_EXE_ECO_STATE, 0, currentValueRet, currentValueRet.Capacity);

            if (xRet != 0)
            {
                try
                {
                    if (Convert.ToInt32(currentValueRet.ToString()) == ECO_MODE_STATE_ENABLE)
                    {
                        ret_fECO_Mode = true;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }
            }
            else
            {
                // User profile not available
                xRet = NativeMethods.PdUwpXmlLoadAllUser(XML_CHG_BMODE_ID, XML_KEY_TARGET_EXE_ECO_STATE, 1, currentValueRet, currentValueRet.Capacity);
                if (xRet != 0)
                {
                    try
                    {
                        if (Convert.ToInt32(currentValueRet.ToString()) == ECO_MODE_STATE_ENABLE)
                        {
                            ret_fECO_Mode = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                    }
                }
                else
                {
                    // Get system profile fail, no way to get value correctly
                    return ret_fECO_Mode;
                }
            }

            return ret_fECO_Mode;
        }

        /// <summary>
        /// When the mode is unusable the state is not read at all. Otherwise the buttons are
        /// re-enabled and EcoState is reread, and the buttons are rewritten when it differs from
        /// m_fECO_Mode or when fInit is true. Example: on first load with EcoState 0 and
        /// m_fECO_Mode still false, only fInit causes the rewrite, and Disable ends up checked.
        /// </summary>
        private void Update_TARGET_APP_Status(bool fInit)
        {
            bool fChange    = false;
            bool fNowState  = false;

            //if useECO_Mode value is false, changMode.exe was disabled.
            if (false == m_fUse_ECO_Mode)
            {
                // Indicate disable
                m_fUpdateIndicateNow = true;
                _radioEnable.IsEnabled = false;
                _radioDisable.IsEnabled = false;
                _radioEnable.IsChecked = false;
                _radioDisable.IsChecked = false;
                m_fUpdateIndicateNow = false;
                return;
            }
            else
            {
                if (false == _radioEnable.IsEnabled)
                {
                    _radioEnable.IsEnabled = true;
                }
                if (false == _radioDisable.IsEnabled)
                {
                    _radioDisable.IsEnabled = true;
                }
            }

            // Updating m_fECO_Mode here means a later refresh with the same reading leaves the
            // buttons as the user last set them.
            fNowState = GetEcoModeInfo();
            if (fNowState != m_fECO_Mode)
            {
                fChange = true;
                m_fECO_Mode = fNowState;
            }
            if (true == fInit)
            {
                fChange = true;
                m_fUpdateIndicateNow = true;
            }

            if (true == fChange)
            {
                // Checking a button here raises its Checked event; the flag lets the handler
                // notify the host but skip the executable.
                m_fUpdateIndicateNow = true;
                if (false == m_fECO_Mode)
                {
                    // mode is not ECO, then check Disable radio button.
                    _radioEnable.IsChecked = false;
                    _radioDisable.IsChecked = true;
                }
                else
                {
                    // mode is ECO, then check enable radio button.
                    _radioEnable.IsChecked = true;
                    _radioDisable.IsChecked = false;
                }
                m_fUpdateIndicateNow = false;
            }

        }

        /// <summary>
        /// Hiding the panel does nothing; each showing rereads the state once initialization has
        /// succeeded.
        /// </summary>
        private void StackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((true == (bool)e.NewValue) && (true == _bProcInitialized))
            {
                Update_TARGET_APP_Status(false);
            }
        }

        /// <summary>
        /// The host is notified on every check, including checks made by code, before the flag
        /// test; only user-driven checks run the executable with the 80% argument.
        /// </summary>
        private void btnEnable_Checked(object sender, RoutedEventArgs e)
        {
            // Enable control only
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }

            if (true == m_fUpdateIndicateNow)
            {
                return;
            }

            const string TARGET_EXE_COMMAND_ENABLE  = "/S80UNLOAD";

            // Change mode to battery set 80%
            string cmdLine = TARGET_EXE_COMMAND_ENABLE;

            Execute_And_Wait_TARGET_APP(cmdLine);
        }

        /// <summary>
        /// Mirrors btnEnable_Checked with the 100% argument; unchecking a button raises no Checked
        /// event, so each switch runs the executable once.
        /// </summary>
        private void btnDisable_Checked(object sender, RoutedEventArgs e)
        {
            // Enable control only
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }

            if (true == m_fUpdateIndicateNow)
            {
                return;
            }

            const string TARGET_EXE_COMMAND_DISABLE = "/S100UNLOAD";

            // Change mode to battery set 100%
            string cmdLine = TARGET_EXE_COMMAND_DISABLE;

            Execute_And_Wait_TARGET_APP(cmdLine);
        }

        /// <summary>
        /// Stays empty until GetTargetEXE_FullPath finds an existing file.
        /// </summary>
        private string m_strTargetAPP_FullPath = "";
        private bool m_fDefulat_Disable_EcoMode = DEFAULT_DISABLE_ECO_MODE;
        /// <summary>
        /// Used by RestoreDefault; the Checked handlers declare local constants with the same
        /// values.
        /// </summary>
        private const string TARGET_EXE_COMMAND_ENABLE = "/S80UNLOAD";
        private const string TARGET_EXE_COMMAND_DISABLE = "/S100UNLOAD";

        /// <summary>
        /// Import various items from a setting file.
        /// </summary>
        /// <param name="targetResource">Target Resource</param>
        /// <returns>true : success / false : failed</returns>
        public bool ImportSettings(object targetResource)
        {
            // targetResource is not read, so the host always sees failure.
            return false;
        }

        /// <summary>
        /// Export various items to a setting file.
        /// </summary>
        /// <param name="targetResource">Target Resource</param>
        /// <returns>true : success / false : failed</returns>
        public bool ExportSettings(object targetResource)
        {
            // Nothing is written to targetResource, so the host always sees failure.
            return false;
        }
    }

}
