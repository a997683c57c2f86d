/*
 * Diagonal size of the first display in inches, from the monitor's reported image size;
 * 0 when it is unknown.
 */
using System;
using System.Management;

namespace Dashboard.Common
{
    public class DisplayInfo
    {
        public double DisplayInches { get; }

        public DisplayInfo()
        {
            using (var searcher = new ManagementObjectSearcher(@"root\wmi", "SELECT MaxHorizontalImageSize, MaxVerticalImageSize FROM WmiMonitorBasicDisplayParams"))
            {
                foreach (ManagementObject monitor in searcher.Get())
                {
                    // Sizes are in centimetres.
                    double w = Convert.ToDouble(monitor["MaxHorizontalImageSize"]);
                    double h = Convert.ToDouble(monitor["MaxVerticalImageSize"]);
                    DisplayInches = Math.Sqrt(w * w + h * h) / 2.54;
                    break;
                }
            }
        }
    }
}
