using System;
using System.CodeDom.Compiler;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;
using Dashboard;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;

namespace Ui1000
{
    /*
    * @brief Control XAML interface.
    */
    public partial class UserControlUI : UserControl
    {
        #region Private Member variable
        /*
        * @brief Registry item root.
        */
        public static String REG_UIITEM_ROOT = "Ui1000";

        /*
        * @brief Registry item root.
        */
        public static String REG_UIITEM_DEFAULT = @"Ui1000\Default";

        /*
        * @brief Registry item root.
        */
        public static String REG_UIITEM_CURRENT = @"Ui1000\Current";

        /*
        * @brief Registry item name 
        */
        private const string REG_NAME = "TOUCH_ALS";

        /*
        * @brief Registry bit is able or not sleep  
        */
        private const string REG_NAME_SUPPORT_SLEEP = "SUPPORT_SLEEP";

        /*
        * @brief Registry bit is able or not hibernation
        */
        private const string REG_NAME_SUPPORT_HIBERNATE = "SUPPORT_HIBERNATE";

        /**
        * @brief Is load success or not
        * @details Need Verification
        */
        private bool _bloaded = false;

        /**
        * @brief UI XAML interface.
        * @details Need Verification
        */
        private ICommonControl _CommonCtrl;

        /*
        * @brief Event of any value changed
        */
        private event SettingChangedEventHandler _SettingChangedEvent;
        #endregion

        #region Public Member function
        /*
        * @brief Dependent attribute of operation completed or not.
        */
        public static readonly DependencyProperty DieSoonProperty = DependencyProperty.Register("DieSoon",
        typeof(bool), typeof(UserControlUI), new UIPropertyMetadata(false, OnDieSoon));

        /*
        * @brief Control Is load success or not.
        */
        public bool LoadedSuccess
        {
            get { return this._bloaded; }
        }

        /*
        * @brief Dependent attribute of operation completed or not.
        */
        public bool DieSoon { get { return (bool)GetValue(DieSoonProperty); } set { SetValue(DieSoonProperty, value); } }

        /*
        * @brief Constructor for dependent event.
        * @param aCommonCtrl[i]: Pointer object of UI DLL.
        */
        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();
            if (aCommonCtrl == null)
            {
                return;
            }

            _CommonCtrl = aCommonCtrl;

            DataContext = _CommonCtrl.GetDashboardDataContext();

            //  DieSoon property's function is reset to the default value Used later.
            Binding DieSoonBinding = new Binding();
            DieSoonBinding.Source = _CommonCtrl.GetDashboardDataContext();
            DieSoonBinding.Path = new PropertyPath("DieSoon");
            DieSoonBinding.Mode = BindingMode.OneWay;
            DieSoonBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(this, DieSoonProperty, DieSoonBinding);

            //  The image shown depends on the machine model.
            if (Regex.IsMatch(_CommonCtrl.GetDashboardDataContext().ModelId, "(^CFXZ)|(^CF33)"))
            {
                FontImage.Visibility = Visibility.Collapsed;
                FontImageXZ.Visibility = Visibility.Visible;
            }
            else
            {
                FontImage.Visibility = Visibility.Visible;
                FontImageXZ.Visibility = Visibility.Collapsed;
            }

