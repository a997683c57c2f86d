/*
 * Decides whether the app is installed by asking Windows for the handlers registered for the URI
 * scheme of AppName. Because that string ends in a colon, the text before the colon is the scheme.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Windows.System;

namespace Ui0044
{
    public class Ui0044Func
    {
        static public string AppName { get; private set; } = "LORVOLIN-PC-RECOVERY-DISC-CREATION:";

        /// <summary>
        /// アプリがインストールされているか判断
        /// </summary>
        /// <returns>true：インストール済み　false：未インストール</returns>
        static public bool IsInstalled()
        {
            try
            {
                Task.Run(async () =>
                {
                    Uri uri = new Uri(AppName);
                    IReadOnlyList<AppInfo> appInfos =
                    await Launcher.FindUriSchemeHandlersAsync(uri.Scheme);
                    // Indexing an empty handler list throws, and Wait wraps that in an
                    // AggregateException. The catch then returns false, so true means at least one
                    // handler exists.
                    string pfn = appInfos[0].PackageFamilyName;
                    pfn = pfn.ToString();
                }).Wait();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

    }
}
