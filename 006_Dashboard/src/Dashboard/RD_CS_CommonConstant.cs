/*
 * Holds the layout ratios, storage paths and per-skin resources shared across the dashboard, plus
 * small data holders for items, button images, DLL sign flags and initialization timing. Layout
 * constants come in landscape, portrait (PR) and small-display (SD) groups, each sized against a
 * fixed reference window. Some path properties recompute on every read from the packaged-app
 * storage API or the common application data folder. The settings-file paths and the three skin
 * objects are built once, when the class is first initialized. Each ResourcePerSkin loads one XAML
 * resource dictionary and copies its named styles into fields, so class initialization loads three
 * XAML dictionaries.
 */
namespace Dashboard
{
    /// <summary>
    /// Const members are copied into callers at compile time and do not trigger this class's static
    /// initialization. The first use of any static property or field instead runs all the static
    /// initializers below, including building the three skin objects.
    /// </summary>
    public class CommonConstant
    {
        //アイテム情報
        public const double MAX_SUBITEM_BUTTON_NUM = 10;        //SubItemの最大数

        // 表示サイズに関する定義
        public const double SMALL_DISPLAY_SIZE = 9.0;

        /// <summary>
        /// Both reduce factors are 0.9, so landscape and portrait shrink by the same amount
        /// wherever they are applied.
        /// </summary>
        public const double REDUCE_SCALE_LANDSCAPE = 0.9;
        public const double REDUCE_SCALE_PORTRAIT = 0.9;

        /// <summary>
        /// The reference landscape window is 990 wide by 810 high; the landscape area widths and
        /// heights below are expressed against these figures.
        /// </summary>
        public const double HEIGHT_SIZE_LANDSCAPE = 810;
        public const double WIDTH_SIZE_LANDSCAPE = 990;

        /// <summary>
        /// The reference portrait window is 1300 wide by 1920 high, the base for the _PR area
        /// widths and heights.
        /// </summary>
        public const double HEIGHT_SIZE_PORTRATE = 1920.0;
        public const double WIDTH_SIZE_PORTRATE = 1300.0;

        /// <summary>
        /// Evaluated at compile time: 990 / 810 ≈ 1.2222, the landscape width-to-height ratio.
        /// </summary>
        public const double WIDTH_RATE_WINDOW_LANDSCAPE = WIDTH_SIZE_LANDSCAPE / HEIGHT_SIZE_LANDSCAPE;
        /// <summary>
        /// Also width over height, computed the same way as the landscape ratio: 1300 / 1920 ≈
        /// 0.6771.
        /// </summary>
        public const double HEIGHT_RATE_WINDOW_PORTRATE = WIDTH_SIZE_PORTRATE / HEIGHT_SIZE_PORTRATE;

        /// <summary>
        /// The three landscape sub-item widths add up to the reference width: 5 + 885 + 100 = 990.
        /// </summary>
        public const double RATE_SUB_ITEM_WIDTH_LEFT_AREA = 5.0;
        public const double RATE_SUB_ITEM_WIDTH_CONTENT_AREA = 885.0;
        public const double RATE_SUB_ITEM_WIDTH_RIGHT_AREA = 100.0;
        /// <summary>
        /// The main item area and the content area fill the reference height, 90 + 720 = 810. The
        /// small-display pair keeps the same total with a taller main area, 117 + 693 = 810.
        /// </summary>
        public const double RATE_MAIN_ITEM_AREA_HEIGHT = 90.0;
        public const double RATE_CONTENT_AREA_HEIGHT = 720.0;
        public const double RATE_MAIN_ITEM_AREA_HEIGHT_FOR_SMALLDISPLAY = 117.0;
        public const double RATE_CONTENT_AREA_HEIGHT_FOR_SMALLDISPLAY = 693.0;

