/*
 * Runs two external notification tools from a fixed folder under Program Files and turns their
 * exit codes into results. One tool handles the low-temperature burn warning and the other handles
 * the dust warning. Every public getter and setter goes through ExecApp, which starts the tool
 * with one command-line switch, waits up to ten seconds and passes back the exit code. Callers
 * check the returned bool first and read nResult only when it is true. The public constants give
 * the meaning of the exit codes and the fallback defaults used by the settings page.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Ui0050
{
    /// <summary>
    /// 通知ツールを使用するための関数群
    /// </summary>
    public class Ui0050Func
    {
        #region 定数

        /// <summary>
        /// This is a relative folder under Program Files, and both tool paths are rebuilt from it
        /// on every property read.
        /// </summary>
        const string EXEC_APP_FOLDER_NAME = @"Lorvolin\WrnNotif";              // アプリ格納フォルダ名
        const string EXEC_APP_FILE_NAME_LOW_TEPMERATURE_BURNS = @"WrnNotif.exe";   // 低温やけどの注意通知ツールのファイル名
        const string EXEC_APP_FILE_NAME_DUST = @"FClogPop.exe";                     // 砂塵警告通知機能ツールのファイル名
        /// <summary>
        /// The value is in milliseconds. Each tool run can block the caller this long, and that
        /// includes every read of a current value on the settings page.
        /// </summary>
        const int EXEC_APP_WAIT = 10000;                                            // アプリ実行時Timeout［ms］

        /// <summary>
        /// Exactly one of these switches is passed on each run, and the tool answers through its
        /// exit code.
        /// </summary>
        const string CMD_GET_DEFAULT = @"-default";     // アプリへの引数1（初期値取得）
        const string CMD_GET_CURRENT = @"-current";     // アプリへの引数2（現在値取得）
        const string CMD_SET_ENABLE = @"-enable";       // アプリへの引数3（設定有効化）
        const string CMD_SET_DISABLE = @"-disable";     // アプリへの引数4（設定無効化）

        // 実行結果
        public const int CMD_RESULT_SUCCEED = 0;    // 成功
        /// <summary>
        /// ExecApp treats an exit code equal to this as a failed run, so a tool can never report -1
        /// as a value.
        /// </summary>
        public const int CMD_RESULT_FAILED = -1;    // 失敗

        /// <summary>
        /// The get switches return these as exit codes. The settings page treats only 1 as shown,
        /// so any other code counts as hidden.
        /// </summary>
        public const int NOTIFY_VALUE_SHOW = 1;     // 表示する
        public const int NOTIFY_VALUE_HIDE = 0;     // 表示しない

        // 初期値
        public const int DEFAULT_VAL_NOTIFY_LOW_TEPMERATURE_BURNS = 1;   // 低温やけどの注意
        /// <summary>
        /// These are used when a tool cannot be run, and both warnings default to shown.
        /// </summary>
        public const int DEFAULT_VAL_NOTIFY_DUST = 1;                    // 砂塵警告

        #endregion

        #region プロパティ

        /// <summary>
        /// （プロパティ用）ツールフォルダパス
        /// </summary>
        static string ExecAppFolder
        {
            get
            {
                // Environment.SpecialFolder.ProgramFiles follows the bitness of the process, so a
                // 32-bit process gets the x86 Program Files folder.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), Ui0050Func.EXEC_APP_FOLDER_NAME);
            }
        }

        /// <summary>
        /// （プロパティ用）低温やけどの注意ツールファイルパス
        /// </summary>
        public static string ExecAppFilePath_LowTemperatureBurns
        {
            get
            {
                return Path.Combine(Ui0050Func.ExecAppFolder, Ui0050Func.EXEC_APP_FILE_NAME_LOW_TEPMERATURE_BURNS);
            }
        }

        /// <summary>
        /// （プロパティ用）砂塵警告ツールファイルパス
        /// </summary>
        public static string ExecAppFilePath_Dust
        {
            get
            {
                return Path.Combine(Ui0050Func.ExecAppFolder, Ui0050Func.EXEC_APP_FILE_NAME_DUST);
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 低温やけどの注意ツールファイルの存在チェック
        /// </summary>
        /// <returns>存在：true、不存在：false</returns>
        public static bool IsExistExecApp_LowTemperatureBurns()
        {
            // Checks only that the file is present, not that it runs. The plug-in drops the page
            // when neither tool is present, and the page hides the box of a missing tool.
            return File.Exists(Ui0050Func.ExecAppFilePath_LowTemperatureBurns);
        }

        /// <summary>
        /// 砂塵警告ツールファイルの存在チェック
        /// </summary>
        /// <returns>存在：true、不存在：false</returns>
        public static bool IsExistExecApp_Dust()
        {
            return File.Exists(Ui0050Func.ExecAppFilePath_Dust);
        }

        /// <summary>
        /// アプリ実行
        /// </summary>
        /// <param name="strExecFileName">ツール名（フルパス）</param>
        /// <param name="strCmd">ツールに与える引数</param>
        /// <param name="nResult">アプリの実行結果</param>
        /// <returns>アプリ実行成功：true、アプリ実行失敗(Timeout時)：false</returns>
        private static bool ExecApp(string strExecFileName, string strCmd, ref int nResult)
        {
            Process p = null;
            try
            {
                p = new Process();
                p.StartInfo.FileName = strExecFileName;
                p.StartInfo.Arguments = strCmd;
                p.Start();
                // WaitForExit with a timeout returns when the tool exits or after 10000 ms,
                // whichever comes first, and HasExited below tells which of the two happened.
                p.WaitForExit(Ui0050Func.EXEC_APP_WAIT);

                // Timeout時は異常終了
                if (p.HasExited == false) { p.Kill(); return false; }

                // 実行エラー時は異常終了
                if (p.ExitCode == Ui0050Func.CMD_RESULT_FAILED) { return false; }

                // nResult is written only on success, so on any false return it keeps the caller's
                // starting value, which the settings page sets to CMD_RESULT_FAILED.
                nResult = p.ExitCode;
            }
            catch (Exception)
            {
                // A missing file or a failed start throws here and is reported as false, the same
                // as a timeout.
                return false;
            }
            finally
            {
                if (p != null) { p.Dispose(); }
            }
            return true;
        }

        #region [低温やけどの注意]

        /// <summary>
        /// 該当機能呼出し（値取得（現在値）用）
        /// </summary>
        /// <param name="nResult">（参照用・値）返却値</param>
        /// <returns>ツール実行関数結果：true（ツール実行関数実行結果成功時）、false（ツール実行関数実行結果失敗時）</returns>
        public static bool GetCurrentNotifyLowTemperatureBurns(ref int nResult)
        {
            // Returns true with nResult 1 or 0 when the tool reports the warning as shown or
            // hidden.
            return ExecApp(Ui0050Func.ExecAppFilePath_LowTemperatureBurns, Ui0050Func.CMD_GET_CURRENT, ref nResult);
        }

        /// <summary>
        /// 該当機能呼出し（値取得（初期値）用）
        /// </summary>
        /// <param name="nResult">（参照用・値）返却値</param>
        /// <returns>ツール実行関数結果：true（ツール実行関数実行結果成功時）、false（ツール実行関数実行結果失敗時）</returns>
        public static bool GetDefaultNotifyLowTemperatureBurns(ref int nResult)
        {
            return ExecApp(Ui0050Func.ExecAppFilePath_LowTemperatureBurns, Ui0050Func.CMD_GET_DEFAULT, ref nResult);
        }

        /// <summary>
        /// 該当機能呼出し（値設定用）
        /// </summary>
        /// <param name="bValue">設定値（切り替え有効化：有効、切り替え無効化：無効）</param>
        /// <param name="nResult">（参照用・値）返却値</param>
        /// <returns>ツール実行関数結果：true（ツール実行関数実行結果成功時）、false（ツール実行関数実行結果失敗時）</returns>
        public static bool SetCurrentNotifyLowTemperatureBurns(bool bValue, ref int nResult)
        {
            // A value of true sends -enable and false sends -disable. An exit code of -1 already
            // makes the call return false.
            return ExecApp(Ui0050Func.ExecAppFilePath_LowTemperatureBurns, (bValue ? Ui0050Func.CMD_SET_ENABLE : Ui0050Func.CMD_SET_DISABLE), ref nResult);
        }

        #endregion

        #region [砂塵警告]

        /// <summary>
        /// 該当機能呼出し（値取得（現在値）用）
        /// </summary>
        /// <param name="nResult">（参照用・値）返却値</param>
        /// <returns>ツール実行関数結果：true（ツール実行関数実行結果成功時）、false（ツール実行関数実行結果失敗時）</returns>
        public static bool GetCurrentNotifyDust(ref int nResult)
        {
            return ExecApp(Ui0050Func.ExecAppFilePath_Dust, Ui0050Func.CMD_GET_CURRENT, ref nResult);
        }

        /// <summary>
        /// 該当機能呼出し（値取得（初期値）用）
        /// </summary>
        /// <param name="nResult">（参照用・値）返却値</param>
        /// <returns>ツール実行関数結果：true（ツール実行関数実行結果成功時）、false（ツール実行関数実行結果失敗時）</returns>
        public static bool GetDefaultNotifyDust(ref int nResult)
        {
            return ExecApp(Ui0050Func.ExecAppFilePath_Dust, Ui0050Func.CMD_GET_DEFAULT, ref nResult);
        }

        /// <summary>
        /// 該当機能呼出し（値設定用）
        /// </summary>
        /// <param name="bValue">設定値（切り替え有効化：有効、切り替え無効化：無効）</param>
        /// <param name="nResult">（参照用・値）返却値</param>
        /// <returns>ツール実行関数結果：true（ツール実行関数実行結果成功時）、false（ツール実行関数実行結果失敗時）</returns>
        public static bool SetCurrentNotifyDust(bool bValue, ref int nResult)
        {
            // Works the same way as the burn-warning setter, but runs the dust tool.
            return ExecApp(Ui0050Func.ExecAppFilePath_Dust, (bValue ? Ui0050Func.CMD_SET_ENABLE : Ui0050Func.CMD_SET_DISABLE), ref nResult);
        }

        #endregion

        #endregion
    }
}
