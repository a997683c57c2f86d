/*
 * CustomButton and CustomGrid each hold touch capture for one touch device at a time. A new
 * touch-down releases the previous device and captures the new one, and touch-up releases it. If
 * capture is lost while a device is still tracked, the control captures that device again.
 */
using Dashboard.Properties;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Dashboard
{    
    public class CustomButton : System.Windows.Controls.Button
    {
        TouchDevice currentDevice;

        protected override void OnPreviewTouchDown(TouchEventArgs e)
        {
            ReleaseCurrentDevice();
            CaptureCurrentDevice(e);
        }

        protected override void OnPreviewTouchUp(TouchEventArgs e)
        {
            ReleaseCurrentDevice();
        }


        protected override void OnLostTouchCapture(TouchEventArgs e)
        {
            if (currentDevice != null)
            {
                CaptureCurrentDevice(e);
            }
        }

        private void ReleaseCurrentDevice()
        {
            if (currentDevice != null)
            {
                TouchDevice tmpDevice = currentDevice;
                // The field is cleared before releasing because releasing raises LostTouchCapture,
                // and OnLostTouchCapture would otherwise capture the same device straight back.
                currentDevice = null;
                ReleaseTouchCapture(tmpDevice);
            }
        }

        private void CaptureCurrentDevice(TouchEventArgs e)
        {
            // currentDevice is recorded only when CaptureTouch succeeds, so a refused capture
            // leaves nothing to release later.
            if (CaptureTouch(e.TouchDevice))
            {
                currentDevice = e.TouchDevice;
            }
        }
        
    }

    public class CustomGrid : System.Windows.Controls.Grid
    {
        TouchDevice currentDevice;

        protected override void OnPreviewTouchDown(TouchEventArgs e)
        {
            ReleaseCurrentDevice();
            CaptureCurrentDevice(e);
        }

        protected override void OnPreviewTouchUp(TouchEventArgs e)
        {
            ReleaseCurrentDevice();
        }


        protected override void OnLostTouchCapture(TouchEventArgs e)
        {
            if (currentDevice != null)
            {
                CaptureCurrentDevice(e);
            }
        }

        private void ReleaseCurrentDevice()
        {
            if (currentDevice != null)
            {
                TouchDevice tmpDevice = currentDevice;
                // Cleared first for the same reason as in CustomButton: OnLostTouchCapture
                // recaptures whenever currentDevice is still set.
                currentDevice = null;
                ReleaseTouchCapture(tmpDevice);
            }
        }

        private void CaptureCurrentDevice(TouchEventArgs e)
        {
            if (CaptureTouch(e.TouchDevice))
            {
                currentDevice = e.TouchDevice;
            }
        }

    }
}
