/*
 * Loads the active pen manager native DLL from its install folder when the wrapper is constructed,
 * and exposes each export as a method. Each method calls the base class's GetProcAddress<T> with a
 * delegate type from NativeFunctions and invokes the result at once. DllInitialize and DllFinalize
 * call the DLL's Initialize and Finalize, and the finalizer calls DllFinalize again while ignoring
 * any exception. Exports returning uint give a status code for APMgrLibDef.Succeeded or Failed.
 * The mode exports return bool and fill an ActivePenConfig in place.
 */
using System;
using System.Runtime.InteropServices;

namespace Dashboard.ActivePenManager
{
    /// <summary>
    /// APMgrData.dll wrapper. ActivePenConfig goes to the DLL as a pointer to its fields, which
    /// the getters fill in place.
    /// </summary>
    public class APMgrLibWrapper : UnManagedDll, IAPMgrLibWrapper
    {
        /// <summary>
        /// Cdecl delegate types that describe each export's signature for marshalling; each wrapper
        /// method is typed by one of these.
        /// </summary>
        private static class NativeFunctions
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint Initialize();
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint Finalize();
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint RegistAPMgrSettingChange(APMgrLibDef.APMgrSettingChangeHandler handler);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint UnregistAPMgrSettingChange(APMgrLibDef.APMgrSettingChangeHandler handler);
            /// <summary>
            /// ActivePenConfig is a class, so it is marshalled as a pointer; [In, Out] copies the
            /// DLL's writes to Pressure, Inertia and Specialize back into the caller's object.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetRequestMode([In, Out] APMgrLibDef.ActivePenConfig config);
            /// <summary>
            /// [In] only: the DLL reads the settings, and nothing is copied back.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool SetRequestMode([In] APMgrLibDef.ActivePenConfig config);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetLastMode([In, Out] APMgrLibDef.ActivePenConfig config);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate bool GetDefaultMode([In, Out] APMgrLibDef.ActivePenConfig config);
            /// <summary>
            /// The bool goes by reference so the DLL can write the answer into the caller's
            /// variable; the uint return is the status code.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsAvailableActivePen(ref bool available);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate uint IsEnableActivePen(ref bool enable);
        }

        /// <exception cref="DllNotFoundException">The DLL is not installed.</exception>
        public APMgrLibWrapper()
        {
            // On 64-bit Windows this picks the 32-bit Program Files folder, otherwise the only
            // Program Files folder. A 64-bit process then adds an x64 subfolder, so a 32-bit
            // process on 64-bit Windows loads the 32-bit build.
            String path = Environment.GetFolderPath(Environment.Is64BitOperatingSystem
                ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles);
            path += "\\Lorvolin\\APMgr\\";
            if (Environment.Is64BitProcess)
            {
                path += "x64\\";
            }
            base.DllPath = path + "APMgrData.dll";
            base.Load(base.DllPath);
        }

        /// <summary>
        /// Runs on the finalizer thread. Any exception from the lookup or the DLL is swallowed,
        /// because an unhandled exception there would end the process.
        /// </summary>
        ~APMgrLibWrapper()
        {
            try
            {
                this.DllFinalize();
            }
            catch
            {
            }
        }

        public uint DllInitialize()
        {
            // Looks up the export and invokes it in one step; the result is a status code for
            // APMgrLibDef.Succeeded.
            return this.GetProcAddress<NativeFunctions.Initialize>()();
        }

        public uint DllFinalize()
        {
            return this.GetProcAddress<NativeFunctions.Finalize>()();
        }

        /// <summary>
        /// The handler is handed to native code as a function pointer. The caller must keep that
        /// delegate referenced until it is unregistered, or the garbage collector may free it while
        /// the DLL can still call it.
        /// </summary>
        public uint RegistAPMgrSettingChange(APMgrLibDef.APMgrSettingChangeHandler handler)
        {
            return this.GetProcAddress<NativeFunctions.RegistAPMgrSettingChange>()(handler);
        }

        public uint UnregistAPMgrSettingChange(APMgrLibDef.APMgrSettingChangeHandler handler)
        {
            return this.GetProcAddress<NativeFunctions.UnregistAPMgrSettingChange>()(handler);
        }

        /// <summary>
        /// The DLL fills the fields of the object config refers to. The reference itself is never
        /// replaced, and the DLL's bool is returned unchanged.
        /// </summary>
        public bool GetRequestMode(ref APMgrLibDef.ActivePenConfig config)
        {
            return this.GetProcAddress<NativeFunctions.GetRequestMode>()(config);
        }

        public bool SetRequestMode(APMgrLibDef.ActivePenConfig config)
        {
            return this.GetProcAddress<NativeFunctions.SetRequestMode>()(config);
        }

        public bool GetLastMode(ref APMgrLibDef.ActivePenConfig config)
        {
            return this.GetProcAddress<NativeFunctions.GetLastMode>()(config);
        }

        public bool GetDefaultMode(ref APMgrLibDef.ActivePenConfig config)
        {
            return this.GetProcAddress<NativeFunctions.GetDefaultMode>()(config);
        }

        /// <summary>
        /// Check the returned code with APMgrLibDef.Succeeded before relying on the value written
        /// to available.
        /// </summary>
        public uint IsAvailableActivePen(ref bool available)
        {
            return this.GetProcAddress<NativeFunctions.IsAvailableActivePen>()(ref available);
        }

        public uint IsEnableActivePen(ref bool enable)
        {
            return this.GetProcAddress<NativeFunctions.IsEnableActivePen>()(ref enable);
        }
    }
}
