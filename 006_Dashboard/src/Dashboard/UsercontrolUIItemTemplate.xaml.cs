/*
 * A frame for one UI item plugin. SetItem places the plugin's panel under a title and shows the
 * help and restore-default buttons according to DLLInfo. SetItemVisibilitySettings binds the
 * frame's enabled state, visibility and admin combo-box index to a new UIItemDataContext. The
 * admin combo box writes the chosen setting into the shared _UIItemVisibilityInfoList under
 * _DLLPath and saves it through AdminSettingXML. For that reason SetItemDLLPath must be called
 * before the admin combo box can be used meaningfully.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dashboard
{
    /// <summary>
    /// UserControlUIItemTemplate.xaml の相互作用ロジック
    /// </summary>
    public partial class UserControlUIItemTemplate : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="CommonCtrl">共通制御処理クラスのポインタ</param>
        public UserControlUIItemTemplate(ICommonControl CommonCtrl)
        {
            InitializeComponent();

            // With a null CommonCtrl, _CommonCtrl stays null and the later methods that call
            // GetDashboardDataContext will throw.
            if (CommonCtrl == null)
            {
                return;
            }
            _CommonCtrl = CommonCtrl;

            DataContext = _CommonCtrl.GetDashboardDataContext();
        }

        /// <summary>
        /// uiItemのセット
        /// </summary>
        /// <param name="aPlugin">プラグインポインタ</param>
        public void SetItem(IPlugin aPlugin)
        {
            // Stored even when null. A null plugin adds no panel, and GetPluginType then returns
            // null.
            _Plugin = aPlugin;

            if (_Plugin != null)
            {
                // 一部のUIItemは、Pluginの設定によるので。Pluginのポインタを持つ
                if (aPlugin.DLLInfo.ItemName != null && aPlugin.DLLInfo.ItemName != "")
                {
                    UIItemTitle.Content = aPlugin.DLLInfo.ItemName;
                    // The help button's text is the title followed by its existing content.
                    UIItemHelpButton.Content = UIItemTitle.Content.ToString() + UIItemHelpButton.Content.ToString();

                    if (aPlugin.DLLInfo.DisplayHelpIcon == true && aPlugin.DLLInfo.HelpLink != null)
                    {
                        try
                        {
                            // GetHelpFile serves as a check: if it throws, the help button stays
                            // hidden.
                            _CommonCtrl.GetDashboardDataContext().GetHelpFile(_Plugin.DLLInfo.HelpLink);
                            UIItemHelpButton.Visibility = Visibility.Visible;
                        }
                        catch(Exception e)
                        {
                            UIItemHelpButton.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        UIItemHelpButton.Visibility = Visibility.Collapsed;
                    }

                    if (aPlugin.DLLInfo.DisplayRestoreButton == true)
                    {
                        UIItemRestoreDefaultButton.Visibility = Visibility.Visible;

                        // Each SetItem call that shows the restore button adds one more
                        // SettingChanged subscription, which keeps the button's enabled state up
                        // to date.
                        _Plugin.SettingChangedEvent += new SettingChangedEventHandler(SettingChanged);

                        // Restore is disabled while the plugin already reports its default
                        // settings.
                        if (_Plugin.IsDefault())
                        {
                            UIItemRestoreDefaultButton.IsEnabled = false;
                        }
                        else
                        {
                            UIItemRestoreDefaultButton.IsEnabled = true;
                        }
                    }
                    else
                    {
                        UIItemRestoreDefaultButton.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    UIItemTitle.Visibility = Visibility.Collapsed;
                    UIItemHelpButton.Visibility = Visibility.Collapsed;
                    UIItemRestoreDefaultButton.Visibility = Visibility.Collapsed;
                }
                UIItemContent.Children.Add(aPlugin.DLLInfo.Panel);
            }
        }
        
        /// <summary>
        /// uiItemのDLLパスのセット
        /// </summary>
        /// <param name="aDLLPath">DLLパス</param>
        public void SetItemDLLPath(string aDLLPath)
        {
            // Used as the key for matching _UIItemVisibilityInfoList entries and as the item name
            // given to UIItemDataContext in AdminSettings.
            _DLLPath = aDLLPath;
        }

        /// <summary>
        /// uiItemの表示/非表示、有効/無効設定
        /// </summary>
        /// <param name="aVisibilitySetting">表示設定</param>
        public void SetItemVisibilitySettings(VisibilitySetting aVisibilitySetting , string aUIItemName)
        {
            var tmpDashboardDataContext = _CommonCtrl.GetDashboardDataContext();
            // Each call makes a new context, and the three bindings below are pointed at it,
            // replacing the earlier ones.
            _UIItemDataContext = new UIItemDataContext(ref tmpDashboardDataContext, aVisibilitySetting, aUIItemName);
            // The enum value becomes the combo-box index, so the enum order must match the order
            // of the combo-box items.
            _UIItemDataContext.ItemSelected = (int)aVisibilitySetting;

            Binding myBinding;


            myBinding = new Binding();
            myBinding.Path = new System.Windows.PropertyPath("ItemEnabled");
            myBinding.Source = _UIItemDataContext;
            UIItemWrapGrid.SetBinding(UIElement.IsEnabledProperty, myBinding);

            myBinding = new Binding();
            myBinding.Path = new System.Windows.PropertyPath("ItemVisibility");
            myBinding.Source = _UIItemDataContext;
            UIItemWrapGrid.SetBinding(UIElement.VisibilityProperty, myBinding);

            myBinding = new Binding();
            myBinding.Path = new System.Windows.PropertyPath("ItemSelected");
            myBinding.Source = _UIItemDataContext;
            UIItemAdminSettingsComboBox.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedIndexProperty, myBinding);
        }

        #region ボタンクリック時動作
        /// <summary>
        /// Helpボタン Clicked
        /// </summary>
        /// <param name="sender">クリックされたオブジェクト</param>
        /// <param name="e">RoutedEventArgs</param>
        private void ButtonHelp_Clicked(object sender, RoutedEventArgs e)
        {
            // The help button is visible only when HelpLink is non-null, so _Plugin and its
            // HelpLink are set whenever this runs.
            _CommonCtrl.GetDashboardDataContext().OpenHelpFile(_Plugin.DLLInfo.HelpLink);
        }

        /// <summary>
        /// アイテムリストア処理
        /// </summary>
        /// <param name="sender">クリックされたオブジェクト</param>
        /// <param name="e">RoutedEventArgs</param>
        private void UIItemRestoreDefaultButton_Click(object sender, RoutedEventArgs e)
        {
            if(_Plugin != null)
            {
                // Restoring relies on the plugin raising SettingChangedEvent to update the restore
                // button.
                _Plugin.RestoreDefault();
            }
        }
        #endregion

        #region void SettingChanged(object sender, RoutedEventArgs e)
        /// <summary>
        /// SettingChanged
        /// </summary>
        /// <param name="sender">変更がfireされたオブジェクト</param>
        /// <param name="e">RoutedEventArgs</param>
        void SettingChanged(object sender,RoutedEventArgs e)
        {
            // The restore button is enabled only while the plugin's settings differ from the
            // defaults.
            if (_Plugin.IsDefault())
            {
                UIItemRestoreDefaultButton.IsEnabled = false;
            }
            else
            {
                UIItemRestoreDefaultButton.IsEnabled = true;
            }
        }
        #endregion

        #region 管理者設定
        /// <summary>
        /// 管理者設定開始処理
        /// </summary>
        /// <param name="sender">クリックされたオブジェクト</param>
        /// <param name="e">RoutedEventArgs</param>
        private void UIItemAdminSettingsComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The flag starts true, so the first selection change saves at once and clears it.
            // Every later change opens the drop-down and detaches this handler, and the save
            // happens only when the drop-down closes.
            if (_UIItemAdminSettingsComboBoxInit == false)
            {
                UIItemAdminSettingsComboBox.IsDropDownOpen = true;
                UIItemAdminSettingsComboBox.SelectionChanged -= UIItemAdminSettingsComboBox_SelectionChanged;
                return;
            }

            _UIItemAdminSettingsComboBoxInit = false;

            AdminSettings();
        }

        /// <summary>
        /// 管理者設定終了処理
        /// </summary>
        /// <param name="sender">クリックされたオブジェクト</param>
        /// <param name="e">RoutedEventArgs</param>
        private void UIItemAdminSettingsComboBox_DropDownClosed(object sender, EventArgs e)
        {
            // Saves the current index on every close, then reattaches the handler that the
            // later-change path detached.
            AdminSettings();
            UIItemAdminSettingsComboBox.SelectionChanged += UIItemAdminSettingsComboBox_SelectionChanged;
        }

        /// <summary>
        /// 管理者設定
        /// </summary>
        private void AdminSettings()
        {
            // Non-administrators change nothing and write no file.
            if (!_CommonCtrl.GetDashboardDataContext().Administrator)
            {
                return;
            }

            bool _AlreadyExist = false;
            // Every entry whose UiItemPath equals _DLLPath is updated, not only the first one.
            foreach (UIItemVisibilityInfo _VisibilityInfo in _CommonCtrl.GetDashboardDataContext()._UIItemVisibilityInfoList)
            {
                if (_DLLPath == _VisibilityInfo.UiItemPath)
                {
                    _VisibilityInfo.Setting = (VisibilitySetting)UIItemAdminSettingsComboBox.SelectedIndex;
                    _AlreadyExist = true;
                }
            }

            if (_AlreadyExist == false)
            {
                // A new entry also rebinds this frame, with _DLLPath as the item name, so the
                // index, visibility and enabled state follow the new setting.
                SetItemVisibilitySettings((VisibilitySetting)UIItemAdminSettingsComboBox.SelectedIndex, _DLLPath);
                var _NewVisibilityInfo = new UIItemVisibilityInfo();
                _NewVisibilityInfo.UiItemPath = _DLLPath;
                _NewVisibilityInfo.Setting = (VisibilitySetting)UIItemAdminSettingsComboBox.SelectedIndex;
                _CommonCtrl.GetDashboardDataContext()._UIItemVisibilityInfoList.Add(_NewVisibilityInfo);
            }

            AdminSettingXML XMLManager = new AdminSettingXML();
            // The whole dashboard context is written to the temporary settings file after each
            // change.
            XMLManager.MakeXMLFile(_CommonCtrl.GetDashboardDataContext(), CommonConstant.SETTING_TEMPFILE_NAME);
        }

        #endregion

        /// <summary>
        /// Pluginで生成したインスタンスの型を取得する
        /// </summary>
        /// <returns>インスタンスの型</returns>
        public Type GetPluginType()
        {
            // Null when no plugin is set. Otherwise it is the runtime type of the plugin's panel,
            // not the plugin's own type.
            return _Plugin?.DLLInfo.Panel.GetType();
        }

        private IPlugin _Plugin;
        private string _DLLPath;
        private ICommonControl _CommonCtrl;

        // 管理者設定ComboBox初期化フラグ
        private bool _UIItemAdminSettingsComboBoxInit = true;

        /// <summary>
        /// Replaced by every SetItemVisibilitySettings call, and it is the source of the three
        /// bindings.
        /// </summary>
        private UIItemDataContext _UIItemDataContext;
    }
}
