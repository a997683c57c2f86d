/*
 * Lets a second start reach the running instance's window: RegisterMessage publishes the window
 * handle for this user (and lets a lower-privileged start post its messages to an elevated
 * window); SendMessage sends a message to that window and is true while the window exists and
 * still belongs to this program.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Dashboard.Common
{
    public class MessageSendMySelf
    {
        private const string KEY = @"Software\Lorvolin\PPcSet";
        private const string VALUE = "hWndTopPage";
        private const uint MSGFLT_ALLOW = 1;

        [DllImport("user32.dll")]
        private static extern bool IsWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessageW(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool ChangeWindowMessageFilterEx(IntPtr hWnd, uint message, uint action, IntPtr pChangeFilterStruct);

        public void RegisterMessage(IntPtr hWnd)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
            {
                key.SetValue(VALUE, hWnd.ToInt64(), RegistryValueKind.QWord);
            }
            ChangeWindowMessageFilterEx(hWnd, 32778u, MSGFLT_ALLOW, IntPtr.Zero);
            ChangeWindowMessageFilterEx(hWnd, 34560u, MSGFLT_ALLOW, IntPtr.Zero);
        }

        public bool SendMessage(uint msg)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KEY))
            {
                IntPtr hWnd = new IntPtr(Convert.ToInt64(key?.GetValue(VALUE) ?? 0L));
                if (hWnd == IntPtr.Zero || !IsWindow(hWnd))
                {
                    return false;
                }
                GetWindowThreadProcessId(hWnd, out uint processId);
                if (Process.GetProcessById((int)processId).ProcessName != Process.GetCurrentProcess().ProcessName)
                {
                    return false;
                }
                SendMessageW(hWnd, msg, IntPtr.Zero, IntPtr.Zero);
                return true;
            }
        }
    }
}
