/*
 * Declarations for reading the system directory path and a file's version-information size, both
 * marshalling strings as ANSI.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace Dashboard.UiItem.Ui0063.CNtdllVersion
{
    /// <summary>
    /// P/Invoke
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// With best-fit mapping off and ThrowOnUnmappableChar on, a character with no ANSI
        /// equivalent raises an exception instead of being silently replaced.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern uint GetSystemDirectory(StringBuilder lpBuffer, uint uSize);

        [DllImport("version.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int GetFileVersionInfoSize(string fileName, nint dummy);

    }
}
