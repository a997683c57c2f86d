/*
 * One selectable mode button in the light panel. The owner sets Mode, the SupportMode bit and the
 * texts. It calls IsSupportMode with the device's supported-mode mask to show or hide the button,
 * and IsEnableMode with the current mode to check it. OnCheckedChanged passes radio button checks
 * on as Clicked, with this control as sender.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace Ui0048
{
    /// <summary>
    /// UserControlUILight 用のモード選択ボタン
    /// </summary>
    public partial class ModeSelectorControlLight : UserControl
    {
        /// <summary>
        /// ボタンONの時に通知
        /// </summary>
        public event RoutedEventHandler Clicked;

        public ModeSelectorControlLight()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 自身のモード
        /// </summary>
        public uint Mode { get; set; }

        /// <summary>
        /// GetSupportMode で自身のモードを表すビット
        /// </summary>
        public uint SupportMode { get; set; }

        /// <summary>
        /// 確認メッセージ
        /// </summary>
        public string ConfirmMsg { get; set; }

        public string ImgFile
        {
            get { return FontImage.Text; }
            set { FontImage.Text = value; }
        }

        public string Title
        {
            get { return (string)labelTitle.Content; }
            set { labelTitle.Content = value; }
        }

        public string Detail
        {
            get { return textDetail.Text; }
            set { textDetail.Text = value; }
        }

        /// <summary>
        /// ナレーター向けの名前
        /// </summary>
        public string NarratorTitle
        {
            get { return AutomationProperties.GetName(radioBtn); }
            set { AutomationProperties.SetName(radioBtn, value); }
        }

        public bool IsChecked
        {
            // A null (indeterminate) IsChecked reads as false.
            get { return radioBtn.IsChecked == true; }
            set { radioBtn.IsChecked = value; }
        }

        /// <summary>
        /// 対応していないモードは非表示
        /// </summary>
        public void IsSupportMode(uint supportMode)
        {
            // Example: SupportMode 0x4 with mask 0x5 shows the button, and with mask 0x3 collapses
            // it; a SupportMode of 0 always collapses it.
            Visibility = ((supportMode & SupportMode) != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// 現在のモードならONにする (Clicked が通知される)
        /// </summary>
        public void IsEnableMode(uint currentMode)
        {
            // Only checks, never unchecks, so a mode that does not match leaves the button as it
            // was.
            if (Mode == currentMode)
            {
                radioBtn.IsChecked = true;
            }
        }

        private void OnCheckedChanged(object sender, RoutedEventArgs e)
        {
            // Passes this control rather than the radio button as sender, so handlers can read its
            // Mode and ConfirmMsg.
            Clicked?.Invoke(this, e);
        }
    }
}
