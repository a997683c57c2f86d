/*
 * Loads TSMgrLib.dll from the touchscreen manager's install folder and forwards each export,
 * through a Cdecl delegate type in NativeFunctions, to a method of ITSMgrLibWrapper. Construction
 * computes the path from OS and process bitness and loads it through the UnManagedDll base. Each
 * method then gets its delegate from GetProcAddress and invokes it with the caller's arguments.
 * Most methods return the native uint status as is and deliver values through ref parameters. The
 * mode methods return the native bool, and IsEnableTouchPanel and EnableTouchPanel turn their uint
 * status into a bool. TSMgrLibWrapperDummy implements the same interface from in-memory fields, so
 * code holding an ITSMgrLibWrapper can use either.
 */
using System;
using System.Runtime.InteropServices;
using Dashboard.HModeDll;

namespace Dashboard.TouchscreenManager
{
    /// <summary>
    /// TSMgrLib.dll ラッパー
    /// </summary>
    public class TSMgrLibWrapper : UnManagedDll, ITSMgrLibWrapper
    {
        #region DLLへのポインタ
        /// <summary>
        /// Native signatures for TSMgrLib.dll, used only as type arguments to GetProcAddress. The
        /// first nine match the lifecycle, registration and mode exports also declared in
        /// HModeDllWrapper. The rest cover the pen protocol state, touch panel enablement, four
        /// Disable* options and electrostatic scanning.
        /// </summary>
        private static class NativeFunctions
        {
            /// <summary>
            /// Takes no arguments and returns a uint status; DllInitialize forwards it unchanged.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint Initialize();
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint Finalize();
            /// <summary>
            /// Takes the TSMgrLibDef handler type. The marshaler turns the delegate into a function
            /// pointer that stays valid only while the caller keeps that delegate referenced.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint RegistTSMgrSettingChange(TSMgrLibDef.TSMgrSettingChangeHandler handler);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint UnregistTSMgrSettingChange(TSMgrLibDef.TSMgrSettingChangeHandler handler);
            /// <summary>
            /// The mode exports return a bool marshaled from a 4-byte BOOL, while every other
            /// export here returns a uint status.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetRequestMode(ref uint mode);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool SetRequestMode(uint mode);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetLastMode(ref uint mode);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetDefaultMode(ref uint mode);
            /// <summary>
            /// Fills mode with a bit mask of supported modes.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetSupportMode(ref uint mode);
            /// <summary>
            /// Pen protocol group: a support flag through ref bool, then get, set and default of a
            /// uint state.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsSupportStateMicrosoftPenProtocol(ref bool support);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint GetStateMicrosoftPenProtocol(ref uint state);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint SetStateMicrosoftPenProtocol(uint state);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint GetDefaultStateMicrosoftPenProtocol(ref uint state);
            /// <summary>
            /// Touch panel group. IsAvailableTouchPanel keeps its uint result, but the wrappers for
            /// the two exports after it convert theirs to bool.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsAvailableTouchPanel(ref bool available);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsEnableTouchPanel(ref bool enable);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint EnableTouchPanel(bool enable);
            /// <summary>
            /// Each Disable* option has four exports in the same order: IsSupport, Is, the setter
            /// and GetDefault. The value is always a bool and the result a uint status.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsSupportDisableWithDisplay(ref bool support);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsDisableWithDisplay(ref bool enable);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint DisableWithDisplay(bool enable);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint GetDefaultDisableWithDisplay(ref bool enable);
            /// <summary>
            /// Dock group, same four-export shape as the display group above.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsSupportDisableWithDock(ref bool support);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsDisableWithDock(ref bool enable);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint DisableWithDock(bool enable);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint GetDefaultDisableWithDock(ref bool enable);
            /// <summary>
            /// Clamshell group, same four-export shape.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsSupportDisableWhenClamshell(ref bool support);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsDisableWhenClamshell(ref bool enable);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint DisableWhenClamshell(bool enable);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint GetDefaultDisableWhenClamshell(ref bool enable);
            /// <summary>
            /// Shaking group, same four-export shape.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsSupportDisableWhileShaking(ref bool support);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsDisableWhileShaking(ref bool enable);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint DisableWhileShaking(bool enable);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint GetDefaultDisableWhileShaking(ref bool enable);
            /// <summary>
            /// Electrostatic scanning has the same four roles, but the setter comes before the
            /// getter and the default uses a Query prefix.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsSupportEnableElectrostaticScanning(ref bool support);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint EnableElectrostaticScanning(bool enable);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsEnableElectrostaticScanning(ref bool enable);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint QueryDefaultEnableElectrostaticScanning(ref bool enable);
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TSMgrLibWrapper()
        {
            // Holds the path as it is built: (x86) Program Files on a 64-bit OS, plain Program
            // Files otherwise, then the fixed subfolder.
            String tsmgrpath;
            // tsmgrの自身のプロセスを判定してから、パスを取得し、DLLを読み込む
            if (Environment.Is64BitOperatingSystem == true)
            {
                tsmgrpath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            }
            else
            {
                tsmgrpath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            }
            tsmgrpath += "\\Lorvolin\\TSMgr\\";
            // A 64-bit process loads the x64 copy. For example, on a 64-bit OS a 64-bit process
            // gets ...\TSMgr\x64\TSMgrLib.dll and a 32-bit process gets ...\TSMgr\TSMgrLib.dll.
            if (Environment.Is64BitProcess == true)
            {
                tsmgrpath += "x64\\";
            }
            tsmgrpath += "TSMgrLib.dll";
            // Stored on the base before loading, so DllPath reports the path used.
            base.DllPath = tsmgrpath;
            
            // Loads only. The native Initialize is left to an explicit DllInitialize call.
            base.Load(base.DllPath);
        }

