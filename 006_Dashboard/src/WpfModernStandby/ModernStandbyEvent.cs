/*
 * Reports suspend and resume also on Modern Standby machines, where the system stays on and only
 * the console display goes off and on: PowerModeChanged is raised from the system's power events
 * and from the display state of the owner's window (off = Suspend, on = Resume). Unless
 * DuplicatedNotification is set, a mode equal to the last one reported is not reported again.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Win32;

namespace WpfModernStandby
{
    public class ModernStandbyEvent
    {
        private const int WM_POWERBROADCAST = 0x0218;
        private const int PBT_POWERSETTINGCHANGE = 0x8013;
        private static Guid GUID_CONSOLE_DISPLAY_STATE = new Guid("6FE69556-704A-47A0-8F24-C28D936FDA47");

        [StructLayout(LayoutKind.Sequential)]
        private struct POWERBROADCAST_SETTING
        {
            public Guid PowerSetting;
            public uint DataLength;
            public uint Data;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr RegisterPowerSettingNotification(IntPtr hRecipient, ref Guid PowerSettingGuid, int Flags);

        // The machine runs when this is created, so the display-on notice sent at registration is a repeat.
        private PowerModes _LastMode = PowerModes.Resume;

        public bool DuplicatedNotification { get; set; }

        public event PowerModeChangedEventHandler PowerModeChanged;

        public ModernStandbyEvent(FrameworkElement owner, bool duplicatedNotification)
        {
            DuplicatedNotification = duplicatedNotification;
            SystemEvents.PowerModeChanged += (s, e) => Raise(e.Mode);

            if (PresentationSource.FromVisual(owner) is HwndSource source)
            {
                source.AddHook(WndProc);
                RegisterPowerSettingNotification(source.Handle, ref GUID_CONSOLE_DISPLAY_STATE, 0);
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_POWERBROADCAST && wParam.ToInt32() == PBT_POWERSETTINGCHANGE)
            {
                var setting = (POWERBROADCAST_SETTING)Marshal.PtrToStructure(lParam, typeof(POWERBROADCAST_SETTING));
                if (setting.PowerSetting == GUID_CONSOLE_DISPLAY_STATE)
                {
                    // 0 = off, 1 = on, 2 = dimmed
                    if (setting.Data == 0) Raise(PowerModes.Suspend);
                    else if (setting.Data == 1) Raise(PowerModes.Resume);
                }
            }
            return IntPtr.Zero;
        }

        private void Raise(PowerModes mode)
        {
            if (!DuplicatedNotification && _LastMode == mode)
            {
                return;
            }
            _LastMode = mode;
            PowerModeChanged?.Invoke(this, new PowerModeChangedEventArgs(mode));
        }
    }
}
