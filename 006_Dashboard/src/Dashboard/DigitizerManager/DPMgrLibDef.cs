using System;

namespace Dashboard.DigitizerManager
{
    /// <summary>
    /// DPMgrData.dll definitions
    /// </summary>
    public static class DPMgrLibDef
    {
        //  Return codes: the high bit set means failure.
        public const UInt32 DPMGRLIB_SUCCESS = 0x00000000;
        public const UInt32 DPMGRLIB_FAILURE = 0x80000000;

        public static bool Succeeded(UInt32 retCode)
        {
            return (retCode & DPMGRLIB_FAILURE) == 0;
        }

        public static bool Failed(UInt32 retCode)
        {
            return (retCode & DPMGRLIB_FAILURE) != 0;
        }

        /// <summary>
        /// Called by the DLL when a setting changes.
        /// </summary>
        public delegate void DPMgrSettingChangeHandler();
    }
}
