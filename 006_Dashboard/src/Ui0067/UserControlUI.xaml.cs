/*
 * Code-behind for the item's panel. Its one action opens whatever handles a URI scheme, through a
 * hidden command shell. It keeps the settings-changed handler that PluginDLL passes in, and it
 * reports LoadedSuccess only when it was built with a non-null CommonControl. Restore and the
 * default check always return true, and import and export always return false, so the item carries
 * no settings of its own.
 */
using Dashboard;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
namespace Ui0067
{
    public partial class UserControlUI : UserControl
    {
        /// <summary>
        /// The default is false, and the change callback has an empty body, so setting DieSoon only
        /// changes the stored value.
        /// </summary>
        public static readonly DependencyProperty DieSoonProperty =
            DependencyProperty.Register("DieSoon", typeof(bool), typeof(UserControlUI), new UIPropertyMetadata(false, new PropertyChangedCallback(OnDieSoon)));
        public bool DieSoon
        {
            set { SetValue(DieSoonProperty, value); }
            get { return (Boolean)GetValue(DieSoonProperty); }
        }

        private bool _bloaded;
        public bool LoadedSuccess { get { return _bloaded; } }

        private event SettingChangedEventHandler _SettingChangedEvent;
        private ICommonControl _CommonCtrl;

        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();

            if (aCommonCtrl == null)
            {
                // Returning here leaves _bloaded false, so PluginDLL does not assign the panel.
                return;

            }

            _CommonCtrl = aCommonCtrl;
            DataContext = _CommonCtrl.GetDashboardDataContext();

            RestoreDefault();
            _bloaded = true;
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

        private static void OnDieSoon(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

        private void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // "start" hands the scheme to the shell; the returned Process is disposed at once,
                // so the click does not wait for the launched application.
                using (Process.Start(new ProcessStartInfo() { FileName = "cmd.exe", Arguments = "/C start lorvolin-pc-notification:", WindowStyle = ProcessWindowStyle.Hidden, CreateNoWindow = true, WorkingDirectory = Environment.CurrentDirectory, UseShellExecute = false })) { }
            }
            catch (Exception)
            {
                // Any launch failure becomes a message box, so no exception leaves the click
                // handler.
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
        }

        public bool ImportSettings(object targetResource)
        {
            return false;

        }

        public bool ExportSettings(object targetResource)
        {
            return false;

        }
    }
}