        /// <summary>
        /// Portrait areas follow the same rule against 1300 × 1920: widths 0 + 1040 + 260 = 1300,
        /// heights 198 + 1722 = 1920, and for small displays 297 + 1623 = 1920.
        /// </summary>
        public const double RATE_SUB_ITEM_WIDTH_LEFT_AREA_PR = 0.0;
        public const double RATE_SUB_ITEM_WIDTH_CONTENT_AREA_PR = 1040.0;
        public const double RATE_SUB_ITEM_WIDTH_RIGHT_AREA_PR = 260.0;
        public const double RATE_MAIN_ITEM_AREA_HEIGHT_PR = 198;
        public const double RATE_CONTENT_AREA_HEIGHT_PR = 1722.0;
        public const double RATE_MAIN_ITEM_AREA_HEIGHT_PR_FOR_SMALLDISPLAY = 297.0;
        public const double RATE_CONTENT_AREA_HEIGHT_PR_FOR_SMALLDISPLAY = 1623.0;

        //※HEIGHT_SIZE_LANDSCAPE=810で比を求めた場合 float 丸め誤差対応のため,class定義で実数取得
        public const double RATE_SUB_ITEM_HEIGHT = 0.08888888888888889;
        public const double RATE_SUB_ITEM_HEIGHT_MEDIUM = 0.09876543209876543;
        public const double RATE_SUB_ITEM_HEIGHT_LARGE = 0.1111111111111111;
        public const double RATE_SUB_ITEM_HEIGHT_EXLARGE = 0.12698412698412698;
        /// <summary>
        /// RATE_CONTROL_HEIGHT, RATE_FONT_BIG and RATE_CONTROL_MARGIN_WIDE share one value. The
        /// wide margin is twice the normal margin, which in turn is twice the narrow one:
        /// 0.009259259259259259 × 2 = 0.018518518518518517.
        /// </summary>
        public const double RATE_CONTROL_HEIGHT = 0.037037037037037035;
        public const double RATE_SMALL_CONTROL_HEIGHT = 0.027160493827160494;
        public const double RATE_COMBBOX_HEIGHT = 0.05432098765432099;
        public const double RATE_ICON_IMAGE_HEIGHT = 0.08888888888888889;
        /// <summary>
        /// Font ratios are heights like the others; multiplied by 810 they give the reference font
        /// size, e.g. 0.025925925925925925 × 810 = 21 and 0.0345679012345679 × 810 = 28.
        /// </summary>
        public const double RATE_FONT_MAIN_TITLE = 0.0345679012345679;
        public const double RATE_FONT_SUB_TITLE = 0.02962962962962963;
        public const double RATE_FONT_BIG = 0.037037037037037035;
        public const double RATE_FONT_NORMAL = 0.025925925925925925;
        public const double RATE_FONT_SMALL = 0.021604938271604937;
        public const double RATE_ADMIN_BORDER_HEIGHT = 0.011728395061728396;
        public const double RATE_BATTERY_IMAGE_HEIGHT = 0.10864197530864197;
        public const double RATE_HELP_BUTTON_HEIGHT = 0.04197530864197531;
        public const double RATE_CONTROL_MARGIN = 0.018518518518518517;
        public const double RATE_CONTROL_MARGIN_WIDE = 0.037037037037037035;
        public const double RATE_CONTROL_MARGIN_NARROW = 0.009259259259259259;

