/*
 * Stand-in for the Windows Runtime namespace Windows.System: the launcher's look-up of the applications that handle a
 * URI scheme. No packaged application is registered here, so the look-up finds none.
 */
using System.Collections.Generic;
using Windows.ApplicationModel;
using Windows.Foundation;

namespace Windows.System
{
    public static class Launcher
    {
        public static IAsyncOperation<IReadOnlyList<AppInfo>> FindUriSchemeHandlersAsync(string scheme)
        {
            return new CompletedOperation<IReadOnlyList<AppInfo>>(new AppInfo[0]);
        }
    }
}
