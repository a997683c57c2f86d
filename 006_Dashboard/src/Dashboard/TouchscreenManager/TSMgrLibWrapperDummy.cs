/*
 * Implements ITSMgrLibWrapper from private fields, and its default constructor loads no DLL. Each
 * setter stores its argument in a field that the matching getter returns. Support flags and
 * defaults are never changed after their field initializers. The one asynchronous path is
 * SetRequestMode: it records the request under _modeLock, and two seconds later a background task
 * commits it to _lastmode if no newer request replaced it, then calls the handler stored by
 * RegistTSMgrSettingChange. Every uint-returning method returns 0, except DllInitialize when
 * _passIinitialize is false, and every bool-returning method returns true.
 */
using Dashboard.HModeDll;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Dashboard.TouchscreenManager
{
    /// <summary>
    /// TSMgrLib.dll ラッパーのダミー
    /// </summary>
    public class TSMgrLibWrapperDummy : UnManagedDll, ITSMgrLibWrapper
    {
        //
        // アプリケーションがイベントハンドラを登録した場合、
        // このフィールドにポインタを保持する
        //
        private TSMgrLibDef.TSMgrSettingChangeHandler callbackHandler;

        //
        // 以下テストケース設定データ
        //
        private uint _requestmode;
        /// <summary>
        /// Orders the writes to _requestmode and _lastmode between SetRequestMode and the delayed
        /// task it starts. The getters read those fields without taking it.
        /// </summary>
        private readonly object _modeLock = new object();
        /// <summary>
        /// The four Disable* flags and their _default counterparts have no initializer, so all
        /// start false. The _default fields are never assigned, so every GetDefault* reports false.
        /// </summary>
        private bool _isDisableWithDisplay;
        private bool _isDisableWithDisplay_default;
        private bool _isDisableWithDock;
        private bool _isDisableWithDock_default;
        private bool _isDisableWhenClamshell;
        private bool _isDisableWhenClamshell_default;
        private bool _isDisableWhileShaking;
        private bool _isDisableWhileShaking_default;
        // 処理継続可否
        private bool _passConstraction = true;
        /// <summary>
        /// While true, DllInitialize returns 0. Setting it to false makes DllInitialize return
        /// 0x80000000 instead.
        /// </summary>
        private bool _passIinitialize = true;
        // 動作モード状態
        private bool _available = true;
        /// <summary>
        /// Written by EnableTouchPanel and read by IsEnableTouchPanel.
        /// </summary>
        private bool _enable = true;
        /// <summary>
        /// Both start at 2. _lastmode changes only when a SetRequestMode request is committed by
        /// its delayed task.
        /// </summary>
        private uint _lastmode = 2;
        private uint _default_mode = 2;
        /// <summary>
        /// 62 = 2 + 4 + 8 + 16 + 32, so bits 1 to 5 are set and bit 0 is clear. This is the same
        /// mask as all five SUPPORT_MODE_ constants of HModeDllWrapper combined.
        /// </summary>
        private uint _support_mode = 62;
        private bool   _mppstate_support    = true;
        /// <summary>
        /// Only _mppstate can change, through SetStateMicrosoftPenProtocol. The support flag and
        /// the default keep their initial values.
        /// </summary>
        private uint   _mppstate            = 1;
        private uint   _mppstate_default    = 1;

        // その他設定サポート
        private bool _isDisableWithDisplay_support = true;
        private bool _isDisableWithDock_support = true;
        private bool _isDisableWhenClamshell_support = true;
        private bool _isDisableWhileShaking_support = true;
        private bool _isSupportEnableElectrostaticScanning_support = true;
        // その他設定
        private bool _enableElectrostaticScanninf = true;
        private bool _isEnableElectrostaticScanninf_default = true;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <exception cref="FileNotFoundException"></exception>
        public TSMgrLibWrapperDummy()
        {
            // The field initializer sets _passConstraction before this body runs, and nothing else
            // assigns it. The throw is reached only if that initializer is changed.
            if (_passConstraction == false)
            {
                throw new FileNotFoundException();
            }

            // Only this constructor assigns IsAvailable. The dllPath constructor leaves it alone,
            // and neither constructor loads a DLL itself.
            this.IsAvailable = this._passConstraction;
        }
        /// <summary>
        /// Empty, unlike the real wrapper, whose finalizer calls the native Finalize.
        /// </summary>
        ~TSMgrLibWrapperDummy()
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dllPath">DLLへのフルパス</param>
        public TSMgrLibWrapperDummy(string dllPath) : base(dllPath)
        {
        }

        #region Initializeファンクション

        /// <summary>
        /// Initializeファンクション
        /// </summary>
        /// <returns>処理結果</returns>
        public uint DllInitialize()
        {
            // Returns 0 while _passIinitialize is true.
            if (this._passIinitialize) return 0;
            return 0x80000000;
        }
        #endregion

        #region Finalizeファンクション

        /// <summary>
        /// Finalizeファンクション
        /// </summary>
        /// <returns>処理結果</returns>
        public uint DllFinalize()
        {
            // There is no state to release, so it returns 0.
            return 0;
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
            // Only one handler is kept. Registering again replaces the earlier one, and
            // SetRequestMode's delayed task calls whichever is stored when it fires.
            this.callbackHandler = handler;
            return 0;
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
            // Clears the stored handler regardless of which delegate is passed, even one that was
            // never registered.
            this.callbackHandler = null;
            return 0;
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
            // Returns the pending request. This is 0 initially and again once the delayed task has
            // committed it. It is read without _modeLock.
            mode = this._requestmode;
            return true;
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
            // Writing under the lock orders this store against the task's check-and-commit of
            // _requestmode and _lastmode.
            lock (this._modeLock)
            {
                this._requestmode = mode;
            }
            // The method returns true at once. The task runs on the thread pool, so the handler is
            // called on a pool thread and not on the caller's thread.
            Task.Run(async () =>
            {
                // The commit comes 2000 ms after the request. During that span GetRequestMode
                // reports the new mode while GetLastMode still reports the old one.
                await Task.Delay(2000);
                lock (this._modeLock)
                {
                    // A later request overwrites _requestmode, so only the newest one commits.
                    // Example: SetRequestMode(3) at 0 s and SetRequestMode(4) at 1 s. At 2 s the
                    // first task sees 4, not 3, and skips the commit. At 3 s the second task sets
                    // _lastmode to 4 and _requestmode to 0.
                    if (this._requestmode == mode)
                    {
                        this._lastmode = mode;
                        // Resetting to 0 leaves GetRequestMode reporting that no request is
                        // pending.
                        this._requestmode = 0;
                    }
                }
                // Runs outside the lock whether or not this request committed, so in the example
                // above the handler fires twice. ?. reads the field once, so a handler
                // unregistered before this point is skipped.
                this.callbackHandler?.Invoke();
            });
            return true;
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
            // Returns the last committed mode, 2 until a request commits.
            mode = this._lastmode;
            return true;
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
            // Never changes, so it always reports 2.
            mode = this._default_mode;
            return true;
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
            // Always reports 62, the fixed mask from the field initializer.
            mode = this._support_mode;
            return true;
        }
        #endregion

        #region GetSupportMPPファンクション

        /// <summary>
        /// GetSupportMPPファンクション
        /// </summary>
        /// <param name="support">サポート状態</param>
        /// <returns>処理結果</returns>
        public UInt32 IsSupportStateMicrosoftPenProtocol(ref bool support)
        {
            // Always reports true, since _mppstate_support is never assigned.
            support = this._mppstate_support;
            return 0;
        }
        #endregion

        #region GetMPPStateファンクション

        /// <summary>
        /// GetMPPStateファンクション
        /// </summary>
        /// <param name="state">アプリケーションが保持している状態</param>
        /// <returns>処理結果</returns>
        public UInt32 GetStateMicrosoftPenProtocol(ref UInt32 state)
        {
            // Returns the last value stored by SetStateMicrosoftPenProtocol, or 1 initially.
            state = this._mppstate;
            return 0;
        }
        #endregion

        #region SetMPPStateファンクション

        /// <summary>
        /// SetMPPStateファンクション
        /// </summary>
        /// <param name="state">アプリケーションが保持している状態</param>
        /// <returns>処理結果</returns>
        public UInt32 SetStateMicrosoftPenProtocol(UInt32 state)
        {
            // No range check: any value is stored and returned by the next
            // GetStateMicrosoftPenProtocol.
            this._mppstate = state;
            return 0;
        }
        #endregion

        #region GetDefaultMPPStateファンクション

        /// <summary>
        /// GetDefaultMPPStateファンクション
        /// </summary>
        /// <param name="state">アプリケーションが保持している状態</param>
        /// <returns>処理結果</returns>
        public UInt32 GetDefaultStateMicrosoftPenProtocol(ref UInt32 state)
        {
            // Always 1, since _mppstate_default is never assigned.
            state = this._mppstate_default;
            return 0;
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
            // _available is never changed, so the panel is always reported as available.
            available = this._available;
            return 0;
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
            // Returns true, which the real wrapper would produce from any nonzero native status.
            // The panel state itself comes back only through enable.
            enable = this._enable;
            return true;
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
            // The stored value is what IsEnableTouchPanel returns next. Unlike SetRequestMode, no
            // change callback is raised.
            this._enable = enable;
            return true;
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
            // Always true, since the support field is never assigned.
            support = this._isDisableWithDisplay_support;
            return 0;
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
            // Reports the value last given to DisableWithDisplay, or false initially.
            enable = this._isDisableWithDisplay;
            return 0;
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
            // Stored immediately, with no delay or callback.
            this._isDisableWithDisplay = enable;
            return 0;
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
            // Always false, since the _default field has no initializer and is never assigned.
            enable = this._isDisableWithDisplay_default;
            return 0;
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
            // Always true.
            support = this._isDisableWithDock_support;
            return 0;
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
            // Reports the value last given to DisableWithDock, or false initially.
            enable = this._isDisableWithDock;
            return 0;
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
            // Stored immediately, with no callback.
            this._isDisableWithDock = enable;
            return 0;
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
            // Always false.
            enable = this._isDisableWithDock_default;
            return 0;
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
            // Always true.
            support = this._isDisableWhenClamshell_support;
            return 0;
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
            // Reports the value last given to DisableWhenClamshell, or false initially.
            enable = this._isDisableWhenClamshell;
            return 0;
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
            // Stored immediately, with no callback.
            this._isDisableWhenClamshell = enable;
            return 0;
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
            // Always false.
            enable = this._isDisableWhenClamshell_default;
            return 0;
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
            // Always true.
            support = this._isDisableWhileShaking_support;
            return 0;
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
            // Reports the value last given to DisableWhileShaking, or false initially.
            enable = this._isDisableWhileShaking;
            return 0;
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
            // Stored immediately, with no callback.
            this._isDisableWhileShaking = enable;
            return 0;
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
            // Always false.
            enable = this._isDisableWhileShaking_default;
            return 0;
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
            // Always true.
            support = this._isSupportEnableElectrostaticScanning_support;
            return 0;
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
            // Stored immediately; IsEnableElectrostaticScanning returns it next.
            this._enableElectrostaticScanninf = enable;
            return 0;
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
            // Reports the stored flag, true until EnableElectrostaticScanning(false) is called.
            enable = this._enableElectrostaticScanninf;
            return 0;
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
            // Always true, since the default field is set only by its initializer.
            enable = this._isEnableElectrostaticScanninf_default;
            return 0;
        }
        #endregion
    }
}
