/*
 * Brings a window to the front. Creating one lets any process set the foreground window, so the
 * running instance can come to the front when a new start hands its request over.
 */
using System;
using System.Runtime.InteropServices;

namespace Dashboard.Common
{
    public class ForegroundWindow
    {
        private const int ASFW_ANY = -1;

        [DllImport("user32.dll")]
        private static extern bool AllowSetForegroundWindow(int dwProcessId);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        public ForegroundWindow()
        {
            AllowSetForegroundWindow(ASFW_ANY);
        }

        public void SetForeground(IntPtr hWnd)
        {
            SetForegroundWindow(hWnd);
        }

        public bool IsForeground(IntPtr hWnd)
        {
            return GetForegroundWindow() == hWnd;
        }
    }
}
