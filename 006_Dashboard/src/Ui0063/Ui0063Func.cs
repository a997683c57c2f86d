/*
 * Builds the full path of an external program from the system drive and two constants, and checks
 * whether that file exists. CommonControl.Load uses the check to decide whether the item can
 * initialise, and the settings button starts the program at the same path.
 */
using System;
using System.IO;

namespace Ui0063
{
    public class Ui0063Func
    {
        //口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ
        //  Public メソッド
        //口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ
        #region --- Export Method ---

        /// <summary>
        /// 起動アプリケーションフルパスの取得
        /// </summary>
        /// <return>起動アプリケーションフルパス</return>
        public static string GetExecAppFilePath()
        {
            // A 64-bit OS puts the file under "Program Files (x86)" and a 32-bit OS under "Program
            // Files". The root comes from the system directory, so "C:\Windows\system32" gives
            // "C:\Program Files (x86)\" followed by the folder and file constants.
            if( Environment.Is64BitOperatingSystem ) {
                return string.Format( "{0}Program Files (x86)\\{1}\\{2}", Path.GetPathRoot( Environment.SystemDirectory ) ,EXEC_APP_FOLDER_NAME, EXEC_APP_FILE_NAME );
            }
            else {
                return string.Format( "{0}Program Files\\{1}\\{2}", Path.GetPathRoot( Environment.SystemDirectory ) ,EXEC_APP_FOLDER_NAME, EXEC_APP_FILE_NAME );
            }
        }

        /// <summary>
        /// 起動アプリケーションファイルの有無を取得
        /// </summary>
        /// <return>起動アプリケーションファイルの有無</return>
        public static bool IsExistExecAppFile()
        {
            // True only when the exact composed path names an existing file.
            return File.Exists( GetExecAppFilePath() );
        }

        #endregion --- Export Method ---

        #region --- Local Definition ---

        //口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ
        //  Local 定数
        //口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ口ッ
        private const string EXEC_APP_FOLDER_NAME = "Lorvolin\\pcinfo"   ;     // 起動アプリケーションのフォルダ名
        private const string EXEC_APP_FILE_NAME   = "SetDiag.exe"        ;      // 起動アプリケーションのファイル名

        #endregion --- Local Definition ---
    }
}
