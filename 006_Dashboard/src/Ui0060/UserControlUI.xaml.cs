/*
 * Panel for choosing standard or slow battery charging. It reads and sets the mode by running a
 * SetBMode.exe helper from the Control\Ui0060 folder under the application base directory and
 * reading the helper's exit code. The constructor reads the mode, disables the panel if that
 * fails, syncs the radio buttons and then marks the panel loaded; each Loaded event reads the mode
 * again. A user choice runs the helper with a mode argument and updates _currentBatteryMode only
 * on success. Every UpdateUI raises the settings-changed callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.IO;
using Dashboard;
using Properties = Dashboard.Properties;

namespace Ui0060
{
    /// <summary>
    /// UserControlUI.xaml
    /// </summary>
    public partial class UserControlUI : UserControl
    {
        public bool LoadedSuccess { get; private set; }
        private ICommonControl _commonCtrl;
        private event SettingChangedEventHandler _settingChangedEvent;
        /// <summary>
        /// When BaseDirectory ends with a separator, GetDirectoryName only strips that separator,
        /// so the helper path is built from the base folder itself.
        /// </summary>
        private readonly string _appPath = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), @"Control\Ui0060\SetBMode.exe");
        /// <summary>
        /// Last mode read from the helper or successfully written by it; a failed read or write
        /// keeps the previous value.
        /// </summary>
        private BattertyChargeMode _currentBatteryMode;
        private readonly BattertyChargeMode _defaultChargeMode = BattertyChargeMode.StandardCharge;
        /// <summary>
        /// False after the last read failed, and IsDefault then reports true.
        /// </summary>
        private bool _successGetModeProcess = true;

        public UserControlUI()
        {
        }
        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();

            if (aCommonCtrl == null)
            {
                return;
            }

            _commonCtrl = aCommonCtrl;

            this.DataContext = _commonCtrl.GetDashboardDataContext();

            // A failed read here leaves _currentBatteryMode at Unknown, so UpdateUI checks neither
            // button.
            if (GetBatteryChargeMode() == false)
            {
                this.BatteryStateStackPanel.IsEnabled = false;
            }

            Loaded += OnLoaded;
            UpdateUI();
            // Set after the first UpdateUI, so BatteryChargeMode_Checked ignores any call made
            // while the buttons are being initialised.
            LoadedSuccess = true;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The mode is read again on every Loaded, and the panel is enabled or disabled by the
            // helper's current answer.
            if (GetBatteryChargeMode())
            {
                this.BatteryStateStackPanel.IsEnabled = true;
            }
            else
            {
                this.BatteryStateStackPanel.IsEnabled = false;
            }

            UpdateUI();
        }
        private void UpdateUI()
        {
            if (this.Dispatcher.CheckAccess() == false)
            {
                this.Dispatcher.Invoke(() =>
                {
                    UpdateUI();
                });
                return;
            }

            // Unknown matches no case and leaves both buttons as they are.
            switch (_currentBatteryMode)
            {
                case BattertyChargeMode.StandardCharge:
                    this.btnStandard.IsChecked = true;
                    break;
                case BattertyChargeMode.SlowCharge:
                    this.btnSlow.IsChecked = true;
                    break;
                default:
                    break;
            }

            // The callback, if one is registered, gets a null argument on every refresh, including
            // after a failed write.
            _settingChangedEvent?.Invoke(this, null);
        }
        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _settingChangedEvent = aSettingChangedEvent;
        }
        public bool RestoreDefault()
        {
            // Nothing runs when the mode is already the default. A failed write keeps the current
            // mode and shows the error from SetBatteryMode, and the method still returns true.
            if (_currentBatteryMode != _defaultChargeMode)
            {
                if (SetBatteryMode(_defaultChargeMode))
                {
                    _currentBatteryMode = _defaultChargeMode;
                }

                UpdateUI();
            }
            return true;
        }
        public bool IsDefault()
        {
            // A mode that could not be read counts as default.
            if (_successGetModeProcess == false)
            {
                return true;
            }

            return _currentBatteryMode == _defaultChargeMode;
        }

        private void BatteryChargeMode_Checked(object sender, RoutedEventArgs e)
        {
            if (LoadedSuccess == false)
            {
                return;
            }

            var newMode = BattertyChargeMode.Unknown;

            // Example: with slow charging current, checking btnStandard runs the helper with /0
            // and stores StandardCharge only if that succeeds. If neither button is checked,
            // newMode stays Unknown and SetBatteryMode returns false without a message.
            if (this.btnStandard.IsChecked == true)
            {
                if (_currentBatteryMode == BattertyChargeMode.StandardCharge)
                {
                    return;//current mode is StandardCharge, nothing to do
                }
                newMode = BattertyChargeMode.StandardCharge;
            }
            else if (this.btnSlow.IsChecked == true)
            {
                if (_currentBatteryMode == BattertyChargeMode.SlowCharge)
                {
                    return;//current mode is SlowCharge, nothing to do
                }
                newMode = BattertyChargeMode.SlowCharge;
            }

            if (SetBatteryMode(newMode))
            {
                _currentBatteryMode = newMode;
            }
            UpdateUI();
        }

        public bool ImportSettings(object targetResource)
        {
            return false;
        }

        public bool ExportSettings(object targetResource)
        {
            return false;
        }

        public enum BattertyChargeMode
        {
            Unknown,
            StandardCharge,
            SlowCharge
        };

        private bool GetBatteryChargeMode()
        {
            var procInfo = new ProcessStartInfo()
            {
                FileName = _appPath,
                WorkingDirectory = Path.GetDirectoryName(_appPath),
            };
            try
            {
                using (var proc = Process.Start(procInfo))
                {
                    // A helper still running after two seconds counts as a failed read.
                    if (proc.WaitForExit(2000) == false)
                    {
                        _successGetModeProcess = false;
                        return false;
                    }

                    // Exit codes are compared with the enum's numeric values: Unknown is 0,
                    // StandardCharge 1 and SlowCharge 2. Exit code 1 sets StandardCharge, 2 sets
                    // SlowCharge, and anything else, including 0, is a failure.
                    switch (proc.ExitCode)
                    {
                        case (int)BattertyChargeMode.StandardCharge:
                            _currentBatteryMode = BattertyChargeMode.StandardCharge;
                            break;
                        case (int)BattertyChargeMode.SlowCharge:
                            _currentBatteryMode = BattertyChargeMode.SlowCharge;
                            break;
                        default:
                            _successGetModeProcess = false;
                            return false;
                    }
                }
            }
            catch
            {
                // Start failures, such as a missing helper, end up here.
                _successGetModeProcess = false;
                return false;
            }

            _successGetModeProcess = true;
            return true;
        }
        private bool SetBatteryMode(BattertyChargeMode chargeMode)
        {
            string modeParam;
            switch (chargeMode)
            {
                case BattertyChargeMode.StandardCharge:
                    modeParam = "/0";
                    break;
                case BattertyChargeMode.SlowCharge:
                    modeParam = "/1";
                    break;
                default:
                    return false;
            }

            var procInfo = new ProcessStartInfo()
            {
                FileName = _appPath,
                WorkingDirectory = Path.GetDirectoryName(_appPath),
                Arguments = modeParam,
            };
            try
            {
                using (var proc = Process.Start(procInfo))
                {
                    var waitRes = proc.WaitForExit(2000);

                    // Success needs exit code 0, the value of Unknown, within two seconds.
                    // ExitCode is read first, so a helper still running makes it throw
                    // InvalidOperationException, and the catch below shows the error.
                    if (proc.ExitCode == (int)BattertyChargeMode.Unknown && waitRes == true)
                    {
                        return true;
                    }
                }

                // A nonzero exit code reaches here, and the error message names this item through
                // the common control.
                MessageBox.Show(Application.Current.MainWindow, string.Format(Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, _commonCtrl.ItemName()), Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                return false;
            }
            catch
            {
                MessageBox.Show(Application.Current.MainWindow, string.Format(Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, _commonCtrl.ItemName()), Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                return false;
            }
        }
    }
}