            try
            {
                #region The initialization value of the screen
                //  For the first time, No data - current value to show
                //  Leave the current value is displayed each time. 
                uint dwSupportSleep = 0;

                //  Is able or not sleep
                bool bSleep = (RegGetData("Software\\Lorvolin\\NormeTix\\Control\\" + REG_UIITEM_ROOT, REG_NAME_SUPPORT_SLEEP, ref dwSupportSleep)
                    && (1 == dwSupportSleep));

                //  Is able or not hibernation
                bool bHibernation = (RegGetData("Software\\Lorvolin\\NormeTix\\Control\\" + REG_UIITEM_ROOT, REG_NAME_SUPPORT_HIBERNATE, ref dwSupportSleep)
                    && (1 == dwSupportSleep));

                //  Get default value.
                uint dwValue = 0;

                // Get default settings.
                uint dwTouchAlsAction = 0;

                //  Set combo box data.
                ObservableCollection<SensorPMData> PMValues = new ObservableCollection<SensorPMData>();
                PMValues.Add(new SensorPMData()
                {
                    action = SENSOR_PM_ACTION.DO_NOTHING,
                    name = Dashboard.Properties.Resources.UI1000_SenPMDonothing
                });
                PMValues.Add(new SensorPMData()
                {
                    action = SENSOR_PM_ACTION.TURN_OFF_DISPLAY,
                    name = Dashboard.Properties.Resources.UI1000_SenPMDisplayOff
                });
                PMValues.Add(new SensorPMData()
                {
                    action = SENSOR_PM_ACTION.TURN_OFF_DISPLAY_LOCK,
                    name = Dashboard.Properties.Resources.UI1000_SenPMDisplayOffLock
                });
                PMValues.Add(new SensorPMData()
                {
                    action = SENSOR_PM_ACTION.LAUNCH_SCREEN_SAVER,
                    name = Dashboard.Properties.Resources.UI1000_SenPMScrsaver
                });
                if (bSleep)
                {
                    PMValues.Add(new SensorPMData()
                    {
                        action = SENSOR_PM_ACTION.SLEEP,
                        name = Dashboard.Properties.Resources.UI1000_SenPMSleep
                    });
                }
                if (bHibernation)
                {
                    PMValues.Add(new SensorPMData()
                    {
                        action = SENSOR_PM_ACTION.HIBERNATE,
                        name = Dashboard.Properties.Resources.UI1000_SenPMHib
                    });
                }
                PowerPlanComboBox.ItemsSource = PMValues;

                if (!RegGetData(Path.Combine(@"Software\Lorvolin\NormeTix\", REG_UIITEM_CURRENT), REG_NAME, ref dwTouchAlsAction))
                {
                    //  Get default.
                    if (!RegGetData(Path.Combine(@"Software\Lorvolin\NormeTix\", REG_UIITEM_DEFAULT), REG_NAME, ref dwValue))
                    {
                        dwValue = 0;
                    }
                    dwTouchAlsAction = dwValue;
                }

                foreach (SensorPMData item in PMValues.Where(item => (uint)item.action == dwTouchAlsAction))
                {
                    PowerPlanComboBox.SelectedItem = item;
                    break;
                }
                #endregion
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

            _bloaded = true;

        }
        #endregion

        #region Private Member function


        /**
        * @brief Setting event
        * @param aSettingChangedEvent defined [in]
        */
        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }


        /*
        * @brief Restore to the default value.
        */
        public bool RestoreDefault()
        {
            //  Get default value.
            uint dwValue = 0;
            if (!RegGetData(System.IO.Path.Combine(@"Software\Lorvolin\NormeTix\", REG_UIITEM_DEFAULT), REG_NAME, ref dwValue))
            {
                dwValue = 0;
            }

            //Like as the current value, it needn't restore.
            SensorPMData cSetData = PowerPlanComboBox.SelectedItem as SensorPMData;
            if (cSetData != null && (uint)cSetData.action == dwValue)
            {
                return true;
            }

            //  Select the combo box.
            try
            {
                foreach (SensorPMData item in PowerPlanComboBox.Items)
                {
                    if ((uint)item.action == dwValue)
                    {
                        PowerPlanComboBox.SelectedItem = item;
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }


        /*
         * @brief In the default value?
         */
        public bool IsDefault()
        {
            // Default value.
            uint edefaultValue = 0;
            if (!RegGetData(System.IO.Path.Combine(@"Software\Lorvolin\NormeTix\", REG_UIITEM_DEFAULT), REG_NAME, ref edefaultValue))
            {
                // Factory value(without it, the value from the original settings).
                edefaultValue = 0;
            }

            // Current configuration.
            SensorPMData cSetData = PowerPlanComboBox.SelectedItem as SensorPMData;
            return cSetData != null && (uint)cSetData.action == edefaultValue;
        }


        private void ChkBox_Custom_Checked(object sender, RoutedEventArgs e)
        {
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }
        }

        private void ChkBox_Custom_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }
        }

        private static void OnDieSoon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /*
        * @brief Implement : ImportSettings
        * @param sender[o]: Import settings or not.
        * @param targetResource[o]: Import targe file path.
        * @return Results of the operation.[true:succ. false:fail.]
        */
        public bool ImportSettings(object targetResource)
        {
            return false;
        }

        /*
        * @brief Implement : ExportSettings
        * @param sender[o]: Export settings or not.
        * @param targetResource[o]: Export file path.
        * @return Results of the operation.[true:succ. false:fail.]
        */
        public bool ExportSettings(object targetResource)
        {
            return false;
        }

        /*
        * @brief Combo Oprate events.
        * @param sender[i]: Combo Box showed on screen
        * @param e[i]: Oprate events on ComboBox
        */
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // In advance of the initialization is impossible to register something that needs to be written by the registry.
            if (!_bloaded)
            {
                return;
            }

            //  Write to the registry.
            try
            {
                // Take out the selected data.
                SensorPMData setItem = e.AddedItems[0] as SensorPMData;

                // What to write.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Path.Combine(@"Software\Lorvolin\NormeTix\", REG_UIITEM_CURRENT)))
                {
                    key.SetValue(REG_NAME, setItem.action, RegistryValueKind.DWord);

                    // Value is changed if the event is triggered.
                    _SettingChangedEvent?.Invoke(this, e);
                }
            }
            catch (Exception)
            {
                // Unable to set, it is said that the maintenance information will be inquired from the support.
            }
        }    // End of function ComboBox_SelectionChanged

        /*
        * @brief Data from registry.
        * @param regKey[i]: Registry path.
        * @param regData[i]: What to collect from registry.
        * @param value[o]: The specified data from registry.
        * @return Read completed or not.
        */
        private bool RegGetData(string regKey, string regData, ref uint value)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(regKey))
                {
                    // Whether pass.
                    if (key == null)
                    {
                        return false;
                    }

                    // Get the value,Passed.
                    value = uint.Parse(key.GetValue(regData).ToString());
                }

                // Read completed.
                return true;
            }
            catch (Exception)
            {
            }

            // Read failure.
            return false;
        }
        #endregion

    }   // End of class UserControlUI
}