        /// <summary>
        /// The small-display sub-item heights are separate values, not scaled copies:
        /// 0.08555555555555555 is not 0.08888888888888889 × 1.25. The SD set also adds a KING size
        /// that the landscape set lacks.
        /// </summary>
        public const double RATE_SD_SUB_ITEM_HEIGHT = 0.08555555555555555;
        public const double RATE_SD_SUB_ITEM_HEIGHT_MEDIUM = 0.09506172839506173;
        public const double RATE_SD_SUB_ITEM_HEIGHT_LARGE = 0.10694444444444444;
        public const double RATE_SD_SUB_ITEM_HEIGHT_EXLARGE = 0.12222222222222222;
        public const double RATE_SD_SUB_ITEM_HEIGHT_KING = 0.1425925925925926;
        /// <summary>
        /// Each SD control, font, icon, help-button and margin ratio below equals its landscape
        /// counterpart times this 1.25 factor, e.g. 0.037037037037037035 × 1.25 =
        /// 0.046296296296296294 and 0.025925925925925925 × 1.25 = 0.032407407407407406. Changing
        /// one side without the other breaks that relationship.
        /// </summary>
        public const double RESIZE_FOR_SMALLDISPLAY = 1.25;
        public const double RATE_SD_CONTROL_HEIGHT = 0.046296296296296294;
        public const double RATE_SD_SMALL_CONTROL_HEIGHT = 0.033950617283950615;
        public const double RATE_SD_COMBBOX_HEIGHT = 0.06790123456790123;
        public const double RATE_SD_ICON_IMAGE_HEIGHT = 0.11111111111111112;
        public const double RATE_SD_FONT_MAIN_TITLE = 0.043209876543209874;
        public const double RATE_SD_FONT_SUB_TITLE = 0.037037037037037035;
        public const double RATE_SD_FONT_BIG = 0.046296296296296294;
        public const double RATE_SD_FONT_NORMAL = 0.032407407407407406;
        public const double RATE_SD_FONT_SMALL = 0.02700617283950617;
        public const double RATE_SD_HELP_BUTTON_HEIGHT = 0.05246913580246913;
        public const double RATE_SD_CONTROL_MARGIN = 0.023148148148148147;
        public const double RATE_SD_CONTROL_MARGIN_WIDE = 0.046296296296296294;
        public const double RATE_SD_CONTROL_MARGIN_NARROW = 0.011574074074074073;

        /// <summary>
        /// The PR group mirrors the landscape names but has a single sub-item height. As in the
        /// landscape group, the PR wide margin equals the PR control height and is twice the normal
        /// margin, 0.011197916666666667 × 2 = 0.022395833333333334.
        /// </summary>
        public const double REDUCE_PR = 0.5;
        public const double RATE_PR_SUB_ITEM_HEIGHT = 0.08968749999999999;
        public const double RATE_PR_CONTROL_HEIGHT = 0.022395833333333334;
        public const double RATE_PR_SMALL_CONTROL_HEIGHT = 0.0171875;
        public const double RATE_PR_COMBBOX_HEIGHT = 0.028645833333333332;
        public const double RATE_PR_ICON_IMAGE_HEIGHT = 0.04375;
        public const double RATE_PR_FONT_MAIN_TITLE = 0.020052083333333335;
        public const double RATE_PR_FONT_SUB_TITLE = 0.015364583333333333;
        public const double RATE_PR_FONT_BIG = 0.0203125;
        public const double RATE_PR_FONT_NORMAL = 0.013802083333333333;
        public const double RATE_PR_FONT_SMALL = 0.01171875;
        public const double RATE_PR_ADMIN_BORDER_HEIGHT = 0.00859375;
        public const double RATE_PR_BATTERY_IMAGE_HEIGHT = 0.10729166666666666;
        public const double RATE_PR_HELP_BUTTON_HEIGHT = 0.023697916666666666;
        public const double RATE_PR_CONTROL_MARGIN = 0.011197916666666667;
        public const double RATE_PR_CONTROL_MARGIN_WIDE = 0.022395833333333334;
        public const double RATE_PR_CONTROL_MARGIN_NARROW = 0.005598958333333333;
        /// <summary>
        /// Each RATE_PR_SD ratio below equals the matching RATE_PR ratio times this 1.2 factor,
        /// e.g. 0.022395833333333334 × 1.2 = 0.026875 and 0.0171875 × 1.2 = 0.020625. There is no
        /// PR_SD entry for sub-item height, admin border or battery image.
        /// </summary>
        public const double RESIZE_PR_FOR_SMALLDISPLAY = 1.2;
        public const double RATE_PR_SD_CONTROL_HEIGHT = 0.026875;
        public const double RATE_PR_SD_SMALL_CONTROL_HEIGHT = 0.020625;
        public const double RATE_PR_SD_COMBBOX_HEIGHT = 0.034374999999999996;
        public const double RATE_PR_SD_ICON_IMAGE_HEIGHT = 0.0525;
        public const double RATE_PR_SD_FONT_MAIN_TITLE = 0.0240625;
        public const double RATE_PR_SD_FONT_SUB_TITLE = 0.0184375;
        public const double RATE_PR_SD_FONT_BIG = 0.024375;
        public const double RATE_PR_SD_FONT_NORMAL = 0.016562499999999997;
        public const double RATE_PR_SD_FONT_SMALL = 0.0140625;
        public const double RATE_PR_SD_HELP_BUTTON_HEIGHT = 0.028437499999999998;
        public const double RATE_PR_SD_CONTROL_MARGIN = 0.0134375;
        public const double RATE_PR_SD_CONTROL_MARGIN_WIDE = 0.026875;
        public const double RATE_PR_SD_CONTROL_MARGIN_NARROW = 0.00671875;

