/*
 * Defines a sub-item button with three flags, ItemType, Selected and Opened, all false by default,
 * plus a caption, two text-image strings and four image sources named after the combinations of
 * Selected and Opened, so a style can pick the visuals by trigger. It also keeps the pressing
 * touch device captured: touch-down drops any held device and captures the new one, touch-up
 * releases it, and a capture lost while a device is still held is retaken. This lets the button
 * keep receiving the finger's events even when capture is taken away.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Dashboard
{
    public class SubItemButton : Button
    {
        public static readonly DependencyProperty ItemTypeProperty;
        public static readonly DependencyProperty SelectedProperty;
        public static readonly DependencyProperty OpenedProperty;
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty TextImageProperty;
        public static readonly DependencyProperty TextImageOpenProperty;
        public static readonly DependencyProperty ImageSourceProperty;
        public static readonly DependencyProperty ImageSourceSelectedProperty;
        public static readonly DependencyProperty ImageSourceOpenedProperty;
        public static readonly DependencyProperty ImageSourceSelectedOpenedProperty;
        /// <summary>
        /// The captured touch device, or null; only while it is non-null does a lost capture lead
        /// to a new capture.
        /// </summary>
        private TouchDevice currentDevice;

        static SubItemButton()
        {
            // Registration happens once in the static constructor; each default set here is what
            // GetValue returns until a local value, style or binding supplies another.
            ItemTypeProperty = DependencyProperty.Register("ItemType", typeof(bool), typeof(SubItemButton), new UIPropertyMetadata(false));
            SelectedProperty = DependencyProperty.Register("Selected", typeof(bool), typeof(SubItemButton), new UIPropertyMetadata(false));
            OpenedProperty = DependencyProperty.Register("Opened", typeof(bool), typeof(SubItemButton), new UIPropertyMetadata(false));
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(SubItemButton), new UIPropertyMetadata(""));
            TextImageProperty = DependencyProperty.Register("TextImage", typeof(string), typeof(SubItemButton), new UIPropertyMetadata(""));
            TextImageOpenProperty = DependencyProperty.Register("TextImageOpen", typeof(string), typeof(SubItemButton), new UIPropertyMetadata(""));
            ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(SubItemButton), new UIPropertyMetadata(null));
            ImageSourceSelectedProperty = DependencyProperty.Register("ImageSourceSelected", typeof(ImageSource), typeof(SubItemButton), new UIPropertyMetadata(null));
            ImageSourceOpenedProperty = DependencyProperty.Register("ImageSourceOpened", typeof(ImageSource), typeof(SubItemButton), new UIPropertyMetadata(null));
            ImageSourceSelectedOpenedProperty = DependencyProperty.Register("ImageSourceSelectedOpened", typeof(ImageSource), typeof(SubItemButton), new UIPropertyMetadata(null));
        }

        /// <summary>
        /// Each wrapper only forwards to SetValue or GetValue; XAML bindings and styles set the
        /// dependency property directly without calling it, so logic added to a wrapper would not
        /// run for them.
        /// </summary>
        public bool ItemType
        {
            set { SetValue(ItemTypeProperty, value); }
            get { return (bool)GetValue(ItemTypeProperty); }
        }

        public bool Selected
        {
            set { SetValue(SelectedProperty, value); }
            get { return (bool)GetValue(SelectedProperty); }
        }

        public bool Opened
        {
            set { SetValue(OpenedProperty, value); }
            get { return (bool)GetValue(OpenedProperty); }
        }

        public string Text
        {
            set { SetValue(TextProperty, value); }
            get { return (string)GetValue(TextProperty); }
        }

        public string TextImage
        {
            set { SetValue(TextImageProperty, value); }
            get { return (string)GetValue(TextImageProperty); }
        }

        public string TextImageOpen
        {
            set { SetValue(TextImageOpenProperty, value); }
            get { return (string)GetValue(TextImageOpenProperty); }
        }

        public ImageSource ImageSource
        {
            set { SetValue(ImageSourceProperty, value); }
            get { return (ImageSource)GetValue(ImageSourceProperty); }
        }

        public ImageSource ImageSourceSelected
        {
            set { SetValue(ImageSourceSelectedProperty, value); }
            get { return (ImageSource)GetValue(ImageSourceSelectedProperty); }
        }

        public ImageSource ImageSourceOpened
        {
            set { SetValue(ImageSourceOpenedProperty, value); }
            get { return (ImageSource)GetValue(ImageSourceOpenedProperty); }
        }
        public ImageSource ImageSourceSelectedOpened
        {
            set { SetValue(ImageSourceSelectedOpenedProperty, value); }
            get { return (ImageSource)GetValue(ImageSourceSelectedOpenedProperty); }
        }

        /// <summary>
        /// タッチパネルで押した時の処理。
        /// </summary>
        /// <param name="e">タッチパネルの処理に関する引数。</param>
        protected override void OnPreviewTouchDown(TouchEventArgs e)
        {
            // A new touch-down releases the previous device first so only one is held at a time;
            // the release clears the field before LostTouchCapture is raised, so the old device is
            // not retaken.
            ReleaseCurrentDevice();
            CaptureCurrentDevice(e);
        }

        /// <summary>
        /// タッチパネルで指を離した時の処理。
        /// </summary>
        /// <param name="e">タッチパネルの処理に関する引数。</param>
        protected override void OnPreviewTouchUp(TouchEventArgs e)
        {
            // Lifting the finger ends the capture; since the field is already null when
            // LostTouchCapture follows, that handler does nothing.
            ReleaseCurrentDevice();
        }

        /// <summary>
        /// タッチパネルでコントロールしている時の処理。
        /// </summary>
        /// <param name="e">タッチパネルの処理に関する引数。</param>
        protected override void OnLostTouchCapture(TouchEventArgs e)
        {
            // Reached both when capture is taken away and when this button releases it; the field
            // tells the two apart, being null only in the second case.
            if (currentDevice != null)
            {
                CaptureCurrentDevice(e);
            }
        }

        /// <summary>
        /// 現在のデバイスを解放します。
        /// </summary>
        private void ReleaseCurrentDevice()
        {
            if (currentDevice != null)
            {
                var oldCurrentDevice = currentDevice;
                // The device is copied and the field cleared before ReleaseTouchCapture, which
                // raises LostTouchCapture and would otherwise recapture it.
                currentDevice = null;
                ReleaseTouchCapture(oldCurrentDevice);
            }
        }

        /// <summary>
        /// タッチデバイスをキャプチャします。
        /// </summary>
        /// <param name="e">タッチイベント引数。</param>
        private void CaptureCurrentDevice(TouchEventArgs e)
        {
            // If CaptureTouch returns false the field is left as it was.
            if (CaptureTouch(e.TouchDevice))
            {
                currentDevice = e.TouchDevice;
            }
        }
    }
}
