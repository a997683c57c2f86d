/*
 * The user signed in to this process's Windows session (which differs from the process user when
 * the program is run as another account). Null when the session can't be queried.
 */
using System;
using System.Runtime.InteropServices;

namespace Dashboard
{
    public static class SigninUser
    {
        private const int WTS_CURRENT_SESSION = -1;
        private const int WTSUserName = 5;

        [DllImport("wtsapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool WTSQuerySessionInformation(IntPtr hServer, int sessionId, int wtsInfoClass, out IntPtr ppBuffer, out int pBytesReturned);

        [DllImport("wtsapi32.dll")]
        private static extern void WTSFreeMemory(IntPtr pMemory);

        public static string Name()
        {
            if (!WTSQuerySessionInformation(IntPtr.Zero, WTS_CURRENT_SESSION, WTSUserName, out IntPtr buffer, out int _))
            {
                return null;
            }
            try
            {
                return Marshal.PtrToStringUni(buffer);
            }
            finally
            {
                WTSFreeMemory(buffer);
            }
        }
    }
}
