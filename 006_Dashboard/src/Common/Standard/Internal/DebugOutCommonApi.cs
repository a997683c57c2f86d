/*
 * Gives static debug-logging entry points backed by one private DebugLogCore instance that has
 * only debugger output enabled. The Conditional attribute removes every call, including its
 * argument evaluation, from builds compiled without DEBUG. Even when DEBUG is set, debugger output
 * appears only if DebugLogCore was compiled with UI_DEBUG_LOG.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Common.Standard.Internal
{
    /// <summary>
    /// common api debug log
    /// </summary>
    /// <remarks>
    /// Special debug code for debugging. It is not used in the release version.
    /// Number of display function..
    /// DebugOut   : 1
    /// ConsoleOut : 1
    /// LogOut     : 1
    /// </remarks>
    public class DebugOutCommonApi : DebugLogCore
	{
        /// <summary>
        /// The constructor is private, so the static instance is the only object of this type.
        /// </summary>
        private DebugOutCommonApi()
        {
            // initialize properties
            generalProperty.DebugOut = true;
            generalProperty.ConsoleOut = false;
            generalProperty.LogOut = false;
        }

        #region Common API

        [Conditional("DEBUG")]
        public static void WriteLine(string format, params object[] args)
        {
            instance.writeLine(format, args);
        }
        
        [Conditional("DEBUG")]
        public static void LastError(
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            instance.lastError(memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// get system error
        /// </summary>
        [Conditional("DEBUG")]
        public static void Error(int errCode,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            instance.error(errCode, memberName, sourceFilePath, sourceLineNumber);
        }

        #endregion

        /// <summary>
        /// Created when the type is first used, before any static method runs.
        /// </summary>
        private static DebugOutCommonApi instance = new DebugOutCommonApi();
    }
}
