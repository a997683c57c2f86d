/*
 * Shows and changes the optical drive's power state and auto power-off delay through a PwrManager,
 * using two radio-button groups. The constructor checks for support and starts a 1 ms timer, so
 * the first status read runs on the dispatcher after construction. That read fills in the buttons
 * and then starts registry monitoring, whose callbacks read the status again. A button change
 * calls PwrManager, disables both groups, shows Loading, sets bSwitching and starts a wait timer
 * whose tick reads the status again. bSwitching blocks registry-driven refreshes and makes
 * IsDefault report true while a change settles; DieSoon closes the monitor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using Dashboard;
using Common.Standard;
using Common.Standard.Internal;
using System.Windows.Threading;
using System.Windows.Markup;
using System.IO;

namespace Ui0039
{
    public partial class UserControlUI : UserControl, IComponentConnector
    {
        /// <summary>
        /// Bound one way to the dashboard context's DieSoon in the constructor, so OnDieSoon runs
        /// whenever that source value changes.
        /// </summary>
        public static readonly DependencyProperty DieSoonProperty =
            DependencyProperty.Register(
                "DieSoon",
                typeof(Boolean),
                typeof(UserControlUI),
                new UIPropertyMetadata(false, OnDieSoon));

        public Boolean DieSoon
        {
            get { return (Boolean)GetValue(DieSoonProperty); }
            set { SetValue(DieSoonProperty, (Boolean)value); }
        }

        public Boolean LoadedSuccess
        {
            get { return _bloaded; }
        }

        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();

            // With a null control, construction stops here: _PwrMng stays null, no timers exist
            // and LoadedSuccess stays false.
            if (aCommonCtrl == null)
            {
                return;
            }
            _CommonCtrl = aCommonCtrl;
            this.DataContext = _CommonCtrl.GetDashboardDataContext();

            System.Windows.Data.Binding wBindDieSoon = new System.Windows.Data.Binding();
            wBindDieSoon.Source = _CommonCtrl.GetDashboardDataContext();
            wBindDieSoon.Path = new PropertyPath("DieSoon");
            wBindDieSoon.Mode = BindingMode.OneWay;
            wBindDieSoon.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(this, UserControlUI.DieSoonProperty, wBindDieSoon);

            _PwrMng = new PwrManager();
            // When this returns false, none of the four timers is created and LoadedSuccess
            // reports false to the host.
            if (_PwrMng.IsSupportedOpdoff())
            {
                _bloaded = true;

                InitializeTimer = new DispatcherTimer(DispatcherPriority.Normal);
                // The 1 ms one-shot moves the first read off the constructor, so a handler passed
                // to SetSettingChangedEvent straight after construction is already set when
                // InitializeODDStatus raises it.
                InitializeTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);
                InitializeTimer.Tick += InitializeTimer_Tick;
                InitializeTimer.Start();

                PPlanExWaitTimer = new DispatcherTimer(DispatcherPriority.Normal);
                // Retry interval used while the power plan extension or the power switch is
                // unavailable.
                PPlanExWaitTimer.Interval = new TimeSpan(0, 0, 0, 3, 0);
                PPlanExWaitTimer.Tick += PPlanExWaitTimer_Tick;

                ODDSwWaitTimer = new DispatcherTimer(DispatcherPriority.Normal);
                // After a power switch, the UI stays locked for 11 seconds before it reads the
                // status again.
                ODDSwWaitTimer.Interval = new TimeSpan(0, 0, 0, 11, 0);
                ODDSwWaitTimer.Tick += ODDSwWaitTimer_Tick;

                ODDAutOffWaitTimer = new DispatcherTimer(DispatcherPriority.Normal);
                // After an auto-off change, the UI stays locked for 2 seconds before it reads the
                // status again.
                ODDAutOffWaitTimer.Interval = new TimeSpan(0, 0, 0, 2, 0);
                ODDAutOffWaitTimer.Tick += ODDAutOffWaitTimer_Tick;

            }
            else
            {
                _bloaded = false;
            }
            return;
        }

        private void InitializeTimer_Tick(object sender, EventArgs e)
        {
            InitializeTimer.Stop();
            _PwrMng.GetDefaultODDStatus();
            // Registry monitoring starts only if the first read returns true. A false result
            // (drive disabled) starts neither monitoring nor a retry timer.
            if (InitializeODDStatus() == true)
            {
                _RegChangedEventHandler += new PwrManager.RegChangedEventHandler(UserControlUI_RegChangedEventHandler);
                _PwrMng.StartRegMon(_RegChangedEventHandler);
            }
        }

        private void UserControlUI_RegChangedEventHandler(object sender)
        {
            // Registry changes caused by a change still settling are ignored; the wait timer's
            // tick reads the status afterwards.
            if (bSwitching == true)
            {
                return;
            }
            // Invoke runs the refresh on the UI thread, which owns the buttons and grids the
            // refresh changes.
            this.Dispatcher.Invoke(() =>
            {
                InitializeODDStatus();
            });
        }

        /// <summary>
        /// Returns false only when ExistPPlanEx is true and ODDDisable is true; both groups are
        /// then disabled. Every other path returns true. The listener is notified on each call,
        /// before the flags are checked.
        /// </summary>
        private Boolean InitializeODDStatus()
        {
            _PwrMng.InitializeODDStatus();
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, null);
            }
            if (_PwrMng.ExistPPlanEx == true)
            {
                if (_PwrMng.ODDDisable == true)
                {
                    AutoOffGrid.IsEnabled = false;
                    PwerStateGrid.IsEnabled = false;
                    return false;
                }
                // Setting IsChecked here raises the Checked handlers, and their early returns stop
                // them from resending the value just read.
                UpdateUI();
                AutoOffGrid.IsEnabled = true;
                if (_PwrMng.ODDSwDisable == true)
                {
                    PwerStateGrid.IsEnabled = false;
                    // Each tick calls this method again, so the 3 second poll repeats until
                    // ODDSwDisable clears.
                    PPlanExWaitTimer.Start();
                }
                else
                {
                    PwerStateGrid.IsEnabled = true;
                }
            }
            else
            {
                AutoOffGrid.IsEnabled = false;
                PwerStateGrid.IsEnabled = false;
                PPlanExWaitTimer.Start();
            }
            return true;
        }

        private void PPlanExWaitTimer_Tick(object sender, EventArgs e)
        {
            PPlanExWaitTimer.Stop();
            InitializeODDStatus();
        }

        /// <summary>
        /// Update all UI
        /// </summary>
        private void UpdateUI()
        {
            UpdatePwrStatusUI();
            UpdateAutoOffUI();
        }

        private void UpdatePwrStatusUI()
        {
            if (_PwrMng.PwrStatus == true)
            {
                btnON.IsChecked = true;
            }
            else
            {
                btnOFF.IsChecked = true;
            }
        }

        private void UpdateAutoOffUI()
        {
            if (_PwrMng.AutoOffEnable == false)
            {
                btnDisable.IsChecked = true;
            }
            else
            {
                // The timeouts are in milliseconds, matching the 1, 3 and 5 minute buttons (60000
                // ms = 1 min). Any other value leaves the current selection unchanged.
                if (_PwrMng.AutoOffTimeout == 60000)
                {
                    btn1Off.IsChecked = true;
                }
                else if (_PwrMng.AutoOffTimeout == 180000)
                {
                    btn3Off.IsChecked = true;
                }
                else if (_PwrMng.AutoOffTimeout == 300000)
                {
                    btn5Off.IsChecked = true;
                }
            }
        }

        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }

        /// <summary>
        /// Resets only the auto-off buttons. Checking a different button raises AutoOffBtnChecked,
        /// which applies the value; if the default is already checked, nothing is sent. The power
        /// state is left as it is.
        /// </summary>
        public Boolean RestoreDefault()
        {
            // Called before the first timer tick (restore-default mode), the defaults and the
            // current status are read here first.
            if (InitializeTimer.IsEnabled)
            {
                InitializeTimer_Tick(InitializeTimer, EventArgs.Empty);
            }
            if (_PwrMng.AutoOffEnable_Default == false)
            {
                btnDisable.IsChecked = true;
            }
            else
            {
                if (_PwrMng.AutoOffTimeout_Default == 60000)
                {
                    btn1Off.IsChecked = true;
                }
                else if (_PwrMng.AutoOffTimeout_Default == 180000)
                {
                    btn3Off.IsChecked = true;
                }
                else if (_PwrMng.AutoOffTimeout_Default == 300000)
                {
                    btn5Off.IsChecked = true;
                }
            }
            return true;
        }

        public Boolean IsDefault()
        {
            // While a change is settling, or when no power plan extension exists, the panel counts
            // as default. Otherwise only the auto-off enable flag and the timeout are compared
            // with their defaults.
            if ((bSwitching == true) || (_PwrMng.ExistPPlanEx == false))
            {
                return true;
            }
            else if ((_PwrMng.AutoOffEnable == _PwrMng.AutoOffEnable_Default) && (_PwrMng.AutoOffTimeout == _PwrMng.AutoOffTimeout_Default))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Runs on every change of DieSoon, whether the new value is true or false.
        /// </summary>
        private static void OnDieSoon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserControlUI wUi = d as UserControlUI;
            if (wUi != null)
            {
                wUi._PwrMng.CloseRegMon();
            }
        }

        private void PwrStateBtn_Checked(object sender, RoutedEventArgs e)
        {
            // Leaves when the checked button already matches PwrStatus, as it does after
            // UpdatePwrStatusUI sets it.
            if (((btnOFF.IsChecked == true) && (_PwrMng.PwrStatus == false))
                || ((btnON.IsChecked == true) && (_PwrMng.PwrStatus == true)))
            {
                return;
            }

            Boolean wTargetState;
            if (btnON.IsChecked == true)
            {
                wTargetState = true;
            }
            else
            {
                wTargetState = false;
            }
            // If the call fails, reading the status again returns the buttons to the drive's
            // actual state.
            if (_PwrMng.TurnOnOffOpdoff(wTargetState) == true)
            {
                AutoOffGrid.IsEnabled = false;
                PwerStateGrid.IsEnabled = false;
                Loading.Visibility = System.Windows.Visibility.Visible;

                bSwitching = true;
                if (_SettingChangedEvent != null)
                {
                    _SettingChangedEvent(this, null);
                }
                // The tick clears bSwitching and hides Loading; InitializeODDStatus then enables
                // the groups again as far as the new state allows.
                ODDSwWaitTimer.Start();
            }
            else
            {
                InitializeODDStatus();
            }
        }

        private void ODDSwWaitTimer_Tick(object sender, EventArgs e)
        {
            bSwitching = false;
            ODDSwWaitTimer.Stop();
            Loading.Visibility = System.Windows.Visibility.Hidden;
            InitializeODDStatus();
        }

        private void AutoOffBtnChecked(object sender, RoutedEventArgs e)
        {
            // These early returns catch the Checked events raised by UpdateAutoOffUI or
            // RestoreDefault when the button already matches the current setting.
            if ((btnDisable.IsChecked == true) && (_PwrMng.AutoOffEnable == false))
            {
                return;
            }
            else if ((btn1Off.IsChecked == true) &&
                    (_PwrMng.AutoOffEnable == true) && (_PwrMng.AutoOffTimeout == 60000))
            {
                return;
            }
            else if ((btn3Off.IsChecked == true) &&
                    (_PwrMng.AutoOffEnable == true) && (_PwrMng.AutoOffTimeout == 180000))
            {
                return;
            }
            else if ((btn5Off.IsChecked == true) &&
                    (_PwrMng.AutoOffEnable == true) && (_PwrMng.AutoOffTimeout == 300000))
            {
                return;
            }

            // Index in button order, passed to SetAutoOffTime; for example, "3 min" gives 2.
            UInt32 wTargetState = 0;
            if (btnDisable.IsChecked == true)
            {
                wTargetState = 0;
            }
            else if (btn1Off.IsChecked == true)
            {
                wTargetState = 1;
            }
            else if (btn3Off.IsChecked == true)
            {
                wTargetState = 2;
            }
            else if (btn5Off.IsChecked == true)
            {
                wTargetState = 3;
            }

            PwerStateGrid.IsEnabled = false;
            AutoOffGrid.IsEnabled = false;
            Loading.Visibility = System.Windows.Visibility.Visible;

            // The result is not checked, so the UI always waits the 2 seconds and then reads
            // whatever state is in effect.
            _PwrMng.SetAutoOffTime(wTargetState);
            bSwitching = true;
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, null);
            }
            ODDAutOffWaitTimer.Start();
        }

        private void ODDAutOffWaitTimer_Tick(object sender, EventArgs e)
        {
            bSwitching = false;
            ODDAutOffWaitTimer.Stop();
            // Both groups are enabled first; InitializeODDStatus may then disable either one
            // again, based on the flags it reads.
            AutoOffGrid.IsEnabled = true;
            PwerStateGrid.IsEnabled = true;
            Loading.Visibility = System.Windows.Visibility.Hidden;
            InitializeODDStatus();
        }

        #region Not Use
        /// <summary>
        /// Import and export always report failure.
        /// </summary>
        public Boolean ImportSettings(Object targetResource)
        {
            return false;
        }

        public Boolean ExportSettings(Object targetResource)
        {
            return false;
        }

        #endregion

        #region variable

        private Boolean _bloaded = false;
        ICommonControl _CommonCtrl;
        private PwrManager _PwrMng;
        /// <summary>
        /// True from a requested change until its wait timer ticks; it blocks registry refreshes
        /// and forces IsDefault to true.
        /// </summary>
        private Boolean bSwitching = false;
        private DispatcherTimer InitializeTimer;
        private DispatcherTimer PPlanExWaitTimer;
        private DispatcherTimer ODDSwWaitTimer;
        private DispatcherTimer ODDAutOffWaitTimer;

        #endregion

        #region event

        private event SettingChangedEventHandler _SettingChangedEvent;
        private event PwrManager.RegChangedEventHandler _RegChangedEventHandler;

        #endregion
    }
}
