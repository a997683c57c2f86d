/*
 * Shows a settings button that launches an external executable from a fixed path under the 32-bit
 * Program Files folder. The constructor marks the control loaded only when the item's control
 * folder and that executable both exist and no setup step throws. It also binds the DieSoon
 * dependency property one way to the dashboard data context. The click handler starts the
 * executable and shows an error box if starting fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Dashboard;

namespace Ui0020
{
    public partial class UserControlUI : UserControl
    {
        const string EXEC_APP_FILE_NAME = "HOLDMode.exe";

        bool _bloaded = false;
        ICommonControl _CommonCtrl;

        /// <summary>
        /// The cast to CommonControl gives null for any other ICommonControl. The resulting
        /// exception is caught in the constructor, which leaves the control unloaded.
        /// </summary>
        public bool IsExsistControlFiles()
        {
            if (!Directory.Exists((_CommonCtrl as CommonControl).DllControlPath()))
                return false;

            if (!File.Exists(GetExecAppFilePath()))
                return false;

            return true;
        }

        /// <summary>
        /// Built on each call from the environment, so the path follows this machine's 32-bit
        /// Program Files folder.
        /// </summary>
        public string GetExecAppFilePath()
        {
            return Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Lorvolin", "TsMgr", EXEC_APP_FILE_NAME);
        }

        public bool DieSoon
        {
            get { return (bool)GetValue(DieSoonProperty); }
            set { SetValue(DieSoonProperty, value); }
        }
        /// <summary>
        /// Defaults to false until the binding set in the constructor supplies the data context's
        /// DieSoon value.
        /// </summary>
        public static readonly DependencyProperty DieSoonProperty = DependencyProperty.Register("DieSoon", typeof(bool), typeof(UserControlUI),
            new UIPropertyMetadata(false, new PropertyChangedCallback(OnDieSoon)));

        // 共通リソースの利用可否状態
        public bool LoadedSuccess
        {
            // PluginDLL reads this to decide whether to publish the control as the panel.
            get{ return _bloaded; }
        }

        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();

            if (aCommonCtrl == null)
                return;

            try
            {
                _CommonCtrl = aCommonCtrl;
                // Returning here leaves DataContext, the binding and the button text unset, and
                // LoadedSuccess false.
                if (!IsExsistControlFiles())
                    return;

                this.DataContext = _CommonCtrl.GetDashboardDataContext();

                // ボタン表示の制御
                Binding b = new Binding();
                b.Source = _CommonCtrl.GetDashboardDataContext();
                b.Path = new PropertyPath("DieSoon");
                b.Mode = BindingMode.OneWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                // OneWay means the source's DieSoon flows into this control and never back.
                BindingOperations.SetBinding(this, DieSoonProperty, b);

                // ボタンに表示するテキストを更新
                btnSetting.Content = Dashboard.Properties.Resources.FRAMEWORK_SETTINGS;

                _bloaded = true;
            }
            catch (Exception)
            {
                // Every exception is swallowed. _bloaded stays false because it is set only as the
                // last step.
                ;
            }
        }

        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }

        private event SettingChangedEventHandler _SettingChangedEvent = null;

        public bool RestoreDefault()
        {
            // Default here is not RESTORE DEFAULT IN FRAMEWORK
            // return true if restored
            return true;
        }


        public bool IsDefault()
        {
            // Default here is not RESTORE DEFAULT IN FRAMEWORK
            // Default here is a value of setting
            // return true if default
            return false;
        }


        private static void OnDieSoon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The using block disposes the returned Process object at once. The handler does
                // not wait for the launched program.
                using (Process.Start(GetExecAppFilePath())) { }
            }
            catch (Exception)
            {
                // Any start failure, such as a missing file, shows a localized error with the app
                // name as the caption.
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
        }

        public bool ImportSettings(object targetResource)
        {
            // DO NOT IMPLETMENT SINCE WE'RE NOT SUPPORTING THIS FUNCTION
            return false;
        }

        public bool ExportSettings(object targetResource)
        {
            // DO NOT IMPLETMENT SINCE WE'RE NOT SUPPORTING THIS FUNCTION
            return false;
        }
    }
}
