/*
 * Holds the display state that the dashboard's views bind to: sizes, fonts and margins scaled to
 * the window, the styles and brushes of the active skin, the menu item XML, the current selection
 * and the command-line flags. The constructor first checks for a small display and builds the
 * three-entry skin list. It then loads the menu XML, starts following the system high contrast
 * setting through a static event and picks the start skin. SetControlSize derives every size from
 * a window size and a minimum height, chosen by work area orientation, display size and sub item
 * count, then announces them. The SelectedMainItemName setter later redoes the page-dependent
 * margins and grid size from the stored window size. Help requests are resolved to a localized
 * manual path and launched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Dashboard.Common;
using Lorvolin.Misc;

namespace Dashboard
{
    /// <summary>
    /// Data Context for binding objects from object tree.
    /// </summary>
    public class DashboardDateContext : INotifyPropertyChanged
    {
        // キーアイコンのボタンアイコンに対する比率（画像ベースで算出）
        private static readonly double KeyIconRatioToButtonIcon = 1.53;

        /// <summary>
        /// Raised only through OnPropertyChanged. The string passed there must equal a public
        /// property name exactly, because a binding refreshes only when the name it watches is
        /// announced.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private bool _TopPageLoaded;
        /// <summary>
        /// Sub item count that SetControlSize uses to choose the sub item button height. It starts
        /// at 10, which picks the last branch of both landscape ladders. Only
        /// SetControlSizeForSubItemButtonChanged copies a smaller count into it, and the portrait
        /// branches ignore it.
        /// </summary>
        private double _MaxSubItemButtonNum = 10;

        // コマンドライン リターンコード
        public int PDAliasReturnCode { get; set; }
        // コマンドライン引数 コマンド
        public string PDAliasCommand { get; set; }
        // コマンドライン引数 サブコマンド
        public string PDAliasSubCommand { get; set; }
        // コマンドライン引数 追加引数
        public string[] PDAliasArgs { get; set; }
        // トップページ動作エラー情報
        private bool _DieSoon;
        // 中央強調スキン
        private SkinType _Skin;
        // 中央強調スキン
        private SkinType _SkinBusinessField;
        // 管理者設定モード ／ 未適用
        private bool _DisplayAdminSetting;
        // 管理者 ／ 未適用
        private bool _Administrator;
        // 制御フォルダ パス
        private string _ControlFolderPath;
        // メニュー項目XML
        public InfoXmlSerializerModel ItemsXml { get; private set; }
        // 選択中のメインメニュー項目
        private string _SelectedMainItemName;
        // 選択中のサブメニュー項目
        private string _SelectedSubItemName;
        // 機種ID
        private string _ModelId;
        // 機種名
        private string _ModelName;

        /// <summary>
        /// Work area size, captured once when the object is created. Only the test Width &gt;
        /// Height is used, to choose between landscape and portrait ratios. Example: a 1920 by 1040
        /// work area takes the landscape path, a 1080 by 1880 one the portrait path. As a public
        /// field it can be replaced, and the new value takes effect from the next SetControlSize or
        /// SelectedMainItemName call.
        /// </summary>
        public Rect rMinWorkArea = new Rect(new Point(0, 0), new Point(System.Windows.SystemParameters.WorkArea.Width, System.Windows.SystemParameters.WorkArea.Height));

        /// <summary>
        /// Count supplied by the caller before calling SetControlSizeForSubItemButtonChanged. It
        /// defaults to 0 and is read nowhere else, so setting it alone resizes nothing.
        /// </summary>
        public double MaxSubItemButtonNum;

        // 画面サイズ 最小の画面解像度
        private bool _IsSmallDisplay = false;

        // ウインドウハンドル
        public IntPtr hWndTopPage = IntPtr.Zero;

        /// <summary>
        /// Skin entries in constructor order: blue, gray, contrast. The high contrast handler
        /// removes index 2 and appends a rebuilt contrast entry, so the list keeps three entries
        /// with contrast at index 2 only while that order holds. Style and brush getters scan it
        /// for the entry whose Skin equals _Skin.
        /// </summary>
        private List<ResourcePerSkin> _AppInfoPerSkin = new List<ResourcePerSkin>();

        public CMiscDLL MiscDLL = null;

        public List<UIItemVisibilityInfo> _UIItemVisibilityInfoList = new List<UIItemVisibilityInfo>();
        public List<InitializeTime> UiItemDebugInfo = new List<InitializeTime>();

        // 画面サイズ
        private double _TopPageWindowHeight;
        /// <summary>
        /// Window size last passed to SetControlSize. The SelectedMainItemName setter reuses it to
        /// recompute the grid area, so before the first SetControlSize call that recomputation
        /// works from zero.
        /// </summary>
        private double _TopPageWindowWidth;
        /// <summary>
        /// The sub item button height scales with the window height passed in. The control, font,
        /// icon and margin sizes below scale with the minimum height instead, so they stay fixed
        /// while the window is resized with the same minimum.
        /// </summary>
        private double _StyleSubItemHeight;
        private double _StyleControlHeight;
        private double _StyleControlSmallHeight;
        private double _StyleCombBoxHeight;
        private double _StyleIcomImageHeight;
        private double _StyleAdminBorderHeight;
        private double _StyleBatteryImageHeight;
        private double _StyleHelpButtonHeight;

        /// <summary>
        /// Base, wide and narrow margins. They are reset to zero at the start of every
        /// SetControlSize call and then set by the branch taken. The height margins equal the width
        /// margins in every branch except the small portrait one.
        /// </summary>
        private double _WidthMargin;
        private double _WidthMarginWide;
        private double _WidthMarginNarrow;

        private double _HeightMargin;
        private double _HeightMarginWide;
        private double _HeightMarginNarrow;

        /// <summary>
        /// Font sizes, all proportional to the minimum height. The key icon sizes below are derived
        /// from the title size.
        /// </summary>
        private double _StyleTextFontSizeTitle;
        private double _StyleTextFontSizeSubTitle;
        private double _StyleTextFontSizeBig;
        private double _StyleTextFontSizeNormal;
        private double _StyleTextFontSizeSmall;

        // Ui0061 キーアイコンサイズ
        private double _StyleTextFontSizeUi0061Type1Icon;
        private double _StyleTextFontSizeUi0061Type2Icon;
        private double _StyleTextFontSizeUi0061Type3Icon;
        private double _StyleTextFontSizeUi0061Type4Icon;
        private double _StyleTextFontSizeUi0061Type5Icon;
        private double _StyleTextFontSizeUi0061Type6Icon;

        //コントロール周りのマージン
        private Thickness _StyleControlLeftMargin;
        /// <summary>
        /// Thickness is a struct, so SetControlSize and SelectedMainItemName change single sides of
        /// these fields in place. The getters hand out copies, so views see new values only after
        /// the matching property name is announced.
        /// </summary>
        private Thickness _StyleControlTopMargin;
        private Thickness _StyleControlBottomMargin;
        private Thickness _StyleControlLeftTopMargin;
        private Thickness _StyleControlLeftTopBottomMargin;
        private Thickness _StyleControlLeftTopBottomRightMargin;

        //幅広コントロール周りのマージン
        private Thickness _StyleControlLeftMarginWide;
        private Thickness _StyleControlTopMarginWide;
        private Thickness _StyleControlBottomMarginWide;
        private Thickness _StyleControlLeftTopMarginWide;
        private Thickness _StyleControlLeftTopBottomMarginWide;

        //幅狭コントロール周りのマージン
        private Thickness _StyleControlLeftMarginNarrow;
        private Thickness _StyleControlTopMarginNarrow;
        private Thickness _StyleControlBottomMarginNarrow;
        private Thickness _StyleControlLeftTopMarginNarrow;
        private Thickness _StyleControlLeftTopBottomMarginNarrow;

        /// <summary>
        /// Left and right come from the wide margin, top and bottom from the current page's Cwidth.
        /// The padding is subtracted on both axes when the grid size is computed.
        /// </summary>
        private Thickness _StyleUiContentPadding;
        /// <summary>
        /// Only Bottom is ever assigned, so Left, Right and Top keep the zero set in the
        /// constructor and drop out of the grid size formulas.
        /// </summary>
        private Thickness _StyleUiContentMargin;
        private Thickness _StyleExplanationMargin;

        /// <summary>
        /// Space left for the sub item grid after the frame, padding and side columns are
        /// subtracted. SetControlSize and SelectedMainItemName compute it with the same formulas,
        /// so a change to one must be made in both. The value comes out negative when the window is
        /// too small for the subtractions.
        /// </summary>
        private double _GridSubItemWidth;
        private double _GridSubItemHeight;

        // コマンドライン引数　-restore_default
        private bool _RestoreDefaultMode;
        // restore_default実行対象 ex. curve1 | curve2 | curve3 | 3d | input | sensitive 
        private string _RestoreDefaultTarget = "";
        // admin設定import状態
        private bool _ImportSetting = false;

        // コマンドライン引数　-debug
        private bool _DebugMode;

        public List<LorvolinSignInfo> PanaSignInfoList = new List<LorvolinSignInfo>();

        public List<UiItems> UiItems = new List<UiItems>();

        /// <summary>
        /// Steps run in order: skin fields, small display check, skin list, zeroed thicknesses,
        /// menu XML, high contrast subscription, start skin. The skin list must exist before the
        /// Skin setter runs at the end, because that setter announces style and brush getters that
        /// read the list.
        /// </summary>
        public DashboardDateContext(SkinType aSkinType)
        {
            // Both fields start at the given skin, so the Skin getter and the style lookups agree
            // whichever high contrast state is active.
            this._Skin = aSkinType;
            _SkinBusinessField = aSkinType;
            this._DieSoon = false;
            this._TopPageLoaded = false;
            this.hWndTopPage = IntPtr.Zero;
            this.MiscDLL = null;

            this._DisplayAdminSetting = false;
            this._DebugMode = false;
            this._RestoreDefaultMode = false;

            // 最小の画面サイズ(横方向)の選定
            try
            {
                // Any failure while reading the display size leaves _IsSmallDisplay false, so
                // layout falls back to the normal ratios.
                DisplayInfo displayInfo = new DisplayInfo();
                double inch = displayInfo.DisplayInches;
                // Zero is treated as an unknown size. Example: 8.4 marks a small display, while
                // 13.3 or 0 leaves the flag false.
                if (inch != 0)
                {
                    if (inch < 9)
                    {
                        _IsSmallDisplay = true;
                    }
                }
            }
            catch (Exception)
            {
                // 取得できなかったら現行を維持
            }

            // スキンごとのApp情報リストを作成

            _AppInfoPerSkin.Add(CommonConstant.APP_INFO_BLUE_SKIN);
            _AppInfoPerSkin.Add(CommonConstant.APP_INFO_GRAY_SKIN);
            _AppInfoPerSkin.Add(CommonConstant.APP_INFO_CONTRAST_SKIN);

            // Every Thickness starts at zero on all sides. Later code sets only certain sides, so
            // the unset sides stay zero.
            _StyleControlLeftMargin = new Thickness(0, 0, 0, 0);
            _StyleControlTopMargin = new Thickness(0, 0, 0, 0);
            _StyleControlBottomMargin = new Thickness(0, 0, 0, 0);
            _StyleControlLeftTopMargin = new Thickness(0, 0, 0, 0);
            _StyleControlLeftTopBottomMargin = new Thickness(0, 0, 0, 0);
            _StyleControlLeftTopBottomRightMargin = new Thickness(0, 0, 0, 0);

            _StyleControlLeftMarginWide = new Thickness(0, 0, 0, 0);
            _StyleControlTopMarginWide = new Thickness(0, 0, 0, 0);
            _StyleControlBottomMarginWide = new Thickness(0, 0, 0, 0);
            _StyleControlLeftTopMarginWide = new Thickness(0, 0, 0, 0);
            _StyleControlLeftTopBottomMarginWide = new Thickness(0, 0, 0, 0);

            _StyleControlLeftMarginNarrow = new Thickness(0, 0, 0, 0);
            _StyleControlTopMarginNarrow = new Thickness(0, 0, 0, 0);
            _StyleControlBottomMarginNarrow = new Thickness(0, 0, 0, 0);
            _StyleControlLeftTopMarginNarrow = new Thickness(0, 0, 0, 0);
            _StyleControlLeftTopBottomMarginNarrow = new Thickness(0, 0, 0, 0);

            _StyleUiContentPadding = new Thickness(0, 0, 0, 0);
            _StyleUiContentMargin = new Thickness(0, 0, 0, 0);
            _StyleExplanationMargin = new Thickness(0, 0, 0, 0);

            // ビジネスフィールドのXMLとシンプルのXMLのパース　

            try
            {
                // One serializer reads both menu files, which share the same model type.
                XmlSerializer s = new XmlSerializer(typeof(InfoXmlSerializerModel));
                try
                {
                    // The first file is parsed straight into ItemsXml. If opening or parsing
                    // fails, the rethrow below skips the rest and ItemsXml stays null.
                    using (FileStream fs = new FileStream(CommonConstant.XML_APPX, FileMode.Open, FileAccess.Read))
                    {
                        if (fs != null)
                        {
                            ItemsXml = (InfoXmlSerializerModel)s.Deserialize(fs);
                        }
                    }
                }
                catch (Exception)
                {
                    // Rethrows to the outer catch, which swallows it, so a missing or malformed
                    // menu file never stops construction.
                    throw;
                }

                // Second candidate, parsed into a local so it replaces ItemsXml only when its
                // version is higher.
                InfoXmlSerializerModel SimpleXml = null;
                try
                {
                    using (FileStream fs = new FileStream(CommonConstant.XML_SIM, FileMode.Open, FileAccess.Read))
                    {
                        if (fs != null)
                        {
                            SimpleXml = (InfoXmlSerializerModel)s.Deserialize(fs);
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }

                // Forces the outer catch when the second file gave nothing, leaving ItemsXml as
                // the first file's result.
                if (SimpleXml == null)
                {
                    throw new Exception();
                }

                // A strictly higher version wins. Example: first file 1.2 and second 1.3 gives the
                // second; both 1.2 keeps the first. A Version that is null or not a number throws
                // here, which also keeps the first file's result.
                if (double.Parse(SimpleXml.Version) > double.Parse(ItemsXml.Version))
                {
                    ItemsXml = SimpleXml;
                }
            }
            catch (Exception)
            {
            }

            // ハイコントラスト判定イベントハンドラ登録
            SystemParameters.StaticPropertyChanged += new PropertyChangedEventHandler(ChangeSystemParameters);

            //スタート時にハイコントラストなら、スキンをハイコントに
            if (SystemParameters.HighContrast)
            {
                // Given the contrast skin, the setter changes only _Skin, so _SkinBusinessField
                // keeps the constructor's skin to return to when high contrast is turned off. This
                // start path uses the constant contrast entry added above. The entry is rebuilt
                // from system colours only when the setting changes while running.
                this.Skin = SkinType.SKIN_CONTRAST;
            }

        }

        /// <summary>
        /// Called for every static SystemParameters change. Only the HighContrast notification does
        /// anything.
        /// </summary>
        private void ChangeSystemParameters(object sender, PropertyChangedEventArgs e)
        {
            // ハイコントラスト
            if (e.PropertyName == "HighContrast")
            {
                // ハイコントラストに変わった
                if (System.Windows.SystemParameters.HighContrast)
                {
                    // Drops the entry at index 2, which is the contrast one under the list's
                    // construction order. The rebuilt entry then replaces it rather than
                    // duplicating it, and the count stays at three.
                    _AppInfoPerSkin.RemoveAt(2);

                    // Brushes are taken from the system window and window text colours at the
                    // moment of the switch, so the dashboard follows whichever high contrast theme
                    // was just chosen.
                    ResourcePerSkin NEW_APP_INFO_CONTRAST_SKIN = new ResourcePerSkin(
                                                                    SkinType.SKIN_CONTRAST,
                                                                    "/LorvolinPcSettings;component/Style/ContrastResourceDictionary.xaml",
                                                                    new SolidColorBrush(SystemColors.WindowColor),
                                                                    new SolidColorBrush(SystemColors.WindowColor),
                                                                    new SolidColorBrush(SystemColors.WindowColor),
                                                                    new SolidColorBrush(SystemColors.WindowColor),
                                                                    new SolidColorBrush(SystemColors.WindowTextColor));
                    _AppInfoPerSkin.Add(NEW_APP_INFO_CONTRAST_SKIN);
                    // Setting Skin matters even when _Skin already holds the contrast value. The
                    // setter announces every style and brush name, so views reread them from the
                    // new entry.
                    this.Skin = SkinType.SKIN_CONTRAST;


                }
                // ハイコントラストが解除された
                else
                {
                    // Reapplying the business skin copies it into _Skin now that high contrast is
                    // off, which switches the lookups back to the normal skin's entry.
                    this.Skin = _SkinBusinessField;
                }
            }

        }

        /// <summary>
        ///  画面上の配置を決める要素を生成　
        /// </summary>
        /// <remarks>
        ///    画面サイズ　（呼び出し元からの引数）
        ///    最小画面サイズはハードコード
        /// </remarks>
        public void SetControlSizeForSubItemButtonChanged(double WindowWidth, double WindowHeight, double MinWidth, double MinHeight)
        {
            // Recomputes sizes only when the caller's count is below 10. A count of 10 or more
            // returns without touching the stored count or any size. Example: MaxSubItemButtonNum
            // 7 is copied, and SetControlSize then picks the 7 branch of whichever landscape
            // ladder applies.
            if (MaxSubItemButtonNum < 10)
            {
                _MaxSubItemButtonNum = MaxSubItemButtonNum;
                SetControlSize(WindowWidth, WindowHeight, MinWidth, MinHeight);
            }
        }

        /// <summary>
        /// Fills every size, font, margin and grid value from one window size and one minimum
        /// height, then announces them. The branch is chosen by work area orientation and
        /// IsSmallDisplay, and in landscape also by the stored sub item count. The selected main
        /// item is read as well, which is why the SelectedMainItemName setter has to redo the
        /// margins when it changes.
        /// </summary>
        public void SetControlSize(double WindowWidth, double WindowHeight, double MinWidth, double MinHeight)
        {
            //トップページの画面サイズは最後に与えられた値に更新
            this._TopPageWindowWidth = WindowWidth;
            this._TopPageWindowHeight = WindowHeight;

            //マージンの初期化
            _WidthMargin = 0;
            // Zeroing first means no margin keeps a value left over from an earlier call's branch.
            _WidthMarginWide = 0;
            _WidthMarginNarrow = 0;
            _HeightMargin = 0;
            _HeightMarginWide = 0;
            _HeightMarginNarrow = 0;

            // 最小の画面サイズ(横方向)が最小の場合
            if (rMinWorkArea.Width > rMinWorkArea.Height)
            {

                // 小さい画面

                if (this.IsSmallDisplay)
                {
                    // Fewer buttons get taller buttons. Example with WindowHeight 800: under 7
                    // gives about 114.1, 7 gives 97.8, 8 gives 85.6, 9 gives 76.0, and 10 or more
                    // about 68.4.
                    if (_MaxSubItemButtonNum < 7)
                    {
                        _StyleSubItemHeight = WindowHeight * 0.1425925925925926;
                    }
                    else if(_MaxSubItemButtonNum < 8)
                    {
                        _StyleSubItemHeight = WindowHeight * 22 / 180;
                    }
                    else if (_MaxSubItemButtonNum < 9)
                    {
                        _StyleSubItemHeight = WindowHeight * 77 / 720;
                    }
                    else if(_MaxSubItemButtonNum < 10)
                    {
                        _StyleSubItemHeight = WindowHeight * 77 / 810;
                    }
                    else
                    {
                        _StyleSubItemHeight = WindowHeight * 0.08555555555555555;
                    }

                    // MinHeight comes first, so the product is a double before the division;
                    // writing 5 / 108 * MinHeight would divide integers and give 0. Example with
                    // MinHeight 1080: control 50, small control 36.7, combo box 73.3, icon 120,
                    // admin border 12.7, help button 56.7.
                    _StyleControlHeight = MinHeight * 5 / 108;
                    _StyleControlSmallHeight = MinHeight * 11 / 324;
                    _StyleCombBoxHeight = MinHeight * 11 / 162;
                    _StyleIcomImageHeight = MinHeight * 0.11111111111111112;
                    _StyleAdminBorderHeight = MinHeight * 19 / 1620;
                    _StyleBatteryImageHeight = MinHeight * 0.10864197530864197;
                    _StyleHelpButtonHeight = MinHeight * 17 / 324;

                    // With MinHeight 1080 the fonts are title 46.7, subtitle 40, big 50, normal 35
                    // and small 29.2.
                    _StyleTextFontSizeTitle = MinHeight * 7 / 162;
                    _StyleTextFontSizeSubTitle = MinHeight * 0.037037037037037035;
                    _StyleTextFontSizeBig = MinHeight * 5 / 108;
                    _StyleTextFontSizeNormal = MinHeight * 0.032407407407407406;
                    _StyleTextFontSizeSmall = MinHeight * 35 / 1296;

                    _StyleTextFontSizeUi0061Type1Icon = MinHeight * 7 / 162;
                    // Key icon types 2, 3, 5 and 6 are the title size times
                    // KeyIconRatioToButtonIcon; types 1 and 4 are the title size itself. Example:
                    // a title of 46.7 gives 71.4 for the scaled types.
                    _StyleTextFontSizeUi0061Type2Icon = MinHeight * 7 / 162 * KeyIconRatioToButtonIcon;
                    _StyleTextFontSizeUi0061Type3Icon = MinHeight * 7 / 162 * KeyIconRatioToButtonIcon;
                    _StyleTextFontSizeUi0061Type4Icon = MinHeight * 7 / 162;
                    _StyleTextFontSizeUi0061Type5Icon = MinHeight * 7 / 162 * KeyIconRatioToButtonIcon;
                    _StyleTextFontSizeUi0061Type6Icon = MinHeight * 7 / 162 * KeyIconRatioToButtonIcon;

                    // With MinHeight 1080 the margins are base 25, wide 50 and narrow 12.5. The
                    // wide margin is twice the base and the narrow margin half of it.
                    _WidthMargin = MinHeight * 0.023148148148148147;
                    _WidthMarginWide = MinHeight * 0.046296296296296294;
                    _WidthMarginNarrow = MinHeight * 0.011574074074074073;
                    _HeightMargin = _WidthMargin;
                    _HeightMarginWide = _WidthMarginWide;
                    _HeightMarginNarrow = _WidthMarginNarrow;

                }
                // 一般的解像度
                // 768 -
                else 
                {
                    // Normal landscape displays use one ratio for every count under 8. Example
                    // with WindowHeight 900: under 8 gives 114.3, 8 gives 100, 9 gives 88.9, and
                    // 10 or more gives 80.
                    if (_MaxSubItemButtonNum < 8)
                    {
                        _StyleSubItemHeight = WindowHeight * 0.12698412698412698;
                    }
                    else if (_MaxSubItemButtonNum < 9)
                    {
                        _StyleSubItemHeight = WindowHeight * 0.1111111111111111;
                    }
                    else if (_MaxSubItemButtonNum < 10)
                    {
                        _StyleSubItemHeight = WindowHeight * 0.09876543209876543;
                    }
                    else
                    {
                        _StyleSubItemHeight = WindowHeight * 0.08888888888888889;
                    }

                    // Example with MinHeight 810: control 30, small control 22, combo box 44, icon
                    // 72, help button 34.
                    _StyleControlHeight = MinHeight * 3 / 81;
                    _StyleControlSmallHeight = MinHeight * 11 / 405;
                    _StyleCombBoxHeight = MinHeight * 0.05432098765432099;
                    _StyleIcomImageHeight = MinHeight * 4 / 45;
                    _StyleAdminBorderHeight = MinHeight * 19 / 1620;
                    _StyleBatteryImageHeight = MinHeight * 0.10864197530864197;
                    _StyleHelpButtonHeight = MinHeight * 0.04197530864197531;

                    // With MinHeight 810 the fonts are title 28, subtitle 24, big 30, normal 21
                    // and small 17.5, and the scaled key icons are 42.8.
                    _StyleTextFontSizeTitle = MinHeight * 0.0345679012345679;
                    _StyleTextFontSizeSubTitle = MinHeight * 0.02962962962962963;
                    _StyleTextFontSizeBig = MinHeight * 3 / 81;
                    _StyleTextFontSizeNormal = MinHeight * 0.025925925925925925;
                    _StyleTextFontSizeSmall = MinHeight * 7 / 324;

                    _StyleTextFontSizeUi0061Type1Icon = MinHeight * 0.0345679012345679;
                    _StyleTextFontSizeUi0061Type2Icon = MinHeight * 0.0345679012345679 * KeyIconRatioToButtonIcon;
                    _StyleTextFontSizeUi0061Type3Icon = MinHeight * 0.0345679012345679 * KeyIconRatioToButtonIcon;
                    _StyleTextFontSizeUi0061Type4Icon = MinHeight * 0.0345679012345679;
                    _StyleTextFontSizeUi0061Type5Icon = MinHeight * 0.0345679012345679 * KeyIconRatioToButtonIcon;
                    _StyleTextFontSizeUi0061Type6Icon = MinHeight * 0.0345679012345679 * KeyIconRatioToButtonIcon;

                    // With MinHeight 810 the margins are base 15, wide 30 and narrow 7.5.
                    _WidthMargin = MinHeight * 3 / 162;
                    _WidthMarginWide = MinHeight * 3 / 81;
                    _WidthMarginNarrow = MinHeight * 3 / 324;
                    _HeightMargin = _WidthMargin;
                    _HeightMarginWide = _WidthMarginWide;
                    _HeightMarginNarrow = _WidthMarginNarrow;

                }
            }
            // 最小の画面サイズ(横方向)が最小ではない場合
            else
            {
                // Portrait ratios ignore the sub item count, and the sub item height ratio is the
                // same for small and normal displays.
                if (this.IsSmallDisplay)
                {
                    _StyleSubItemHeight = WindowHeight * 0.08968749999999999;
                    _StyleControlHeight = MinHeight * 0.02687500000;
                    _StyleControlSmallHeight = MinHeight * 0.020625;
                    _StyleCombBoxHeight = MinHeight * 0.034374999999999996;
                    _StyleIcomImageHeight = MinHeight * 0.0525;
                    _StyleAdminBorderHeight = MinHeight * 0.00859375;
                    _StyleBatteryImageHeight = MinHeight * 0.10729166666666666;
                    _StyleHelpButtonHeight = MinHeight * 0.028437499999999998;

                    _StyleTextFontSizeTitle = MinHeight * 0.0240625;
                    _StyleTextFontSizeSubTitle = MinHeight * 0.018437500;
                    _StyleTextFontSizeBig = MinHeight * 0.02437500;
                    _StyleTextFontSizeNormal = MinHeight * 0.016562499999999997;
                    _StyleTextFontSizeSmall = MinHeight * 9 / 640;

                    _StyleTextFontSizeUi0061Type1Icon = MinHeight * 0.0240625;
                    _StyleTextFontSizeUi0061Type2Icon = MinHeight * 0.0240625 * KeyIconRatioToButtonIcon;
                    _StyleTextFontSizeUi0061Type3Icon = MinHeight * 0.0240625 * KeyIconRatioToButtonIcon;
                    _StyleTextFontSizeUi0061Type4Icon = MinHeight * 0.0240625;
                    _StyleTextFontSizeUi0061Type5Icon = MinHeight * 0.0240625 * KeyIconRatioToButtonIcon;
                    _StyleTextFontSizeUi0061Type6Icon = MinHeight * 0.0240625 * KeyIconRatioToButtonIcon;

                    // Only this branch gives the height margins their own ratios. Example with
                    // MinHeight 1920: width margins 21.5, 43 and 10.75, and height margins 25.8,
                    // 51.6 and 12.9.
                    _WidthMargin = MinHeight * 43 / 3840;
                    _WidthMarginWide = MinHeight * 43 / 1920;
                    _WidthMarginNarrow = MinHeight * 43 / 7680;
                    _HeightMargin = MinHeight * 0.013437500;
                    _HeightMarginWide = MinHeight * 0.02687500;
                    _HeightMarginNarrow = MinHeight * 0.006718750;
                }
                else
                {

                    // Example with MinHeight 1920: control 43, icon 84, title font 38.5.
                    _StyleSubItemHeight = WindowHeight * 0.08968749999999999;
                    _StyleControlHeight = MinHeight * 0.022395833333333334;
                    _StyleControlSmallHeight = MinHeight * 0.0171875;
                    _StyleCombBoxHeight = MinHeight * 0.028645833333333332;
                    _StyleIcomImageHeight = MinHeight * 7 / 160;
                    _StyleAdminBorderHeight = MinHeight * 0.00859375;
                    _StyleBatteryImageHeight = MinHeight * 0.10729166666666666;
                    _StyleHelpButtonHeight = MinHeight * 0.023697916666666666;

                    _StyleTextFontSizeTitle = MinHeight * 0.020052083333333335;
                    _StyleTextFontSizeSubTitle = MinHeight * 0.015364583333333333;
                    _StyleTextFontSizeBig = MinHeight * 13 / 640;
                    _StyleTextFontSizeNormal = MinHeight * 0.013802083333333333;
                    _StyleTextFontSizeSmall = MinHeight * 15 / 1280;

                    _StyleTextFontSizeUi0061Type1Icon = MinHeight * 0.020052083333333335;
                    _StyleTextFontSizeUi0061Type2Icon = MinHeight * 0.020052083333333335 * KeyIconRatioToButtonIcon;
                    _StyleTextFontSizeUi0061Type3Icon = MinHeight * 0.020052083333333335 * KeyIconRatioToButtonIcon;
                    _StyleTextFontSizeUi0061Type4Icon = MinHeight * 0.020052083333333335;
                    _StyleTextFontSizeUi0061Type5Icon = MinHeight * 0.020052083333333335 * KeyIconRatioToButtonIcon;
                    _StyleTextFontSizeUi0061Type6Icon = MinHeight * 0.020052083333333335 * KeyIconRatioToButtonIcon;

                    // Same width margin ratios as the small portrait branch, but here the height
                    // margins copy them. Example with MinHeight 1920: 21.5, 43 and 10.75 on both
                    // axes.
                    _WidthMargin = MinHeight * 43 / 3840;
                    _WidthMarginWide = MinHeight * 43 / 1920;
                    _WidthMarginNarrow = MinHeight * 43 / 7680;
                    _HeightMargin = _WidthMargin;
                    _HeightMarginWide = _WidthMarginWide;
                    _HeightMarginNarrow = _WidthMarginNarrow;
                }
            }

            // Only Left is set on these three thicknesses; their other sides stay zero.
            _StyleControlLeftMargin.Left = _WidthMargin;
            _StyleControlLeftMarginWide.Left = _WidthMarginWide;
            _StyleControlLeftMarginNarrow.Left = _WidthMarginNarrow;

            // Cheight multiplies the vertical margins of the base control thicknesses. Cwidth
            // becomes the content padding top and bottom and the content margin bottom. Both
            // default to the roomier values.
            double Cheight = 1.5;
            double Cwidth = _WidthMarginWide;

            // 最小の画面サイズ(横方向)が最小の場合 & Status画面、Apps画面の場合 
            // 幅狭コントロールをセット
            if (rMinWorkArea.Width > rMinWorkArea.Height || this.IsSmallDisplay)
            {
                // The narrow values apply only when the work area is landscape or the display is
                // small, and the main item is one of these two names. Example: landscape with
                // MiStatus selected gives Cheight 1 and Cwidth equal to the narrow margin. Any
                // other name, or a portrait normal display, keeps 1.5 and the wide margin.
                if (this._SelectedMainItemName != null)
                {
                    if (this._SelectedMainItemName == "MiStatus" || this._SelectedMainItemName == "MiApps")
                    {
                        Cheight = 1;
                        Cwidth = _WidthMarginNarrow;
                    }
                }
            }

            // Example with a base margin of 15: top and bottom become 22.5 normally and 15 on the
            // two narrow pages. Left and right sides use the base width margin unscaled.
            _StyleControlTopMargin.Top = _HeightMargin * Cheight;
            _StyleControlBottomMargin.Bottom = _HeightMargin * Cheight;
            _StyleControlLeftTopMargin.Left = _WidthMargin;
            _StyleControlLeftTopMargin.Top = _HeightMargin * Cheight;
            _StyleControlLeftTopBottomMargin.Top = _HeightMargin * Cheight;
            _StyleControlLeftTopBottomMargin.Left = _WidthMargin;
            _StyleControlLeftTopBottomMargin.Bottom = _HeightMargin * Cheight;
            _StyleControlLeftTopBottomRightMargin.Top = _HeightMargin * Cheight;
            _StyleControlLeftTopBottomRightMargin.Left = _WidthMargin;
            _StyleControlLeftTopBottomRightMargin.Bottom = _HeightMargin * Cheight;
            _StyleControlLeftTopBottomRightMargin.Right = _WidthMargin;

            // The wide and narrow thicknesses are not scaled by Cheight and do not depend on the
            // selected page.
            _StyleControlTopMarginWide.Top = _HeightMarginWide;
            _StyleControlBottomMarginWide.Bottom = _HeightMarginWide;
            _StyleControlLeftTopMarginWide.Left = _WidthMarginWide;
            _StyleControlLeftTopMarginWide.Top = _HeightMarginWide;
            _StyleControlLeftTopBottomMarginWide.Left = _WidthMarginWide;
            _StyleControlLeftTopBottomMarginWide.Top = _HeightMarginWide;
            _StyleControlLeftTopBottomMarginWide.Bottom = _HeightMarginWide;

            _StyleControlTopMarginNarrow.Top = _HeightMarginNarrow;
            _StyleControlBottomMarginNarrow.Bottom = _HeightMarginNarrow;
            _StyleControlLeftTopMarginNarrow.Left = _WidthMarginNarrow;
            _StyleControlLeftTopMarginNarrow.Top = _HeightMarginNarrow;
            _StyleControlLeftTopBottomMarginNarrow.Top = _HeightMarginNarrow;
            _StyleControlLeftTopBottomMarginNarrow.Left = _WidthMarginNarrow;
            _StyleControlLeftTopBottomMarginNarrow.Bottom = _HeightMarginNarrow;

            // Left and right padding stay at the wide margin. Top and bottom are overwritten a few
            // steps later, so their final values come from Cwidth.
            _StyleUiContentPadding.Left = _WidthMarginWide;
            _StyleUiContentPadding.Top = _HeightMarginWide;
            _StyleUiContentPadding.Bottom = _HeightMarginWide;
            _StyleUiContentPadding.Right = _WidthMarginWide;
            // Indents explanation text by one control height plus the narrow margin. Example:
            // control 30 and narrow 7.5 give left 37.5 and top 5.
            _StyleExplanationMargin.Left = _StyleControlHeight + _WidthMarginNarrow;
            _StyleExplanationMargin.Top = _HeightMarginNarrow * 2 / 3;
            _StyleUiContentMargin.Bottom = Cwidth;
            _StyleUiContentPadding.Top = Cwidth;
            _StyleUiContentPadding.Bottom = Cwidth;

            // The frame width on both sides, and the caption plus the top and bottom frame, are
            // taken off so the grid fits the window's client area.
            double EmptyWidth = SystemParameters.ResizeFrameVerticalBorderWidth * 2;
            double EmptyHeight = SystemParameters.WindowCaptionHeight + SystemParameters.ResizeFrameHorizontalBorderHeight * 2;

            // 最小の画面サイズ(横方向)が最小の場合
            if (rMinWorkArea.Width > rMinWorkArea.Height)
            {
                // Landscape also reserves two side columns, each a sub item height plus two thirds
                // of a control height. Example: WindowWidth 1440, sub item 80, control 30 and wide
                // padding 30 give 1440 - EmptyWidth - 200 - 60 = 1180 - EmptyWidth.
                _GridSubItemWidth = WindowWidth
                                - EmptyWidth
                                - (_StyleSubItemHeight + (_StyleControlHeight / 1.5)) * 2
                                - _StyleUiContentMargin.Left
                                - _StyleUiContentMargin.Right
                                - _StyleUiContentPadding.Left
                                - _StyleUiContentPadding.Right;

                // 小さい画面

                if (this.IsSmallDisplay)
                {
                    // Small displays keep a slightly smaller share of the client height than
                    // normal ones; the subtractions are the same.
                    _GridSubItemHeight = (WindowHeight - EmptyHeight) * 0.8555555555555555
                                            - (_StyleControlHeight / 2)
                                            - _StyleUiContentMargin.Top
                                            - _StyleUiContentMargin.Bottom
                                            - _StyleUiContentPadding.Top
                                            - _StyleUiContentPadding.Bottom;
                }
                // 一般的解像度
                else
                {
                    // Example: WindowHeight 900, control 30 and Cwidth 30 give (900 - EmptyHeight)
                    // * 0.889 - 15 - 90. On a narrow page Cwidth is 7.5, so only 15 + 22.5 is
                    // taken off after the share.
                    _GridSubItemHeight = (WindowHeight - EmptyHeight) * 0.8888888888888888
                                            - (_StyleControlHeight / 2)
                                            - _StyleUiContentMargin.Top
                                            - _StyleUiContentMargin.Bottom
                                            - _StyleUiContentPadding.Top
                                            - _StyleUiContentPadding.Bottom;
                }

            }
            // 最小の画面サイズ(横方向)が最小ではない場合
            else
            {
                // Portrait drops the sub item column term and reserves only two thirds of a
                // control height on each side. Example: WindowWidth 1080, control 43 and wide
                // padding 43 give 1080 - EmptyWidth - 57.3 - 86.
                _GridSubItemWidth = WindowWidth
                                - EmptyWidth
                                - ((_StyleControlHeight / 1.5) * 2)
                                - _StyleUiContentMargin.Left
                                - _StyleUiContentMargin.Right
                                - _StyleUiContentPadding.Left
                                - _StyleUiContentPadding.Right;
                // 小さい画面
                if (this.IsSmallDisplay)
                {
                    _GridSubItemHeight = (WindowHeight - EmptyHeight) * 0.8453125
                                            - (_StyleControlHeight / 2)
                                            - _StyleUiContentMargin.Top
                                            - _StyleUiContentMargin.Bottom
                                            - _StyleUiContentPadding.Top
                                            - _StyleUiContentPadding.Bottom;
                }
                // 一般的解像度
                else
                {
                    _GridSubItemHeight = (WindowHeight - EmptyHeight) * 0.896875
                                            - (_StyleControlHeight / 2)
                                            - _StyleUiContentMargin.Top
                                            - _StyleUiContentMargin.Bottom
                                            - _StyleUiContentPadding.Top
                                            - _StyleUiContentPadding.Bottom;
                }
            }


            // All sizes are announced after every field is set, so bindings never see a
            // half-updated set. Each string must match its getter's name, for example
            // StyleIconImageHeight for the field _StyleIcomImageHeight.
            OnPropertyChanged("TopPageWindowWidth");
            OnPropertyChanged("TopPageWindowHeight");

            OnPropertyChanged("StyleSubItemHeight");
            OnPropertyChanged("StyleControlHeight");
            OnPropertyChanged("StyleControlSmallHeight");
            OnPropertyChanged("StyleCombBoxHeight");
            OnPropertyChanged("StyleIconImageHeight");
            OnPropertyChanged("StyleAdminBorderHeight");
            OnPropertyChanged("StyleBatteryImageHeight");
            OnPropertyChanged("StyleHelpButtonHeight");

            OnPropertyChanged("StyleTextFontSizeTitle");
            OnPropertyChanged("StyleTextFontSizeSubTitle");
            OnPropertyChanged("StyleTextFontSizeBig");
            OnPropertyChanged("StyleTextFontSizeNormal");
            OnPropertyChanged("StyleTextFontSizeSmall");
            OnPropertyChanged("StyleTextFontSizeUi0061Type1Icon");
            OnPropertyChanged("StyleTextFontSizeUi0061Type2Icon");
            OnPropertyChanged("StyleTextFontSizeUi0061Type3Icon");
            OnPropertyChanged("StyleTextFontSizeUi0061Type4Icon");
            OnPropertyChanged("StyleTextFontSizeUi0061Type5Icon");
            OnPropertyChanged("StyleTextFontSizeUi0061Type6Icon");

            OnPropertyChanged("StyleControlLeftMargin");
            OnPropertyChanged("StyleControlTopMargin");
            OnPropertyChanged("StyleControlBottomMargin");
            OnPropertyChanged("StyleControlLeftTopMargin");
            OnPropertyChanged("StyleControlLeftTopBottomMargin");
            OnPropertyChanged("StyleControlLeftTopBottomRightMargin");

            OnPropertyChanged("StyleControlLeftMarginWide");
            OnPropertyChanged("StyleControlTopMarginWide");
            OnPropertyChanged("StyleControlBottomMarginWide");
            OnPropertyChanged("StyleControlLeftTopMarginWide");
            OnPropertyChanged("StyleControlLeftTopBottomMarginWide");

            OnPropertyChanged("StyleControlLeftMarginNarrow");
            OnPropertyChanged("StyleControlTopMarginNarrow");
            OnPropertyChanged("StyleControlBottomMarginNarrow");
            OnPropertyChanged("StyleControlLeftTopMarginNarrow");
            OnPropertyChanged("StyleControlLeftTopBottomMarginNarrow");

            OnPropertyChanged("StyleUiContentPadding");

            OnPropertyChanged("StyleUiContentMargin");
            OnPropertyChanged("StyleExplanationMargin");

            OnPropertyChanged("GridSubItemWidth");
            OnPropertyChanged("GridSubItemHeight");

        }

        /// <summary>
        ///  マニュアル表示
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public string GetHelpFile(string file)
        {
            // Resolves a help request to an existing file path by trying language candidates in
            // order and returning the first file found. Any exception inside, including one from a
            // null argument, is swallowed and ends as FileNotFoundException, so callers see a
            // single failure type.
            try
            {
                // Names with this prefix point to compiled help files kept under the application's
                // Manual folder. All other names point to shortcut files in the shared application
                // data folder.
                var internalLink = file.StartsWith("InternalLink_");
                string manualPath;
                Regex formatRegex;
                if (internalLink)
                {
                    manualPath = AppDomain.CurrentDomain.BaseDirectory + "Manual\\";
                    // The prefix is removed and the rest lower-cased, so the regex letter classes
                    // also accept upper-case input. Example: InternalLink_EN\Guide.chm becomes
                    // en\guide.chm.
                    file = file.Remove(0, "InternalLink_".Length).ToLower();
                    // Accepts a two-letter folder, a backslash and a name ending in .chm. The
                    // folder letters are not replaced, only checked against each candidate
                    // language.
                    formatRegex = new Regex("^[a-z]{2}(\\\\)(.*)\\.chm$");
                }
                else
                {
                    manualPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lorvolin\\pcmanual\\NormeTix\\");
                    file = file.ToLower();
                    // Accepts names that start and end with two letters before .lnk. Those four
                    // letters are the language slots that are replaced below.
                    formatRegex = new Regex("^[a-z]{2}(.*)[a-z]{2}\\.lnk$");
                }

                var manualLinkPrefix = GetManualLinkPrefix();
                // Candidate order: UI language, English, Japanese, then the name as given. When
                // the UI prefix is en, the English check runs twice with the same result.
                var manualLangList = new string[] { manualLinkPrefix, "en", "ja", null };
                foreach (var lang in manualLangList)
                {
                    string filePath = null;
                    if (lang != null)
                    {
                        if (internalLink)
                        {
                            // An internal file is taken only when its own folder letters equal the
                            // candidate. Example: ja\guide.chm under an English UI fails twice for
                            // en, then matches ja.
                            if (formatRegex.IsMatch(file) && file.StartsWith(lang))
                            {
                                filePath = Path.Combine(manualPath, file);
                            }
                        }
                        else
                        {
                            if (formatRegex.IsMatch(file))
                            {
                                // Both language slots are rewritten. Example with lang cn:
                                // ja\setting_ja.lnk becomes cn\setting_cn.lnk, because the greedy
                                // group keeps \setting_ between the first and last two letters.
                                filePath = Path.Combine(manualPath, formatRegex.Replace(file, lang + "$1" + lang + ".lnk"));
                            }
                            else
                            {
                                // Names without the slots get a language folder and a suffix.
                                // Example: setting with lang tw resolves to tw\setting_tw.lnk
                                // under the manual folder.
                                filePath = Path.Combine(manualPath, lang, file + "_" + lang + ".lnk");
                            }
                        }
                    }
                    else
                    {
                        // The last candidate uses the lower-cased name unchanged under the manual
                        // folder, for either kind of request.
                        filePath = Path.Combine(manualPath, file);
                    }

                    // Returns the first candidate that exists, so the UI language wins over
                    // English and English over Japanese.
                    if (File.Exists(filePath))
                    {
                        return filePath;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached when no candidate exists or when anything above threw.
            throw new FileNotFoundException();
        }

        /// <summary>
        /// Opens the resolved help file. Any failure, in resolution or in launch, shows the
        /// not-found message.
        /// </summary>
        public void OpenHelpFile(string helpfilePath)
        {
            try
            {
                var file = GetHelpFile(helpfilePath);
                // Checks the prefix on the request, not on the resolved path, to choose how to
                // launch.
                if (helpfilePath.StartsWith("InternalLink_"))
                {
                    // Compiled help is opened by passing its path to the Windows HTML Help
                    // executable.
                    using (Process.Start("C:\\Windows\\hh.exe", file)) { }
                }
                else
                {
                    // Shortcut files are opened through the shell, which follows the link.
                    using (Process.Start(file)) { }
                }
            }
            catch (Exception)
            {
                // GetHelpFile's FileNotFoundException and any launch error both end here, so the
                // user always gets the same message.
                MessageBox.Show(Properties.Resources.FRAMEWORK_ERROR_NOT_FOUND_HELP_FILE, Properties.Resources.FRAMEWORK_APP_NAME);
            }
        }

        // UIカルチャーからマニュアルの言語プレフィックスを決める。
        // 中国語は地域ごとに振り分け、該当しない場合は英語(en)とする。
        private string GetManualLinkPrefix()
        {
            // For cultures other than Chinese, the result is the two-letter language, such as ja
            // or en. For Chinese, the full name separates scripts and regions. Example: zh-TW
            // gives tw, zh-HK gives ct, zh-SG gives cn, the neutral zh gives en, and fr-FR gives
            // fr.
            var langCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            var langName = CultureInfo.CurrentUICulture.Name;
            if (langCode == "zh")
            {
                if (langName == "zh-CHS" ||
                    langName == "zh-CN" ||
                    langName == "zh-Hans" ||
                    langName == "zh-SG")
                {
                    return "cn";
                }
                else if (langName == "zh-TW")
                {
                    return "tw";
                }
                else if (langName == "zh-CHT" ||
                         langName == "zh-HK" ||
                         langName == "zh-Hant" ||
                         langName == "zh-MO")
                {
                    return "ct";
                }
                else
                {
                    return "en";
                }
            }
            else
            {
                // Returned as is, so a culture without matching manuals falls through
                // GetHelpFile's candidates to English.
                return langCode;
            }
        }

        /// <summary>
        /// Announces only when set to true; setting it back to false changes the value without
        /// notifying views.
        /// </summary>
        public bool DieSoon
        {
            get
            {
                return this._DieSoon;
            }
            set
            {
                this._DieSoon = value;
                if (this._DieSoon)
                {
                    OnPropertyChanged("DieSoon");
                }
            }
        }

        /// <summary>
        /// Announces on every set, even when the value does not change.
        /// </summary>
        public bool TopPageLoaded
        {
            get
            {
                return this._TopPageLoaded;
            }
            set
            {
                this._TopPageLoaded = value;
                OnPropertyChanged("TopPageLoaded");
            }
        }

        /// <summary>
        /// Read-only to views; it is updated only by SetControlSize and announced there.
        /// </summary>
        public double TopPageWindowWidth
        {
            get
            {
                return this._TopPageWindowWidth;
            }
        }

        public double TopPageWindowHeight
        {
            get
            {
                return this._TopPageWindowHeight;
            }
        }

        public double StyleSubItemHeight
        {
            get
            {
                return this._StyleSubItemHeight;
            }
        }

        public double StyleControlHeight
        {
            get
            {
                return this._StyleControlHeight;
            }
        }

        public double StyleControlSmallHeight
        {
            get
            {
                return this._StyleControlSmallHeight;
            }
        }

        public double StyleCombBoxHeight
        {
            get
            {
                return this._StyleCombBoxHeight;
            }
        }

        /// <summary>
        /// The getter name differs from the field name, so the announcement must use
        /// StyleIconImageHeight.
        /// </summary>
        public double StyleIconImageHeight
        {
            get
            {
                return this._StyleIcomImageHeight;
            }
        }

        public double StyleAdminBorderHeight
        {
            get
            {
                return this._StyleAdminBorderHeight;
            }
        }

        public double StyleBatteryImageHeight
        {
            get
            {
                return this._StyleBatteryImageHeight;
            }
        }
        
        public double StyleHelpButtonHeight
        {
            get
            {
                return this._StyleHelpButtonHeight;
            }
        }

        public double StyleTextFontSizeTitle
        {
            get
            {
                return this._StyleTextFontSizeTitle;
            }
        }

        // Ui0061テキストサイズ

        public double StyleTextFontSizeUi0061Type1Icon
        {
            get
            {
                return this._StyleTextFontSizeUi0061Type1Icon;
            }
        }

        /// <summary>
        /// Types 2, 3, 5 and 6 already include KeyIconRatioToButtonIcon; types 1 and 4 equal the
        /// title font size.
        /// </summary>
        public double StyleTextFontSizeUi0061Type2Icon
        {
            get
            {
                return this._StyleTextFontSizeUi0061Type2Icon;
            }
        }

        public double StyleTextFontSizeUi0061Type3Icon
        {
            get
            {
                return this._StyleTextFontSizeUi0061Type3Icon;
            }
        }

        public double StyleTextFontSizeUi0061Type4Icon
        {
            get
            {
                return this._StyleTextFontSizeUi0061Type4Icon;
            }
        }

        public double StyleTextFontSizeUi0061Type5Icon
        {
            get
            {
                return this._StyleTextFontSizeUi0061Type5Icon;
            }
        }

        public double StyleTextFontSizeUi0061Type6Icon
        {
            get
            {
                return this._StyleTextFontSizeUi0061Type6Icon;
            }
        }

        public double StyleTextFontSizeSubTitle
        {
            get
            {
                return this._StyleTextFontSizeSubTitle;
            }
        }

        public double StyleTextFontSizeBig
        {
            get
            {
                return this._StyleTextFontSizeBig;
            }
        }

        public double StyleTextFontSizeNormal
        {
            get
            {
                return this._StyleTextFontSizeNormal;
            }
        }

        public double StyleTextFontSizeSmall
        {
            get
            {
                return this._StyleTextFontSizeSmall;
            }
        }

        /// <summary>
        /// Returns a copy of the struct, so changing the result does not affect the stored margin.
        /// </summary>
        public Thickness StyleControlLeftMargin
        {
            get
            {
                return this._StyleControlLeftMargin;
            }
        }

        public Thickness StyleControlTopMargin
        {
            get
            {
                return this._StyleControlTopMargin;
            }
        }

        public Thickness StyleControlBottomMargin
        {
            get
            {
                return this._StyleControlBottomMargin;
            }
        }

        public Thickness StyleControlLeftTopMargin
        {
            get
            {
                return this._StyleControlLeftTopMargin;
            }
        }

        public Thickness StyleControlLeftTopBottomMargin
        {
            get
            {
                return this._StyleControlLeftTopBottomMargin;
            }
        }

        public Thickness StyleControlLeftTopBottomRightMargin
        {
            get
            {
                return this._StyleControlLeftTopBottomRightMargin;
            }
        }

        public Thickness StyleControlLeftMarginWide
        {
            get
            {
                return this._StyleControlLeftMarginWide;
            }
        }

        public Thickness StyleControlTopMarginWide
        {
            get
            {
                return this._StyleControlTopMarginWide;
            }
        }

        public Thickness StyleControlBottomMarginWide
        {
            get
            {
                return this._StyleControlBottomMarginWide;
            }
        }

        public Thickness StyleControlLeftTopMarginWide
        {
            get
            {
                return this._StyleControlLeftTopMarginWide;
            }
        }

        public Thickness StyleControlLeftTopBottomMarginWide
        {
            get
            {
                return this._StyleControlLeftTopBottomMarginWide;
            }
        }

        public Thickness StyleControlLeftMarginNarrow
        {
            get
            {
                return this._StyleControlLeftMarginNarrow;
            }
        }

        public Thickness StyleControlTopMarginNarrow
        {
            get
            {
                return this._StyleControlTopMarginNarrow;
            }
        }

        public Thickness StyleControlBottomMarginNarrow
        {
            get
            {
                return this._StyleControlBottomMarginNarrow;
            }
        }

        public Thickness StyleControlLeftTopMarginNarrow
        {
            get
            {
                return this._StyleControlLeftTopMarginNarrow;
            }
        }

        public Thickness StyleControlLeftTopBottomMarginNarrow
        {
            get
            {
                return this._StyleControlLeftTopBottomMarginNarrow;
            }
        }

        /// <summary>
        /// Left and right are the wide margin. Top and bottom follow the current page: narrow on
        /// the two narrow pages in landscape or small-display layouts, wide otherwise.
        /// </summary>
        public Thickness StyleUiContentPadding
        {
            get
            {
                return this._StyleUiContentPadding;
            }
        }

        public Thickness StyleUiContentMargin
        {
            get
            {
                return this._StyleUiContentMargin;
            }
        }

        public Thickness StyleExplanationMargin
        {
            get
            {
                return this._StyleExplanationMargin;
            }
        }
        
        /// <summary>
        /// Can be negative when the window is smaller than the reserved columns and padding.
        /// </summary>
        public double GridSubItemWidth
        {
            get
            {
                return this._GridSubItemWidth;
            }
        }

        public double GridSubItemHeight
        {
            get
            {
                return this._GridSubItemHeight;
            }
        }

        /// <summary>
        /// Looks up by _Skin, not by the Skin getter. In high contrast the contrast entry's style
        /// is therefore returned even though _SkinBusinessField may hold another skin. The scan is
        /// linear over the three entries.
        /// </summary>
        public Style StyleMainItemButton
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleMainItemButton;
                    }
                }
                // Null when no entry has a matching skin value.
                return null;
            }
        }

        /// <summary>
        /// Same lookup as StyleMainItemButton. Every style getter here needs its name in the Skin
        /// setter's announcements to refresh after a skin switch.
        /// </summary>
        public Style StyleSubItemButton
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleSubItemButton;
                    }
                }
                return null;
            }
        }

        public Style StyleNormalButton
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleNormalButton;
                    }
                }
                return null;
            }
        }

        public Style StyleStretchButton
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleStretchButton;
                    }
                }
                return null;
            }
        }

        public Style StyleAdminButton
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleAdminButton;
                    }
                }
                return null;
            }
        }

        public Style StyleRestoreButton
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleRestoreButton;
                    }
                }
                return null;
            }
        }

        public Style StyleSettingButton
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleSettingButton;
                    }
                }
                return null;
            }
        }

        public Style StyleHelpButton
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleHelpButton;
                    }
                }
                return null;
            }
        }

        public Style StyleCloseButton
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleCloseButton;
                    }
                }
                return null;
            }
        }


        public Style StyleBackButton
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleBackButton;
                    }
                }
                return null;
            }
        }

        public Style StyleClearTextButton
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleClearTextButton;
                    }
                }
                return null;
            }
        }

        public Style StyleSlider
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleSlider;
                    }
                }
                return null;
            }
        }

        public Style StyleSliderPower
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleSliderPower;
                    }
                }
                return null;
            }
        }

        public Style StyleCheckBox
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleCheckBox;
                    }
                }
                return null;
            }
        }

        public Style StyleCheckBoxMultiLine
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleCheckBoxMultiLine;
                    }
                }
                return null;
            }
        }

        public Style StyleCheckBoxWidthOver
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleCheckBoxWidthOver;
                    }
                }
                return null;
            }
        }


        public Style StyleRadioButton
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleRadioButton;
                    }
                }
                return null;
            }
        }

        public Style StylePwrOpenButton
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StylePwrOpenButton;
                    }
                }
                return null;
            }
        }

        public Style StyleComboBox
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleComboBox;
                    }
                }
                return null;
            }
        }

        public Style StyleComboBoxItem
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleComboBoxItem;
                    }
                }
                return null;
            }
        }
        public Style StyleAdminComboBox
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleAdminComboBox;
                    }
                }
                return null;
            }
        }

        public Style StyleAdminComboBoxItem
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleAdminComboBoxItem;
                    }
                }
                return null;
            }
        }

        public Style StyleBorder
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleBorder;
                    }
                }
                return null;
            }
        }

        public Style StyleBorderHighlighted
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleBorderHighlighted;
                    }
                }
                return null;
            }
        }

        public Style StyleBorderSeparatorLine
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleBorderSeparatorLine;
                    }
                }
                return null;
            }
        }

        public Style StyleBorderTextBox
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleBorderTextBox;
                    }
                }
                return null;
            }
        }

        public Style StyleGroupBox
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleGroupBox;
                    }
                }
                return null;
            }
        }

        public Style StyleGroupBoxNarrator
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleGroupBoxNarrator;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The label and text block styles below use the same lookup, each reading the matching
        /// member of the active skin's entry.
        /// </summary>
        public Style StyleLabelMainColor
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleLabelMainColor;
                    }
                }
                return null;
            }
        }

        public Style StyleLabelMainColorLeft
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleLabelMainColorLeft;
                    }
                }
                return null;
            }
        }

        public Style StyleLabelSubColor
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleLabelSubColor;
                    }
                }
                return null;
            }
        }

        public Style StyleLabelUndefinedFontStyleSubColor
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleLabelUndefinedFontStyleSubColor;
                    }
                }
                return null;
            }
        }

        public Style StyleLabelHighlightedColor
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleLabelHighlightedColor;
                    }
                }
                return null;
            }
        }

        public Style StyleLabelAdminModeColor
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleLabelAdminModeColor;
                    }
                }
                return null;
            }
        }

        public Style StyleLabelAdminModeSeparator
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleLabelAdminModeSeparator;
                    }
                }
                return null;
            }
        }

        public Style StyleTextBlockMainColor
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleTextBlockMainColor;
                    }
                }
                return null;
            }
        }

        public Style StyleTextBlockSubColor
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleTextBlockSubColor;
                    }
                }
                return null;
            }
        }

        public Style StyleTextBlockHighlightedColor
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleTextBlockHighlightedColor;
                    }
                }
                return null;
            }
        }

        public Style StyleTextBlockAdminModeColor
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.StyleTextBlockAdminModeColor;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The last non-contrast skin chosen; the dashboard returns to it when high contrast is
        /// turned off.
        /// </summary>
        public SkinType SkinBusinessField
        {
            get
            {
                return this._SkinBusinessField;
            }
        }

        /// <summary>
        /// Reports _Skin only while high contrast is on. Otherwise it reports _SkinBusinessField,
        /// even if _Skin holds the contrast value.
        /// </summary>
        public SkinType Skin
        {
            get
            {
                if (System.Windows.SystemParameters.HighContrast)
                {
                    return this._Skin;
                }
                else
                {
                    return this._SkinBusinessField;
                }
            }
            set
            {
                // A normal skin is always remembered as the business skin but becomes active only
                // when high contrast is off. Example: gray is active and high contrast comes on;
                // setting blue stores blue and keeps contrast active. When high contrast ends, the
                // handler sets blue again and it becomes active. The contrast skin changes only
                // _Skin.
                if (value != SkinType.SKIN_CONTRAST)
                {
                    this._SkinBusinessField = value;
                    if (!System.Windows.SystemParameters.HighContrast)
                    {
                        this._Skin = value;
                    }
                }
                else
                {
                    this._Skin = value;

                }
                    
                // Every style and brush name is announced because all of them depend on _Skin. A
                // new getter of that kind must be added to this list.
                OnPropertyChanged("Skin");

                OnPropertyChanged("StyleMainItemButton");
                OnPropertyChanged("StyleSubItemButton");
                OnPropertyChanged("StyleNormalButton");
                OnPropertyChanged("StyleStretchButton");
                OnPropertyChanged("StyleAdminButton");
                OnPropertyChanged("StyleRestoreButton");
                OnPropertyChanged("StyleHelpButton");
                OnPropertyChanged("StyleSettingButton");
                OnPropertyChanged("StyleCloseButton");
                OnPropertyChanged("StyleBackButton");
                OnPropertyChanged("StyleClearTextButton");
                OnPropertyChanged("StyleSlider");
                OnPropertyChanged("StyleSliderPower");
                OnPropertyChanged("StyleCheckBox");
                OnPropertyChanged("StyleCheckBoxMultiLine");
                OnPropertyChanged("StyleCheckBoxWidthOver");
                OnPropertyChanged("StyleRadioButton");
                OnPropertyChanged("StyleComboBox");
                OnPropertyChanged("StyleComboBoxItem");
                OnPropertyChanged("StyleAdminComboBox");
                OnPropertyChanged("StyleAdminComboBoxItem");
                OnPropertyChanged("StylePwrOpenButton");
                OnPropertyChanged("StyleBorder");
                OnPropertyChanged("StyleBorderHighlighted");
                OnPropertyChanged("StyleBorderSeparatorLine");
                OnPropertyChanged("StyleBorderTextBox");
                OnPropertyChanged("StyleGroupBox");
                OnPropertyChanged("StyleGroupBoxNarrator");
                OnPropertyChanged("StyleLabelMainColor");
                OnPropertyChanged("StyleLabelMainColorLeft");
                OnPropertyChanged("StyleLabelSubColor");
                OnPropertyChanged("StyleLabelUndefinedFontStyleSubColor");
                OnPropertyChanged("StyleLabelHighlightedColor");
                OnPropertyChanged("StyleLabelAdminModeColor");
                OnPropertyChanged("StyleTextBlockMainColor");
                OnPropertyChanged("StyleTextBlockSubColor");
                OnPropertyChanged("StyleTextBlockHighlightedColor");
                OnPropertyChanged("StyleTextBlockAdminModeColor");
                OnPropertyChanged("StyleLabelAdminModeSeparator");
                OnPropertyChanged("BrushBackground");
                OnPropertyChanged("BrushBackgroundTitle");
                OnPropertyChanged("BrushBackgroundMainItem");
                OnPropertyChanged("BrushBackgroundSubItem");
                OnPropertyChanged("BrushBackgroundMainItemBorder");
            }
        }

        public string ControlFolderPath
        {
            get
            {
                return this._ControlFolderPath;
            }
            set
            {
                this._ControlFolderPath = value;
            }
        }

        public string ModelId
        {
            get
            {
                return this._ModelId;
            }
            set
            {
                this._ModelId = value;
            }
        }

        public string ModelName
        {
            get
            {
                return this._ModelName;
            }
            set
            {
                this._ModelName = value;
            }
        }


        /// <summary>
        /// Stores the selection and redoes the page-dependent parts of SetControlSize: vertical
        /// control margins, content margin and padding, and the grid size. It uses the stored
        /// window size and margins, and does not recompute the control and font sizes.
        /// </summary>
        public string SelectedMainItemName
        {
            get
            {
                return this._SelectedMainItemName;
            }
            set
            {
                this._SelectedMainItemName = value;

                //コントロールの周りのマージンの調整：Status画面またはApps画面の場合、余白を狭くする。それ以外の場合、広い余白

                double WidthMargin = this._StyleControlLeftMarginWide.Left;
                // Same defaults as SetControlSize: 1.5 times the base margin vertically, and the
                // wide margin for the content spacing.
                double Cheight = 1.5;

                // 最小の画面サイズ(横方向)が最小の場合 & Status画面、Apps画面の場合 
                // 幅狭コントロールをセット
                if (rMinWorkArea.Width > rMinWorkArea.Height || this.IsSmallDisplay)
                {
                    if (this._SelectedMainItemName != null)
                    {
                        // Example: in landscape, choosing MiApps switches to Cheight 1 and the
                        // narrow margin, and choosing any other name sets the wide margin again. A
                        // null name keeps the defaults.
                        if (this._SelectedMainItemName == "MiStatus" || this._SelectedMainItemName == "MiApps")
                        {
                            // Status画面, Apps画面
                            WidthMargin = this._StyleControlLeftMarginNarrow.Left;
                            Cheight = 1;
                        }
                        else
                        {
                            // 設定項目ページ
                            WidthMargin = this._StyleControlLeftMarginWide.Left;

                        }
                    }
                }

                _StyleControlTopMargin.Top = _HeightMargin * Cheight;
                _StyleControlBottomMargin.Bottom = _HeightMargin * Cheight;
                _StyleControlLeftTopMargin.Top = _HeightMargin * Cheight;
                _StyleControlLeftTopBottomMargin.Top = _HeightMargin * Cheight;
                _StyleControlLeftTopBottomMargin.Bottom = _HeightMargin * Cheight;
                _StyleControlLeftTopBottomRightMargin.Top = _HeightMargin * Cheight;
                _StyleControlLeftTopBottomRightMargin.Bottom = _HeightMargin * Cheight;
                // Only the top and bottom content spacing changes; the left and right padding keep
                // the wide margin from SetControlSize.
                _StyleUiContentMargin.Bottom = WidthMargin;
                _StyleUiContentPadding.Top = WidthMargin;
                _StyleUiContentPadding.Bottom = WidthMargin;

                // Frame sizes are read again, so a system frame metric that changed since
                // SetControlSize is picked up here.
                double EmptyWidth = SystemParameters.ResizeFrameVerticalBorderWidth * 2;
                double EmptyHeight = SystemParameters.WindowCaptionHeight + SystemParameters.ResizeFrameHorizontalBorderHeight * 2;

                // 最小の画面サイズ(横方向)が最小の場合
                if (rMinWorkArea.Width > rMinWorkArea.Height)
                {
                    // Same formula as in SetControlSize, but with the stored window size instead
                    // of one passed in.
                    _GridSubItemWidth = this.TopPageWindowWidth - EmptyWidth - (_StyleSubItemHeight + (_StyleControlHeight / 1.5)) * 2 - _StyleUiContentMargin.Left - _StyleUiContentMargin.Right - _StyleUiContentPadding.Left - _StyleUiContentPadding.Right;

                    // 小さい画面
                    if (this.IsSmallDisplay)
                    {
                        _GridSubItemHeight = (this.TopPageWindowHeight - EmptyHeight) * 0.8555555555555555
                                                - (_StyleControlHeight / 2)
                                                - _StyleUiContentMargin.Top
                                                - _StyleUiContentMargin.Bottom
                                                - _StyleUiContentPadding.Top
                                                - _StyleUiContentPadding.Bottom;

                    }
                    // 一般的解像度
                    else
                    {
                        _GridSubItemHeight = (this.TopPageWindowHeight - EmptyHeight) * 0.8888888888888888
                                                - (_StyleControlHeight / 2)
                                                - _StyleUiContentMargin.Top
                                                - _StyleUiContentMargin.Bottom
                                                - _StyleUiContentPadding.Top
                                                - _StyleUiContentPadding.Bottom;
                    }

                }
                // 最小の画面サイズ(横方向)が最小ではない場合
                else
                {
                    _GridSubItemWidth = this.TopPageWindowWidth - EmptyWidth - ((_StyleControlHeight / 1.5) * 2) - _StyleUiContentMargin.Left - _StyleUiContentMargin.Right - _StyleUiContentPadding.Left - _StyleUiContentPadding.Right;


                    // 小さい画面
                    if (this.IsSmallDisplay)
                    {
                        _GridSubItemHeight = (this.TopPageWindowHeight - EmptyHeight) * 0.8453125
                                                - (_StyleControlHeight / 2)
                                                - _StyleUiContentMargin.Top
                                                - _StyleUiContentMargin.Bottom
                                                - _StyleUiContentPadding.Top
                                                - _StyleUiContentPadding.Bottom;

                    }
                    // 一般的解像度
                    else
                    {
                        _GridSubItemHeight = (this.TopPageWindowHeight - EmptyHeight) * 0.896875
                                                - (_StyleControlHeight / 2)
                                                - _StyleUiContentMargin.Top
                                                - _StyleUiContentMargin.Bottom
                                                - _StyleUiContentPadding.Top
                                                - _StyleUiContentPadding.Bottom;
                    }
                }

                // Announces only the values this setter changed.
                OnPropertyChanged("StyleControlTopMargin");
                OnPropertyChanged("StyleControlBottomMargin");
                OnPropertyChanged("StyleControlLeftTopMargin");
                OnPropertyChanged("StyleControlLeftTopBottomMargin");
                OnPropertyChanged("StyleControlLeftTopBottomRightMargin");
                OnPropertyChanged("StyleUiContentMargin");
                OnPropertyChanged("StyleUiContentPadding");                
                OnPropertyChanged("GridSubItemWidth");
                OnPropertyChanged("GridSubItemHeight");
            }
        }

        public string SelectedSubItemName
        {
            get
            {
                return this._SelectedSubItemName;
            }
            set
            {
                this._SelectedSubItemName = value;
            }
        }

        public bool Administrator
        {
            get
            {
                return this._Administrator;
            }
            set
            {
                this._Administrator = value;
                OnPropertyChanged("Administrator");
            }
        }

        public bool DisplayAdminSetting
        {
            get
            {
                return this._DisplayAdminSetting;
            }
            set
            {
                // Also announces ApplicationTitle, whose text depends on this flag.
                this._DisplayAdminSetting = value;
                OnPropertyChanged("DisplayAdminSetting");
                OnPropertyChanged("ApplicationTitle");
            }
        }

        public string ApplicationTitle
        {
            get
            {
                // Example: with the flag on, the title is the app name followed by the admin
                // setting title in parentheses; otherwise it is the app name alone.
                if (_DisplayAdminSetting)
                {
                    return String.Format("{0} ({1})", Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, Dashboard.Properties.Resources.FRAMEWORK_ADMIN_SETTING_TITLE);
                }
                else
                {
                    return Dashboard.Properties.Resources.FRAMEWORK_APP_NAME;
                }
            }
        }

        public bool DebugMode
        {
            get
            {
                return this._DebugMode;
            }
            set
            {
                this._DebugMode = value;
            }
        }

        /// <summary>
        ///  _restore_default引数
        /// </summary>
        /// <remarks>
        ///    正しく_restore_default コマンドが確認されたらtrue
        ///    それ以外はfalse
        /// </remarks>
        public bool RestoreDefaultMode
        {
            get
            {
                return this._RestoreDefaultMode;
            }
            set
            {
                this._RestoreDefaultMode = value;
            }
        }

        /// <summary>
        /// _restoreDefault_target
        /// </summary>
        /// <remarks>
        /// _restore_defaultの次の引数
        /// curve1/curve2/curve3/3d/input/sensitive
        /// settings.xml
        /// </remarks>
        public string RestoreDefaultTarget
        {
            get
            {
                return this._RestoreDefaultTarget;
            }
            set
            {
                this._RestoreDefaultTarget = value;
            }
        }

        /// <summary>
        /// 小さい画面
        /// </summary>
        public bool IsSmallDisplay
        {
            get
            {
                return this._IsSmallDisplay;
            }
            set
            {
                // Changing this does not resize anything. SetControlSize must be called again for
                // the other ratios to apply.
                this._IsSmallDisplay = value;
            }
        }

        public bool ImportSetting
        {
            get
            {
                return this._ImportSetting;
            }
            set
            {
                // Announces on every set, even when the value does not change.
                this._ImportSetting = value;
                OnPropertyChanged("ImportSetting");
            }
        }

        //以下、ハイコントラストモード画面で使用
        public SolidColorBrush BrushBackground
        {
            // Brushes come from the active skin's entry. For the contrast skin after a switch at
            // run time, they are the system colour brushes built by the high contrast handler.
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.BrushBackground;
                    }
                }
                return null;
            }
        }

        public SolidColorBrush BrushBackgroundTitle
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.BrushBackgroundTitle;
                    }
                }
                return null;
            }
        }

        public SolidColorBrush BrushBackgroundMainItem
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.BrushBackgroundMainItem;
                    }
                }
                return null;
            }
        }

        public SolidColorBrush BrushBackgroundSubItem
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.BrushBackgroundSubItem;
                    }
                }
                return null;
            }
        }

        public SolidColorBrush BrushBackgroundMainItemBorder
        {
            get
            {
                foreach (ResourcePerSkin appInfo in _AppInfoPerSkin)
                {
                    if (appInfo.Skin == _Skin)
                    {
                        return appInfo.BrushBackgroundMainItemBorder;
                    }
                }
                return null;
            }
        }

        // Property Changeイベント実行
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local before the null check means a handler removed on
            // another thread between the check and the call cannot cause a null call.
            var H = this.PropertyChanged;
            if (H != null)
            {
                H(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
