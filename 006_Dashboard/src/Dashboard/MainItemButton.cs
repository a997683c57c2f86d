/*
 * Defines a button whose look is carried by dependency properties for a caption, a font-glyph
 * string, a normal and a pressed image and a selected flag. A style or template can bind to these
 * and swap visuals without code. The only behavior is touch capture: one touch device is kept in a
 * field, the capture is released when a finger lifts, and a capture lost while the field still
 * holds a device is taken back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Dashboard
{
    //ボタンの見た目や機能等を定義したクラスです。
    public class MainItemButton : Button
    {
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty FontImageProperty;
        public static readonly DependencyProperty ImageSourceProperty;
        public static readonly DependencyProperty ImageSourcePressedProperty;
        public static readonly DependencyProperty SelectedProperty;
        /// <summary>
        /// The touch device this button holds captured, or null; being non-null is what makes a
        /// lost capture get retaken.
        /// </summary>
        private TouchDevice currentDevice;

        /// <summary>
        /// The identifiers are registered once in the static constructor, before any instance
        /// exists; text properties default to an empty string and image properties to null.
        /// </summary>
        static MainItemButton()
        {
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(MainItemButton), new UIPropertyMetadata(""));
            FontImageProperty = DependencyProperty.Register("FontImage", typeof(string), typeof(MainItemButton), new UIPropertyMetadata(""));
            ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(MainItemButton), new UIPropertyMetadata(null));
            ImageSourcePressedProperty = DependencyProperty.Register("ImageSourcePressed", typeof(ImageSource), typeof(MainItemButton), new UIPropertyMetadata(null));
            SelectedProperty = DependencyProperty.Register("Selected", typeof(bool), typeof(MainItemButton), new UIPropertyMetadata(false));
        }

        public string Text
        {
            set { SetValue(TextProperty, value); }
            get { return (string)GetValue(TextProperty); }
        }

        public string FontImage
        {
            set { SetValue(FontImageProperty, value); }
            get { return (string)GetValue(FontImageProperty); }
        }

        public ImageSource ImageSource
        {
            set { SetValue(ImageSourceProperty, value); }
            get { return (ImageSource)GetValue(ImageSourceProperty); }
        }

        public ImageSource ImageSourcePressed
        {
            set { SetValue(ImageSourcePressedProperty, value); }
            get { return (ImageSource)GetValue(ImageSourcePressedProperty); }
        }

        public bool Selected
        {
            set { SetValue(SelectedProperty, value); }
            get { return (bool)GetValue(SelectedProperty); }
        }

        /// <summary>
        /// タッチパネルに指を触れた時の処理。
        /// </summary>
        /// <param name="e">タッチパネルの処理に関する引数。</param>
        protected override void OnPreviewTouchDown(TouchEventArgs e)
        {
            ReleaseCurrentDevice();
            CaptureCurrentDevice(e);
        }

        /// <summary>
        /// タッチパネルを指を離した時の処理。
        /// </summary>
        /// <param name="e">タッチパネルの処理に関する引数。</param>
        protected override void OnPreviewTouchUp(TouchEventArgs e)
        {
            ReleaseCurrentDevice();
        }

        /// <summary>
        /// タッチパネルでコントロールしている時の処理。
        /// </summary>
        /// <param name="e">タッチパネルの処理に関する引数。</param>
        protected override void OnLostTouchCapture(TouchEventArgs e)
        {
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
                // The field is cleared before ReleaseTouchCapture because releasing raises
                // LostTouchCapture; were the field still set, OnLostTouchCapture would capture the
                // device again and the button would never let it go.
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
            // When CaptureTouch refuses, the field keeps whatever value it had.
            if (CaptureTouch(e.TouchDevice))
            {
                currentDevice = e.TouchDevice;
            }
        }


    }
}
