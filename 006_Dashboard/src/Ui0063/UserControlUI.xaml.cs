  /*
   * A WPF panel that fills itself once, in the constructor, with system details from a GetPCInfo
   * instance. It shows the model, serial number, expansion areas, OS, BIOS, EC and dock. Each
   * query that fails shows the shared "unknown" resource string instead of a value. The
   * expansion-area type and the dock return code decide which rows are visible. LoadedSuccess
   * becomes true only when the constructor finishes, and PluginDLL uses it to decide whether to
   * show the panel. The settings button starts the external program that Ui0063Func locates. The
   * default-state checks always report true, and import and export always report false.
   */
  using System.Windows;
  using System.Windows.Controls;
  using System.Diagnostics;
  using System.IO;
  using Dashboard;

namespace Ui0063
{
    /// <summary>
    /// UserControlUI.xaml の相互作用ロジック
    /// </summary>
    public partial class UserControlUI : UserControl
    {
        #region DependencyProperty

        /// <summary>
        /// Defaults to false. Its change callback OnDieSoon has an empty body, so setting the
        /// property only stores the value.
        /// </summary>
        public static readonly DependencyProperty DieSoonProperty =
            DependencyProperty.Register("DieSoon", typeof(bool), typeof(UserControlUI),
                new UIPropertyMetadata(false, OnDieSoon));

        public bool DieSoon
        {
            get { return (bool)GetValue(DieSoonProperty); }
            set { SetValue(DieSoonProperty, value); }
        }

        #endregion DependencyProperty

        /// <summary>
        /// 初期化に成功したか
        /// </summary>
        public bool LoadedSuccess
        {
            // Becomes true only on the constructor's last line. It stays false when a null control
            // was passed or when any earlier step throws.
            get { return _bloaded; }
        }

        //  Constructor