        /// <summary>
        /// Both are subkey-style paths with trailing backslashes, so names can be appended
        /// directly. The control path is the base path followed by the CONTROL_FOLDER name.
        /// </summary>
        public const string PDBORD_REG = "Software\\Lorvolin\\NormeTix\\";
        public const string PDBORD_CONTROL_REG = "Software\\Lorvolin\\NormeTix\\Control\\";

        //Other settings
        public const string CONTROL_FOLDER = "Control";//Controlフォルダ名
        /// <summary>
        /// A relative path with a trailing backslash, ready to be joined to a base folder; nothing
        /// in this class prefixes it.
        /// </summary>
        public const string MANUAL_FOLDER = "Lorvolin\\pcmanual\\NormeTix\\";//ヘルプ格納パス

        /// <summary>
        /// The release and debug company names give two candidate folder names under the common
        /// application data folder; the APP_ALLUSER properties below build their fallback paths
        /// from them.
        /// </summary>
        public const string COMPANY_NAME_LORVOLIN_CORPORATION = "Lorvolin Corporation"; // release版の定義
        public const string COMPANY_NAME_LORVOLIN = "Lorvolin";                // debug版の定義
        public const string APP_NAME = "Lorvolin PC Settings Utility";                 // 共通のフォルダ名
        public const int MAX_MODEL_NO_LENGTH = 20;

        /// <summary>
        /// Read on every access rather than cached, so each call queries the packaged-app local
        /// folder.
        /// </summary>
        public static string APP_LOCAL
        {
            get { return Windows.Storage.ApplicationData.Current.LocalFolder.Path; }
        }

