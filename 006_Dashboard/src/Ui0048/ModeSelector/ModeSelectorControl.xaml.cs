/*
 * Implements a selectable mode tile: a radio button plus optional icon text, title and detail
 * text, each collapsed until a non-empty value is assigned. Each dependency property has a change
 * callback that copies its value into the named child elements. Three uint properties drive the
 * tile's state by comparing against the plain Mode and ModeBit properties: SupportModes sets
 * visibility, AvailableModes sets IsEnabled and CurrentMode sets the check mark. Mode and ModeBit
 * are ordinary properties that are read only inside those callbacks, so they must be assigned
 * before the mode properties; changing them later re-evaluates nothing. Checking the radio button,
 * whether by a user or through CurrentMode, invokes the public Selected delegate.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ui0048.ModeSelector
{
    /// <summary>
    /// ModeSelectorControl.xaml の相互作用ロジック
    /// 表示切替ボラン用ユーザーコントロール
    /// </summary>
    public partial class ModeSelectorControl : UserControl
    {
        /// <summary>
        /// ボランONの時に通知
        /// </summary>
        public RoutedEventHandler Selected = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ModeSelectorControl()
        {
            InitializeComponent();
        }


        //===============================
        #region 依存関係プロバティ

        /// <summary>
        /// 依存関係プロバティ
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(ModeSelectorControl),
                new FrameworkPropertyMetadata("Title", new PropertyChangedCallback(OnTitleChanged)));

        /// <summary>
        /// Title プロパティ
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Title プロパティ変更コールバック
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void OnTitleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // WPF runs this callback only when the value changes, so the default "Title" never
            // reaches the label, which stays collapsed until another value is set. An empty string
            // is skipped, so any earlier title stays shown and the label is not hidden.
            if ((obj is ModeSelectorControl control) && control.Title != "")
            {
                control.labelTitle.Content = control.Title;
                control.labelTitle.Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// 依存関係プロバティ
        /// </summary>
        public static readonly DependencyProperty GroupProperty =
            DependencyProperty.Register(nameof(Group), typeof(string), typeof(ModeSelectorControl),
                new FrameworkPropertyMetadata("Group", new PropertyChangedCallback(OnGroupChanged)));

        /// <summary>
        /// Group プロパティ
        /// </summary>
        public string Group
        {
            get { return (string)GetValue(GroupProperty); }
            set { SetValue(GroupProperty, value); }
        }

        /// <summary>
        /// Group プロパティ変更コールバック
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void OnGroupChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if ((obj is ModeSelectorControl control))
            {
                // Radio buttons that share a GroupName uncheck one another, so tiles given the
                // same Group form one exclusive choice. The default "Group" does not trigger this
                // callback, so the button keeps its own GroupName until Group is set.
                control.radioBtn.GroupName = control.Group;
            }
        }



        /// <summary>
        /// 依存関係プロバティ
        /// </summary>
        public static readonly DependencyProperty DetailProperty =
            DependencyProperty.Register(nameof(Detail), typeof(string), typeof(ModeSelectorControl),
                new FrameworkPropertyMetadata("Detail", new PropertyChangedCallback(OnDetailChanged)));

        /// <summary>
        /// Detail プロパティ
        /// </summary>
        public string Detail
        {
            get { return (string)GetValue(DetailProperty); }
            set { SetValue(DetailProperty, value); }
        }

        /// <summary>
        /// Detail プロパティ変更コールバック
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void OnDetailChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Same rule as the title: the default "Detail" is never shown, and an empty string
            // leaves the previous text visible.
            if ((obj is ModeSelectorControl control) && control.Detail != "")
            {
                control.textDetile.Text = control.Detail;
                control.textDetile.Visibility = Visibility.Visible;
            }
        }



        /// <summary>
        /// 依存関係プロバティ
        /// </summary>
        public static readonly DependencyProperty ButtonDetailProperty =
            DependencyProperty.Register(nameof(ButtonDetail), typeof(string), typeof(ModeSelectorControl),
                new FrameworkPropertyMetadata("ButtonDetail", new PropertyChangedCallback(OnButtonDetailChanged)));

        /// <summary>
        /// ButtonDetail プロパティ
        /// </summary>
        public string ButtonDetail
        {
            get { return (string)GetValue(ButtonDetailProperty); }
            set { SetValue(ButtonDetailProperty, value); }
        }

        /// <summary>
        /// ButtonDetail プロパティ変更コールバック
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void OnButtonDetailChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if ((obj is ModeSelectorControl control))
            {
                // Unlike Title and Detail, any value, including an empty string, is copied to the
                // button's content.
                control.radioBtn.Content = control.ButtonDetail;
            }
        }



        /// <summary>
        /// 依存関係プロバティ
        /// </summary>
        public static readonly DependencyProperty SupportModesProperty =
            DependencyProperty.Register(nameof(SupportModes), typeof(uint), typeof(ModeSelectorControl),
                new FrameworkPropertyMetadata((uint)0, new PropertyChangedCallback(OnSupportModesChanged)));

        /// <summary>
        /// SupportModes プロパティ
        /// </summary>
        public uint SupportModes
        {
            get { return (uint)GetValue(SupportModesProperty); }
            set { SetValue(SupportModesProperty, value); }
        }

        /// <summary>
        /// SupportModes プロパティ変更コールバック
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void OnSupportModesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (!(obj is ModeSelectorControl control))
            {
                return;
            }
            //対応していない場合は、非表示
            if (control.ModeBit != (control.SupportModes & control.ModeBit))
            {
                // All bits of ModeBit must be present in SupportModes. Example: ModeBit 0x4 with
                // SupportModes 0x6 gives 0x6 & 0x4 = 0x4, which equals ModeBit, so the tile shows;
                // with SupportModes 0x3 the result is 0, so it collapses. A ModeBit of 0 always
                // passes. The callback runs only on change, so a tile whose SupportModes is never
                // set keeps its initial visibility.
                control.Visibility = Visibility.Collapsed;
                return;
            }
            control.Visibility = Visibility.Visible;
        }



        /// <summary>
        /// 依存関係プロバティ
        /// </summary>
        public static readonly DependencyProperty AvailableModesProperty =
            DependencyProperty.Register(nameof(AvailableModes), typeof(uint), typeof(ModeSelectorControl),
                new FrameworkPropertyMetadata((uint)0, new PropertyChangedCallback(OnAvailableModesChanged)));

        /// <summary>
        /// AvailableModes プロパティ
        /// </summary>
        public uint AvailableModes
        {
            get { return (uint)GetValue(AvailableModesProperty); }
            set { SetValue(AvailableModesProperty, value); }
        }

        /// <summary>
        /// AvailableModes プロパティ変更コールバック
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void OnAvailableModesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (!(obj is ModeSelectorControl control))
            {
                return;
            }
            //選択できないモードの場合、ボタンを非活性化させる
            if (control.ModeBit != (control.AvailableModes & control.ModeBit))
            {
                // The same all-bits test is applied against AvailableModes, so a supported but
                // unavailable mode stays visible but greyed out. Disabling the UserControl also
                // disables the radio button inside it.
                control.IsEnabled = false;
                return;
            }
            control.IsEnabled = true;
        }

        /// <summary>
        /// 依存関係プロバティ
        /// </summary>
        public static readonly DependencyProperty CurrentModeProperty =
            DependencyProperty.Register(nameof(CurrentMode), typeof(uint), typeof(ModeSelectorControl),
                new FrameworkPropertyMetadata((uint)0, new PropertyChangedCallback(OnCurrentModeChanged)));

        /// <summary>
        /// CurrentMode プロパティ
        /// </summary>
        public uint CurrentMode
        {
            get { return (uint)GetValue(CurrentModeProperty); }
            set { SetValue(CurrentModeProperty, value); }
        }

        /// <summary>
        /// CurrentMode プロパティ変更コールバック
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void OnCurrentModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (!(obj is ModeSelectorControl control))
            {
                return;
            }
            //モード確認
            if (control.Mode == control.CurrentMode)
            {
                // This is an exact match against Mode, not a bit test. Setting IsChecked to true
                // raises Checked when it was false, which reaches OnCheckedChanged and invokes
                // Selected, so a programmatic CurrentMode change notifies listeners just as a user
                // click would.
                control.radioBtn.IsChecked = true;
                return;
            }
            // Unchecking raises no Selected call, because the XAML wires only the Checked event.
            control.radioBtn.IsChecked = false;
        }

        /// <summary>
        /// 依存関係プロバティ:ナレーターON/OFF対応
        /// </summary>
        public static readonly DependencyProperty NarratorTitleProperty =
            DependencyProperty.Register(nameof(NarratorTitle), typeof(string), typeof(ModeSelectorControl),
                new UIPropertyMetadata(""));

        /// <summary>
        /// ナレーターON/OFF対応,プロパティ
        /// </summary>
        public string NarratorTitle
        {
            // NarratorTitle has no change callback, so nothing in this class reacts to it; the
            // property only stores the value.
            get { return (string)GetValue(NarratorTitleProperty); }
            set { SetValue(NarratorTitleProperty, value); }
        }

        /// <summary>
        /// 自身のモード
        /// </summary>
        public uint Mode { get; set; }

        /// <summary>
        /// マスクされたモード
        /// </summary>
        public uint ModeBit { get; set; }

        /// <summary>
        /// 確認メッセージ
        /// </summary>
        public string ConfirmMsg { get; set; }

        /// <summary>
        /// 確認メッセージ２
        /// </summary>
        public string ConfirmMsg2nd { get; set; }

        /// <summary>
        /// 画像ファイル
        /// </summary>
        public string ImgFile
        {
            get
            {
                // The getter reads the text back from the FontImage element, so the property has
                // no separate backing field.
                return FontImage.Text;
            }
            set
            {
                // The setter makes FontImage visible for any value, including an empty string, and
                // nothing in this class hides it again.
                setSkinImageList(value);
            }
        }
        #endregion

        /// <summary>
        /// 画像ファイル名を設定し、表示する。
        /// </summary>
        private void setSkinImageList(string imageFileName)
        {

            //画像ファイル名を設定
            this.FontImage.Text = imageFileName;

            //非表示から表示に切り替え
            FontImage.Visibility = Visibility.Visible;

        }
        /// <summary>
        /// ボランを選択された通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCheckedChanged(object sender, RoutedEventArgs e)
        {
            //パラメーターチェック
            if (!(sender is RadioButton radioButton))
            {
                return;
            }
            //通知
            if ((Selected != null) && (true == radioButton.IsChecked))
            {
                // Selected is a public delegate field, not an event, so any holder can replace or
                // clear it. It receives this control as sender and null event args. The IsChecked
                // test means only a change to checked sends a notification.
                Selected(this, null);
            }

        }

    }
}
