/*
 * Interface over the active-pen library. It offers paired initialize and finalize calls, and
 * registration of a handler for setting changes. ActivePenConfig values can be read as request,
 * last or default, and written as request.
 */
using System.Security;

namespace Dashboard.ActivePenManager
{
    // APMgrData.dll Wrapper.
    public interface IAPMgrLibWrapper
    {
        uint DllInitialize();
        uint DllFinalize();

        uint RegistAPMgrSettingChange(APMgrLibDef.APMgrSettingChangeHandler handler);
        uint UnregistAPMgrSettingChange(APMgrLibDef.APMgrSettingChangeHandler handler);

        /// <summary>
        /// Getters take the config by ref so the implementation can fill the caller's variable; the
        /// bool return reports success.
        /// </summary>
        bool GetRequestMode(ref APMgrLibDef.ActivePenConfig config);
        bool SetRequestMode(APMgrLibDef.ActivePenConfig config);
        bool GetLastMode(ref APMgrLibDef.ActivePenConfig config);
        bool GetDefaultMode(ref APMgrLibDef.ActivePenConfig config);

        uint IsAvailableActivePen(ref bool available);
        uint IsEnableActivePen(ref bool enable);
    }
}
