/*
 * Defines a button with a Selected flag, false by default, for styles to bind to, and keeps the
 * touch device that pressed it captured until that finger lifts. Touch-down drops any held device
 * and captures the new one, touch-up releases it, and a capture lost while a device is still held
 * is retaken.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dashboard
{
    public class NormeTixSettingButton : Button
    {
        public static readonly DependencyProperty SelectedProperty;
        private TouchDevice currentDevice;

        static NormeTixSettingButton()
        {
            SelectedProperty = DependencyProperty.Register("Selected", typeof(bool), typeof(NormeTixSettingButton), new UIPropertyMetadata(false));
        }

        public bool Selected
        {
            set { SetValue(SelectedProperty, value); }
            get { return (bool)GetValue(SelectedProperty); }
        }

        /// <summary>
        /// タッチパネルで押した時の処理。
        /// </summary>
        /// <param name="e">タッチパネルの処理に関する引数。</param>
        protected override void OnPreviewTouchDown(TouchEventArgs e)
        {
            // Releasing first lets a second touch replace the first; the release clears the field
            // before LostTouchCapture fires, so the old device is not captured again.
            ReleaseCurrentDevice();
            CaptureCurrentDevice(e);
        }

        /// <summary>
        /// タッチパネルで指を離した時の処理。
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
                // Clearing the field before the release keeps OnLostTouchCapture, which the
                // release triggers, from retaking the device.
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
            if (CaptureTouch(e.TouchDevice))
            {
                currentDevice = e.TouchDevice;
            }
        }
    }
}
