/*
 * Watches one registry key for value changes. The constructor keeps the key's hive, path and view,
 * so the caller may dispose the key after Start. Start runs a worker thread that opens the key
 * again, waits on RegNotifyChangeKeyValue and raises RegChanged on that thread after each change,
 * until Dispose.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

namespace Ui0039
{
    public class RegistryMonitor : IDisposable
    {
        /// <summary>
        /// KEY_NOTIFY is the access right RegNotifyChangeKeyValue needs; the two WOW64 flags pick
        /// the 64-bit or 32-bit registry view when the key is opened.
        /// </summary>
        private const Int32 KEY_NOTIFY = 0x0010;
        private const Int32 KEY_WOW64_64KEY = 0x0100;
        private const Int32 KEY_WOW64_32KEY = 0x0200;

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern Int32 RegOpenKeyEx(IntPtr hKey, String lpSubKey, UInt32 ulOptions, Int32 samDesired, out IntPtr phkResult);
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern Int32 RegNotifyChangeKeyValue(IntPtr hKey, Boolean bWatchSubtree, RegChangeNotifyFilter dwNotifyFilter, IntPtr hEvent, Boolean fAsynchronous);
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern Int32 RegCloseKey(IntPtr hKey);

        private readonly RegistryHive _Hive;
        private readonly String _Path;
        private readonly RegistryView _View;
        /// <summary>
        /// Set by Dispose; the worker waits on it beside the change event, so setting it ends the
        /// loop and closes the key.
        /// </summary>
        private readonly ManualResetEvent _Terminate = new ManualResetEvent(false);
        private Thread _Thread;

        public event EventHandler RegChanged;

        public RegistryMonitor(RegistryKey key)
        {
            // key.Name is "HKEY_LOCAL_MACHINE\Software\...": the part before the first '\' names the hive.
            Int32 sep = key.Name.IndexOf('\\');
            // Example: "HKEY_CURRENT_USER\Software\App" gives hive name "HKEY_CURRENT_USER" and
            // path "Software\App". A base key has no backslash, so the path stays null and the
            // hive itself is watched.
            String hiveName = (sep < 0) ? key.Name : key.Name.Substring(0, sep);
            foreach (RegistryHive hive in new[] { RegistryHive.ClassesRoot, RegistryHive.CurrentUser, RegistryHive.LocalMachine, RegistryHive.Users, RegistryHive.CurrentConfig })
            {
                if (RegistryKey.OpenBaseKey(hive, RegistryView.Default).Name == hiveName)
                {
                    _Hive = hive;
                }
            }
            _Path = (sep < 0) ? null : key.Name.Substring(sep + 1);
            _View = key.View;
        }

        public void Start()
        {
            _Thread = new Thread(MonitorThread);
            _Thread.IsBackground = true;
            _Thread.Start();
        }

        public void Dispose()
        {
            // Only signals the worker and returns; the thread finishes on its own after waking.
            _Terminate.Set();
        }

        private void MonitorThread()
        {
            Int32 access = KEY_NOTIFY;
            if (_View == RegistryView.Registry64)
            {
                access |= KEY_WOW64_64KEY;
            }
            else if (_View == RegistryView.Registry32)
            {
                access |= KEY_WOW64_32KEY;
            }

            // The RegistryHive values are the predefined HKEY handles.
            IntPtr hKey;
            // The Int32 cast makes the hive value negative, and IntPtr sign-extends it on 64-bit,
            // matching the predefined handles. If the key cannot be opened, the thread ends and
            // RegChanged never fires.
            if (RegOpenKeyEx(new IntPtr((Int32)_Hive), _Path, 0, access, out hKey) != 0)
            {
                return;
            }
            try
            {
                using (AutoResetEvent changed = new AutoResetEvent(false))
                {
                    WaitHandle[] handles = new WaitHandle[] { changed, _Terminate };
                    // With fAsynchronous true, each registration returns at once and signals
                    // changed once, for a value change in this key only, so it is renewed every
                    // pass. WaitAny returns 0 for a change and 1 for termination; a failed
                    // registration also ends the loop.
                    while (RegNotifyChangeKeyValue(hKey, false, RegChangeNotifyFilter.REG_NOTIFY_CHANGE_LAST_SET, changed.SafeWaitHandle.DangerousGetHandle(), true) == 0
                        && WaitHandle.WaitAny(handles) == 0)
                    {
                        // Raised on the worker thread, so handlers that touch the UI must dispatch
                        // to it.
                        RegChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            finally
            {
                RegCloseKey(hKey);
            }
        }
    }
}
