/*
 * Native layout of the file description passed to Windows signature verification; it keeps the
 * file path in unmanaged memory for as long as the object lives.
 */
namespace Security.WinTrust;

using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal class WinTrustFileInfo
{
    /// <summary>
    /// Fields marshal in declaration order, so this byte size stays first.
    /// </summary>
    private uint StructSize = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo));
    private IntPtr pszFilePath;               // required, file name to be verified
    private IntPtr hFile = IntPtr.Zero;       // optional, open handle to FilePath
    private IntPtr pgKnownSubject = IntPtr.Zero;  // optional, subject type if it is known

    public WinTrustFileInfo(String _filePath)
    {
        this.pszFilePath = Marshal.StringToCoTaskMemAuto(_filePath);
    }

    ~WinTrustFileInfo()
    {
        Marshal.FreeCoTaskMem(this.pszFilePath);
    }
}