        public UserControlUI(ICommonControl aCommonCtrl)
        {
            // Must come first: the named XAML elements used below exist only after this call.
            InitializeComponent();

            // With null, the constructor returns before any query, and LoadedSuccess stays false.
            if (aCommonCtrl == null)
                return;

            _CommonCtrl = aCommonCtrl;

            // XAML bindings in this control then resolve against the shared dashboard context.
            DataContext = _CommonCtrl.GetDashboardDataContext();

            // その他初期化メソッド呼び出し
            RestoreDefault();

            //  ラベルの連結
            labelLeftExpansionModelTitle.Content = "  " + labelLeftExpansionModelTitle.Content;
            // Each sub-row title gets two leading spaces added to its existing XAML text, so
            // "Model" becomes "  Model". This runs once per instance, so the spaces do not build
            // up.
            labelLeftExpansionSerialTitle.Content = "  " + labelLeftExpansionSerialTitle.Content;
            labelRightExpansionModelTitle.Content = "  " + labelRightExpansionModelTitle.Content;
            labelRightExpansionSerialTitle.Content = "  " + labelRightExpansionSerialTitle.Content;
            labelRearExpansionModelTitle.Content = "  " + labelRearExpansionModelTitle.Content;
            labelRearExpansionSerialTitle.Content = "  " + labelRearExpansionSerialTitle.Content;
            labelPalmExpansionModelTitle.Content = "  " + labelPalmExpansionModelTitle.Content;
            labelPalmExpansionSerialTitle.Content = "  " + labelPalmExpansionSerialTitle.Content;
            labelFrontExpansionModelTitle.Content = "  " + labelFrontExpansionModelTitle.Content;
            labelFrontExpansionSerialTitle.Content = "  " + labelFrontExpansionSerialTitle.Content;
            labelToughExpansionModelTitle.Content = "  " + labelToughExpansionModelTitle.Content;
            labelToughExpansionSerialTitle.Content = "  " + labelToughExpansionSerialTitle.Content;
            labelDockModelTitle.Content = "  " + labelDockModelTitle.Content;
            labelDockSerialTitle.Content = "  " + labelDockSerialTitle.Content;
            labelDockECTitle.Content = "  " + labelDockECTitle.Content;

            // PC情報取得クラスを取得
            var aGetPCInfo = new Dashboard.UiItem.Ui0063.PCInfo.GetPCInfo();


            // 本体型番の取得
            (bool iStatus, string strModelNumber) = aGetPCInfo.GetModelNumber();
            // The status decides what is shown, but strModelNumber is read again later for the
            // dock type 3 check, whatever this status was.
            if (iStatus) {
                textModelValue.Text = strModelNumber;
            }
            else {
                textModelValue.Text = Dashboard.Properties.Resources.UI0063_Unknown;
            }

            // 本体シリアル番号取得
            (bool iSerialStatus, string strSerialNumber) = aGetPCInfo.GetSerialNumber();
            // The same pattern as the model number: on failure the text shows the unknown string.
            if (iSerialStatus) {
                textSerialValue.Text = strSerialNumber;
            }
            else {
                textSerialValue.Text = Dashboard.Properties.Resources.UI0063_Unknown;
            }

            // エキスパンション状態
            switch (aGetPCInfo.CheckExpansionAreaType())
            {
                // Each area is queried with a fixed number for this type: left 3, right 2, rear 1
                // and palm 4. Front and tough are hidden.
                case Dashboard.UiItem.Ui0063.PCInfo.GetPCInfo.ExpansionAreaType.FM211:
                    #region エキスパンションスロットタイプ(アップグレードベイ装着)

                    // leftのエキスパンション
                    labelLeftExpansionTitle.Visibility = Visibility.Visible;
                    // SetExpansionAreaInfo receives element names, not references, because it
                    // looks each element up with FindName.
                    SetExpansionAreaInfo(3, labelLeftExpansionModelTitle.Name, textLeftExpansionValue.Name, textLeftExpansionModelValue.Name, textLeftExpansionSerialValue.Name);

                    // rightのエキスパンション
                    labelRightExpansionTitle.Visibility = Visibility.Visible;
                    SetExpansionAreaInfo(2, labelRightExpansionModelTitle.Name, textRightExpansionValue.Name, textRightExpansionModelValue.Name, textRightExpansionSerialValue.Name);

                    // rearのエキスパンション
                    labelRearExpansionTitle.Visibility = Visibility.Visible;
                    SetExpansionAreaInfo(1, labelRearExpansionModelTitle.Name, textRearExpansionValue.Name, textRearExpansionModelValue.Name, textRearExpansionSerialValue.Name);

                    // paligのエキスパンション
                    labelPalmExpansionTitle.Visibility = Visibility.Visible;
                    SetExpansionAreaInfo(4, labelPalmExpansionModelTitle.Name, textPalmExpansionValue.Name, textPalmExpansionModelValue.Name, textPalmExpansionSerialValue.Name);

                    // Frontのエキスパンション
                    labelFrontExpansionTitle.Visibility = Visibility.Hidden;
                    // Hidden, not Collapsed, so these rows keep their layout space.
                    labelFrontExpansionModelTitle.Visibility = Visibility.Hidden;

                    // Toughのエキスパンション
                    labelToughExpansionTitle.Visibility = Visibility.Hidden;
                    labelToughExpansionModelTitle.Visibility = Visibility.Hidden;

                    #endregion エキスパンションスロットタイプ(アップグレードベイ装着)

                    break;

                // The numbers here mean different areas than in the other case: rear 1, front 2,
                // tough 3. So 2 queries the front area here but the right area there.
                case Dashboard.UiItem.Ui0063.PCInfo.GetPCInfo.ExpansionAreaType.FM216:
                    #region エキスパンションスロットタイプ(エキスパンションモジュール装着)

                    // rearのエキスパンション
                    labelRearExpansionTitle.Visibility = Visibility.Visible;
                    SetExpansionAreaInfo(1, labelRearExpansionModelTitle.Name, textRearExpansionValue.Name, textRearExpansionModelValue.Name, textRearExpansionSerialValue.Name);

                    // Frontのエキスパンション
                    labelFrontExpansionTitle.Visibility = Visibility.Visible;
                    SetExpansionAreaInfo(2, labelFrontExpansionModelTitle.Name, textFrontExpansionValue.Name, textFrontExpansionModelValue.Name, textFrontExpansionSerialValue.Name);

                    // Toughのエキスパンション
                    labelToughExpansionTitle.Visibility = Visibility.Visible;
                    SetExpansionAreaInfo(3, labelToughExpansionModelTitle.Name, textToughExpansionValue.Name, textToughExpansionModelValue.Name, textToughExpansionSerialValue.Name);

                    // leftのエキスパンション
                    labelLeftExpansionTitle.Visibility = Visibility.Hidden;
                    labelLeftExpansionModelTitle.Visibility = Visibility.Hidden;

                    // rightのエキスパンション
                    labelRightExpansionTitle.Visibility = Visibility.Hidden;
                    labelRightExpansionModelTitle.Visibility = Visibility.Hidden;

                    // Palmのエキスパンション
                    labelPalmExpansionTitle.Visibility = Visibility.Hidden;
                    labelPalmExpansionModelTitle.Visibility = Visibility.Hidden;

                    #endregion エキスパンションスロットタイプ(エキスパンションモジュール装着)

                    break;

                // Every other type hides all six area titles and model titles. The value and
                // serial text blocks are left as they were.
                default:
                    #region 上記以外

                    labelLeftExpansionTitle.Visibility = Visibility.Hidden;
                    labelLeftExpansionModelTitle.Visibility = Visibility.Hidden;

                    labelRightExpansionTitle.Visibility = Visibility.Hidden;
                    labelRightExpansionModelTitle.Visibility = Visibility.Hidden;

                    labelRearExpansionTitle.Visibility = Visibility.Hidden;
                    labelRearExpansionModelTitle.Visibility = Visibility.Hidden;

                    labelPalmExpansionTitle.Visibility = Visibility.Hidden;
                    labelPalmExpansionModelTitle.Visibility = Visibility.Hidden;

                    labelFrontExpansionTitle.Visibility = Visibility.Hidden;
                    labelFrontExpansionModelTitle.Visibility = Visibility.Hidden;

                    labelToughExpansionTitle.Visibility = Visibility.Hidden;
                    labelToughExpansionModelTitle.Visibility = Visibility.Hidden;

                    #endregion 上記以外

                    break;
            }

            // OS情報取得
            var (OSStauts, OSInfomation1, OSInfomation2) = Dashboard.UiItem.Ui0063.PCInfo.GetPCInfo.GetOSInfo();

            // Row 14 of gridSystemInfo must exist. It gets 2* height for the two joined OS lines,
            // or 1* for the single unknown text.
            if (OSStauts)
            {
                gridSystemInfo.RowDefinitions[14].Height = new GridLength(2, GridUnitType.Star);
                // "\r" puts the two OS strings on separate lines.
                textOSValue.Text = OSInfomation1 + "\r" + OSInfomation2;
            }
            else
            {
                gridSystemInfo.RowDefinitions[14].Height = new GridLength(1, GridUnitType.Star);
                textOSValue.Text = Dashboard.Properties.Resources.UI0063_Unknown;
            }

            // Bios情報取得
            (bool BiosStatus, string BiosVersion) = aGetPCInfo.GetBIOSVersion();
            // BIOS and EC below follow the same success-or-unknown pattern.
            if (BiosStatus)
            {
                textBIOSValue.Text = BiosVersion;
            }
            else
            {
                textBIOSValue.Text = Dashboard.Properties.Resources.UI0063_Unknown;
            }

            // EC情報取得
            (bool ECStatus, string ECVersion) = aGetPCInfo.GetECVersion();
            if (ECStatus)
            {
                textECValue.Text = ECVersion;
            }
            else
            {
                textECValue.Text = Dashboard.Properties.Resources.UI0063_Unknown;
            }

            // ドッキング種類の取得
            (var status, int dockType) = aGetPCInfo.GetDockingType();

            // Success shows the dock rows and maps the type. UnSupport hides them. Any other code
            // shows the dock title with unknown text and skips the model, serial and EC queries.
            switch (status)
            {
                case Dashboard.UiItem.Ui0063.PCInfo.GetPCInfo.ReturnCode.Success:
                    {
                        // 取得成功
                        labelDockTitle.Visibility = Visibility.Visible;
                        // Rows are made visible first, so that type 0 below can hide them again.
                        textDockValue.Visibility = Visibility.Visible;
                        labelDockModelTitle.Visibility = Visibility.Visible;
                        switch (dockType)
                        {
                            // Type 0 hides the dock rows, but the model, serial and EC queries
                            // after the switch still run and fill their text.
                            case 0:
                                labelDockTitle.Visibility = Visibility.Hidden;
                                textDockValue.Visibility = Visibility.Hidden;
                                labelDockModelTitle.Visibility = Visibility.Hidden;
                                break;
                            case 1:
                                textDockValue.Text = Dashboard.Properties.Resources.UI0063_Docking_Keyboard;
                                break;
                            case 2:
                                textDockValue.Text = Dashboard.Properties.Resources.UI0063_Docking_VehicleDockAdaptor;
                                break;
                            // The text depends on the model number: "CF-33…" gives the
                            // vehicle-dock text, and any other model, or a failed lookup that
                            // returned text, gives the cradle-and-vehicle-dock text.
                            case 3:
                                // DM24と被るCF33はModel no先頭2桁で判定
                                if (strModelNumber.StartsWith("CF-33"))
                                {
                                    textDockValue.Text = Dashboard.Properties.Resources.UI0063_Docking_VehicleDock;
                                }
                                else
                                {
                                    textDockValue.Text = Dashboard.Properties.Resources.UI0063_Docking_CradleAndVehicleDock;
                                }
                                break;
                            case 4:
                                textDockValue.Text = Dashboard.Properties.Resources.UI0063_Docking_CradleAndVehicleDockLegacy;
                                break;
                            case 5:
                                textDockValue.Text = Dashboard.Properties.Resources.UI0063_Docking_PortReplicator;
                                break;
                            case 6:
                                textDockValue.Text = Dashboard.Properties.Resources.UI0063_Docking_VehicleDock;
                                break;
                            // An unknown type hides only the value text; the dock title and model
                            // title stay visible.
                            default:
                                textDockValue.Visibility = Visibility.Hidden;
                                break;
                        }

                        // ドッキング型番取得
                        (var GetDockModelStatus, string DockModelNumber) = aGetPCInfo.GetDockingModel();
                        // The model, serial and EC values each fall back to unknown on their own,
                        // so one failure does not affect the others.
                        if (GetDockModelStatus == Dashboard.UiItem.Ui0063.PCInfo.GetPCInfo.ReturnCode.Success)
                        {
                            textDockModelValue.Text = DockModelNumber;
                        }
                        else
                        {
                            textDockModelValue.Text = Dashboard.Properties.Resources.UI0063_Unknown;
                        }

                        // ドッキングシリアル番号取得
                        (var GetDockSerialStatus, string GetDockSerialNumber) = aGetPCInfo.GetDockingSerial();
                        if (GetDockSerialStatus == Dashboard.UiItem.Ui0063.PCInfo.GetPCInfo.ReturnCode.Success)
                        {
                            textDockSerialValue.Text = GetDockSerialNumber;
                        }
                        else
                        {
                            textDockSerialValue.Text = Dashboard.Properties.Resources.UI0063_Unknown;
                        }

                        // ドッキングEC情報取得
                        (var GetDockECStatus, string GetDockECVersion) = aGetPCInfo.GetDockingECVersion();
                        if (GetDockECStatus == Dashboard.UiItem.Ui0063.PCInfo.GetPCInfo.ReturnCode.Success)
                        {
                            textDockECValue.Text = GetDockECVersion;
                        }
                        else
                        {
                            textDockECValue.Text = Dashboard.Properties.Resources.UI0063_Unknown;
                        }
                        break;
                    }
                // Only the title, value and model-title elements are hidden here; the serial and
                // EC labels are left unchanged.
                case Dashboard.UiItem.Ui0063.PCInfo.GetPCInfo.ReturnCode.UnSupport:
                    {
                        // 未サポート
                        labelDockTitle.Visibility = Visibility.Hidden;
                        textDockValue.Visibility = Visibility.Hidden;
                        labelDockModelTitle.Visibility = Visibility.Hidden;
                        break;
                    }
            // The model title is hidden because no model, serial or EC query runs on this path.
            default:
                    {
                        // 失敗
                        labelDockTitle.Visibility = Visibility.Visible;
                        textDockValue.Visibility = Visibility.Visible;
                        labelDockModelTitle.Visibility = Visibility.Hidden;
                        textDockValue.Text = Dashboard.Properties.Resources.UI0063_Unknown;
                        break;
                    }
            }

            // Reached only if no query or element lookup above threw.
            _bloaded = true;

        }

