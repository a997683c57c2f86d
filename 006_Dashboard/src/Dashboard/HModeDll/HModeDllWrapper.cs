/*
 * Loads the native HModeDll.dll from the touchscreen manager's install folder and exposes each of
 * its Cdecl exports as an instance method. The default constructor builds the path from OS and
 * process bitness and passes it to the UnManagedDll base for loading. Each wrapper method then
 * gets a delegate of the matching NativeFunctions type from GetProcAddress, invokes it at once and
 * returns the native result unchanged. The nested structs are filled or read by the native side
 * through ref parameters, and the two handler delegate types are passed to native registration
 * functions as callbacks. The finalizer calls the native Finalize, whichever constructor created
 * the instance.
 */
using System;
using System.Runtime.InteropServices;
using Dashboard.HModeDll;

namespace Dashboard.HModeDll
{
    /// <summary>
    /// HModeDll.dll ラッパー
    /// </summary>
    public class HModeDllWrapper : UnManagedDll
    {
        #region DLLへのポインタ
        /// <summary>
        /// Delegate types describing the native signatures, used only as type arguments to
        /// GetProcAddress. Parameter list and return type must match the export exactly. With Cdecl
        /// the caller removes the arguments from the stack, so a wrong signature corrupts the call
        /// instead of failing cleanly.
        /// </summary>
        private static class NativeFunctions
        {
            /// <summary>
            /// Takes no arguments and returns a uint status, like most exports here.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint Initialize();
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint Finalize();
            /// <summary>
            /// A ref bool is marshaled by default as a pointer to a 4-byte Win32 BOOL. The native
            /// side writes it and the marshaler copies the value back into the caller's variable.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsHoldMode(ref bool enable);
            /// <summary>
            /// The struct goes by reference. Its bool fields make it non-blittable, so the
            /// marshaler copies it into a native-layout buffer, with each bool as a 4-byte BOOL,
            /// and copies it back after the call. Field order and count must therefore match the
            /// native struct.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint GetHoldModeSupportFunction(ref HModeDllWrapper.HoldModeFunction function);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint GetHoldModeDefaultSettings(ref HModeDllWrapper.HoldModeSettings function);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint GetHoldModeSettings(ref HModeDllWrapper.HoldModeSettings settings);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint SetHoldModeSettings(ref HModeDllWrapper.HoldModeSettings settings);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint GetHoldModeUserSettings(ref HModeDllWrapper.HoldModeUserSettings settings);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint SetHoldModeUserSettings(ref HModeDllWrapper.HoldModeUserSettings settings);
            /// <summary>
            /// The handler is marshaled as a native function pointer. The caller must keep that
            /// same delegate object referenced for as long as it stays registered, because the
            /// thunk behind the pointer lives only as long as the delegate.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint RegistHModeSettingChange(HModeDllWrapper.HModeSettingChangeHandler handler);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint UnregistHModeSettingChange(HModeDllWrapper.HModeSettingChangeHandler handler);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint RegistTSMgrSettingChange(HModeDllWrapper.TSMgrSettingChangeHandler handler);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint UnregistTSMgrSettingChange(HModeDllWrapper.TSMgrSettingChangeHandler handler);
            /// <summary>
            /// This group returns a bool, marshaled from a 4-byte BOOL by default, instead of a
            /// uint status. The mode value itself comes back through the ref parameter.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetRequestMode(ref uint mode);
            /// <summary>
            /// The requested mode goes in by value, and only the bool result reports the outcome.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool SetRequestMode(uint mode);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetLastMode(ref uint mode);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetDefaultMode(ref uint mode);
            /// <summary>
            /// Fills mode with a bit mask that is tested against the SUPPORT_MODE_ constants below.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetSupportMode(ref uint mode);
        }
        #endregion

