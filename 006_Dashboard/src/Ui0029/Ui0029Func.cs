/*
 * Locates the helper executable in Control\Ui0029 under the folder of the executing assembly and
 * reports whether that file exists.
 */
using System.IO;
using System.Reflection;

namespace Ui0029
{
    public class Ui0029Func
    {
        private const string EXEC_APP_FOLDER_NAME = @"Control\Ui0029";
        private const string EXEC_APP_FILE_NAME = @"Wlan11a.exe";

        public static string GetExecAppFilePath()
        {
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), EXEC_APP_FOLDER_NAME, EXEC_APP_FILE_NAME);
        }

        public static bool IsExistExecAppFile()
        {
            return File.Exists(GetExecAppFilePath());
        }
    }
}
