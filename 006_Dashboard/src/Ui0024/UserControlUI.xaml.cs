/*
 * Shows check boxes that turn the OffCharge and OffChargeACOnly options of the UsbCharge.exe tool
 * on or off. The tool lives in the item's control folder. The constructor runs the tool with no
 * arguments, and GetStatus decodes the exit-code bit flags into the model kind and the check box
 * states. Each change the handler processes runs the tool again with one enable or disable switch
 * and decodes the new exit code the same way. RestoreDefault and IsDefault compare the boxes with
 * the defaults GetStatus records.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Dashboard;
using Dashboard.Properties;

namespace Ui0024
{
    public partial class UserControlUI : UserControl
    {
        ICommonControl _CommonCtrl;

        /// <summary>
        /// GetStatus records these defaults. Both are false for every model it accepts, and
        /// _bDefaultAoC_AC is set only for the light model.
        /// </summary>
        bool _bDefaultAoC;
        bool _bDefaultAoC_AC;

        /// <summary>
        /// Each check box change sends exactly one of these switches as the tool's only argument.
        /// </summary>
        const string _ArgEnableAoC = "/OffCharge:Enable";
        const string _ArgDisableAoC = "/OffCharge:Disable";
        const string _ArgEnableAoC_AC = "/OffChargeACOnly:Enable";
        const string _ArgDisableAoC_AC = "/OffChargeACOnly:Disable";

        /// <summary>
        /// Bit flags in the tool's exit code. GetStatus needs the TOUGH or LIGHT bit and tests
        /// TOUGH first. RETVAL_ERROR is zero, so a zero exit code has neither bit and is rejected.
        /// </summary>
        const int RETVAL_TOUGH = 0x0100;                    // タフネスPCのモデル
        const int RETVAL_LIGHT = 0x0200;                    // ライトノートPCのモデル
        const int RETVAL_ON_CHG = 0x0001;               // 電源接続状態でのUSB Charge機能検出可否取得
        const int RETVAL_OFF_CHG = 0x0002;               // バッテリによる動作状態でのUSB Charge機能検出可否取得
        const int RETVAL_OFF_AC = 0x0004;                  // バッテリによる動作時のAoC機能AC動作時検出可否取得
        const int RETVAL_EXIST_USB = 0x1000;               // USB Charge機能検出/未検出 内容
        const int RETVAL_ERROR = 0x0000;


        /// <summary>
        /// While false, ChkBox_Custom_Checked skips the tool but still raises the settings-changed
        /// event. GetStatus and the rollback clear it around every IsChecked assignment they make.
        /// </summary>
        bool _bExexuteUsbCharge = true;
        bool _bShowDialog = true;

        // 共通リソースの利用可否状態
        public bool LoadedSuccess { get; private set; }

        /// <summary>
        /// Set by GetStatus: true for the tough model, which hides the AC-only row so that only
        /// chkAoC counts.
        /// </summary>
        public bool IsTouchMode { get; private set; }

        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();
            if (aCommonCtrl == null)
                return;

            _CommonCtrl = aCommonCtrl;
            this.DataContext = _CommonCtrl.GetDashboardDataContext();

            try
            {
                // Runs the tool only to read the current state. WaitForExit blocks the
                // constructing thread until the tool ends.
                using (Process process = Process.Start(new ProcessStartInfo()
                {
                    FileName = "UsbCharge.exe",
                    WorkingDirectory = Path.Combine(_CommonCtrl.GetDashboardDataContext().ControlFolderPath, "Ui0024"),
                    CreateNoWindow = false,
                    WindowStyle = ProcessWindowStyle.Hidden
                }))
                {
                    process.WaitForExit();
                    GetStatus(process.ExitCode);
                }
                // The AC-only box is usable only while chkAoC is checked; a null IsChecked counts
                // as unchecked.
                chkAoC_AC.IsEnabled = chkAoC.IsChecked == true;
            }
            catch (Exception)
            {
                // Any failure, including GetStatus rejecting the exit code, leaves LoadedSuccess
                // false.
                return;
            }

            LoadedSuccess = true; 
        }

        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }

        private event SettingChangedEventHandler _SettingChangedEvent = null;

        /// <summary>
        /// Only boxes that differ from their defaults are changed. When ChkBox_Custom_Checked
        /// handles such a change, it runs the tool with the matching switch and skips the info
        /// dialog and warning whenever RestoreDefaultMode is set.
        /// </summary>
        public bool RestoreDefault()
        {
            if (IsTouchMode)
            {
                if (chkAoC.IsChecked != _bDefaultAoC)
                    chkAoC.IsChecked = _bDefaultAoC;
            }
            else
            {
                if (chkAoC.IsChecked != _bDefaultAoC)
                    chkAoC.IsChecked = _bDefaultAoC;

                if (chkAoC_AC.IsChecked != _bDefaultAoC_AC)
                    chkAoC_AC.IsChecked = _bDefaultAoC_AC;
            }

            return true;
        }
        /// <summary>
        /// A null IsChecked never equals a bool default, so an indeterminate box counts as not
        /// default.
        /// </summary>
        public bool IsDefault()
        {
            if (IsTouchMode)
                return chkAoC.IsChecked == _bDefaultAoC;

            if (chkAoC.IsChecked != _bDefaultAoC)
                return false;

            if (chkAoC_AC.IsChecked != _bDefaultAoC_AC)
                return false;

            return true;
        }

        public int PDAliasCommand(string cmd, string[] args, bool offline)
        {
            // no command of its own ("Default" is answered by BaseItems)
            return -1;
        }


        private void ChkBox_Custom_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox chkBox = sender as CheckBox;

                // False during GetStatus and the rollback below, so those changes do not reach the
                // tool.
                if (_bExexuteUsbCharge)
                {

                    // A null state throws into the catch, and with IsChecked null the catch leaves
                    // the box as it is.
                    if (chkBox.Name == null || chkBox.IsChecked == null) throw new Exception();

                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = "UsbCharge.exe";
                    startInfo.WorkingDirectory = Path.Combine(_CommonCtrl.GetDashboardDataContext().ControlFolderPath, "Ui0024");
                    startInfo.CreateNoWindow = false;
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                    switch (chkBox.Name)
                    {
                        // Turning chkAoC on enables the AC-only box and, outside restore-default
                        // mode, shows a bulleted notice built from four resource strings. Turning
                        // it off disables that box.
                        case nameof(chkAoC):
                            if ((bool)chkBox.IsChecked)
                            {
                                chkAoC_AC.IsEnabled = true;
                                startInfo.Arguments = _ArgEnableAoC;

                                if (!_CommonCtrl.GetDashboardDataContext().RestoreDefaultMode &&
                                    _bShowDialog)
                                {
                                    StringBuilder strbMsg = new StringBuilder();
                                    strbMsg.AppendLine(Dashboard.Properties.Resources.UI0024_IDS_TEXT_INFO_ALWAYSONCHARGING_0);

                                    strbMsg.AppendLine();
                                    strbMsg.Append('・');
                                    strbMsg.AppendLine(Dashboard.Properties.Resources.UI0024_IDS_TEXT_INFO_ALWAYSONCHARGING_1);
                                    strbMsg.Append('・');
                                    strbMsg.AppendLine(Dashboard.Properties.Resources.UI0024_IDS_TEXT_INFO_ALWAYSONCHARGING_2);
                                    strbMsg.Append('・');
                                    strbMsg.Append(Dashboard.Properties.Resources.UI0024_IDS_TEXT_INFO_ALWAYSONCHARGING_3);
                                    MessageBox.Show(
                                        strbMsg.ToString(),
                                        Dashboard.Properties.Resources.UI0024_IDS_TEXT_INFO_ALWAYSONCHARGING,
                                        MessageBoxButton.OK);
                                }
                            }
                            else
                            {
                                chkAoC_AC.IsEnabled = false;
                                startInfo.Arguments = _ArgDisableAoC;
                            }
                            break;
                        case nameof(chkAoC_AC):
                            if ((bool)chkBox.IsChecked)
                            {
                                startInfo.Arguments = _ArgEnableAoC_AC;
                            }
                            else
                            {
                                startInfo.Arguments = _ArgDisableAoC_AC;
                            }
                            break;
                        default:
                            // Any other sender throws and goes to the rollback.
                            throw new Exception();
                    }

                    int code;
                    using (Process process = Process.Start(startInfo))
                    {
                        process.WaitForExit();
                        code = process.ExitCode;
                    }
                    // Example: exit code 0x1206 has RETVAL_EXIST_USB set, so outside
                    // restore-default mode the warning is shown. GetStatus then still applies the
                    // light-model bits 0x0206.
                    if ((code & RETVAL_EXIST_USB) == RETVAL_EXIST_USB
                        && _CommonCtrl.GetDashboardDataContext().RestoreDefaultMode == false)
                    {
                        MessageBox.Show(
                            Dashboard.Properties.Resources.UI0024_IDS_TEXT_WARNING
                            , Dashboard.Properties.Resources.UI0024_ItemName
                            , MessageBoxButton.OK);
                    }
                    // Resyncs the boxes from the state the tool reports. An exit code without the
                    // TOUGH or LIGHT bit throws here, and the change is rolled back.
                    GetStatus(code);
                }
            }
            catch(Exception)
            {
                // Rollback flips the box back with the flag cleared, so the nested run of this
                // handler skips the tool. It then returns before the settings-changed event below.
                CheckBox chkBox = sender as CheckBox;
                if (_bExexuteUsbCharge && chkBox != null && chkBox.IsChecked != null)
                {
                    _bExexuteUsbCharge = false;
                    chkBox.IsChecked = !chkBox.IsChecked;
                    chkAoC_AC.IsEnabled = chkAoC.IsChecked == true;
                    _bExexuteUsbCharge = true;
                }
                return;
            }
            // Reached only after the tool ran and its exit code was accepted, or when the flag was
            // cleared.
            _SettingChangedEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Example: code 0x0102 is the tough model, giving IsTouchMode true, the AC-only row
        /// collapsed and chkAoC checked. Code 0x0204 is the light model, giving chkAoC unchecked
        /// and chkAoC_AC checked. A code with both model bits takes the tough branch.
        /// </summary>
        private void GetStatus(int code)
        {
            if ((code & RETVAL_TOUGH) == RETVAL_TOUGH)
            {
                IsTouchMode = true;
                _bDefaultAoC = false;

                borderAoC_AC.Visibility = Visibility.Collapsed;
                chkAoC_AC.Visibility = Visibility.Collapsed;
                _bExexuteUsbCharge = false;
                chkAoC.IsChecked = (code & RETVAL_OFF_CHG) == RETVAL_OFF_CHG;
                _bExexuteUsbCharge = true;
            }
            else if ((code & RETVAL_LIGHT) == RETVAL_LIGHT)
            {
                IsTouchMode = false;
                _bDefaultAoC = false;
                _bDefaultAoC_AC = false;

                _bExexuteUsbCharge = false;
                chkAoC.IsChecked = (code & RETVAL_OFF_CHG) == RETVAL_OFF_CHG;
                chkAoC_AC.IsChecked = (code & RETVAL_OFF_AC) == RETVAL_OFF_AC;
                _bExexuteUsbCharge = true;
            }
            else
            {
                // Both callers catch this: the constructor then leaves LoadedSuccess false, and
                // the handler rolls the change back.
                throw new Exception();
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