        /// <summary>
        /// GetSupportMode のビット: 動作モード n (TOUCH 1, PEN 2, PENTOUCH 3, GLOVE 4, WATER 5) は 1 &lt;&lt; n
        /// </summary>
        public const uint SUPPORT_MODE_TOUCH = 1u << 1;
        /// <summary>
        /// 1u &lt;&lt; 2 = 4. Test a mask from GetSupportMode with (mask &amp; SUPPORT_MODE_PEN) !=
        /// 0.
        /// </summary>
        public const uint SUPPORT_MODE_PEN = 1u << 2;
        /// <summary>
        /// 1u &lt;&lt; 3 = 8.
        /// </summary>
        public const uint SUPPORT_MODE_PENTOUCH = 1u << 3;
        /// <summary>
        /// 1u &lt;&lt; 4 = 16.
        /// </summary>
        public const uint SUPPORT_MODE_GLOVE = 1u << 4;
        /// <summary>
        /// 1u &lt;&lt; 5 = 32. All five constants ORed together give 2 + 4 + 8 + 16 + 32 = 62, and
        /// none of them uses bit 0.
        /// </summary>
        public const uint SUPPORT_MODE_WATER = 1u << 5;

        /// <summary>
        /// HOLD設定変更通知ハンドラ
        /// </summary>
        public delegate void HModeSettingChangeHandler();

