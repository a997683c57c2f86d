/*
 * Maps two radio buttons to mode numbers 0 and 1 and reports the checked one through
 * ModeSettingChangedEvent. The SupportMode and CurrentMode bool properties can be bound, but their
 * change callbacks do nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Ui0048
{
    /// <summary>
    /// WindowsButtonControl.xaml 的交互逻辑
    /// </summary>
    public partial class WindowsButtonControl : UserControl
    {
        /// <summary>
        /// Receives 0 or 1; raised only from OnDockChecked.
        /// </summary>
        public delegate void ModeSettingChangedEventHandler(UInt32 mode);
        public event ModeSettingChangedEventHandler ModeSettingChangedEvent;
        public bool SupportMode
        {
            get { return (bool)GetValue(SupportModeProperty); }
            set { SetValue(SupportModeProperty, value); }
        }

        public static readonly DependencyProperty SupportModeProperty = DependencyProperty.Register(
            "SupportMode", typeof(bool), typeof(WindowsButtonControl),
             new FrameworkPropertyMetadata(false, OnSupportModeChanged));

        public bool CurrentMode
        {
            get { return (bool)GetValue(CurrentModeProperty); }
            set { SetValue(CurrentModeProperty, value); }
        }

        public static readonly DependencyProperty CurrentModeProperty = DependencyProperty.Register(
            "CurrentMode", typeof(bool), typeof(WindowsButtonControl),
             new FrameworkPropertyMetadata(false, OnCurrentModeChanged));


        public WindowsButtonControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Empty, so setting SupportMode runs no code in this class.
        /// </summary>
        private static void OnSupportModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void OnCurrentModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Handles Checked from both radio buttons. The IsChecked test drops calls where the button
        /// is not checked, and a sender that is neither known button raises nothing.
        /// </summary>
        private void OnDockChecked(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton == null || radioButton.IsChecked != true)
                return;
            if (radioButton == this.RadioBtn_CapacitanceButtonNormal)
            {
                // The ?. operator skips raising when no subscriber is attached.
                ModeSettingChangedEvent?.Invoke(0);
            }
            else if (radioButton == this.RadioBtn_CapacitanceButtonLowSensitivity)
            {
                ModeSettingChangedEvent?.Invoke(1);
            }
        }
    }
}
