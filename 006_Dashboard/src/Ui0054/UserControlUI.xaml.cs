/*
 * Provides the Ui0054 panel, which counts as loaded only when a specific uninstall entry exists in
 * the 32-bit HKLM registry view. Its button starts KeySet2.exe from the Control\Ui0054 folder next
 * to the executing assembly. The "Set" alias command starts the same program without any dialog
 * and reports the outcome as 0 or -1. The settings methods return fixed values and keep no state.
 */
namespace Ui0054
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Dashboard;
    using System.Diagnostics;
    using System.IO;
    using Microsoft.Win32;

    /// <summary>
    /// Interaction logic for UserControlUI.xaml
    /// </summary>
    public partial class UserControlUI : UserControl
    {
        /// <summary>
        /// Resolved from the location of the executing assembly, not the working directory, so the
        /// launch does not depend on where the host process started.
        /// </summary>
        protected string _AppPath = Path.Combine(
            Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location),
            @"Control\Ui0054\KeySet2.exe");

        private bool _bloaded = false;
        private bool _launchFailed = false;
        private ICommonControl _CommonCtrl;
        private const string _RegValue = "InstallLocation";
        private const string _RegPath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\{943622A3-F5E9-464F-A025-90D02F3B8ACE}";
        /// <summary>
        /// Read by PluginDLL to decide whether to attach this panel to the dashboard.
        /// </summary>
        public bool LoadedSuccess { get { return _bloaded; } }

        /// <summary>
        /// Initializes a new instance of UserControlUI.
        /// </summary>
        public UserControlUI(ICommonControl aCommonCtrl)
        {
            this.InitializeComponent();

            // With a null control the panel keeps no data context and _bloaded stays false, so
            // LoadedSuccess reports false.
            if (aCommonCtrl == null)
            {
                return;
            }

            _CommonCtrl = aCommonCtrl;
            // Binds the XAML to the dashboard's shared context taken from the CommonControl.
            this.DataContext = (DashboardDateContext)_CommonCtrl.GetDashboardDataContext();

            try
            {
                // RegistryView.Registry32 reads the 32-bit view of HKLM, so on 64-bit Windows the
                // key is looked up where 32-bit installers register it.
                using (RegistryKey regHKLM32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(_RegPath))

                {

                    if (regHKLM32 != null)
                    {
                        // Only the existence of the key matters; the InstallLocation value named
                        // by _RegValue is not read here.
                        _bloaded = true;
                    }
                }
            }
            catch (Exception)
            {


            }
        }

        /// <summary>
        /// Shared by the button and by PDAliasCommand. A null sender marks a call from
        /// PDAliasCommand.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Reset first so that PDAliasCommand reads only the result of this launch attempt.
            _launchFailed = false;
            try
            {
                ProcessStartInfo Info = new ProcessStartInfo();
                Info.FileName = _AppPath;
                Info.WorkingDirectory = Path.GetDirectoryName(_AppPath);
                // The using block disposes the Process object at once. The panel does not wait for
                // the program to exit or check its exit code.
                using (var process = Process.Start(Info))
                {

                }
            }
            catch (Exception ex)
            {
                // This flag is the only way a failure reaches PDAliasCommand, because the
                // exception is caught here.
                _launchFailed = true;
                Trace.TraceError(ex.Message);
                // A null sender means the call came from PDAliasCommand, so no message box is
                // shown for alias-driven launches.
                if (sender != null)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }


        /// <summary>
        /// injected by Dashboard UI
        /// </summary>
        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            return;
        }

        public bool RestoreDefault()
        {
            return true;
        }

        public bool IsDefault()
        {
            return false;
        }

        public bool ImportSettings(object targetResource)
        {
            return false;
        }

        public bool ExportSettings(object targetResource)
        {
            return false;
        }

        public int PDAliasCommand(string cmd, string[] args, bool offline)
        {
            // Only the exact, case-sensitive command "Set" is recognized, and args and offline are
            // ignored. For example, "Set" gives 0 when the program starts and -1 when
            // Process.Start throws, while any other command gives -1.
            if (cmd == "Set")
            {
                Button_Click(null, new RoutedEventArgs());
                return _launchFailed ? -1 : 0;
            }
            return -1; // fail
        }
    }

}
