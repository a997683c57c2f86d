/*
 * Settings page with two check boxes that turn the low-temperature burn warning and the dust
 * warning on or off through the Ui0050Func tools. The current-value properties are not stored.
 * Each get runs a tool to read the state, and each set runs it to write, flipping the box back if
 * the write fails. Defaults are read from the tools once, when the control first loads, and the
 * boxes are refreshed from the tools every time the page becomes visible. User changes, restores
 * and refreshes all raise the setting-changed event installed through SetSettingChangedEvent.
 */
using Dashboard;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Ui0050
{
    public partial class UserControlUI : UserControl
    {
        /// <summary>
        ///  低温やけどの注意通知状態（初期値）取得関数
        /// </summary>
        private bool DefaultNotifyLowTemperatureBurns
        {
            get
            {
                // Starts as CMD_RESULT_FAILED, which ExecApp leaves untouched when it fails.
                int nResult = Ui0050Func.CMD_RESULT_FAILED;

                if (Ui0050Func.GetDefaultNotifyLowTemperatureBurns(ref nResult) == true)
                {
                    // Only an exit code of 1 means shown, so 0 or any other code counts as hidden.
                    return (nResult == Ui0050Func.NOTIFY_VALUE_SHOW ? true : false);
                }
                else
                {
                    // If the tool cannot answer, the constant 1 converts to true.
                    return Convert.ToBoolean(Ui0050Func.DEFAULT_VAL_NOTIFY_LOW_TEPMERATURE_BURNS);
                }
            }
        }

        /// <summary>
        ///  低温やけどの注意通知状態（現在値）取得関数
        /// </summary>
        private bool _bCurrentNotifyLowTemperatureBurns
        {
            // Each read starts the tool and may wait up to ten seconds, so IsDefault, the
            // visibility refresh and the restore run the tools again every time.
            get
            {
                int nResult = Ui0050Func.CMD_RESULT_FAILED;

                if (Ui0050Func.GetCurrentNotifyLowTemperatureBurns(ref nResult) == true)
                {
                    return (nResult == Ui0050Func.NOTIFY_VALUE_SHOW ? true : false);
                }
                else
                {
                    // Falls back to the default cached by UserControl_Loaded, or to the constant
                    // before that has run.
                    return _bDefaultNotifyLowTemperatureBurns;
                }
            }
            set
            {
                int nResult = Ui0050Func.CMD_RESULT_FAILED;

                // A run that fails, times out or exits with -1 counts as a failure, and any other
                // exit code counts as success. On failure the box is flipped back, because the
                // click has already changed it. Setting IsChecked in code does not raise Click, so
                // flipping it does not write again.
                if (Ui0050Func.SetCurrentNotifyLowTemperatureBurns(value, ref nResult) == false || nResult == Ui0050Func.CMD_RESULT_FAILED)
                {
                    // No message is shown during a dashboard-wide restore or while the box is not
                    // visible.
                    if (_CommonCtrl.GetDashboardDataContext().RestoreDefaultMode == false && checkNotifyLowTemperatureBurns.IsVisible == true)
                    {
                        // The box's Content text is inserted into the failure-message format.
                        System.Windows.MessageBox.Show(string.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, checkNotifyLowTemperatureBurns.Content.ToString()), Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, System.Windows.MessageBoxButton.OK);
                    }

                    // 値設定後、再度値を取得し反映させる
                    checkNotifyLowTemperatureBurns.IsChecked = !checkNotifyLowTemperatureBurns.IsChecked.Value;
                }
            }
        }

        /// <summary>
        ///  砂塵警告状態（初期値）取得関数
        /// </summary>
        private bool DefaultNotifyDust
        {
            get
            {
                int nResult = Ui0050Func.CMD_RESULT_FAILED;

                if (Ui0050Func.GetDefaultNotifyDust(ref nResult) == true)
                {
                    // Only an exit code of 1 means shown.
                    return (nResult == Ui0050Func.NOTIFY_VALUE_SHOW ? true : false);
                }
                else
                {
                    // If the dust tool cannot answer, the constant 1 converts to true.
                    return Convert.ToBoolean(Ui0050Func.DEFAULT_VAL_NOTIFY_DUST);
                }
            }
        }

        /// <summary>
        ///  砂塵警告状態（現在値）取得関数
        /// </summary>
        private bool _bCurrentNotifyDust
        {
            get
            {
                int nResult = Ui0050Func.CMD_RESULT_FAILED;

                if (Ui0050Func.GetCurrentNotifyDust(ref nResult) == true)
                {
                    return (nResult == Ui0050Func.NOTIFY_VALUE_SHOW ? true : false);
                }
                else
                {
                    // Falls back to the default cached by UserControl_Loaded.
                    return _bDefaultNotifyDust;
                }
            }
            set
            {
                int nResult = Ui0050Func.CMD_RESULT_FAILED;

                // Same failure rule and flip-back as the burn-warning setter, but run through the
                // dust tool.
                if (Ui0050Func.SetCurrentNotifyDust(value, ref nResult) == false || nResult == Ui0050Func.CMD_RESULT_FAILED)
                {
                    if (_CommonCtrl.GetDashboardDataContext().RestoreDefaultMode == false && checkNotifyDust.IsVisible == true)
                    {
                        System.Windows.MessageBox.Show(string.Format(Dashboard.Properties.Resources.FRAMEWORK_ERROR_SETTING_SET_FAILED, checkNotifyDust.Content.ToString()), Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, System.Windows.MessageBoxButton.OK);
                    }

                    // 値設定後、再度値を取得し反映させる
                    checkNotifyDust.IsChecked = !checkNotifyDust.IsChecked.Value;
                }
            }
        }


        // ============================================================
        // 設定データ
        // ============================================================
        // デフォルト値変数
        private bool _bDefaultNotifyLowTemperatureBurns = Convert.ToBoolean(Ui0050Func.DEFAULT_VAL_NOTIFY_LOW_TEPMERATURE_BURNS);
        /// <summary>
        /// Both defaults start from the constant 1, which converts to true, and UserControl_Loaded
        /// replaces them with the tools' answers.
        /// </summary>
        private bool _bDefaultNotifyDust = Convert.ToBoolean(Ui0050Func.DEFAULT_VAL_NOTIFY_DUST);

        #region [共通]

        /// <summary>
        /// 設定変更時に呼び出されるイベント
        /// </summary>
        private event SettingChangedEventHandler _SettingChangedEvent;

        /// <summary>
        /// Set only at the end of the constructor, and only when a common control was passed in.
        /// </summary>
        bool _bloaded = false;
        /// <summary>
        /// コントロールの読み込み成功/失敗
        /// </summary>
        public bool LoadedSuccess
        {
            get { return _bloaded; }
        }

        /// <summary>
        /// The current-value setters read RestoreDefaultMode through this field, and it stays null
        /// when the constructor got no common control.
        /// </summary>
        private ICommonControl _CommonCtrl = null;

        #endregion

        /// <summary>
        /// 起動済みかどうか
        /// </summary>
        private bool _bInitialized = false;

        #region DependencyProperty

        // 該当機能を識別するための値
        // ここから --------------------

        /// <summary>
        /// 機能変数の値を押下可否で使用するためにバインディングを行う際のプロパティ情報
        /// DieSoonとバインディングを行っている
        /// </summary>
        public static readonly DependencyProperty DieSoonProperty = DependencyProperty.Register("DieSoon", typeof(bool), typeof(UserControlUI), new UIPropertyMetadata(false, new PropertyChangedCallback(OnDieSoon)));
        /// <summary>
        /// Mirrors the data context's DieSoon through the one-way binding set up in the
        /// constructor. OnDieSoon does nothing, so the value only takes part in binding.
        /// </summary>
        public bool DieSoon
        {
            set { this.SetValue(DieSoonProperty, value); }
            get { return (bool)this.GetValue(DieSoonProperty); }
        }

        // ここまで --------------------
        #endregion

        #region 初期化

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="aCommonCtrl">インフラ機能が所有する共通設定情報</param>
        public UserControlUI(ICommonControl aCommonCtrl)
        {

            // 画面の初期化            
            InitializeComponent();

            // Without a common control, nothing is bound or hidden and LoadedSuccess stays false.
            if (aCommonCtrl != null)
            {

                // 共通設定情報データの格納
                _CommonCtrl = aCommonCtrl;

                // DataContextにダッシュボード情報を登録する

                this.DataContext = _CommonCtrl.GetDashboardDataContext();

                // リストア画面表示時、機能の無効化を行うのに必要なバインディング設定
                // ここから 可変箇所 --------------------
                Binding binding = new Binding();

                // 取得可能なデータの切り替えを行っている値と、機能アイテム下部で宣言している依存プロパティをBindingする
                binding.Source = _CommonCtrl.GetDashboardDataContext();
                // Source変数のdieSoon変数をうけとる
                binding.Path = new PropertyPath("DieSoon");
                // OneWay means the control reads DieSoon from the data context and never writes it
                // back.
                binding.Mode = BindingMode.OneWay;              // データの取得のみを行う為、OneWay指定
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;  // Trigger、UpdateSourceTrigger.PropertyChangedを指定しないと取得出来ない

                System.Windows.Data.BindingOperations.SetBinding(this, DieSoonProperty, binding);

                // ここまで 可変箇所 --------------------


                // 低温やけどの注意通知機能ツール、砂塵警告通知ツールの実行に必要なファイルが存在しなければ項目を非表示にする
                checkNotifyLowTemperatureBurns.Visibility = (Ui0050Func.IsExistExecApp_LowTemperatureBurns() == true ? Visibility.Visible : Visibility.Collapsed);
                // A box whose tool file is missing is collapsed, and being collapsed also makes
                // RestoreDefault skip it.
                checkNotifyDust.Visibility = (Ui0050Func.IsExistExecApp_Dust() == true ? Visibility.Visible : Visibility.Collapsed);

                // LoadedSuccess becomes true even if both boxes are collapsed. The plug-in never
                // builds the page in that case, because Load has already returned false.
                _bloaded = true;
            }
        }

        /// <summary>
        /// Implementation of ICommonUi.SetSettingChangedEvent
        /// </summary>
        /// <param name="aSettingChangedEvent"></param>
        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            // Replaces any earlier handler instead of adding to it.
            _SettingChangedEvent = aSettingChangedEvent;
        }

        #endregion

        #region 規定値の設定

        /// <summary>
        /// UI上の各項目に"規定値"設定クラス
        /// </summary>
        /// <returns>strue（正常終了）、false（異常時）</returns>
        public bool RestoreDefault()
        {
            // Before the first Loaded event (restore-default mode) the defaults are read here.
            UserControl_Loaded(this, null);
            // Visibility is Collapsed only for a box whose tool is missing, so an off-screen page
            // still restores its boxes.
            if (checkNotifyLowTemperatureBurns.Visibility == Visibility.Visible)
            {
                // The write runs the tool with the default value, and the box is then set to that
                // default as well.
                _bCurrentNotifyLowTemperatureBurns = _bDefaultNotifyLowTemperatureBurns;
                checkNotifyLowTemperatureBurns.IsChecked = _bDefaultNotifyLowTemperatureBurns;
            }
            if (checkNotifyDust.Visibility == Visibility.Visible)
            {
                _bCurrentNotifyDust = _bDefaultNotifyDust;
                checkNotifyDust.IsChecked = _bDefaultNotifyDust;
            }

            // 通知状態が変更した事を通知する為、ハンドラ処理を行う
            if (_SettingChangedEvent != null)
            {
                // The event is raised with null arguments, even when neither item was visible.
                _SettingChangedEvent(this, null);
            }

            return true;
        }

        /// <summary>
        /// 現在の各項目の設定値が"規定値"そのものであるかを取得する
        /// </summary>
        /// <returns>true（規定値である）、false（規定値ではない）</returns>
        public bool IsDefault()
        {
            //「規定値」と「現設定の各設定値」を比較する
            if (_bDefaultNotifyLowTemperatureBurns == _bCurrentNotifyLowTemperatureBurns
                && _bDefaultNotifyDust == _bCurrentNotifyDust)
            {
                // Each current-value read starts its tool, so this comparison can take up to
                // twenty seconds. When a tool is missing, its read falls back to the cached
                // default, so that item always matches.
                return true;
            }

            return false;
        }

        /// <summary>
        /// 該当機能を識別するための値が格納されている為、不要な箇所に関しては空読みすればよい
        /// </summary>
        /// <param name="d">該当機能依存プロパティ</param>
        /// <param name="e">不明</param>
        private static void OnDieSoon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Pluginのインターフェイスの取得

        /// <summary>
        /// インポート処理
        /// </summary>
        /// <param name="targetResource"></param>
        /// <returns></returns>
        public bool ImportSettings(System.Object targetResource)
        {
            // This page supports neither import nor export, so both always report false.
            return false;
        }

        /// <summary>
        /// エクスポート処理
        /// </summary>
        /// <param name="targetResource"></param>
        /// <returns></returns>
        public bool ExportSettings(System.Object targetResource)
        {
            return false;
        }

        #endregion

        #region [低温やけどの注意]

        /// <summary>
        /// 低温やけどの注意チェックボックスクリック時
        /// </summary>
        /// <param name="sender">（参照用）チェックボックス</param>
        /// <param name="e">（参照用）イベント</param>
        private void checkNotifyLowTemperatureBurns_Click(object sender, RoutedEventArgs e)
        {
            // 画面のクリック状態(CheckState.Checked：表示, UICheckBox.CheckState.Unchecked:表示しない)を変更する
            _bCurrentNotifyLowTemperatureBurns = ((CheckBox)sender).IsChecked.Value ? Convert.ToBoolean(Ui0050Func.NOTIFY_VALUE_SHOW) : Convert.ToBoolean(Ui0050Func.NOTIFY_VALUE_HIDE);

            // 通知状態が変更した事を通知する為、ハンドラ処理を行う
            if (_SettingChangedEvent != null)
            {
                // The assignment above has already run the tool, because Convert.ToBoolean maps 1
                // to true and 0 to false and so passes the box state straight through. The event
                // is raised whether or not that write succeeded.
                _SettingChangedEvent(this, e);
            }
        }

        #endregion

        #region [砂塵警告]

        /// <summary>
        /// 砂塵警告チェックボックスクリック時
        /// </summary>
        /// <param name="sender">（参照用）チェックボックス</param>
        /// <param name="e">（参照用）イベント</param>
        private void checkNotifyDust_Click(object sender, RoutedEventArgs e)
        {
            // 画面のクリック状態(CheckState.Checked：表示, UICheckBox.CheckState.Unchecked:表示しない)を変更する
            _bCurrentNotifyDust = ((CheckBox)sender).IsChecked.Value ? Convert.ToBoolean(Ui0050Func.NOTIFY_VALUE_SHOW) : Convert.ToBoolean(Ui0050Func.NOTIFY_VALUE_HIDE);

            // 通知状態が変更した事を通知する為、ハンドラ処理を行う
            if (_SettingChangedEvent != null)
            {
                // Works the same way as the burn-warning click, but through the dust tool.
                _SettingChangedEvent(this, e);
            }
        }

        #endregion

        #region 状態取得

        /// <summary>
        /// コントロールロード時
        /// </summary>
        /// <param name="sender">（参照用）コントロール</param>
        /// <param name="e">（参照用）イベント</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Defaults are read from the tools only on the first Loaded event, because WPF can
            // raise Loaded again when the control is re-added to the tree.
            if (_bInitialized == true)
            { return; }

            // 初期値取得
            _bDefaultNotifyLowTemperatureBurns = DefaultNotifyLowTemperatureBurns;
            _bDefaultNotifyDust = DefaultNotifyDust;

            _bInitialized = true;
        }

        /// <summary>
        /// 表示状態変更時
        /// </summary>
        /// <param name="sender">（参照用）コントロール</param>
        /// <param name="e">（参照用）イベント</param>
        private void StackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // 非表示から表示になったときのみ値取得を行う
            if ((bool)e.NewValue == true)
            {
                // Deferred through the dispatcher, so the tool runs and the event happen after the
                // visibility change has finished. Setting IsChecked in code raises no Click, so
                // this refresh writes nothing.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // 低温やけどの注意
                    checkNotifyLowTemperatureBurns.IsChecked = _bCurrentNotifyLowTemperatureBurns;

                    // 砂塵警告
                    checkNotifyDust.IsChecked = _bCurrentNotifyDust;

                    // 通知状態が変更した事を通知する為、ハンドラ処理を行う
                    if (_SettingChangedEvent != null)
                    {
                        // Uses null arguments, as RestoreDefault does.
                        _SettingChangedEvent(this, null);
                    }
                }
                ));
            }
        }

        #endregion
    }
}
