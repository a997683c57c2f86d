/*
 * Adds to the Wi-Fi panel base a lookup of a running wtoolbox process's window.
 */
using System;
using System.Diagnostics;

namespace Ui0029
{
    public class UserControlUI_V4 : UserControlUI
    {
        // main window of a wtoolbox.exe running in this session, or Zero
        public static IntPtr FindWirelessToolbox()
        {
            int sessionId;
            using (var current = Process.GetCurrentProcess())
                sessionId = current.SessionId;
            foreach (var p in Process.GetProcessesByName("wtoolbox"))
            {
                // Each process object is disposed, the returned one included, since its handle was
                // read first; the first match in this session wins.
                using (p)
                {
                    if (p.SessionId == sessionId && p.MainWindowHandle != IntPtr.Zero)
                        return p.MainWindowHandle;
                }
            }
            return IntPtr.Zero;
        }
    }
}