        /// <remarks>アイテムごとに編集必須</remarks>
        /// <summary>
        /// 【必要なアイテムのため変更不可】
        /// メインウィンドウで設定変更を知らせるためのイベント
        /// </summary>
        event SettingChangedEventHandler _SettingChangedEvent;

        /// <remarks>アイテムごとに編集必須</remarks>
        /// <summary>
        /// 【必要なアイテムのため変更不可】
        /// 設定変更を通知するイベントを登録する
        /// PluginDLLのSetSettingChangedEvent()から呼ばれる
        /// </summary>
        /// <param name="aSettingChangedEvent">イベント</param>
        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            // Replaces any handler stored earlier instead of adding to it.
            _SettingChangedEvent = aSettingChangedEvent;
        }

        #region インターフェイス群共通使用プログラム [NormalItem][FunctionItem][UltraItem][InternetDisableItem]
        /// <summary>
        /// 【必要なアイテムのため削除・変更不可】
        /// メインウインドウからの「RestoreDefault」の要求に対する応答

        /// ユーザコントロールの表記を「Default」状態にする。
        /// 
        /// ボタンタイプ[Set][Update][Allow][Start]
        ///   ・「Default」状態にならない場合はfalseを返す。
        ///   
        /// The request is the response for "RestoreDefault" by the main window.
        /// Change the description of the user control to "Default".
        /// 
        /// The button type [Set][Update][Allow][Start]
        ///   ・Return false when the description is not "Default".
        /// </summary>
        public bool RestoreDefault()
        {

            // There is nothing to reset, so this always returns true. The constructor calls it
            // during setup.
            return true;
        }

