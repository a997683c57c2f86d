/*
 * Interface over the digitizer library. It can register a change handler, query availability and
 * enable state, switch the digitizer on or off, and read or set its button mode with default and
 * supported modes.
 */
using System.Security;

namespace Dashboard.DigitizerManager
{
    // DPMgrData.dll Wrapper.
    public interface IDPMgrLibWrapper
    {
        uint RegistDigitizerSettingChange(DPMgrLibDef.DPMgrSettingChangeHandler handler);
        uint UnregistDigitizerSettingChange(DPMgrLibDef.DPMgrSettingChangeHandler handler);

        /// <summary>
        /// Query results come back through ref parameters; the uint return is a status kept apart
        /// from the value.
        /// </summary>
        uint IsAvailableDigitizer(ref bool available);
        uint IsEnableDigitizer(ref bool enable);
        uint EnableDigitizer(bool enable);
        uint GetDigitizerButtonMode(ref uint mode);
        uint SetDigitizerButtonMode(uint mode);
        uint GetDigitizerButtonDefaultMode(ref uint mode);
        uint GetDigitizerButtonSupportMode(ref uint mode);
    }
}