        /// <summary>
        /// Calls the native Finalize for instances from either constructor. The bare catch also
        /// stops any exception from escaping the finalizer thread, which would end the process.
        /// </summary>
        ~TSMgrLibWrapper()
        {
            try
            {
                this.DllFinalize();
            }
            catch
            {
                // デバイス接続中の状態でこれを実施した場合、Finalizeに失敗するらしいが、
                // 処理としては正しいので、エラーは握りつぶす。
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dllPath">DLLへのフルパス</param>
        public TSMgrLibWrapper(String dllPath) : base(dllPath)
        {
        }

        #region Initializeファンクション

        /// <summary>
        /// Initializeファンクション
        /// </summary>
        /// <returns>処理結果</returns>
        public uint DllInitialize()
        {
            // Fetches the delegate on each call and returns the native status unchanged.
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
            // Also called from the finalizer, where a failure is ignored. A direct call reports
            // the status to the caller.
            return this.GetProcAddress<NativeFunctions.Finalize>()();
        }
        #endregion

        #region RegistTSMgrSettingChangeファンクション

        /// <summary>
        /// RegistTSMgrSettingChangeファンクション
        /// </summary>
        /// <param name="handler">イベントハンドラへのポインタ</param>
        /// <returns>処理結果</returns>
        public uint RegistTSMgrSettingChange(TSMgrLibDef.TSMgrSettingChangeHandler handler)
        {
            // The caller must keep this delegate referenced while registered and pass the same
            // instance to UnregistTSMgrSettingChange.
            return this.GetProcAddress<NativeFunctions.RegistTSMgrSettingChange>()(handler);
        }
        #endregion

        #region UnregistTSMgrSettingChangeファンクション

        /// <summary>
        /// UnregistTSMgrSettingChangeファンクション
        /// </summary>
        /// <param name="handler">イベントハンドラへのポインタ</param>
        /// <returns>処理結果</returns>
        public uint UnregistTSMgrSettingChange(TSMgrLibDef.TSMgrSettingChangeHandler handler)
        {
            // Pass the delegate instance that was registered.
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
            // Returns the native bool as is, and the mode arrives through mode.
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
            // The mode is passed by value, and the bool is the only result.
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
            // Fills mode and returns the native bool.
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
            // Fills mode and returns the native bool.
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
            // mode receives the mask of supported modes, and the bool is the call outcome.
            return this.GetProcAddress<NativeFunctions.GetSupportMode>()(ref mode);
        }
        #endregion
        #region GetSupportMPFファンクション

        /// <summary>
        /// GetSupportMPFファンクション
        /// </summary>
        /// <param name="support">サポート状態</param>
        /// <returns>処理結果</returns>
        public uint IsSupportStateMicrosoftPenProtocol(ref bool support)
        {
            // The support answer comes through support. The return value is only the call status.
            return this.GetProcAddress<NativeFunctions.IsSupportStateMicrosoftPenProtocol>()(ref support);
        }
        #endregion

        #region GetStateMicrosoftPenProtocolファンクション

        /// <summary>
        /// GetStateMicrosoftPenProtocolファンクション
        /// </summary>
        /// <param name="state">アプリケーションが保持している状態</param>
        /// <returns>処理結果</returns>
        public uint GetStateMicrosoftPenProtocol(ref uint state)
        {
            // The current state is written into state by the native side.
            return this.GetProcAddress<NativeFunctions.GetStateMicrosoftPenProtocol>()(ref state);
        }
        #endregion

        #region SetStateMicrosoftPenProtocolファンクション

        /// <summary>
        /// SetStateMicrosoftPenProtocolファンクション
        /// </summary>
        /// <param name="state">アプリケーションが保持している状態</param>
        /// <returns>処理結果</returns>
        public uint SetStateMicrosoftPenProtocol(uint state)
        {
            // The value is passed as is. Any range check is up to the native side.
            return this.GetProcAddress<NativeFunctions.SetStateMicrosoftPenProtocol>()(state);
        }
        #endregion

        #region GetDefaultStateMicrosoftPenProtocolファンクション

        /// <summary>
        /// GetDefaultStateMicrosoftPenProtocolファンクション
        /// </summary>
        /// <param name="state">アプリケーションが保持している状態</param>
        /// <returns>処理結果</returns>
        public uint GetDefaultStateMicrosoftPenProtocol(ref uint state)
        {
            // Fills state with the native default, which a caller can pass to
            // SetStateMicrosoftPenProtocol to restore it.
            return this.GetProcAddress<NativeFunctions.GetDefaultStateMicrosoftPenProtocol>()(ref state);
        }
        #endregion

        #region IsAvailableTouchPanelファンクション

        /// <summary>
        /// IsAvailableTouchPanelファンクション
        /// </summary>
        /// <param name="available">使用可能/不可能</param>
        /// <returns>処理結果</returns>
        public uint IsAvailableTouchPanel(ref bool available)
        {
            // Keeps the raw uint status, unlike the two touch panel methods below.
            return this.GetProcAddress<NativeFunctions.IsAvailableTouchPanel>()(ref available);
        }
        #endregion

        #region IsEnableTouchPanelファンクション

        /// <summary>
        /// IsEnableTouchPanelファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public bool IsEnableTouchPanel(ref bool enable)
        {
            // The native uint is compared with 0: 0 becomes false, and any other value, such as 1,
            // becomes true. The panel's enabled state comes back separately through enable.
            return (this.GetProcAddress<NativeFunctions.IsEnableTouchPanel>()(ref enable) != 0);
        }
        #endregion

        #region EnableTouchPanelファンクション

        /// <summary>
        /// EnableTouchPanelファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public bool EnableTouchPanel(bool enable)
        {
            // Same conversion as IsEnableTouchPanel: true means the native call returned a nonzero
            // value. The new enabled state is read back through IsEnableTouchPanel.
            return (this.GetProcAddress<NativeFunctions.EnableTouchPanel>()(enable) != 0);
        }
        #endregion

        #region IsSupportDisableWithDisplayファンクション

        /// <summary>
        /// IsSupportDisableWithDisplayファンクション
        /// </summary>
        /// <param name="support">サポート状態</param>
        /// <returns>処理結果</returns>
        public uint IsSupportDisableWithDisplay(ref bool support)
        {
            // Display group. Support, current value and default arrive through the ref bool, and
            // the uint is only the call status.
            return this.GetProcAddress<NativeFunctions.IsSupportDisableWithDisplay>()(ref support);
        }
        #endregion

        #region IsDisableWithDisplayファンクション

        /// <summary>
        /// IsDisableWithDisplayファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public uint IsDisableWithDisplay(ref bool enable)
        {
            // Current value written by the native side into enable.
            return this.GetProcAddress<NativeFunctions.IsDisableWithDisplay>()(ref enable);
        }
        #endregion

        #region DisableWithDisplayファンクション

        /// <summary>
        /// DisableWithDisplayファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public uint DisableWithDisplay(bool enable)
        {
            // The flag goes in by value, and the uint status is returned unchanged.
            return this.GetProcAddress<NativeFunctions.DisableWithDisplay>()(enable);
        }
        #endregion

        #region GetDefaultDisableWithDisplayファンクション

        /// <summary>
        /// GetDefaultDisableWithDisplayファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public uint GetDefaultDisableWithDisplay(ref bool enable)
        {
            // Default value written into enable, which can be passed back to DisableWithDisplay to
            // restore it.
            return this.GetProcAddress<NativeFunctions.GetDefaultDisableWithDisplay>()(ref enable);
        }
        #endregion

        #region IsSupportDisableWithDockファンクション

        /// <summary>
        /// IsSupportDisableWithDockファンクション
        /// </summary>
        /// <param name="support">サポート状態</param>
        /// <returns>処理結果</returns>
        public uint IsSupportDisableWithDock(ref bool support)
        {
            // Dock group, same pattern as the display group: the answer comes through support.
            return this.GetProcAddress<NativeFunctions.IsSupportDisableWithDock>()(ref support);
        }
        #endregion

        #region IsDisableWithDockファンクション

        /// <summary>
        /// IsDisableWithDockファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public uint IsDisableWithDock(ref bool enable)
        {
            // Current value through enable.
            return this.GetProcAddress<NativeFunctions.IsDisableWithDock>()(ref enable);
        }
        #endregion

        #region DisableWithDockファンクション

        /// <summary>
        /// DisableWithDockファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public uint DisableWithDock(bool enable)
        {
            // The flag goes in by value.
            return this.GetProcAddress<NativeFunctions.DisableWithDock>()(enable);
        }
        #endregion

        #region GetDefaultDisableWithDockファンクション

        /// <summary>
        /// GetDefaultDisableWithDockファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public uint GetDefaultDisableWithDock(ref bool enable)
        {
            // Default value through enable.
            return this.GetProcAddress<NativeFunctions.GetDefaultDisableWithDock>()(ref enable);
        }
        #endregion

        #region IsSupportDisableWhenClamshellファンクション

        /// <summary>
        /// IsSupportDisableWhenClamshellファンクション
        /// </summary>
        /// <param name="support">サポート状態</param>
        /// <returns>処理結果</returns>
        public uint IsSupportDisableWhenClamshell(ref bool support)
        {
            // Clamshell group. The support answer comes through support.
            return this.GetProcAddress<NativeFunctions.IsSupportDisableWhenClamshell>()(ref support);
        }
        #endregion

        #region IsDisableWhenClamshellファンクション

        /// <summary>
        /// IsDisableWhenClamshellファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public uint IsDisableWhenClamshell(ref bool enable)
        {
            // Current value through enable.
            return this.GetProcAddress<NativeFunctions.IsDisableWhenClamshell>()(ref enable);
        }
        #endregion

        #region DisableWhenClamshellファンクション

        /// <summary>
        /// DisableWhenClamshellファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public uint DisableWhenClamshell(bool enable)
        {
            // The flag goes in by value.
            return this.GetProcAddress<NativeFunctions.DisableWhenClamshell>()(enable);
        }
        #endregion

        #region GetDefaultDisableWhenClamshellファンクション

        /// <summary>
        /// GetDefaultDisableWhenClamshellファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public uint GetDefaultDisableWhenClamshell(ref bool enable)
        {
            // Default value through enable.
            return this.GetProcAddress<NativeFunctions.GetDefaultDisableWhenClamshell>()(ref enable);
        }
        #endregion

        #region IsSupportDisableWhileShakingファンクション

        /// <summary>
        /// IsSupportDisableWhileShakingファンクション
        /// </summary>
        /// <param name="support">サポート状態</param>
        /// <returns>処理結果</returns>
        public uint IsSupportDisableWhileShaking(ref bool support)
        {
            // Shaking group. The support answer comes through support.
            return this.GetProcAddress<NativeFunctions.IsSupportDisableWhileShaking>()(ref support);
        }
        #endregion

        #region IsDisableWhileShakingファンクション

        /// <summary>
        /// IsDisableWhileShakingファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public uint IsDisableWhileShaking(ref bool enable)
        {
            // Current value through enable.
            return this.GetProcAddress<NativeFunctions.IsDisableWhileShaking>()(ref enable);
        }
        #endregion

        #region DisableWhileShakingファンクション

        /// <summary>
        /// DisableWhileShakingファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public uint DisableWhileShaking(bool enable)
        {
            // The flag goes in by value.
            return this.GetProcAddress<NativeFunctions.DisableWhileShaking>()(enable);
        }
        #endregion

        #region GetDefaultDisableWhileShakingファンクション

        /// <summary>
        /// GetDefaultDisableWhileShakingファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public uint GetDefaultDisableWhileShaking(ref bool enable)
        {
            // Default value through enable.
            return this.GetProcAddress<NativeFunctions.GetDefaultDisableWhileShaking>()(ref enable);
        }
        #endregion

        #region IsSupportEnableElectrostaticScanningファンクション

        /// <summary>
        /// IsSupportEnableElectrostaticScanningファンクション
        /// </summary>
        /// <param name="support">サポート状態</param>
        /// <returns>処理結果</returns>
        public uint IsSupportEnableElectrostaticScanning(ref bool support)
        {
            // Electrostatic scanning. The support answer comes through support, and the uint is
            // the status.
            return this.GetProcAddress<NativeFunctions.IsSupportEnableElectrostaticScanning>()(ref support);
        }
        #endregion

        #region EnableElectrostaticScanningファンクション

        /// <summary>
        /// EnableElectrostaticScanningファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public uint EnableElectrostaticScanning(bool enable)
        {
            // The flag goes in by value.
            return this.GetProcAddress<NativeFunctions.EnableElectrostaticScanning>()(enable);
        }
        #endregion

        #region IsEnableElectrostaticScanningファンクション

        /// <summary>
        /// IsEnableElectrostaticScanningファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public uint IsEnableElectrostaticScanning(ref bool enable)
        {
            // Current value through enable.
            return this.GetProcAddress<NativeFunctions.IsEnableElectrostaticScanning>()(ref enable);
        }
        #endregion

        #region QueryDefaultEnableElectrostaticScanningファンクション

        /// <summary>
        /// QueryDefaultEnableElectrostaticScanningファンクション
        /// </summary>
        /// <param name="enable">有効/無効</param>
        /// <returns>処理結果</returns>
        public uint QueryDefaultEnableElectrostaticScanning(ref bool enable)
        {
            // Default value through enable, forwarded from the Query-prefixed export.
            return this.GetProcAddress<NativeFunctions.QueryDefaultEnableElectrostaticScanning>()(ref enable);
        }
        #endregion
    }

}
