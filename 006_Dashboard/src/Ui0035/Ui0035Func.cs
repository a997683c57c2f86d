/*
 * Tells whether any app is registered for the URI scheme of AppName, blocking the caller until the
 * asynchronous Windows lookup finishes.
 */
using System;
using System.Windows;
using static System.GC;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Management.Deployment;
using Windows.ApplicationModel;
using Windows.System;

namespace Ui0035 {
    public class Ui0035Func {

        public static string AppName { get; private set; } = @"LORVOLIN-PC-MANUAL-SELECTOR:";

        public static bool IsInstalled() {
            try {
                Task.Run(async () => {
                    var uri = new Uri(AppName);

                    var appList = await Windows.System.Launcher.FindUriSchemeHandlersAsync(uri.Scheme);

                    // An empty handler list makes this index throw; Wait rethrows it wrapped, and
                    // the catch turns it into false.
                    var firstApp = appList[0];
                    firstApp.PackageFamilyName.ToString();
                }).Wait();
            }
            catch (Exception) {
                return false;
            }
            return true;
        }

    }
}
