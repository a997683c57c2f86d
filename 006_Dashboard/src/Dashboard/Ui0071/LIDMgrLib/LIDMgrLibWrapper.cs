using System;
using System.Runtime.InteropServices;

namespace Dashboard.Ui0071.LIDMgrLib
{
    /// <summary>
    /// LIDMgr の DLL ラッパクラス.
    /// </summary>
    public class LIDMgrLibWrapper : UnManagedDll, ILIDMgrLibWrapper
    {
        #region Constructors

        /// <summary>
        ///     LIDMgrLibWrapper クラスの初期化.
        /// </summary>
        /// <exception cref="DllNotFoundException">
        ///     ドキュメントを参照.
        ///     <para/>
        ///     1. @DLLPath に指定した DLLが存在しない場合, またはロードできない場合.
        ///     <para/>
        ///     64bit マシンでは, @DLLPath に指定し読み込める Dll が x64 ビットのモジュールであるか.
        ///     <para/>
        ///     32bit DLLでは x64 のプロセスから参照できない.
        /// </exception>
        /// <exception cref="EntryPointNotFoundException">
        ///     許可された DLL の Version で, 対象となるメソッドが定義されていない場合.
        /// </exception>
        /// <exception cref="BadImageFormatException">
        ///     32bit マシンで 64bit DLL を読み込もうとした場合.
        /// </exception>
        public LIDMgrLibWrapper()
        {
            string folderPath = (Environment.Is64BitOperatingSystem
                                 ? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                 : Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
            folderPath += @"\Lorvolin\LIDMgr\";
            // 64bit OS ではプロセスのビット数にあわせて,
            folderPath += (Environment.Is64BitProcess ? @"x64\" : "");
            folderPath += "LIDMgrLib.dll";
            this.DllPath = folderPath;
            Load(DllPath);
        }

        /// <summary>
        ///     LIDMgrLibWrapper クラスのファイナライザ.
        /// </summary>
        ~LIDMgrLibWrapper()
        {
            try
            {
                // 接続して持っているので, 接続解除する.
                this.DllFinalize();
            }
            catch
            {
                // ファイナライザでの例外は補足しない.
            }
        }

        #endregion Constructors

        #region Public 関数

        /// <summary>
        ///     LIDMgr の初期化.
        ///     <para/>
        ///     本関数を呼び出して, LIDMgr の DLLと接続してください.
        /// </summary>
        /// <returns>
        ///     true 成功
        ///     <para/>
        ///     false 失敗
        /// </returns>
        public bool DllInitialize()
        {
            return (GetProcAddress<gq.Initialize>().Invoke() == 0);
        }

        /// <summary>
        ///     LIDMgr の終了処理をおこないます.
        ///     <para/>
        ///     LIDMgr の DLL と切り離されました.
        /// </summary>
        /// <returns>
        ///     <para/>
        ///     true 成功
        ///     <para/>
        ///     LIDMgrLib.dll[v1.6]
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        public bool DllFinalize()
        {
            return (GetProcAddress<gq.Finalize>().Invoke() == 0);
        }

        /// <summary>
        ///     照度制御機能を設定する.
        /// </summary>
        /// <param name="eMode">
        ///     指定するモード<see cref="LIDMgrLibDef.LID_MODE"/>
        /// </param>
        /// <returns>
        ///     true
        ///     <para/>
        ///     成功
        ///     <para/>
        ///     LIDMgrLib.dll[v1.0]
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        /// <remarks>
        ///     指定できるモードは戻り値GetSupportMode()の値に依存します.
        /// </remarks>
        public bool SetRequestMode(LIDMgrLibDef.LID_MODE eMode)
        {
            return GetProcAddress<gq.SetRequestMode>().Invoke((uint)eMode);
        }

        /// <summary>
        ///     直近に設定された照度制御機能を取得する.
        /// </summary>
        /// <param name="eMode">
        ///     取得値の代入先<see cref="LIDMgrLibDef.LID_MODE"/>.
        /// </param>
        /// <returns>
        ///     true 成功
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        public bool GetLastMode(ref LIDMgrLibDef.LID_MODE eMode)
        {
            uint uMode = 0;
            bool ret = GetProcAddress<gq.GetLastMode>().Invoke(ref uMode);
            eMode = (LIDMgrLibDef.LID_MODE)uMode;
            return ret;
        }

        /// <summary>
        ///     初期化時に設定されている照度制御機能を取得する.
        /// </summary>
        /// <param name="eMode">
        ///     取得値の代入先<see cref="LIDMgrLibDef.LID_MODE"/>.
        /// </param>
        /// <returns>
        ///     true 成功
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        public bool GetDefaultMode(ref LIDMgrLibDef.LID_MODE eMode)
        {
            uint uMode = 0;
            bool ret = GetProcAddress<gq.GetDefaultMode>().Invoke(ref uMode);
            eMode = (LIDMgrLibDef.LID_MODE)uMode;
            return ret;
        }

        /// <summary>
        ///     照度制御機能の対応状況を取得する.
        /// </summary>
        /// <param name="uMode">
        ///     取得値の代入先.
        /// </param>
        /// <returns>
        ///     true
        ///     成功
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        public bool GetSupportMode(ref uint uMode)
        {
            // 失敗はありません
            return GetProcAddress<gq.GetSupportMode>().Invoke(ref uMode);
        }

        /// <summary>
        ///     照度センサ有効性を取得するてす.
        /// </summary>
        /// <param name="bAvailable">
        ///     真: センサが正常動作 <para/>
        ///     偽: 照度センサ非実装/動作不良
        /// </param>
        /// <returns>
        ///     成功
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        public bool IsAvailableALS(ref bool bAvailable)
        {
            return GetProcAddress<gq.IsAvailableALS>().Invoke(ref bAvailable);
        }

        /// <summary>
        ///     画面輝度制御レベルを設定する.
        /// </summary>
        /// <param name="eLevel">
        ///     指定するレベル<see cref="LIDMgrLibDef.LID_AL_LEVEL"/>
        /// </param>
        /// <returns>
        ///     成功
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        /// <remarks>
        ///     指定できるレベルは戻り値GetSupportLevel()の値に依存します.
        /// </remarks>
        public bool SetRequestLevel(LIDMgrLibDef.LID_AL_LEVEL eLevel)
        {
            return GetProcAddress<gq.SetRequestLevel>().Invoke((uint)eLevel);
        }

        /// <summary>
        ///     直近に設定された画面輝度制御レベルを取得する
        /// </summary>
        /// <param name="eLevel">
        ///     取得値の代入先<see cref="LIDMgrLibDef.LID_AL_LEVEL"/>.
        /// </param>
        /// <returns>
        ///     LIDMgrLib.dll[v1.0]
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        public bool GetLastLevel(ref LIDMgrLibDef.LID_AL_LEVEL eLevel)
        {
            uint uLevel = 0;
            bool ret = GetProcAddress<gq.GetLastLevel>().Invoke(ref uLevel);
            eLevel = (LIDMgrLibDef.LID_AL_LEVEL)uLevel;
            return ret;
        }

        /// <summary>
        ///     初期化時に設定されている画面輝度制御レベルを取得する
        /// </summary>
        /// <param name="eLevel">
        ///     取得値の代入先<see cref="LIDMgrLibDef.LID_AL_LEVEL"/>.
        /// </param>
        /// <returns>
        ///     true 成功
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        public bool GetDefaultLevel(ref LIDMgrLibDef.LID_AL_LEVEL eLevel)
        {
            uint uLevel = 0;
            bool ret = GetProcAddress<gq.GetDefaultLevel>().Invoke(ref uLevel);
            eLevel = (LIDMgrLibDef.LID_AL_LEVEL)uLevel;
            return ret;
        }

        /// <summary>
        ///     画面輝度制御レベルの対応状況を取得する
        /// </summary>
        /// <param name="uLevel">
        ///     取得値の代入先.
        /// </param>
        /// <returns>
        ///     true
        ///     成功
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        public bool GetSupportLevel(ref uint uLevel)
        {
            // 失敗はありません
            return GetProcAddress<gq.GetSupportLevel>().Invoke(ref uLevel);
        }

        /// <summary>
        ///     LCD Off タイマを設定する.
        /// </summary>
        /// <param name="eLag">
        ///     指定するタイマ<see cref="LIDMgrLibDef.LID_TIMELAG"/>
        /// </param>
        /// <returns>
        ///     true 成功
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        /// <remarks>
        ///     指定できるタイマは戻り値GetSupportLCDOffTimeLag()の値に依存します.
        /// </remarks>
        public bool SetRequestLCDOffTimeLag(LIDMgrLibDef.LID_TIMELAG eLag)
        {
            return GetProcAddress<gq.SetRequestLCDOffTimeLag>().Invoke((uint)eLag);
        }

        /// <summary>
        ///     直近に設定されたLCD Offタイマを取得する
        /// </summary>
        /// <param name="eLag">
        ///     取得値の代入先<see cref="LIDMgrLibDef.LID_TIMELAG"/>.
        /// </param>
        /// <returns>
        ///     true 成功
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        public bool GetLastLCDOffTimeLag(ref LIDMgrLibDef.LID_TIMELAG eLag)
        {
            uint uLevel = 0;
            bool ret = GetProcAddress<gq.GetLastLCDOffTimeLag>().Invoke(ref uLevel);
            eLag = (LIDMgrLibDef.LID_TIMELAG)uLevel;
            return ret;
        }

        /// <summary>
        ///     初期時に設定されているLCD Offタイマを取得する
        /// </summary>
        /// <param name="eLag">
        ///     取得値の代入先<see cref="LIDMgrLibDef.LID_TIMELAG"/>.
        /// </param>
        /// <returns>
        ///     true 成功
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        public bool GetDefaultLCDOffTimeLag(ref LIDMgrLibDef.LID_TIMELAG eLag)
        {
            uint uLevel = 0;
            bool ret = GetProcAddress<gq.GetDefaultLCDOffTimeLag>().Invoke(ref uLevel);
            eLag = (LIDMgrLibDef.LID_TIMELAG)uLevel;
            return ret;
        }

        /// <summary>
        ///     LCD Off タイマの対応状況を取得する
        /// </summary>
        /// <param name="uLag">
        ///     取得値の代入先.
        /// </param>
        /// <returns>
        ///     true
        ///     成功
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        public bool GetSupportLCDOffTimeLag(ref uint uLag)
        {
            // 失敗はありません
            return GetProcAddress<gq.GetSupportLCDOffTimeLag>().Invoke(ref uLag);
        }

        /// <summary>
        ///     照度制御機能を使用するか設定する
        /// </summary>
        /// <param name="bUsing">
        ///     偽: 使用しない / 真: 使用する
        /// </param>
        /// <returns>
        ///     true 成功
        /// </returns>
        public bool EnableUsingALS(bool bUsing)
        {
            return GetProcAddress<gq.EnableUsingALS>().Invoke(bUsing);
        }

        /// <summary>
        ///     照度制御機能を使用するか取得する.
        /// </summary>
        /// <param name="bUsing">
        ///     偽: 使用しない / 真: 使用する
        /// </param>
        /// <returns>
        ///     true 成功
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        public bool IsEnableUsingALS(ref bool bUsing)
        {
            return GetProcAddress<gq.IsEnableUsingALS>().Invoke(ref bUsing);
        }

        /// <summary>
        ///     初期時に設定されている照度制御機能を使用するか取得する
        /// </summary>
        /// <param name="bUsing">
        ///     偽: 使用しない / 真: 使用する
        /// </param>
        /// <returns>
        ///     true 成功
        ///     <para/>
        ///     失敗はありません.
        /// </returns>
        public bool GetDefaultEnableUsingALS(ref bool bUsing)
        {
            return GetProcAddress<gq.GetDefaultEnableUsingALS>().Invoke(ref bUsing);
        }

        #endregion Public 関数

        #region Private 構造体

        /// <summary>
        ///     delegate型 を定義し, DllImport した関数を返す
        /// </summary>
        private class gq
        {
            // ***** 共通 ***** //

            /// <summary>
            ///       LIDMgr の初期化.
            /// </summary>
            /// <returns>
            ///     0 成功
            /// </returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint Initialize();

            /// <summary>
            ///     LIDMgr の終了処理をおこないます.
            ///     <para/>
            ///     LIDMgr の DLL と切り離されました.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint Finalize();

            /// <summary>
            ///     照度制御機能を設定する.
            /// </summary>
            /// <param name="uMode">
            ///     指定するモード<see cref="LIDMgrLibDef.LID_MODE"/>
            /// </param>
            /// <returns>
            ///     true 成功
            ///     <para/>
            ///     失敗はありません.
            /// </returns>
            /// <remarks>
            ///     指定できるモードは戻り値GetSupportMode()の値に依存します.
            /// </remarks>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool SetRequestMode(uint uMode);

            /// <summary>
            ///     直近に設定された照度制御機能を取得する.
            /// </summary>
            /// <param name="uMode">
            ///     取得値の代入先<see cref="LIDMgrLibDef.LID_MODE"/>.
            ///     <para/>
            ///     詳しくは<see cref="LIDMgrLibDef.LID_MODE"/>を参照してください.
            /// </param>
            /// <returns>
            ///     true 成功
            ///     <para/>
            ///     失敗はありません.
            /// </returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetLastMode(ref uint uMode);

            /// <summary>
            ///     初期化時に設定されている照度制御機能を取得する.
            /// </summary>
            /// <param name="uMode">
            ///     取得値の代入先<see cref="LIDMgrLibDef.LID_MODE"/>.
            ///     <para/>
            ///     詳しくは<see cref="LIDMgrLibDef.LID_MODE"/>を参照してください.
            /// </param>
            /// <returns>
            ///     true 成功
            ///     <para/>
            ///     失敗はありません.
            /// </returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetDefaultMode(ref uint uMode);

            /// <summary>
            ///     照度制御機能の対応状況を取得する.
            /// </summary>
            /// <param name="uMode">
            ///     取得値の代入先.
            ///     <para/>
            ///     詳しくは<see cref="LIDMgrLibDef.LID_MODE"/>を参照してください.
            /// </param>
            /// <returns>
            ///     true
            ///     成功
            ///     <para/>
            ///     失敗はありません.
            /// </returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetSupportMode(ref uint uMode);

            /// <summary>
            ///     照度センサ有効性を取得するてす.
            /// </summary>
            /// <param name="bAvailable">
            ///     真: センサが正常動作 <para/>
            ///     偽: 照度センサ非実装/動作不良
            /// </param>
            /// <returns>
            ///     成功
            ///     <para/>
            ///     失敗はありません.
            /// </returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool IsAvailableALS(ref bool bAvailable);

            /// <summary>
            ///     画面輝度制御レベルを設定する.
            /// </summary>
            /// <param name="uLevel">
            ///     指定するレベル<see cref="LIDMgrLibDef.LID_AL_LEVEL"/>
            ///     <para/>
            ///     詳しくは<see cref="LIDMgrLibDef.LID_AL_LEVEL"/>を参照してください.
            /// </param>
            /// <returns>
            ///     成功
            ///     <para/>
            ///     失敗はありません.
            /// </returns>
            /// <remarks>
            ///     指定できるレベルは戻り値GetSupportLevel()の値に依存します.
            /// </remarks>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool SetRequestLevel(uint uLevel);

            /// <summary>
            ///     直近に設定された画面輝度制御レベルを取得する
            /// </summary>
            /// <param name="uLevel">
            ///     取得値の代入先<see cref="LIDMgrLibDef.LID_AL_LEVEL"/>.
            /// </param>
            /// <returns>
            ///     true 成功
            ///     <para/>
            ///     失敗はありません.
            /// </returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetLastLevel(ref uint uLevel);

            /// <summary>
            ///     初期化時に設定されている画面輝度制御レベルを取得する
            /// </summary>
            /// <param name="uLevel">
            ///     取得値の代入先<see cref="LIDMgrLibDef.LID_AL_LEVEL"/>.
            /// </param>
            /// <returns>
            ///     true 成功
            ///     <para/>
            ///     失敗はありません.
            /// </returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetDefaultLevel(ref uint uLevel);

            /// <summary>
            ///     画面輝度制御レベルの対応状況を取得する
            /// </summary>
            /// <param name="uLevel">
            ///     取得値の代入先.
            /// </param>
            /// <returns>
            ///     <para/>
            ///     失敗はありません.
            /// </returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetSupportLevel(ref uint uLevel);

            /// <summary>
            ///     LCD Off タイマを設定する.
            /// </summary>
            /// <param name="uLag">
            ///     指定するタイマ<see cref="LIDMgrLibDef.LID_TIMELAG"/>
            /// </param>
            /// <returns>
            ///     true 成功
            ///     <para/>
            ///     失敗はありません.
            /// </returns>
            /// <remarks>
            ///     指定できるタイマは戻り値GetSupportLCDOffTimeLag()の値に依存します.
            /// </remarks>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool SetRequestLCDOffTimeLag(uint uLag);

            /// <summary>
            ///     直近に設定されたLCD Offタイマを取得する
            /// </summary>
            /// <param name="uLag">
            ///     取得値の代入先<see cref="LIDMgrLibDef.LID_TIMELAG"/>.
            /// </param>
            /// <returns>
            ///     true 成功
            ///     <para/>
            ///     失敗はありません.
            /// </returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetLastLCDOffTimeLag(ref uint uLag);

            /// <summary>
            ///     初期時に設定されているLCD Offタイマを取得する
            /// </summary>
            /// <param name="uLag">
            ///     取得値の代入先<see cref="LIDMgrLibDef.LID_TIMELAG"/>.
            /// </param>
            /// <returns>
            ///     true 成功
            ///     <para/>
            ///     失敗はありません.
            /// </returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetDefaultLCDOffTimeLag(ref uint uLag);

            /// <summary>
            ///     LCD Off タイマの対応状況を取得する
            /// </summary>
            /// <param name="uLag">
            ///     取得値の代入先.
            /// </param>
            /// <returns>
            ///     true
            ///     成功
            ///     <para/>
            ///     失敗はありません.
            /// </returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetSupportLCDOffTimeLag(ref uint uLag);

            /// <summary>
            ///     照度制御機能を使用するか設定する
            /// </summary>
            /// <param name="bUsing">
            ///     偽: 使用しない / 真: 使用する
            /// </param>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool EnableUsingALS(bool bUsing);

            /// <summary>
            ///     照度制御機能を使用するか取得する.
            /// </summary>
            /// <param name="bUsing">
            ///     偽: 使用しない / 真: 使用する
            /// </param>
            /// <returns>
            ///     true 成功
            ///     <para/>
            ///     失敗はありません.
            /// </returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool IsEnableUsingALS(ref bool bUsing);

            /// <summary>
            ///     初期時に設定されている照度制御機能を使用するか取得する
            /// </summary>
            /// <param name="bUsing">
            ///     偽: 使用しない / 真: 使用する
            /// </param>
            /// <returns>
            ///     true 成功
            ///     <para/>
            ///     失敗はありません.
            /// </returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetDefaultEnableUsingALS(ref bool bUsing);
        }

        #endregion Private 構造体
    }
}
