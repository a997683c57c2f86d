/*
 * Stand-in for the Windows Runtime namespace Windows.System: the launcher's look-up of the applications that handle a
 * URI scheme. It finds the handler where Windows registers a URI scheme, HKEY_CLASSES_ROOT\<scheme> with a
 * "URL Protocol" value: one AppInfo with an empty PackageFamilyName (no package stands behind a registry
 * registration), or none when the scheme is not registered.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using Windows.ApplicationModel;
using Windows.Foundation;

namespace Windows.System
{
    public static class Launcher
    {
        public static IAsyncOperation<IReadOnlyList<AppInfo>> FindUriSchemeHandlersAsync(string scheme)
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(scheme))
            {
                AppInfo[] handlers = key?.GetValue("URL Protocol") != null ? new[] { new AppInfo(string.Empty) } : new AppInfo[0];
                return new CompletedOperation<IReadOnlyList<AppInfo>>(handlers);
            }
        }
    }
}
