/*
 * Panel with one checkbox for the hold-mode notify setting, which is read and written through
 * HModeDllWrapper. The constructor initializes the wrapper and loads the stored value into the
 * checkbox, and only then sets _bloaded. The checkbox handlers do nothing while _bloaded is false,
 * so loading or reverting the box never writes back. When the user toggles the box, the new value
 * is written at once and, on success, the settings-changed event is raised.
 */
using Dashboard;
using Dashboard.HModeDll;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace Ui0045
{
    /// <summary>
    /// UserControlUI.xaml 的互動邏輯
    /// </summary>
    public partial class UserControlUI : UserControl
    {
        #region Fields
        private const bool DEFAULT_HOLDMODE_NOTIFY = true;
        private HModeDllWrapper _holdModeDll;

        /// <summary>
        /// Serves both as LoadedSuccess and as the switch that makes the checkbox handlers act.
        /// </summary>
        private bool _bloaded;

        private ICommonControl _CommonCtrl;

        private event SettingChangedEventHandler _SettingChangedEvent;
        #endregion

        #region Properties

        public bool LoadedSuccess
        {
            get { return this._bloaded; }
        }

        #endregion

        #region Constructors

        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();

            try
            {
                _holdModeDll = new HModeDllWrapper();
                _holdModeDll.DllInitialize();

                if (aCommonCtrl == null)
                {
                    // A null control returns after the wrapper is initialized but with _bloaded
                    // still false, so the item reports a failed load.
                    return ;
                }
                
                this._CommonCtrl = aCommonCtrl;
                this.DataContext = _CommonCtrl.GetDashboardDataContext();
                this.checkBoxHoldNotify.Content = Dashboard.Properties.Resources.UI0045_HoldModeNotify;

                // The result of LoadData is not checked. A failed read shows a message, but the
                // load still counts as successful and the checkbox keeps its initial state.
                LoadData();

                // Set last, so the Checked or Unchecked event raised when LoadData sets IsChecked
                // is ignored instead of writing the value back.
                this._bloaded = true;
            }
            catch (Exception)
            {
                return;
            }
        }
        #endregion

        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }

        public bool LoadData()
        {
            try
            {
                HModeDllWrapper.HoldModeUserSettings  holdModeUserSetting = new HModeDllWrapper.HoldModeUserSettings();
                _holdModeDll.GetHoldModeUserSettings(ref holdModeUserSetting);
                checkBoxHoldNotify.IsChecked = holdModeUserSetting.fHoldNotify;
            }
            catch (Exception)
            {
                MessageBox.Show(String.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_GET_FAILED,_CommonCtrl.ItemName()),
                    Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        public bool RestoreDefault()
        {
            // In restore-default mode the default is written to the wrapper directly. Otherwise
            // only the box is set; if that changes the box after load, the Checked handler writes
            // true and raises the settings-changed event.
            if (_CommonCtrl.GetDashboardDataContext().RestoreDefaultMode)
            {
                return ChangeNotifyMode(DEFAULT_HOLDMODE_NOTIFY);
            }
            else
            {
                checkBoxHoldNotify.IsChecked = DEFAULT_HOLDMODE_NOTIFY;
            }
            return true;
        }

        public bool IsDefault()
        {
            // IsChecked is nullable, and both null and false count as not default.
            if (checkBoxHoldNotify.IsChecked == DEFAULT_HOLDMODE_NOTIFY) return true;
            return false;
        }

        private bool ChangeNotifyMode(bool notify)
        {
            try
            {
                // A new settings struct carries only fHoldNotify; its other fields keep their zero
                // defaults when it is written.
                HModeDllWrapper.HoldModeUserSettings userSetting = new HModeDllWrapper.HoldModeUserSettings();
                userSetting.fHoldNotify = notify;
                _holdModeDll.SetHoldModeUserSettings(ref userSetting);
            }
            catch (Exception)
            {
                // The error is shown only after load or in restore-default mode. In other cases
                // the failure is reported only through the false return.
                if (_CommonCtrl.GetDashboardDataContext().RestoreDefaultMode || _bloaded)
                {
                    MessageBox.Show(
                        String.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED,_CommonCtrl.ItemName()),
                        Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }
                return false;
            }
            return true;
        }

        #region Private ui Event code

        private void ChkBox_HoldNotify_Checked(object sender, RoutedEventArgs e)
        {
            if (!_bloaded) return;
            if (!ChangeNotifyMode(true))
            {
                // The box is reverted with _bloaded false so the Unchecked handler doesn't write
                // false. For example, a failed write of true sets IsChecked back to false, the
                // Unchecked handler returns at once, and _bloaded is then restored.
                _bloaded = false;
                checkBoxHoldNotify.IsChecked = false;
                _bloaded = true;
                return;
            }
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }
        }

        private void ChkBox_HoldNotify_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!_bloaded) return;
            if (!ChangeNotifyMode(false))
            {
                // The same revert in the other direction: a failed write of false puts the check
                // back without a second write.
                _bloaded = false;
                checkBoxHoldNotify.IsChecked = true;
                _bloaded = true;
                return;
            }
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }
        }

        #endregion
        #region Export/Import Setting
        /// <summary>
        /// Both import and export return false without touching targetResource.
        /// </summary>
        public bool ImportSettings(object targetResource)
        {
            return false;
        }
        public bool ExportSettings(object targetResource)
        {
            return false;
        }
        #endregion
    }
}
