/*
 * Loads the digitizer manager native DLL from its install folder in the constructor, and maps each
 * export to a method. Each method looks the export up with GetProcAddress<T> and calls it straight
 * away. Every method returns the DLL's uint status, to be tested with DPMgrLibDef.Succeeded or
 * Failed, and values come back through ref parameters. Unlike the active pen wrapper, this class
 * has no initialize, finalize or finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace Dashboard.DigitizerManager
{
    /// <summary>
    /// DPMgrData.dll wrapper.
    /// </summary>
    public class DigitizerMgrLibWrapper : UnManagedDll, IDPMgrLibWrapper
    {
        /// <summary>
        /// Cdecl delegate types giving each export's signature for marshalling.
        /// </summary>
        private static class NativeFunctions
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint RegistDigitizerSettingChange(DPMgrLibDef.DPMgrSettingChangeHandler handler);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint UnregistDigitizerSettingChange(DPMgrLibDef.DPMgrSettingChangeHandler handler);
            /// <summary>
            /// A bool marshals by default as a 4-byte Win32 BOOL; passed by ref, the DLL writes the
            /// answer into the caller's variable.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsAvailableDigitizer(ref bool available);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsEnableDigitizer(ref bool enable);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint EnableDigitizer(bool enable);
            /// <summary>
            /// The DLL writes the current button mode into mode; only the status is returned.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint GetDigitizerButtonMode(ref uint mode);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint SetDigitizerButtonMode(uint mode);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint GetDigitizerButtonDefaultMode(ref uint mode);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint GetDigitizerButtonSupportMode(ref uint mode);
        }

        /// <exception cref="DllNotFoundException">The DLL is not installed.</exception>
        public DigitizerMgrLibWrapper()
        {
            // Same folder rule as the pen wrapper: the 32-bit Program Files folder on 64-bit
            // Windows, plus an x64 subfolder only for a 64-bit process.
            String path = Environment.GetFolderPath(Environment.Is64BitOperatingSystem
                ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles);
            path += "\\Lorvolin\\DPMgr\\";
            if (Environment.Is64BitProcess)
            {
                path += "x64\\";
            }
            base.DllPath = path + "DPMgrData.dll";
            base.Load(base.DllPath);
        }

        /// <summary>
        /// Native code keeps the handler as a function pointer, so the caller must hold the
        /// delegate alive until UnregistDigitizerSettingChange is called with it.
        /// </summary>
        public uint RegistDigitizerSettingChange(DPMgrLibDef.DPMgrSettingChangeHandler handler)
        {
            return this.GetProcAddress<NativeFunctions.RegistDigitizerSettingChange>()(handler);
        }

        public uint UnregistDigitizerSettingChange(DPMgrLibDef.DPMgrSettingChangeHandler handler)
        {
            return this.GetProcAddress<NativeFunctions.UnregistDigitizerSettingChange>()(handler);
        }

        public uint IsAvailableDigitizer(ref bool available)
        {
            return this.GetProcAddress<NativeFunctions.IsAvailableDigitizer>()(ref available);
        }

        public uint IsEnableDigitizer(ref bool enable)
        {
            return this.GetProcAddress<NativeFunctions.IsEnableDigitizer>()(ref enable);
        }

        /// <summary>
        /// Returns status only; the resulting state can be read back with IsEnableDigitizer.
        /// </summary>
        public uint EnableDigitizer(bool enable)
        {
            return this.GetProcAddress<NativeFunctions.EnableDigitizer>()(enable);
        }

        public uint GetDigitizerButtonMode(ref uint mode)
        {
            return this.GetProcAddress<NativeFunctions.GetDigitizerButtonMode>()(ref mode);
        }

        /// <summary>
        /// Only the current mode can be set; the default and supported modes are only read, through
        /// their getters.
        /// </summary>
        public uint SetDigitizerButtonMode(uint mode)
        {
            return this.GetProcAddress<NativeFunctions.SetDigitizerButtonMode>()(mode);
        }

        public uint GetDigitizerButtonDefaultMode(ref uint mode)
        {
            return this.GetProcAddress<NativeFunctions.GetDigitizerButtonDefaultMode>()(ref mode);
        }

        public uint GetDigitizerButtonSupportMode(ref uint mode)
        {
            return this.GetProcAddress<NativeFunctions.GetDigitizerButtonSupportMode>()(ref mode);
        }
    }
}