        /// <summary>
        /// 【必要なアイテムのため削除・変更不可】
        /// メインウインドウからの「IsDefault」の要求に対する応答

        /// ユーザコントロールの表記が「Default」状態であればtrueを返す。
        /// 
        /// ボタンタイプ[Set][Update][Allow][Start]
        ///  ・「Default」状態の場合はtrueを返す。
        ///  
        /// The request is the response for "IsDefault" by the main window.
        /// Return true if the description of the user control is "Default".
        /// 
        /// The button type [Set][Update][Allow][Start]
        ///  ・Return true when the description is "Default".
        /// </summary>
        public bool IsDefault()
        {

            // Always true, so the host always sees this item as already in its default state.
            return true;

        }

        #endregion インターフェイス群共通使用プログラム [NormalItem][FunctionItem][UltraItem][InternetDisableItem]

        //口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ
        //  Private 関数
        //口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ
        #region --- Local Method ---

        private static void OnDieSoon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Starts the program at the composed path. Any failure, such as a missing file, is caught
        /// and shown as a launch-error message box.
        /// </summary>
        private void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var info = new ProcessStartInfo()
                {
                    FileName = Ui0063Func.GetExecAppFilePath()
                };

                // The working directory is set to the program's own folder, so the program
                // resolves relative paths from there.
                info.WorkingDirectory = Path.GetDirectoryName(info.FileName);
                // The using statement disposes the Process object at once. This releases the
                // handle but does not stop the started program.
                using (Process.Start(info)) { }
            }
            catch (System.Exception)
            {
                // 起動に失敗しました。
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// 設定のインポート(本アイテムは未対応のため常にfalse)
        /// </summary>
        public bool ImportSettings(object targetResource)
        {
            // Always false; PluginDLL passes this result straight back to the host.
            return false;
        }

        /// <summary>
        /// 設定のエクスポート(本アイテムは未対応のため常にfalse)
        /// </summary>
        public bool ExportSettings(object targetResource)
        {
            // Always false, in the same way as import.
            return false;
        }

        /// <summary>
        /// 指定したExpansionAreaの情報を取得し画面に表示させる
        /// </summary>
        private void SetExpansionAreaInfo( int iConfigType, string labelModelTitleName, string textValueName, string textModelValueName, string textSerialValueName )
        {
            // PC情報取得クラスを取得
            var aGetPCInfo = new Dashboard.UiItem.Ui0063.PCInfo.GetPCInfo();

            // A new GetPCInfo is created on each call; the constructor's instance is not reused.
            var (status, modelnumber, serial) = aGetPCInfo.GetEpansionAreaInfo(iConfigType);

            switch (status)
            {
                // Success shows the model title, hides the status text and fills in the model and
                // serial. Every name must match an element in the XAML, because FindName returns
                // null for an unknown name and the cast use then throws.
                case Dashboard.UiItem.Ui0063.PCInfo.GetPCInfo.ReturnCode.Success:
                    {
                        ( ( Label )this.FindName( labelModelTitleName ) ).Visibility = Visibility.Visible;

                        ( ( TextBlock )this.FindName( textValueName ) ).Visibility        = Visibility.Hidden ;
                        ( ( TextBlock )this.FindName( textModelValueName ) ).Text         = modelnumber;
                        ( ( TextBlock )this.FindName( textSerialValueName ) ).Text        = serial;

                        break;
                    }
                // Nothing is attached: the model title is hidden, the status text shows the
                // empty-slot string, and the model and serial text stay as they were.
                case Dashboard.UiItem.Ui0063.PCInfo.GetPCInfo.ReturnCode.UnDock:
                    {
                        ( ( Label )this.FindName( labelModelTitleName ) ).Visibility = Visibility.Hidden;

                        ( ( TextBlock )this.FindName( textValueName ) ).Visibility = Visibility.Visible;
                        ( ( TextBlock )this.FindName( textValueName ) ).Text       = Dashboard.Properties.Resources.UI0063_ExpassionEmpty;

                        break;
                    }
                // Any other code shows the unknown string in the status text.
                default:
                    {
                        ( ( Label )this.FindName( labelModelTitleName ) ).Visibility = Visibility.Hidden;

                        ( ( TextBlock )this.FindName( textValueName ) ).Visibility = Visibility.Visible;
                        ( ( TextBlock )this.FindName( textValueName ) ).Text        = Dashboard.Properties.Resources.UI0063_Unknown;

                        break;
                    }
            }
        }

        #endregion --- Local Method ---

        #region --- Local Data ---

        //口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ
        //  Local データ
        //口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ
        private bool _bloaded = false;
        /// <summary>
        /// Keeps the control passed to the constructor; it stays null when null was passed.
        /// </summary>
        private ICommonControl _CommonCtrl;

        #endregion --- Local Data ---

    }
}
