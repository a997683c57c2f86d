/*
 * Code-behind for a panel that shows the LID mode, the LCD-off time lag and, where the library
 * reports ALS, the ALS enable flag and level. It reads these values from the LIDMgrLib wrapper
 * into radio buttons, a combo box and a check box, then writes each user change back through the
 * same wrapper. LoadedSuccess is set only after every read maps onto a control, and each change
 * handler does nothing while it is false; handlers also clear it around their own rollbacks so
 * that undoing a failed write does not trigger another write. RestoreDefault and IsDefault fetch
 * the library defaults and either apply them to the controls or compare them with what is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dashboard;
using Dashboard.Ui0071.LIDMgrLib;

namespace Ui0071
{
    /// <summary>
    /// UserControlUI.xaml の相互作用ロジック
    /// </summary>
    public partial class UserControlUI : UserControl
    {
        private ICommonControl _CommonCtrl;

        /// <summary>
        /// These are the combo box positions of the four time-lag choices. They are used as
        /// SelectedIndex values, so they must follow the order of the combo's items. The
        /// constructor, RestoreDefault, IsDefault and the selection handler all translate through
        /// them.
        /// </summary>
        private const int TIMELAG_INDEX_1MIN = 0;
        private const int TIMELAG_INDEX_3MIN = 1;
        private const int TIMELAG_INDEX_5MIN = 2;
        private const int TIMELAG_INDEX_10MIN = 3;

        /// <summary>
        /// Created in the constructor when aCommonCtrl is non-null; every read and write of the LID
        /// settings goes through it.
        /// </summary>
        private ILIDMgrLibWrapper _lidmgrDll;

        /// <summary>
        /// Holds a single handler: SetSettingChangedEvent replaces it instead of adding to it.
        /// Every successful write invokes it with this control and the triggering event args.
        /// </summary>
        private event SettingChangedEventHandler _SettingChangedEvent;

        /// <summary>
        /// Stays false unless the constructor gets through every read and mapping. PluginDLL shows
        /// the panel only when it is true. The handlers treat false as "ignore this event", which
        /// is also how rollbacks stop re-entry.
        /// </summary>
        public bool LoadedSuccess { get; private set; }

        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();

            // With a null aCommonCtrl nothing is read and LoadedSuccess stays false.
            if (aCommonCtrl != null)
            {
                // CommonCtrlを取得する
                _CommonCtrl = aCommonCtrl;
                // CommonCtrlからDataContextを取得し、UserControlのDataContextとしてセットする
                this.DataContext = _CommonCtrl.GetDashboardDataContext();

                _lidmgrDll = new LIDMgrLibWrapper();
                // If the library does not initialize, the controls keep their XAML state and the
                // panel reports itself as not loaded.
                if (_lidmgrDll.DllInitialize())
                {
                    // The start values are the NOT_RESERVED members. Any value still outside the
                    // handled cases after the reads lands in a default branch below and stops
                    // loading.
                    LIDMgrLibDef.LID_MODE iLid_Mode = LIDMgrLibDef.LID_MODE.LIDMODE_NOT_RESERVED;
                    LIDMgrLibDef.LID_TIMELAG iLid_Timelag = LIDMgrLibDef.LID_TIMELAG.TIMELAG_NOT_RESERVED;
                    bool isAvailableALS = false;
                    bool isUsingALS = false;
                    LIDMgrLibDef.LID_AL_LEVEL eAlLVL = LIDMgrLibDef.LID_AL_LEVEL.LEVEL_NOT_RESERVED;

                    // Short-circuit order matters here. The ALS enable flag and level are fetched
                    // only when IsAvailableALS reports ALS, so without it only the first three
                    // calls need to succeed. Any failed call returns with LoadedSuccess still
                    // false.
                    if (!_lidmgrDll.GetLastMode(ref iLid_Mode) || !_lidmgrDll.GetLastLCDOffTimeLag(ref iLid_Timelag)
                            || !_lidmgrDll.IsAvailableALS(ref isAvailableALS) || (isAvailableALS && (!_lidmgrDll.IsEnableUsingALS(ref isUsingALS) || !_lidmgrDll.GetLastLevel(ref eAlLVL))))
                    {
                        return;
                    }

                    // Checking buttons here sends nothing back to the library, because the
                    // handlers ignore events until LoadedSuccess is set at the end.
                    if (!CheckModeButton(iLid_Mode))
                    {
                        return;
                    }

                    // Example: TIMELAG_5M selects index 2. An unlisted value returns, which leaves
                    // the panel unloaded even though a mode button is already checked.
                    switch (iLid_Timelag)
                    {
                        case LIDMgrLibDef.LID_TIMELAG.TIMELAG_1M:
                            this.ComboBoxTimeLag.SelectedIndex = TIMELAG_INDEX_1MIN;
                            break;
                        case LIDMgrLibDef.LID_TIMELAG.TIMELAG_3M:
                            this.ComboBoxTimeLag.SelectedIndex = TIMELAG_INDEX_3MIN;
                            break;
                        case LIDMgrLibDef.LID_TIMELAG.TIMELAG_5M:
                            this.ComboBoxTimeLag.SelectedIndex = TIMELAG_INDEX_5MIN;
                            break;
                        case LIDMgrLibDef.LID_TIMELAG.TIMELAG_10M:
                            this.ComboBoxTimeLag.SelectedIndex = TIMELAG_INDEX_10MIN;
                            break;
                        default:
                            return;
                    }

                    // The visibility of gridMgnLight becomes the record of ALS support that
                    // RestoreDefault and IsDefault test later.
                    if (isAvailableALS)
                    {
                        gridMgnLight.Visibility = Visibility.Visible;

                        checkBoxMgnLight.IsChecked = isUsingALS;
                        // Only HIGH and LOW have buttons; any other level stops loading.
                        switch (eAlLVL)
                        {
                            case LIDMgrLibDef.LID_AL_LEVEL.LEVEL_HIGH:
                                btnLevelHight.IsChecked = true;
                                break;
                            case LIDMgrLibDef.LID_AL_LEVEL.LEVEL_LOW:
                                btnLevelLow.IsChecked = true;
                                break;
                            default:
                                return;
                        }
                    }
                    else
                    {
                        gridMgnLight.Visibility = Visibility.Collapsed;
                    }
                    // Set last so that no handler acts on the values assigned above.
                    LoadedSuccess = true;

                }

            }

           

        }

        /// <summary>
        /// Controlからの設定値の変更時に発火するイベント
        /// </summary>
        /// <param name="aSettingChangedEvent">コントロールからの設定値の変更時の処理</param>
        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            // Replaces any earlier handler. Passing null stops notifications, since every
            // invocation checks for null first.
            _SettingChangedEvent = aSettingChangedEvent;
        }

        /// <summary>
        /// Checks the radio button of the given lid mode; false for a mode that has none.
        /// </summary>
        private bool CheckModeButton(LIDMgrLibDef.LID_MODE mode)
        {
            // Used by the constructor, by RestoreDefault and by the failed-write rollback in
            // ChkBox_Custom_Checked. Whether checking a button also writes to the library depends
            // on LoadedSuccess at that moment.
            switch (mode)
            {
                case LIDMgrLibDef.LID_MODE.LIDMODE_QUICK:
                    btnJustNow.IsChecked = true;
                    break;
                case LIDMgrLibDef.LID_MODE.LIDMODE_DELAY:
                    btnTimeLag.IsChecked = true;
                    break;
                case LIDMgrLibDef.LID_MODE.LIDMODE_DISABLE:
                    btnNever.IsChecked = true;
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// デフォルトへ戻す
        /// </summary>
        /// <returns></returns>
        public bool RestoreDefault()
        {
            // All defaults are read before any control changes, so a failed read leaves the panel
            // as it was. An unhandled value found later can still return false after earlier
            // controls were already set.
            LIDMgrLibDef.LID_MODE iLid_Mode = LIDMgrLibDef.LID_MODE.LIDMODE_NOT_RESERVED;
            LIDMgrLibDef.LID_TIMELAG iLid_Timelag = LIDMgrLibDef.LID_TIMELAG.TIMELAG_NOT_RESERVED;
            bool isUsingALS = false;
            LIDMgrLibDef.LID_AL_LEVEL eAlLVL = LIDMgrLibDef.LID_AL_LEVEL.LEVEL_NOT_RESERVED;

            // && binds tighter than ||, so the ALS defaults are read only when gridMgnLight is
            // visible, which means the constructor found ALS support.
            if (!_lidmgrDll.GetDefaultMode(ref iLid_Mode) || !_lidmgrDll.GetDefaultLCDOffTimeLag(ref iLid_Timelag)
            || (gridMgnLight.Visibility==Visibility.Visible) && (!_lidmgrDll.GetDefaultEnableUsingALS(ref isUsingALS) || !_lidmgrDll.GetDefaultLevel(ref eAlLVL)))
            {
                return false;
            }

            // LoadedSuccess is left true here, unlike in the rollback paths, so any change
            // handlers on these controls run for each value that actually changes.
            if (!CheckModeButton(iLid_Mode))
            {
                return false;
            }

            switch (iLid_Timelag)
            {
                case LIDMgrLibDef.LID_TIMELAG.TIMELAG_1M:
                    this.ComboBoxTimeLag.SelectedIndex = TIMELAG_INDEX_1MIN;
                    break;
                case LIDMgrLibDef.LID_TIMELAG.TIMELAG_3M:
                    this.ComboBoxTimeLag.SelectedIndex = TIMELAG_INDEX_3MIN;
                    break;
                case LIDMgrLibDef.LID_TIMELAG.TIMELAG_5M:
                    this.ComboBoxTimeLag.SelectedIndex = TIMELAG_INDEX_5MIN;
                    break;
                case LIDMgrLibDef.LID_TIMELAG.TIMELAG_10M:
                    this.ComboBoxTimeLag.SelectedIndex = TIMELAG_INDEX_10MIN;
                    break;
                default:
                    return false;
            }
            if (gridMgnLight.Visibility == Visibility.Visible)
            {
                checkBoxMgnLight.IsChecked = isUsingALS;
                switch (eAlLVL)
                {
                    case LIDMgrLibDef.LID_AL_LEVEL.LEVEL_HIGH:
                        btnLevelHight.IsChecked = true;
                        break;
                    case LIDMgrLibDef.LID_AL_LEVEL.LEVEL_LOW:
                        btnLevelLow.IsChecked = true;
                        break;
                    default:
                        return false;
                }
            }
            return true;
        }

        public bool IsDefault()
        {
            // Fetches the same defaults as RestoreDefault and returns true only if every visible
            // control already shows them. A failed read or an unhandled value counts as not
            // default.
            LIDMgrLibDef.LID_MODE iLid_Mode = LIDMgrLibDef.LID_MODE.LIDMODE_NOT_RESERVED;
            LIDMgrLibDef.LID_TIMELAG iLid_Timelag = LIDMgrLibDef.LID_TIMELAG.TIMELAG_NOT_RESERVED;
            bool isUsingALS = false;
            LIDMgrLibDef.LID_AL_LEVEL eAlLVL = LIDMgrLibDef.LID_AL_LEVEL.LEVEL_NOT_RESERVED;

            if (!_lidmgrDll.GetDefaultMode(ref iLid_Mode) || !_lidmgrDll.GetDefaultLCDOffTimeLag(ref iLid_Timelag)
            || (gridMgnLight.Visibility == Visibility.Visible) && (!_lidmgrDll.GetDefaultEnableUsingALS(ref isUsingALS) || !_lidmgrDll.GetDefaultLevel(ref eAlLVL)))
            {
                return false;
            }

            switch (iLid_Mode)
            {
                case LIDMgrLibDef.LID_MODE.LIDMODE_QUICK:
                    // IsChecked is bool?, and false == IsChecked holds only for an explicit false,
                    // so a null state is not counted as a mismatch here.
                    if (false == btnJustNow.IsChecked) { return false; }
                    break;
                case LIDMgrLibDef.LID_MODE.LIDMODE_DELAY:
                    if (false == btnTimeLag.IsChecked) { return false; }
                    break;
                case LIDMgrLibDef.LID_MODE.LIDMODE_DISABLE:
                    if (false == btnNever.IsChecked) { return false; }
                    break;
                default:
                    return false;
            }

            // Example: a TIMELAG_3M default passes only when SelectedIndex is 1.
            switch (iLid_Timelag)
            {
                case LIDMgrLibDef.LID_TIMELAG.TIMELAG_1M:
                    if (TIMELAG_INDEX_1MIN != this.ComboBoxTimeLag.SelectedIndex) { return false; }
                    break;
                case LIDMgrLibDef.LID_TIMELAG.TIMELAG_3M:
                    if (TIMELAG_INDEX_3MIN != this.ComboBoxTimeLag.SelectedIndex) { return false; }
                    break;
                case LIDMgrLibDef.LID_TIMELAG.TIMELAG_5M:
                    if (TIMELAG_INDEX_5MIN != this.ComboBoxTimeLag.SelectedIndex) { return false; }
                    break;
                case LIDMgrLibDef.LID_TIMELAG.TIMELAG_10M:
                    if (TIMELAG_INDEX_10MIN != this.ComboBoxTimeLag.SelectedIndex) { return false; }
                    break;
                default:
                    return false;
            }

            if (gridMgnLight.Visibility == Visibility.Visible)
            {
                // With the lifted comparison, a null IsChecked differs from either bool, so it
                // counts as not default.
                if (isUsingALS != checkBoxMgnLight.IsChecked) { return false; }

                switch (eAlLVL)
                {
                    case LIDMgrLibDef.LID_AL_LEVEL.LEVEL_HIGH:
                        if (false == btnLevelHight.IsChecked) { return false; }
                        break;
                    case LIDMgrLibDef.LID_AL_LEVEL.LEVEL_LOW:
                        if (false == btnLevelLow.IsChecked) { return false; }
                        break;
                    default:
                        return false;
                }
            }
            return true;
        }

        private void ChkBox_Custom_Checked(object sender, RoutedEventArgs e)
        {
            // Ignores events raised during construction and during this class's own rollbacks.
            if (LoadedSuccess)
            {
                try
                {
                    // A sender that is not a RadioButton throws here. That exception, like the one
                    // thrown for an unknown name below, is swallowed by the catch, so nothing is
                    // written.
                    RadioButton radio = (RadioButton)sender;
                    if (radio != null)
                    {
                        LIDMgrLibDef.LID_MODE eLid_Mode = LIDMgrLibDef.LID_MODE.LIDMODE_NOT_RESERVED;

                        switch (radio.Name)
                        {
                            case "btnJustNow":
                                eLid_Mode = LIDMgrLibDef.LID_MODE.LIDMODE_QUICK;
                                break;

                            case "btnTimeLag":
                                eLid_Mode = LIDMgrLibDef.LID_MODE.LIDMODE_DELAY;
                                break;

                            case "btnNever":
                                // The notice is shown before the request, so it appears even if
                                // the write then fails.
                                MessageBox.Show(Dashboard.Properties.Resources.UI0071_PowerConsumption, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME);
                                eLid_Mode = LIDMgrLibDef.LID_MODE.LIDMODE_DISABLE;
                                break;

                            default:
                                throw new Exception();
                        }

                        // On success the dashboard is notified. On failure the clicked button is
                        // unchecked and the last mode is read again so the matching button can be
                        // checked.
                        if (_lidmgrDll.SetRequestMode(eLid_Mode))
                        {
                            if (_SettingChangedEvent != null)
                            {
                                _SettingChangedEvent(this, e);
                            }
                        }
                        else
                        {
                            radio.IsChecked = false;
                            LIDMgrLibDef.LID_MODE eLast_Mode = LIDMgrLibDef.LID_MODE.LIDMODE_NOT_RESERVED;
                            // LoadedSuccess is cleared around the re-check so that checking the
                            // previous button does not send another request. If GetLastMode fails,
                            // the clicked button stays unchecked and the previous mode is not
                            // shown.
                            if (_lidmgrDll.GetLastMode(ref eLast_Mode))
                            {
                                LoadedSuccess = false;
                                CheckModeButton(eLast_Mode);
                                LoadedSuccess = true;
                            }
                            MessageBox.Show(Dashboard.Properties.Resources.UI0048_Msg_ChangeModeFail, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }


        }

        /// <summary>
        /// Writes the level of the checked button (High or Low) and notifies on success. Unknown
        /// senders throw into the catch.
        /// </summary>
        private void ChkBox_Level_Checked(object sender, RoutedEventArgs e)
        {
            if (LoadedSuccess)
            {
                try
                {
                    RadioButton radio = (RadioButton)sender;
                    if (radio != null)
                    {
                        LIDMgrLibDef.LID_AL_LEVEL eAlLVL = LIDMgrLibDef.LID_AL_LEVEL.LEVEL_NOT_RESERVED;

                        switch (radio.Name)
                        {
                            case "btnLevelHight":
                                eAlLVL = LIDMgrLibDef.LID_AL_LEVEL.LEVEL_HIGH;
                                break;

                            case "btnLevelLow":
                                eAlLVL = LIDMgrLibDef.LID_AL_LEVEL.LEVEL_LOW;
                                break;

                            default:
                                throw new Exception();
                        }

                        if (_lidmgrDll.SetRequestLevel(eAlLVL))
                        {
                            if (_SettingChangedEvent != null)
                            {
                                _SettingChangedEvent(this, e);
                            }
                        }
                        else
                        {
                            // With two levels, a failed write checks the other button. For
                            // example, a failed LOW request re-checks High, with handlers muted so
                            // that this does not send a HIGH request.
                            LoadedSuccess = false;
                            (radio == btnLevelLow ? btnLevelHight : btnLevelLow).IsChecked = true;
                            LoadedSuccess = true;
                            MessageBox.Show(Dashboard.Properties.Resources.UI0048_Msg_ChangeModeFail, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

        }

        private void checkBoxMgnLight_Checked(object sender, RoutedEventArgs e)
        {
            if (LoadedSuccess)
            {
                CheckBox checkBox = (CheckBox)sender;
                // Sends the box's current state, with a null IsChecked treated as off. This
                // handler has no try/catch, so an exception from the cast or the library leaves
                // it.
                if (_lidmgrDll.EnableUsingALS(checkBox.IsChecked==true))
                {
                    if (_SettingChangedEvent != null)
                    {
                        _SettingChangedEvent(this, e);
                    }
                }
                else
                {
                    LoadedSuccess = false;
                    // On failure the box is flipped back to the opposite of what the user set,
                    // with handlers muted so the flip is not sent.
                    checkBox.IsChecked = checkBox.IsChecked != true;
                    LoadedSuccess = true;
                    MessageBox.Show(Dashboard.Properties.Resources.UI0048_Msg_ChangeModeFail, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }
            }
        }

        private void ComboBoxTimeLag_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (LoadedSuccess)
            {
                try
                {
                    ComboBox combo = (ComboBox)sender;

                    LIDMgrLibDef.LID_TIMELAG iLid_Timelag = LIDMgrLibDef.LID_TIMELAG.TIMELAG_NOT_RESERVED;

                    // A SelectedIndex of -1 (no selection) or any index beyond the four mapped
                    // ones throws into the catch, so nothing is sent.
                    switch (combo.SelectedIndex)
                    {
                        case TIMELAG_INDEX_1MIN:
                            iLid_Timelag = LIDMgrLibDef.LID_TIMELAG.TIMELAG_1M;
                            break;

                        case TIMELAG_INDEX_3MIN:
                            iLid_Timelag = LIDMgrLibDef.LID_TIMELAG.TIMELAG_3M;
                            break;

                        case TIMELAG_INDEX_5MIN:
                            iLid_Timelag = LIDMgrLibDef.LID_TIMELAG.TIMELAG_5M;
                            break;

                        case TIMELAG_INDEX_10MIN:
                            iLid_Timelag = LIDMgrLibDef.LID_TIMELAG.TIMELAG_10M;
                            break;

                        default:
                            throw new Exception();
                    }

                    if (_lidmgrDll.SetRequestLCDOffTimeLag(iLid_Timelag))
                    {
                        if (_SettingChangedEvent != null)
                        {
                            _SettingChangedEvent(this, e);
                        }
                    }
                    else
                    {
                        // RemovedItems holds the previous selection. Restoring it with
                        // LoadedSuccess cleared puts the combo back without sending the old value
                        // again. If nothing was removed, the failed choice stays selected.
                        if (e.RemovedItems.Count > 0)
                        {
                            LoadedSuccess = false;
                            combo.SelectedItem = e.RemovedItems[0];
                            LoadedSuccess = true;
                        }
                        MessageBox.Show(Dashboard.Properties.Resources.UI0048_Msg_ChangeModeFail, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                    }
                }
                catch (Exception)
                {
                }
            }
        }




        /// <summary>
        /// 設定値のインポート
        /// </summary>
        /// <param name="targetResource">targetResource</param>
        /// <returns>成功か失敗か</returns>
        public bool ImportSettings(Object targetResource)
        {
            return false;
        }

        /// <summary>
        /// 設定値のエクスポート
        /// </summary>
        /// <param name="targetResource">targetResource</param>
        /// <returns>成功か失敗か</returns>
        public bool ExportSettings(Object targetResource)
        {
            return false;
        }
    }
}
