/*
 * Holds the constants, result checks and exception types that callers of a native
 * touchscreen-manager library share. Each result code is a 32-bit value whose top bit marks
 * failure. Callers pass a returned code to Succeeded or Failed, and may raise FailedException, or
 * its ExclusionException subtype, when a call fails. The nested delegate gives the parameterless
 * signature used for setting-change notifications.
 */
using System;

namespace Dashboard.TouchscreenManager
{
    /// <summary>
    /// TSMgrLib.dll 定義クラス
    /// </summary>
    public static class TSMgrLibDef
    {
        //  MicrosoftPenProtocolFunc() で使用する定数.
        public const UInt32 MICROSOFT_PEN_PROTOCOL_STATE_NOT_RESERVED = 0;
        /// <summary>
        /// Pen-protocol states exchanged with the pen protocol function; zero means the state is
        /// not reserved.
        /// </summary>
        public const UInt32 MICROSOFT_PEN_PROTOCOL_STATE_ENABLE = 1;
        public const UInt32 MICROSOFT_PEN_PROTOCOL_STATE_DISABLE = 2;

        //  戻り値.
        public const UInt32 TSMGRLIB_SUCCESS = 0x00000000;
        /// <summary>
        /// Every failure code sets bit 31 and the low bits tell failures apart, so 0x80000001
        /// through 0x80000003 all count as failures.
        /// </summary>
        public const UInt32 TSMGRLIB_FAILURE = 0x80000000;
        public const UInt32 TSMGRLIB_EXCLUSION = 0x80000001;
        public const UInt32 TSMGRLIB_NOTIMPLEMENT = 0x80000002;
        public const UInt32 TSMGRLIB_NOTSUPPORTED = 0x80000003;

        /// <summary>
        /// Only bit 31 is tested, so any code with that bit clear counts as success, not just zero.
        /// </summary>
        public static bool Succeeded(UInt32 retCode)
        {
            return (retCode & TSMGRLIB_FAILURE) == 0;
        }

        public static bool Failed(UInt32 retCode)
        {
            // For example, TSMGRLIB_NOTSUPPORTED is 0x80000003; masking it with 0x80000000 leaves
            // 0x80000000, which is non-zero, so this returns true.
            return (retCode & TSMGRLIB_FAILURE) != 0;
        }

        /// <summary>
        /// 戻り値の判定
        /// DLL処理失敗時発生
        /// </summary>
        public class FailedException : System.Exception
        {
            /// <summary>
            /// FailedExceptionの初期化
            /// </summary>
            public FailedException()
            {
            }

            /// <summary>
            /// FailedExceptionの初期化
            /// 例外の理由を示すメッセージを取得します。
            /// </summary>
            public FailedException(string message)
              : base(message)
            {
            }

            /// <summary>
            /// FailedExceptionの初期化
            /// 例外の理由を示すメッセージと、  このExceptionの生成に関係するInnerExceptionを指定します。
            /// </summary>
            public FailedException(string message, Exception inner)
              : base(message, inner)
            {
            }
        }

        /// <summary>
        /// 戻り値の判定
        /// DLL処理排他時発生
        /// </summary>
        public class ExclusionException : FailedException
        {
            /// <summary>
            /// ExclusionExceptionの初期化
            /// </summary>
            public ExclusionException()
            {
            }

            /// <summary>
            /// ExclusionExceptionの初期化
            /// 例外の理由を示すメッセージを取得します。
            /// </summary>
            public ExclusionException(string message)
              : base(message)
            {
            }

            /// <summary>
            /// ExclusionExceptionの初期化
            /// 例外の理由を示すメッセージと、  このExceptionの生成に関係するInnerExceptionを指定します。
            /// </summary>
            public ExclusionException(string message, Exception inner)
              : base(message, inner)
            {
            }
        }

        /// <summary>
        /// コールバック処理
        /// 当クラスのインスタンスを作成した時のハンドラを指定出来ます。
        /// </summary>
        public delegate void TSMgrSettingChangeHandler();
    }
}
