using System;
using System.Runtime.InteropServices;

namespace Dashboard
{
    /// <summary>
    /// Base of the native DLL wrappers: loads the DLL with LoadLibrary and resolves each function
    /// by the name of the delegate type that describes it.
    /// </summary>
    public class UnManagedDll : IDisposable
    {
        private IntPtr _module = IntPtr.Zero;

        public string DllPath { get; set; }

        public bool IsAvailable { get; protected set; }

        public UnManagedDll()
        {
        }

        public UnManagedDll(string dllPath)
        {
            DllPath = dllPath;
            Load(dllPath);
        }

        /// <exception cref="DllNotFoundException">the DLL is absent or cannot be loaded.</exception>
        /// <exception cref="BadImageFormatException">the DLL's bitness differs from the process's.</exception>
        public void Load(string dllPath)
        {
            _module = NativeMethods.LoadLibrary(dllPath);
            if (_module == IntPtr.Zero)
            {
                const int ERROR_BAD_EXE_FORMAT = 193;
                if (Marshal.GetLastWin32Error() == ERROR_BAD_EXE_FORMAT)
                {
                    throw new BadImageFormatException(dllPath);
                }
                throw new DllNotFoundException(dllPath);
            }
            IsAvailable = true;
        }

        /// <exception cref="EntryPointNotFoundException">the DLL exports no function named like the delegate type.</exception>
        public TDelegate GetProcAddress<TDelegate>() where TDelegate : Delegate
        {
            string name = typeof(TDelegate).Name;
            IntPtr proc = (_module == IntPtr.Zero) ? IntPtr.Zero : NativeMethods.GetProcAddress(_module, name);
            if (proc == IntPtr.Zero)
            {
                throw new EntryPointNotFoundException(name);
            }
            return (TDelegate)Marshal.GetDelegateForFunctionPointer(proc, typeof(TDelegate));
        }

        public void Dispose()
        {
            if (_module != IntPtr.Zero)
            {
                NativeMethods.FreeLibrary(_module);
                _module = IntPtr.Zero;
            }
            IsAvailable = false;
        }

        private static class NativeMethods
        {
            [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern IntPtr LoadLibrary(string lpFileName);

            [DllImport("kernel32.dll", CharSet = CharSet.Ansi, BestFitMapping = false)]
            public static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);

            [DllImport("kernel32.dll")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool FreeLibrary(IntPtr hModule);
        }
    }
}