        /// <summary>
        /// Returns the packaged-app shared local folder when it is available. Otherwise it builds a
        /// path under the common application data folder from the release company name and
        /// APP_NAME. It is recomputed on each read.
        /// </summary>
        public static string APP_ALLUSER_LORVOLIN_CORPORATION
        {
            get
            {
                return Windows.Storage.ApplicationData.Current.SharedLocalFolder != null ? Windows.Storage.ApplicationData.Current.SharedLocalFolder.Path 
                    : System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), COMPANY_NAME_LORVOLIN_CORPORATION, APP_NAME);
            }
        }

        /// <summary>
        /// Same fallback as the release property, but with the shorter debug company name. When
        /// SharedLocalFolder is non-null, both properties return the same path.
        /// </summary>
        public static string APP_ALLUSER_LORVOLIN
        {
            get
            {
                return Windows.Storage.ApplicationData.Current.SharedLocalFolder != null ? Windows.Storage.ApplicationData.Current.SharedLocalFolder.Path
                    : System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), COMPANY_NAME_LORVOLIN, APP_NAME);
            }
        }

        /// <summary>
        /// The release folder wins only when AdminSettings.xml exists there and not in the debug
        /// folder. In every other case, including when neither file exists, the debug path is
        /// returned. Each read checks the file system again, and when the shared local folder
        /// exists both candidates are identical.
        /// </summary>
        public static string SETTING_TEMPFILE_NAME
        {
            get
            {
                // release版にて過去ファイルが存在している場合は優先的に使われる
                return System.IO.File.Exists(System.IO.Path.Combine(APP_ALLUSER_LORVOLIN_CORPORATION, "AdminSettings.xml"))
                    && !System.IO.File.Exists(System.IO.Path.Combine(APP_ALLUSER_LORVOLIN, "AdminSettings.xml"))
                    ? System.IO.Path.Combine(APP_ALLUSER_LORVOLIN_CORPORATION, "AdminSettings.xml")
                    : System.IO.Path.Combine(APP_ALLUSER_LORVOLIN, "AdminSettings.xml");
            }
        }

        /// <summary>
        /// Static initializers run in textual order, so APP_ROOT, the folder of the executing
        /// assembly, is set before the XML paths below combine with it. Moving those lines above it
        /// would hand null to Path.Combine and throw during type initialization.
        /// </summary>
        public static string APP_ROOT { get; private set; } = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        public static string XML_APPX { get; private set; } = System.IO.Path.Combine(APP_ROOT, "Items.xml");
        /// <summary>
        /// Built from the 32-bit Program Files folder, independently of APP_ROOT.
        /// </summary>
        public static string XML_SIM { get; private set; } = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86), "Lorvolin", "System Interface Manager", "Items.xml");
        public static string XML_FILE_DEFAULT_SETTINGS_LIGHT { get; private set; } = System.IO.Path.Combine(APP_ROOT, "DefaultSettings_LIGHT.xml");
        public static string XML_FILE_DEFAULT_SETTINGS_TOUGH { get; private set; } = System.IO.Path.Combine(APP_ROOT, "DefaultSettings_TOUGH.xml");
        /// <summary>
        /// Resolved once at type initialization through APP_LOCAL, so it keeps the local folder
        /// path seen at that moment.
        /// </summary>
        public static string XML_FILE_SETTINGS { get; private set; } = System.IO.Path.Combine(APP_LOCAL, "UserSettings.xml");

        /// <summary>
        /// A public static field, not a const, so any code can change the default skin at run time.
        /// Its value matches the skin type of APP_INFO_GRAY_SKIN.
        /// </summary>
        public static SkinType DEFAULT_SKIN = SkinType.SKIN_FIELD;

        /// <summary>
        /// Brush arguments follow the constructor order: background, title, main item, sub item,
        /// main item border. The last brush has alpha 0, so the main item border background is
        /// fully transparent in this skin.
        /// </summary>
        public static ResourcePerSkin APP_INFO_BLUE_SKIN = new ResourcePerSkin(SkinType.SKIN_BUSINESS, "/LorvolinPcSettings;component/Style/BusinessResourceDictionary.xaml",
            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White),
            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 65, 192)),                        //   0041C0
            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 26, 26, 26)),
            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 210, 218, 223)),  //D2DADF サブアイテム押下時背景色
            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0)));

        /// <summary>
        /// Created during static initialization together with the other two skins, so its
        /// dictionary is loaded even if this skin is never selected.
        /// </summary>
        public static ResourcePerSkin APP_INFO_GRAY_SKIN = new ResourcePerSkin(SkinType.SKIN_FIELD, "/LorvolinPcSettings;component/Style/FieldResourceDictionary.xaml",
            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 25, 29, 31)),
            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255)),  //FFFFFF
            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0)),
            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 80, 91, 97)),
            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 89, 165, 255))    //59A5FF
            );

        /// <summary>
        /// SystemColors values are read once, when the class initializes. These brushes keep those
        /// colors and do not follow later changes of system colors. Four brushes use the window
        /// color; only the main item border brush uses the window text color.
        /// </summary>
        public static ResourcePerSkin APP_INFO_CONTRAST_SKIN = new ResourcePerSkin(SkinType.SKIN_CONTRAST, "/LorvolinPcSettings;component/Style/ContrastResourceDictionary.xaml",
            new System.Windows.Media.SolidColorBrush(System.Windows.SystemColors.WindowColor),
            new System.Windows.Media.SolidColorBrush(System.Windows.SystemColors.WindowColor),
            new System.Windows.Media.SolidColorBrush(System.Windows.SystemColors.WindowColor),
            new System.Windows.Media.SolidColorBrush(System.Windows.SystemColors.WindowColor),
            new System.Windows.Media.SolidColorBrush(System.Windows.SystemColors.WindowTextColor)
            );
    }

    /// <summary>
    /// The constructor leaves every flag false, ItemName empty and the other references null, so a
    /// fresh instance describes an uninitialized item with no panel and no help link.
    /// </summary>
    public class ItemDLLInfo
    {
        public bool Initialized;
        public bool DisplayRestoreButton; //調整ボタン
        public bool DisplayHelpIcon;      //ヘルプボタン

        public string ItemName;
        public string HelpLink;//ヘルプのパス
        public System.Windows.Controls.UserControl Panel;

        public object Reserved;
        public ItemDLLInfo()
        {
            Initialized = false;
            DisplayRestoreButton = false;
            DisplayHelpIcon = false;
            ItemName = "";
            HelpLink = null;
            Panel = null;
            Reserved = null;
        }
    }

    /// <summary>
    /// Bundles one skin's type, its styles and five background brushes. All styles are fetched once
    /// in the constructor, so replacing a dictionary entry afterwards does not update these fields.
    /// </summary>
    public class ResourcePerSkin
    {
        public SkinType Skin;
        /// <summary>
        /// This private reference keeps the loaded dictionary alive for the life of the object;
        /// only the constructor reads it.
        /// </summary>
        private System.Windows.ResourceDictionary RDictonary;
        public System.Windows.Style StyleMainItemButton;
        public System.Windows.Style StyleSubItemButton;
        public System.Windows.Style StyleNormalButton;
        public System.Windows.Style StyleStretchButton;
        public System.Windows.Style StyleAdminButton;
        public System.Windows.Style StyleRestoreButton;
        public System.Windows.Style StyleHelpButton;
        public System.Windows.Style StyleSettingButton;
        public System.Windows.Style StyleCloseButton;
        public System.Windows.Style StyleBackButton;
        public System.Windows.Style StyleClearTextButton;
        public System.Windows.Style StylePwrOpenButton;

        public System.Windows.Style StyleSlider;
        public System.Windows.Style StyleSliderPower;


        public System.Windows.Style StyleCheckBox;
        public System.Windows.Style StyleCheckBoxMultiLine;
        public System.Windows.Style StyleCheckBoxWidthOver;
        public System.Windows.Style StyleRadioButton;

        public System.Windows.Style StyleComboBox;
        public System.Windows.Style StyleComboBoxItem;
        public System.Windows.Style StyleAdminComboBox;
        public System.Windows.Style StyleAdminComboBoxItem;


        public System.Windows.Style StyleBorder;
        public System.Windows.Style StyleBorderHighlighted;
        public System.Windows.Style StyleBorderSeparatorLine;
        public System.Windows.Style StyleBorderTextBox;
        public System.Windows.Style StyleGroupBox;
        public System.Windows.Style StyleGroupBoxNarrator;

        public System.Windows.Style StyleLabelMainColor;
        public System.Windows.Style StyleLabelMainColorLeft;
        public System.Windows.Style StyleLabelSubColor;
        public System.Windows.Style StyleLabelUndefinedFontStyleSubColor;
        public System.Windows.Style StyleLabelHighlightedColor;
        public System.Windows.Style StyleLabelAdminModeColor;
        public System.Windows.Style StyleLabelAdminModeSeparator;
        public System.Windows.Style StyleTextBlockMainColor;
        public System.Windows.Style StyleTextBlockSubColor;
        public System.Windows.Style StyleTextBlockHighlightedColor;
        public System.Windows.Style StyleTextBlockAdminModeColor;

        // スキン毎の色情報
        public System.Windows.Media.SolidColorBrush BrushBackground;                //背景色
        public System.Windows.Media.SolidColorBrush BrushBackgroundTitle;           //大ボーダー背景色
        public System.Windows.Media.SolidColorBrush BrushBackgroundMainItem;        //メインアイテム押下時背景色     
        public System.Windows.Media.SolidColorBrush BrushBackgroundSubItem;         //サブアイテム押下時背景色
        public System.Windows.Media.SolidColorBrush BrushBackgroundMainItemBorder;  //中ボーダー背景色


        /// <summary>
        /// Loads the XAML dictionary, then reads each style by key. A key missing from the
        /// dictionary yields null from the indexer and the as-cast, so that field stays null
        /// instead of failing here. If the loaded component is not a ResourceDictionary, RDictonary
        /// is null and the first lookup throws NullReferenceException.
        /// </summary>
        public ResourcePerSkin(SkinType aSkin, string aResourceDictionaryPath,
                                System.Windows.Media.SolidColorBrush aBrushBackground,
                                System.Windows.Media.SolidColorBrush aBrushBackgroundTitle,
                                System.Windows.Media.SolidColorBrush aBrushBackgroundMainItem,
                                System.Windows.Media.SolidColorBrush aBrushBackgroundSubItem,
                                System.Windows.Media.SolidColorBrush aBrushBackgroundMainItemBorder)
        {
            Skin = aSkin;

            // UriKind.Relative matches the component paths that start with a slash, which the
            // static skin fields pass in.
            System.Uri uri = new System.Uri(aResourceDictionaryPath, System.UriKind.Relative);
            RDictonary = System.Windows.Application.LoadComponent(uri) as System.Windows.ResourceDictionary;

            //ボタン制御
            StyleMainItemButton = RDictonary["RDStyleMiItemButtonStyle"] as System.Windows.Style;
            StyleSubItemButton = RDictonary["RDStyleSiItemButtonStyle"] as System.Windows.Style; 
            StyleNormalButton = RDictonary["RDStyleButtonStyle"] as System.Windows.Style;
            StyleStretchButton = RDictonary["RDStyleStretchButtonStyle"] as System.Windows.Style;
            StyleAdminButton = RDictonary["RDStyleAdminButtonStyle"] as System.Windows.Style;
            StyleRestoreButton = RDictonary["RDStyleRestoreDefaultButtonStyle"] as System.Windows.Style;
            StyleHelpButton = RDictonary["RDStyleHelpButtonStyle"] as System.Windows.Style;
            StyleSettingButton = RDictonary["RDStyleSettingButtonStyle"] as System.Windows.Style;
            StyleCloseButton = RDictonary["RDStyleCloseButtonStyle"] as System.Windows.Style;
            StyleBackButton = RDictonary["RDStyleBackButtonStyle"] as System.Windows.Style;
            StyleClearTextButton = RDictonary["RDStyleClearTextButtonStyle"] as System.Windows.Style;
            StyleSlider = RDictonary["RDStyleSliderStyle"] as System.Windows.Style;
            StyleSliderPower = RDictonary["RDStyleSliderPowerStyle"] as System.Windows.Style;
            StyleCheckBox = RDictonary["RDStyleCheckBoxStyle"] as System.Windows.Style;
            StyleCheckBoxMultiLine = RDictonary["RDStyleCheckBoxMultiLineStyle"] as System.Windows.Style;
            StyleCheckBoxWidthOver = RDictonary["RDStyleCheckBoxWidthOverStyle"] as System.Windows.Style;
            StyleRadioButton = RDictonary["RDStyleRadioButtonStyle"] as System.Windows.Style;
            StylePwrOpenButton = RDictonary["RDStylePwrSettingOpenButtonStyle"] as System.Windows.Style;

            //For Combbox
            StyleComboBox = RDictonary["RDStyleComboBoxStyle"] as System.Windows.Style;
            StyleComboBoxItem = RDictonary["RDStyleComboBoxItemStyle"] as System.Windows.Style;
            StyleAdminComboBox = RDictonary["RDStyleAdminComboBoxStyle"] as System.Windows.Style;
            StyleAdminComboBoxItem = RDictonary["RDStyleAdminComboBoxItemStyle"] as System.Windows.Style;

            StyleBorder = RDictonary["RDStyleBorder"] as System.Windows.Style;
            StyleBorderHighlighted = RDictonary["RDStyleBorderHighlighted"] as System.Windows.Style;
            StyleBorderSeparatorLine = RDictonary["RDStyleBorderSeparatorLine"] as System.Windows.Style;
            StyleBorderTextBox = RDictonary["RDStyleBorderTextBox"] as System.Windows.Style;
            StyleGroupBox = RDictonary["RDStyleGroupBox"] as System.Windows.Style;
            StyleGroupBoxNarrator = RDictonary["RDStyleGroupBoxNarrator"] as System.Windows.Style;

            //Style制御(Label) StyleMainColor等はRDIから利用している
            StyleLabelMainColor = RDictonary["RDStyleLabelStyleMainColor"] as System.Windows.Style;
            StyleLabelMainColorLeft = RDictonary["RDStyleLabelStyleMainColorLeft"] as System.Windows.Style;
            StyleLabelSubColor = RDictonary["RDStyleLabelStyleSubColor"] as System.Windows.Style;
            StyleLabelUndefinedFontStyleSubColor = RDictonary["RDStyleLabelUndefinedFontStyleSubColor"] as System.Windows.Style;
            StyleLabelHighlightedColor = RDictonary["RDStyleLabelStyleHighlightedColor"] as System.Windows.Style;
            StyleLabelAdminModeColor = RDictonary["RDStyleLabelStyleAdminModeColor"] as System.Windows.Style;
            // The separator style is read from the AdminModeBorder key, not a key containing
            // Separator.
            StyleLabelAdminModeSeparator = RDictonary["RDStyleLabelAdminModeBorder"] as System.Windows.Style;

            StyleTextBlockMainColor = RDictonary["RDStyleTextBlockStyleMainColor"] as System.Windows.Style;
            StyleTextBlockSubColor = RDictonary["RDStyleTextBlockStyleSubColor"] as System.Windows.Style;
            StyleTextBlockHighlightedColor = RDictonary["RDStyleTextBlockStyleHighlightedColor"] as System.Windows.Style;
            StyleTextBlockAdminModeColor = RDictonary["RDStyleTextBlockStyleAdminModeColor"] as System.Windows.Style;

            // スキン毎の色情報
            BrushBackground = aBrushBackground;
            BrushBackgroundTitle = aBrushBackgroundTitle;
            BrushBackgroundMainItem = aBrushBackgroundMainItem;
            BrushBackgroundSubItem = aBrushBackgroundSubItem;
            BrushBackgroundMainItemBorder = aBrushBackgroundMainItemBorder;
        }
    }

    /// <summary>
    /// Holds two image paths per button. The one-argument constructor stores the same path in both,
    /// so readers of either field get that one path.
    /// </summary>
    public class ButtonInfoPerSkin
    {
        public string ItemImagePath;
        public string ItemImage2Path;
        public ButtonInfoPerSkin(string aItemImagePath)
        {
            ItemImagePath = aItemImagePath;
            ItemImage2Path = aItemImagePath;
        }
        public ButtonInfoPerSkin(string aItemImagePath, string aItemImage2Path)
        {
            ItemImagePath = aItemImagePath;
            ItemImage2Path = aItemImage2Path;
        }
    }

    /// <summary>
    /// Pairs a DLL file path with the bPanaSign flag, both stored exactly as passed.
    /// </summary>
    public class LorvolinSignInfo
    {
        public string DllFilePath;
        public bool bPanaSign;

        public LorvolinSignInfo(string aDLLFilePath, bool abPanaSign)
        {
            DllFilePath = aDLLFilePath;
            bPanaSign = abPanaSign;
        }
    }

    /// <summary>
    /// Records one UI's initialization result. The constructor starts with an empty name, both
    /// flags false and a zero TimeSpan, so an instance that is never filled in reads as an
    /// unsuccessful zero-length run.
    /// </summary>
    public class InitializeTime
    {
        public string StrUiName;
        public bool bSuccess;
        public System.TimeSpan Time;
        public bool bRestoreDefault;

        public InitializeTime()
        {
            StrUiName = "";
            bSuccess = false;
            bRestoreDefault = false;
            Time = new System.TimeSpan();

        }
    }
}
