using System;

namespace Dashboard.WinButtonManager
{
    public class WinButtonMgrLibWrapper : UnManagedDll
    {
        /// <summary>
        /// WbMgrLib.dll をラップしたクラスです
        /// </summary>
        public WinButtonMgrLibWrapper()
        {
            string dir;
            // 64bit OS判定
            if (Environment.Is64BitOperatingSystem)
            {
                dir = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86);
            }
            else
            {
                dir = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            }
            dir += "\\Lorvolin\\TsMgr\\";
            if (Environment.Is64BitProcess)
            {
                dir += "x64\\";
            }
            dir += "WbMgrLib.dll";
            // Pathセット
            DllPath = dir;

            Load(DllPath);
        }

        ~WinButtonMgrLibWrapper()
        {
        }

        public WinButtonMgrLibWrapper(string dllPath) : base(dllPath)
        {
        }

        /// <summary>
        /// プロシジャ
        /// プロシジャの声明
        /// </summary>
        private class Procedures
        {
            /// <summary> プロシジャ 現在の設定値の取得::( ref参照渡しの変数) </summary>
            /// <param name="dwParamSet">0: ユーザー指定  1: メーカー指定</param>
            /// <returns>0成功、上位ビットが１ならば、失敗</returns>
            [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public delegate UInt32 GetWinButtonParamSet(ref UInt32 dwParamSet);

            /// <summary> プロシジャ サポートしているかの判定::( ref参照渡しの変数) </summary>
            /// <param name="fSupported">サポートしている場合true</param>
            /// <returns>0成功、上位ビットが１ならば、失敗</returns>
            [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public delegate UInt32 IsWinButtonParamSetSupported(ref bool fSupported);

            /// <summary> プロシジャ 値を更新 </summary>
            /// <param name="dwParamSet">0: ユーザー指定  1: メーカー指定</param>
            /// <returns>0成功、上位ビットが１ならば、失敗</returns>
            [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public delegate UInt32 SetWinButtonParamSet(UInt32 dwParamSet);

            /// <summary> プロシジャ デフォルト値の取得::( ref参照渡しの変数) </summary>
            /// <param name="dwParamSet">0: ユーザー指定  1: メーカー指定</param>
            /// <returns>0成功、上位ビットが１ならば、失敗</returns>
            [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public delegate UInt32 GetWinButtonDefaultParamSet(ref UInt32 dwParamSet);
        }



        /// <summary>
        /// 戻り値の判定
        /// DLL処理失敗時発生
        /// </summary>
        public class FailedException : Exception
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
        /// コールバック処理  当クラスのインスタンスを作成した時のハンドラを指定出来ます。
        /// </summary>
        public delegate void WbMgrSettingChangeHandler();

        /// <summary> WbMgrLib.Dll サポートしているかの判定::( ref参照渡しの変数) </summary>
        /// <param name="YesNo">サポートしている場合true</param>
        /// <returns>0成功、上位ビットが１ならば、失敗</returns>
        public UInt32 IsWinButtonParamSetSupported(ref bool YesNo)
        {
            return GetProcAddress<Procedures.IsWinButtonParamSetSupported>().Invoke(ref YesNo);
        }

        /// <summary> WbMgrLib.Dll 値を更新 </summary>
        /// <param name="mode">0: ユーザー指定  1: メーカー指定</param>
        /// <returns>0成功、上位ビットが１ならば、失敗</returns>
        public UInt32 SetWinButtonParamSet(UInt32 mode)
        {
            return GetProcAddress<Procedures.SetWinButtonParamSet>().Invoke(mode);
        }

        /// <summary> WbMgrLib.Dll 現在の設定値の取得::( ref参照渡しの変数) </summary>
        /// <param name="mode">0: ユーザー指定  1: メーカー指定</param>
        /// <returns>0成功、上位ビットが１ならば、失敗</returns>
        public UInt32 GetWinButtonParamSet(ref UInt32 mode)
        {
            return GetProcAddress<Procedures.GetWinButtonParamSet>().Invoke(ref mode);
        }

        /// <summary> WbMgrLib.Dll デフォルト値の取得::( ref参照渡しの変数) </summary>
        /// <param name="mode">0: ユーザー指定  1: メーカー指定</param>
        /// <returns>0成功、上位ビットが１ならば、失敗</returns>
        public UInt32 GetWinButtonDefalutParamSet(ref UInt32 mode)
        {
            return GetProcAddress<Procedures.GetWinButtonDefaultParamSet>().Invoke(ref mode);
        }
    }
}