        /// <summary>
        /// タッチスクリーン設定変更通知ハンドラ
        /// </summary>
        public delegate void TSMgrSettingChangeHandler();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public HModeDllWrapper()
        {
            // Built in order: base folder, fixed subfolder, optional x64 folder, then the file
            // name.
            String path;
            // tsmgrの自身のプロセスを判定してから、パスを取得し、DLLを読み込む
            if (Environment.Is64BitOperatingSystem == true)
            {
                // On a 64-bit OS the (x86) Program Files folder is used even for a 64-bit process;
                // bitness is handled below through the x64 subfolder instead.
                path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            }
            else
            {
                // A 32-bit OS has only one Program Files folder and cannot run a 64-bit process,
                // so the x64 branch below never applies on this path.
                path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            }
            // Leading and trailing backslashes let the following appends concatenate without
            // separators.
            path += "\\Lorvolin\\TSMgr\\";
            // A 64-bit process can load only a 64-bit DLL, so it takes the copy in x64. For
            // example, a 64-bit process on a 64-bit OS ends with ...\TSMgr\x64\HModeDll.dll, while
            // a 32-bit process on the same OS ends with ...\TSMgr\HModeDll.dll.
            if (Environment.Is64BitProcess == true)
            {
                path += "x64\\";
            }
            path += "HModeDll.dll";
            // Stored on the base first, so the path remains readable through DllPath after
            // loading.
            base.DllPath = path;
            
            // Only loads the library. DllInitialize is not called here, so the caller decides when
            // the native Initialize runs.
            base.Load(base.DllPath);
        }
        /// <summary>
        /// Runs on the finalizer thread for instances from either constructor. It calls the native
        /// Finalize even if DllInitialize was never called.
        /// </summary>
        ~HModeDllWrapper()
        {
            // Every exception is discarded because an exception escaping a finalizer terminates
            // the process.
            try
            {
                this.DllFinalize();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dllPath">DLLへのフルパス</param>
        public HModeDllWrapper(String dllPath) : base(dllPath)
        {
        }

        #region Initializeファンクション

        /// <summary>
        /// Initializeファンクション
        /// </summary>
        /// <returns>処理結果</returns>
        public uint DllInitialize()
        {
            // GetProcAddress is called on every invocation and the returned delegate is invoked
            // immediately. The status code is returned without any interpretation.
            return this.GetProcAddress<NativeFunctions.Initialize>()();
        }
        #endregion

        #region Finalizeファンクション

        /// <summary>
        /// Finalizeファンクション
        /// </summary>
        /// <returns>処理結果</returns>
        public uint DllFinalize()
        {
            // Also invoked from the finalizer, where any failure is swallowed. A direct call hands
            // the status to the caller.
            return this.GetProcAddress<NativeFunctions.Finalize>()();
        }
        #endregion

        #region IsHoldModeファンクション

        /// <summary>
        /// IsHoldModeファンクション
        /// </summary>
        /// <param name="enable">フラグ</param>
        /// <returns>処理結果</returns>
        public uint IsHoldMode(ref bool enable)
        {
            // The flag is written by the native side through enable. The return value is a
            // separate status code, so a caller needs both.
            return this.GetProcAddress<NativeFunctions.IsHoldMode>()(ref enable);
        }
        #endregion

        #region GetHoldModeSupportFunctionファンクション

        /// <summary>
        /// GetHoldModeSupportFunctionファンクション
        /// </summary>
        /// <param name="function">対応機能構造体</param>
        /// <returns>処理結果</returns>
        public uint GetHoldModeSupportFunction(ref HoldModeFunction function)
        {
            // Fills the caller's HoldModeFunction in place, copied out and back by the marshaler.
            return this.GetProcAddress<NativeFunctions.GetHoldModeSupportFunction>()(ref function);
        }
        #endregion

        #region GetHoldModeDefaultSettingsファンクション

        /// <summary>
        /// GetHoldModeDefaultSettingsファンクション
        /// </summary>
        /// <param name="settings">HOLD設定データ構造体</param>
        /// <returns>処理結果</returns>
        public uint GetHoldModeDefaultSettings(ref HoldModeSettings settings)
        {
            // Uses the same struct type as Get/SetHoldModeSettings, so defaults read here can be
            // passed directly to SetHoldModeSettings.
            return this.GetProcAddress<NativeFunctions.GetHoldModeDefaultSettings>()(ref settings);
        }
        #endregion

        #region GetHoldModeSettingsファンクション

        /// <summary>
        /// GetHoldModeSettingsファンクション
        /// </summary>
        /// <param name="settings">HOLD設定データ構造体</param>
        /// <returns>処理結果</returns>
        public uint GetHoldModeSettings(ref HoldModeSettings settings)
        {
            // Reads the current settings into the caller's struct. Together with
            // SetHoldModeSettings this allows a read-modify-write of individual flags.
            return this.GetProcAddress<NativeFunctions.GetHoldModeSettings>()(ref settings);
        }
        #endregion

        #region SetHoldModeSettingsファンクション

        /// <summary>
        /// SetHoldModeSettingsファンクション
        /// </summary>
        /// <param name="settings">HOLD設定データ構造体</param>
        /// <returns>処理結果</returns>
        public uint SetHoldModeSettings(ref HoldModeSettings settings)
        {
            // Passed by ref, so any values the native side writes back are copied into the
            // caller's struct after the call.
            return this.GetProcAddress<NativeFunctions.SetHoldModeSettings>()(ref settings);
        }
        #endregion

        #region GetHoldModeUserSettingsファンクション

        /// <summary>
        /// GetHoldModeUserSettingsファンクション
        /// </summary>
        /// <param name="settings">HOLD一部設定データ構造体</param>
        /// <returns>処理結果</returns>
        public uint GetHoldModeUserSettings(ref HoldModeUserSettings settings)
        {
            // HoldModeUserSettings carries only fHoldNotify, which HoldModeSettings has no field
            // for.
            return this.GetProcAddress<NativeFunctions.GetHoldModeUserSettings>()(ref settings);
        }
        #endregion

        #region SetHoldModeUserSettingsファンクション

        /// <summary>
        /// SetHoldModeUserSettingsファンクション
        /// </summary>
        /// <param name="settings">HOLD一部設定データ構造体</param>
        /// <returns>処理結果</returns>
        public uint SetHoldModeUserSettings(ref HoldModeUserSettings settings)
        {
            // Writes the single fHoldNotify flag through the marshaled struct.
            return this.GetProcAddress<NativeFunctions.SetHoldModeUserSettings>()(ref settings);
        }
        #endregion

        #region RegistHModeSettingChangeファンクション

        /// <summary>
        /// RegistHModeSettingChangeファンクション
        /// </summary>
        /// <param name="handler">イベントハンドラへのポインタ</param>
        /// <returns>処理結果</returns>
        public uint RegistHModeSettingChange(HModeSettingChangeHandler handler)
        {
            // The delegate given here should be the same object later passed to
            // UnregistHModeSettingChange, and must stay referenced until then.
            return this.GetProcAddress<NativeFunctions.RegistHModeSettingChange>()(handler);
        }
        #endregion

        #region UnregistHModeSettingChangeファンクション

        /// <summary>
        /// UnregistHModeSettingChangeファンクション
        /// </summary>
        /// <param name="handler">イベントハンドラへのポインタ</param>
        /// <returns>処理結果</returns>
        public uint UnregistHModeSettingChange(HModeSettingChangeHandler handler)
        {
            // Pass the delegate instance that was registered.
            return this.GetProcAddress<NativeFunctions.UnregistHModeSettingChange>()(handler);
        }
        #endregion

        #region RegistTSMgrSettingChangeファンクション

        /// <summary>
        /// RegistTSMgrSettingChangeファンクション
        /// </summary>
        /// <param name="handler">イベントハンドラへのポインタ</param>
        /// <returns>処理結果</returns>
        public uint RegistTSMgrSettingChange(TSMgrSettingChangeHandler handler)
        {
            // Uses this class's own TSMgrSettingChangeHandler type, which is separate from the
            // TSMgrLibDef handler type that TSMgrLibWrapper takes, although both have a void()
            // shape.
            return this.GetProcAddress<NativeFunctions.RegistTSMgrSettingChange>()(handler);
        }
        #endregion

        #region UnregistTSMgrSettingChangeファンクション

        /// <summary>
        /// UnregistTSMgrSettingChangeファンクション
        /// </summary>
        /// <param name="handler">イベントハンドラへのポインタ</param>
        /// <returns>処理結果</returns>
        public uint UnregistTSMgrSettingChange(TSMgrSettingChangeHandler handler)
        {
            // Expects the same delegate instance given to RegistTSMgrSettingChange.
            return this.GetProcAddress<NativeFunctions.UnregistTSMgrSettingChange>()(handler);
        }
        #endregion

        #region GetRequestModeファンクション

        /// <summary>
        /// GetRequestModeファンクション
        /// </summary>
        /// <param name="mode">動作モード</param>
        /// <returns>処理結果</returns>
        public bool GetRequestMode(ref UInt32 mode)
        {
            // Returns the native bool directly, unlike the uint-returning methods above. The mode
            // arrives through the ref parameter.
            return this.GetProcAddress<NativeFunctions.GetRequestMode>()(ref mode);
        }
        #endregion

        #region SetRequestModeファンクション

        /// <summary>
        /// SetRequestModeファンクション
        /// </summary>
        /// <param name="mode">動作モード</param>
        /// <returns>処理結果</returns>
        public bool SetRequestMode(UInt32 mode)
        {
            // The mode is passed by value, so nothing is written back to the caller.
            return this.GetProcAddress<NativeFunctions.SetRequestMode>()(mode);
        }
        #endregion

        #region GetLastModeファンクション

        /// <summary>
        /// GetLastModeファンクション
        /// </summary>
        /// <param name="mode">動作モード</param>
        /// <returns>処理結果</returns>
        public bool GetLastMode(ref uint mode)
        {
            // Fills mode through the ref parameter, and the bool reports the call's outcome.
            return this.GetProcAddress<NativeFunctions.GetLastMode>()(ref mode);
        }
        #endregion

        #region GetDefaultModeファンクション

        /// <summary>
        /// GetDefaultModeファンクション
        /// </summary>
        /// <param name="mode">動作モード</param>
        /// <returns>処理結果</returns>
        public bool GetDefaultMode(ref uint mode)
        {
            // Same pattern as GetLastMode, reading a different native value.
            return this.GetProcAddress<NativeFunctions.GetDefaultMode>()(ref mode);
        }
        #endregion

        #region GetSupportModeファンクション

        /// <summary>
        /// GetSupportModeファンクション
        /// </summary>
        /// <param name="mode">動作モード</param>
        /// <returns>処理結果</returns>
        public bool GetSupportMode(ref uint mode)
        {
            // mode receives a bit mask to test against the SUPPORT_MODE_ constants. For example, a
            // value of 6 has the TOUCH (2) and PEN (4) bits set.
            return this.GetProcAddress<NativeFunctions.GetSupportMode>()(ref mode);
        }
        #endregion

        #region 構造体定義

        /// <summary>
        /// HOLD対応機能構造体
        /// </summary>
        public struct HoldModeFunction
        {
            /// <summary>
            /// HOLD対応可否
            /// </summary>
            public bool fHoldMode;
            /// <summary>
            /// タッチパネル対応可否
            /// </summary>
            public bool fTouchScreen;
            /// <summary>
            /// キーボード対応可否
            /// </summary>
            public bool fKeyboard;
            /// <summary>
            /// タッチパッド対応可否
            /// </summary>
            public bool fTouchPad;
            /// <summary>
            /// オートロック対応可否
            /// </summary>
            public bool fAutoUnlock;
            /// <summary>
            /// HOLD前通知対応可否
            /// </summary>
            public bool fHoldNotify;
            /// <summary>
            /// AutoHOLD制御対応可否
            /// </summary>
            public bool fAutoHOLDEnable;
            /// <summary>
            /// タッチスクリーン無効可否
            /// </summary>
            public bool fTouchScreenDisable;
        }

        /// <summary>
        /// HOLD設定データ構造体
        /// </summary>
        public struct HoldModeSettings
        {
            /// <summary>
            /// HOLD有無
            /// </summary>
            public bool fHoldMode;
            /// <summary>
            /// タッチパネル有無
            /// </summary>
            public bool fTouchScreen;
            /// <summary>
            /// キーボード有無
            /// </summary>
            public bool fKeyboard;
            /// <summary>
            /// タッチパッド有無
            /// </summary>
            public bool fTouchPad;
            /// <summary>
            /// オートロック有無
            /// </summary>
            public bool fAutoUnlock;
            /// <summary>
            /// AutoHOLD制御有無
            /// </summary>
            public bool fAutoHOLDEnable;
            /// <summary>
            /// タッチスクリーン無効
            /// </summary>
            public bool fTouchScreenDisable;
        }

        /// <summary>
        /// HOLD一部設定データ構造体
        /// </summary>
        public struct HoldModeUserSettings
        {
            /// <summary>
            /// HOLD前通知有無
            /// </summary>
            public bool fHoldNotify;
        }
        #endregion

        #region エラー処理

        /// <summary>
        /// エラー処理
        /// </summary>
        public class FailedException : Exception
        {
            /// <summary>
            /// FailedException
            /// </summary>
            public FailedException()
            {
            }

            /// <summary>
            /// FailedException
            /// </summary>
            /// <param name="message"></param>
            public FailedException(string message) : base(message)
            {
            }

            /// <summary>
            /// FailedException
            /// </summary>
            public FailedException(string message, Exception inner) : base(message, inner)
            {
            }
        }

        /// <summary>
        /// 排他エラー
        /// </summary>
        public class ExclusionException : FailedException
        {
            /// <summary>
            /// ExclusionException
            /// </summary>
            public ExclusionException()
            {
            }

            /// <summary>
            /// ExclusionException
            /// </summary>
            /// <param name="message"></param>
            public ExclusionException(string message) : base(message)
            {
            }

            /// <summary>
            /// ExclusionException
            /// </summary>
            public ExclusionException(string message, Exception inner) : base(message, inner)
            {
            }
        }
        #endregion

    }
}
