/*
 * Interface over the touchscreen library. It covers paired initialize and finalize calls,
 * change-handler registration, and the touch mode as request, last, default and support values. It
 * also covers the Microsoft pen protocol state, panel availability and enable state, and five
 * optional behaviours. Return types are mixed: the mode methods and the panel enable pair return
 * bool, while almost everything else returns a uint status. Callers must therefore check each
 * method according to its own convention.
 */
using System.Security;

namespace Dashboard.TouchscreenManager
{
    // TSMgrData.dll Wrapper.
    public interface ITSMgrLibWrapper
    {
        /// <summary>
        /// Paired with DllFinalize; both report a uint status, not a bool.
        /// </summary>
        uint DllInitialize();
        uint DllFinalize();

        uint RegistTSMgrSettingChange(TSMgrLibDef.TSMgrSettingChangeHandler handler);
        uint UnregistTSMgrSettingChange(TSMgrLibDef.TSMgrSettingChangeHandler handler);

        //
        // Request / Last / Default ( mode )
        //
        bool GetRequestMode(ref uint mode);
        /// <summary>
        /// The setter takes the mode by value; the getters around it fill a ref uint and return
        /// bool for success.
        /// </summary>
        bool SetRequestMode(uint mode);
        bool GetLastMode(ref uint mode);
        bool GetDefaultMode(ref uint mode);
        /// <summary>
        /// GetSupportMode also fills a uint; its encoding is left to the implementation.
        /// </summary>
        bool GetSupportMode(ref uint mode);

        //
        // Request / Last / Default ( microsoftPenProtocol mode )
        //
        uint IsSupportStateMicrosoftPenProtocol(ref bool support);
        /// <summary>
        /// Pen protocol state is exchanged as a uint. Whether it is supported is reported
        /// separately as a bool through IsSupportStateMicrosoftPenProtocol.
        /// </summary>
        uint GetStateMicrosoftPenProtocol(ref uint state);
        uint SetStateMicrosoftPenProtocol(uint state);
        uint GetDefaultStateMicrosoftPenProtocol(ref uint state);

        //
        // Available / Enable
        //
        uint IsAvailableTouchPanel(ref bool available);
        /// <summary>
        /// IsAvailableTouchPanel returns a uint status, but these two return bool, so their
        /// failures are checked differently.
        /// </summary>
        bool IsEnableTouchPanel(ref bool enable);
        bool EnableTouchPanel(bool enable);

        //
        // Option property / availability request / confirmation / setting
        //
        uint IsSupportDisableWithDisplay(ref bool support);
        /// <summary>
        /// Each disable option follows one pattern: a support query, a current-state query, a
        /// setter and a default query, all returning a uint status.
        /// </summary>
        uint IsDisableWithDisplay(ref bool enable);
        uint DisableWithDisplay(bool enable);
        uint GetDefaultDisableWithDisplay(ref bool enable);

        uint IsSupportDisableWithDock(ref bool support);
        uint IsDisableWithDock(ref bool enable);
        uint DisableWithDock(bool enable);
        uint GetDefaultDisableWithDock(ref bool enable);

        uint IsSupportDisableWhenClamshell(ref bool support);
        uint IsDisableWhenClamshell(ref bool enable);
        uint DisableWhenClamshell(bool enable);
        uint GetDefaultDisableWhenClamshell(ref bool enable);

        uint IsSupportDisableWhileShaking(ref bool support);
        uint IsDisableWhileShaking(ref bool enable);
        uint DisableWhileShaking(bool enable);
        uint GetDefaultDisableWhileShaking(ref bool enable);

        uint IsSupportEnableElectrostaticScanning(ref bool support);
        /// <summary>
        /// Electrostatic scanning keeps the same four operations. Here the setter comes before the
        /// state query, and the default is read through QueryDefaultEnableElectrostaticScanning.
        /// </summary>
        uint EnableElectrostaticScanning(bool enable);
        uint IsEnableElectrostaticScanning(ref bool enable);
        uint QueryDefaultEnableElectrostaticScanning(ref bool enable);
    }
}
