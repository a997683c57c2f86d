/*
 * Shows a choice of machine operating mode (standard, high, low) as a radio-button group and
 * applies the chosen mode through the MiscDLL firmware object held by the dashboard data context.
 * The constructor asks the firmware which modes can be switched to and which one is active, shows
 * only the supported buttons, and sets LoadedSuccess only after every query has passed. After
 * that, checking a button runs ChkBox_Custom_Checked, whether the check comes from the user,
 * RestoreDefault or PDAliasCommand. That handler sends the new mode and raises the setting-changed
 * event when the write succeeds.
 */
using Dashboard;
using Lorvolin.Misc;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Ui0051
{
    public partial class UserControlUI : UserControl
    {
        private ICommonControl _CommonCtrl = null;
        /// <summary>
        /// Stays false until the constructor reaches its end, and the Checked handler uses it to
        /// ignore the IsChecked changes made while loading.
        /// </summary>
        public bool LoadedSuccess { get; private set; } = false;

        /// <summary>
        /// Holds one handler at a time; SetSettingChangedEvent replaces it, and the Checked handler
        /// invokes it only after a successful firmware write.
        /// </summary>
        private event SettingChangedEventHandler _SettingChangedEvent;

        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();
            if (aCommonCtrl != null)
            {
                _CommonCtrl = aCommonCtrl;
                this.DataContext = _CommonCtrl.GetDashboardDataContext();

                // Each firmware call reports two status values, the returned byte and rc, and its
                // results are used only when both are zero.
                CMiscDLL ETM = _CommonCtrl.GetDashboardDataContext().MiscDLL;

                byte rc = 0;
                ushort ChangeModeSupportedFlag = 0;
                ushort SupportMode1 = 0, SupportMode2 = 0, SupportMode3 = 0, SupportMode4 = 0;

                // Command 3 asks which modes can be switched to, and the answer comes back as a
                // bit mask in ChangeModeSupportedFlag.
                ushort ETMSettingsCmd = 3;
                ushort ETMSettingsSubCmd = 0;

                byte bSuc = (ETM.GetETMSettings(ref rc, ETMSettingsCmd, ETMSettingsSubCmd, ref ChangeModeSupportedFlag,
                                                ref SupportMode1, ref SupportMode2, ref SupportMode3, ref SupportMode4));
                // Any failure returns with LoadedSuccess still false, leaving every button as the
                // XAML declares it.
                if ((0 != bSuc) || (0 != rc))
                {
                    return;
                }

                // Each mode is one bit: 1 for standard, 4 for high and 32 for low. For example, a
                // mask of 37 (1 + 4 + 32) shows all three buttons, and a mask of 5 shows standard
                // and high only.
                bool changeModeFlag_ModeStandard = (((ChangeModeSupportedFlag) & (1)) == 1);
                bool changeModeFlag_ModeLow = (((ChangeModeSupportedFlag) & (32)) == 32);
                bool changeModeFlag_ModeHigh = (((ChangeModeSupportedFlag) & (4)) == 4);

                // Standard must be supported, because RestoreDefault and IsDefault treat it as the
                // default mode.
                if (changeModeFlag_ModeStandard == false)
                {
                    return;
                }

                // With standard as the only mode there is nothing to choose, so the page is not
                // loaded.
                if ((changeModeFlag_ModeLow == false)
                    && (changeModeFlag_ModeHigh == false))
                {
                    return;
                }

                // Standard is always visible at this point, because the checks above return
                // otherwise.
                gridStd.Visibility = (changeModeFlag_ModeStandard == true) ? Visibility.Visible : Visibility.Collapsed;
                gridLow.Visibility = (changeModeFlag_ModeLow == true) ? Visibility.Visible : Visibility.Collapsed;
                gridHigh.Visibility = (changeModeFlag_ModeHigh == true) ? Visibility.Visible : Visibility.Collapsed;

                ushort NumOfChangeMode = 0;
                // Command 4 reads the active mode into NumOfChangeMode, and the same command
                // number is used with SetETMPolicy to write it.
                ETMSettingsCmd = 4;

                bSuc = ETM.GetETMSettings(ref rc, ETMSettingsCmd, ETMSettingsSubCmd, ref NumOfChangeMode,
                                                ref SupportMode1, ref SupportMode2, ref SupportMode3, ref SupportMode4);
                if ((0 != bSuc) || (0 != rc))
                {
                    return;
                }

                // Checking a button here raises Checked, but the handler returns early because
                // LoadedSuccess is still false, so nothing is written to the firmware while
                // loading.
                switch (NumOfChangeMode)
                {
                    case (byte)ETM_OEM.MODE_STANDARD:
                        btnStd.IsChecked = true;
                        break;
                    case (byte)ETM_OEM.MODE_LOW:
                        btnLow.IsChecked = true;
                        break;
                    case (byte)ETM_OEM.MODE_HIGH:
                        btnHigh.IsChecked = true;
                        break;
                    // An active mode that is not one of the three leaves LoadedSuccess false.
                    default:
                        return;
                }

                LoadedSuccess = true;
            }
        }

        /// <summary>
        /// Implementation of ICommonUi.SetSettingChangedEvent
        /// </summary>
        /// <param name="aSettingChangedEvent"></param>
        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }

        /// <summary>
        /// Checking btnStd raises its Checked handler, which writes the standard mode to the
        /// firmware. If btnStd is already checked, no Checked event occurs and nothing is sent, and
        /// the method returns true either way.
        /// </summary>
        public bool RestoreDefault()
        {
            btnStd.IsChecked = true;
            return true;
        }

        /// <summary>
        /// Reads only the button state, not the firmware.
        /// </summary>
        public bool IsDefault()
        {
            if (btnStd.IsChecked == true) return true;
            return false;
        }

        private void ChkBox_Custom_Checked(object sender, RoutedEventArgs e)
        {
            if (LoadedSuccess == false)
            {
                return;
            }

            try
            {
                // The radio button's Name decides which mode is sent. Any other sender throws, the
                // catch below absorbs it, and nothing is sent.
                RadioButton RdnButton = (RadioButton)sender;
                if (RdnButton != null)
                {
                    ushort NumOfChangeMode = 0;
                    switch (RdnButton.Name)
                    {
                        case "btnStd":
                            {
                                NumOfChangeMode = (ushort)ETM_OEM.MODE_STANDARD;
                                break;
                            }
                        case "btnHigh":
                            {
                                NumOfChangeMode = (ushort)ETM_OEM.MODE_HIGH;
                                break;
                            }
                        case "btnLow":
                            {
                                NumOfChangeMode = (ushort)ETM_OEM.MODE_LOW;
                                break;
                            }
                        default:
                            {
                                throw new Exception();
                            }
                    }

                    CMiscDLL ETM = _CommonCtrl.GetDashboardDataContext().MiscDLL;

                    byte rc = 0;

                    ushort ETMSettingsCmd = 4;
                    ushort ETMSettingsSubCmd = 0;

                    // Command 4 with subcommand 0 writes the mode, and the last three arguments
                    // are passed as zero.
                    byte bSuc = (ETM.SetETMPolicy(ref rc, ETMSettingsCmd, ETMSettingsSubCmd, NumOfChangeMode, 0, 0, 0));
                    // Listeners hear of the change only when both status values are zero.
                    if ((0 == bSuc) && (0 == rc))
                    {
                        _SettingChangedEvent?.Invoke(this, e);
                    }
                    else
                    {
                        // On failure the clicked button is unchecked so that it does not show a
                        // mode the firmware refused, and a message is shown.
                        RdnButton.IsChecked = false;
                        MessageBox.Show(Dashboard.Properties.Resources.UI0048_Msg_ChangeModeFail, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// This page supports neither import nor export, so both always report false.
        /// </summary>
        public bool ImportSettings(System.Object targetResource)
        {
            return false;
        }

        public bool ExportSettings(System.Object targetResource)
        {
            return false;
        }

        /// <summary>
        /// Handles text commands from the dashboard. "Get" returns the checked mode's ETM_OEM
        /// value, and "Set" checks a button by name or number. Anything unmatched returns -1,
        /// including an empty argument list or a hidden mode.
        /// </summary>
        public int PDAliasCommand(string cmd, string[] args, bool offline)
        {
            switch (cmd)
            {
                case "Get":
                {
                    // If no button is checked, control falls through to the final -1.
                    if (btnStd.IsChecked == true) return ((int)ETM_OEM.MODE_STANDARD);
                    if (btnHigh.IsChecked == true) return ((int)ETM_OEM.MODE_HIGH);
                    if (btnLow.IsChecked == true) return ((int)ETM_OEM.MODE_LOW);
                    break;
                }
                case "Set":
                {
                    if (args.Length == 0) break;
                    // Matching ignores case, so "HIGH", "high" and "2" all select the same button.
                    switch (args[0].ToLower())
                    {
                        case "0":
                        case "standard":
                        {
                            // A mode whose grid the constructor collapsed cannot be set. Checking
                            // the button runs ChkBox_Custom_Checked, which sends the mode to the
                            // firmware. The value returned is the mode constant, not a result read
                            // back from that call.
                            if (gridStd.Visibility != Visibility.Visible) break;
                            btnStd.IsChecked = true;
                            return ((int)ETM_OEM.MODE_STANDARD);
                        }
                        case "2":
                        case "high":
                        {
                            if (gridHigh.Visibility != Visibility.Visible) break;
                            btnHigh.IsChecked = true;
                            return ((int)ETM_OEM.MODE_HIGH);
                        }
                        case "5":
                        case "low":
                        {
                            if (gridLow.Visibility != Visibility.Visible) break;
                            btnLow.IsChecked = true;
                            return ((int)ETM_OEM.MODE_LOW);
                        }
                        default: break;
                    }
                    break;
                }
                default: break;
            }
            return -1;
        }
    }
}
