using System;
using System.Runtime.InteropServices;

namespace Dashboard.ActivePenManager
{
    /// <summary>
    /// APMgrData.dll definitions
    /// </summary>
    public static class APMgrLibDef
    {
        //  Return codes: the high bit set means failure.
        public const UInt32 APMGRLIB_SUCCESS = 0x00000000;
        public const UInt32 APMGRLIB_FAILURE = 0x80000000;

        public static bool Succeeded(UInt32 retCode)
        {
            return (retCode & APMGRLIB_FAILURE) == 0;
        }

        public static bool Failed(UInt32 retCode)
        {
            return (retCode & APMGRLIB_FAILURE) != 0;
        }

        /// <summary>
        /// Pen settings (pressure, inertia, specialize), passed to the DLL as a pointer to a
        /// struct of this layout. A request mode of all zeros means no request is pending.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class ActivePenConfig
        {
            public UInt32 Pressure;
            public UInt32 Inertia;
            public UInt32 Specialize;

            public ActivePenConfig()
            {
            }

            public ActivePenConfig(ActivePenConfig config)
            {
                Pressure = config.Pressure;
                Inertia = config.Inertia;
                Specialize = config.Specialize;
            }
        }

        /// <summary>
        /// Called by the DLL when a setting changes.
        /// </summary>
        public delegate void APMgrSettingChangeHandler();
    }
}
