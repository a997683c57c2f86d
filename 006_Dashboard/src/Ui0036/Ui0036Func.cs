/*
 * Builds the expected path of SetDiag.exe under Program Files and tells whether that file exists.
 * Load in the Ui0036 CommonControl fails when it does not exist.
 */
using System;
using System.IO;
using System.Linq;

namespace Ui0036 {
    public class Ui0036Func {
        private const string EXEC_APP_FOLDER_NAME = @"Lorvolin\pcinfo";
        private const string EXEC_APP_FILE_NAME = @"SetDiag.exe";

        public static string GetExecAppFilePath() {

            // get exact system drive from system environment variables
            // check os bitness and set exact folder path
            if (Environment.Is64BitOperatingSystem) {
                // The drive is the root of the system directory, for example C:\ for
                // C:\Windows\System32. The OS bitness, not the process bitness, chooses the (x86)
                // folder.
                return String.Format(@"{0}Program Files (x86)\{1}\{2}", Path.GetPathRoot(Environment.SystemDirectory), EXEC_APP_FOLDER_NAME, EXEC_APP_FILE_NAME);
            }
            else {
                return String.Format(@"{0}Program Files\{1}\{2}", Path.GetPathRoot(Environment.SystemDirectory), EXEC_APP_FOLDER_NAME, EXEC_APP_FILE_NAME);
            }

        }

        public static bool IsExistExecAppFile() {
            string strFullPath = GetExecAppFilePath();
            // File.Exists returns false instead of throwing when the path is missing or cannot be
            // checked.
            return File.Exists(strFullPath);
        }


    }
}
