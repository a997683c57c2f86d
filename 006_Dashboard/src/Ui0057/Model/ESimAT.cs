/*
 * Talks to the modem over its AT command serial port to read and switch the SIM slot. Prepare
 * finds the port by searching present USB devices for a hardware ID and reading the device's
 * PortName registry value. It then sets up a 9600-baud, 8N1 SerialPort. GetStatus and SetStatus
 * open that port, exchange the UIMS command, and close it in a finally block, so the port is
 * closed again between calls. IsReady combines a mobile-broadband interface check, the closed
 * state of that port, and a registry flag showing no firmware update is in progress. Prepare must
 * run before the other members, because SIMSerialPort is null until then.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace Ui0057.Model;
internal class ESimAT:IESim
{
    //Portの名前
    private readonly static Dictionary<string, string> PortsTable = new()
    {
        { "Sierra Wireless Snapdragon X7 LTE-A WWAN Modem", @"USB\VID_1199&PID_9071&REV_0006&MI_03" }
    };

    #region Exception
    /// <summary>
    /// Thrown when the device enumeration runs out without a hardware-ID match. Prepare catches it
    /// and returns false.
    /// </summary>
    private class PortRegException : Exception
    {
        public PortRegException() : base() { }
        public PortRegException(string message) : base(message) { }
        public PortRegException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// Thrown for a slot other than First or Second. It propagates out of SetStatus.
    /// </summary>
    private class SlotStatusException : Exception
    {
        public SlotStatusException() : base() { }
        public SlotStatusException(string message) : base(message) { }
        public SlotStatusException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// Thrown when the firmware-download key or value is missing. IsReady turns it into false.
    /// </summary>
    private class FWRefleshRegException : Exception
    {
        public FWRefleshRegException() : base() { }
        public FWRefleshRegException(string message) : base ( message ) { }
        public FWRefleshRegException(string message, Exception inner) : base(message, inner) { }
    }
    #endregion

    internal static class NativeMethods
    {
        internal const UInt32 DIGCF_PRESENT = 0x00000002;
        internal const UInt32 DIGCF_ALLCLASSES = 0x00000004;
        internal const UInt32 SPDRP_HARDWAREID = 0x00000001;
        internal const uint DICS_FLAG_GLOBAL = 0x00000001;
        internal const uint DIREG_DEV = 0x00000001;
        internal const uint KEY_QUERY_VALUE = 0x0001;

        /// <summary>
        /// Layout must match the native SP_DEVINFO_DATA, and cbSize must be set before the first
        /// enumeration call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct SP_DEVINFO_DATA
        {
            internal UInt32 cbSize;
            internal Guid ClassGuid;
            internal UInt32 DevInst;
            internal IntPtr Reserved;
        }

        [DllImport(@"setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern IntPtr SetupDiGetClassDevs(
          IntPtr ClassGuid,
          [MarshalAs(UnmanagedType.LPTStr)] string Enumerator,
          IntPtr hwndParent,
          UInt32 Flags);

        [DllImport(@"setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet,
          UInt32 MemberIndex,
          ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport(@"setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool SetupDiGetDeviceRegistryProperty(
            IntPtr deviceInfoSet,
            ref SP_DEVINFO_DATA deviceInfoData,
            uint property,
            out UInt32 propertyRegDataType,
            byte[] propertyBuffer,
            uint propertyBufferSize,
            out UInt32 requiredSize);

        [DllImport("Setupapi", SetLastError = true, CharSet = CharSet.Auto)]
        internal extern static IntPtr SetupDiOpenDevRegKey(IntPtr hDeviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, uint scope, uint hwProfile, uint parameterRegistryValueKind, uint samDesired);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern int RegQueryValueEx(IntPtr hKey, string lpValueName, int lpReserved, out uint lpType, StringBuilder lpData, ref uint lpcbData);

        [DllImport(@"setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern int RegCloseKey(IntPtr hKey);
    }

    private string PortName = "";
    private bool isESim;
    private bool hasGotSim;
    private SerialPort SIMSerialPort;

    /// <summary>
    /// Empty until Prepare stores a port name.
    /// </summary>
    public bool IsPrepared => PortName != "";

    private SlotStatus Slot { get; set; }

    public bool Prepare()
    {
        try
        {
            // The port name comes from the device whose hardware ID contains the table entry.
            PortName = GetCOMPortName(PortsTable["Sierra Wireless Snapdragon X7 LTE-A WWAN Modem"]);
            if (PortName == null)
            {
                return false;
            }

            SIMSerialPort = new SerialPort();
            SIMSerialPort.PortName = PortName;
            SIMSerialPort.BaudRate = 9600;
            SIMSerialPort.DataBits = 8;
            SIMSerialPort.Parity = Parity.None;
            SIMSerialPort.StopBits = StopBits.One;
            // ReadLine splits on '\r' only. A reply ending in "\r\n" therefore leaves its '\n' at
            // the start of the next line, which is why GetStatus compares against "\n!UIMS: 0".
            SIMSerialPort.NewLine = "\r";

            return true;
        }
        catch(Exception)
        {
            return false;
        }
    }
    
    public bool IsReady()
    {
        bool Flag;
        try
        {
           Flag = false;
           foreach (NetworkInterface NI in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Only WWAN interfaces are considered, and the description must contain the
                // generic mobile broadband adapter text.
                if (NI.NetworkInterfaceType == NetworkInterfaceType.Wwanpp
                    || NI.NetworkInterfaceType == NetworkInterfaceType.Wwanpp2)
                {
                    if (NI.Description.Contains("Generic Mobile Broadband Adapter"))
                    {
                        Flag = true;
                        break;
                    }
                }
            }

            // A port left open counts as not ready.
            bool PortflagClose = !SIMSerialPort.IsOpen;

            bool FWflag = IsFWUpdateComplete();

            // The non-short-circuit & evaluates all three checks. An exception from
            // IsFWUpdateComplete, such as a missing key, is caught below and returns false.
            return Flag & PortflagClose & FWflag;
        }    
        catch (Exception)
        {
            return false;
        }
    }

    public SlotStatus GetStatus()
    {
        // Reset on each call so that no earlier reply can end the read loop.
        isESim = false;
        hasGotSim = false;
        try
        {
            // Each ReadLine waits up to 1 s. Lines that match neither reply are skipped. The loop
            // ends only on a match or when a read times out.
            SIMSerialPort.ReadTimeout = 1000;
            if (!SIMSerialPort.IsOpen)
            {
                SIMSerialPort.Open();
            }
            SIMSerialPort.Write(string.Format("AT!UIMS?\r"));
            while (!hasGotSim)
            {
                string UIMS = SIMSerialPort.ReadLine();
                if (UIMS == "\n!UIMS: 0")
                {
                    isESim = false;
                    hasGotSim = true;
                }
                else if (UIMS == "\n!UIMS: 1")
                {
                    isESim = true;
                    hasGotSim = true;
                }
            }

        }
        catch (TimeoutException)
        {
            // The timeout is rethrown with a new message. The finally block still closes the port
            // first.
            throw new TimeoutException("Timed out getting PortName");
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            if (SIMSerialPort.IsOpen)
            {
                SIMSerialPort.Close();
            }
        }

        // Reply 0 maps to First and reply 1 maps to Second.
        if (!isESim)
        {
            return SlotStatus.First;
        }
        else
        {
            return SlotStatus.Second;
        }
        
    }

    public SlotStatus SetStatus(SlotStatus slot)
    {
        try
        {
            // Any other SlotStatus, such as Unknown, is rejected before the port is opened.
            if(slot != SlotStatus.First && slot != SlotStatus.Second)
            {
                throw new SlotStatusException("This slot number is not exsit");
            }

            if (!SIMSerialPort.IsOpen)
            {
                SIMSerialPort.Open();
            }

            if (slot == SlotStatus.First)
            {
                // Only the command is written; no reply is read. The returned value is the
                // requested slot, not one confirmed by the modem.
                SIMSerialPort.Write(string.Format("AT!UIMS=0\r"));
                return SlotStatus.First;
            }
            else
            {
                SIMSerialPort.Write(string.Format("AT!UIMS=1\r"));
                return SlotStatus.Second;
            }


        }
        catch (TimeoutException)
        {
            throw new TimeoutException("Timed out setting PortName");
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            // Closing here keeps the port closed between calls, which IsReady requires.
            if (SIMSerialPort.IsOpen)
            {
                SIMSerialPort.Close();
            }
        }
    }

    /// <summary>
    /// Walks present USB devices of all classes by index until one hardware-ID string contains
    /// hwID. It then opens that device's hardware registry key and returns its PortName value.
    /// </summary>
    private string GetCOMPortName(string hwID)
    {
        IntPtr descriptorInfoSet = IntPtr.Zero;
        try
        {
            NativeMethods.SP_DEVINFO_DATA currentDeviceInfoData = new NativeMethods.SP_DEVINFO_DATA();

            descriptorInfoSet = NativeMethods.SetupDiGetClassDevs(IntPtr.Zero, "USB", IntPtr.Zero, NativeMethods.DIGCF_ALLCLASSES | NativeMethods.DIGCF_PRESENT);

            // The native API checks cbSize, so it is set from the marshalled size before
            // enumeration.
            currentDeviceInfoData.cbSize = (uint)Marshal.SizeOf(typeof(NativeMethods.SP_DEVINFO_DATA));
            currentDeviceInfoData.ClassGuid = Guid.Empty;
            currentDeviceInfoData.DevInst = 0;
            currentDeviceInfoData.Reserved = IntPtr.Zero;

            UInt32 index = 0;
            byte[] propertyBuffer;

            do
            {
                // SetupDiEnumDeviceInfo fails once index passes the last device. That ends the
                // search with PortRegException.
                if (!NativeMethods.SetupDiEnumDeviceInfo(descriptorInfoSet, index++, ref currentDeviceInfoData))
                {
                    throw new PortRegException("Device was not found");
                }

                UInt32 dataType = 0;
                UInt32 bufferSize = 0;

                // The hardware ID property is UTF-16 text, so it is decoded with Encoding.Unicode
                // and trailing NULs are trimmed. The Contains test can then match hwID anywhere in
                // the returned strings.
                propertyBuffer = new byte[255];
                NativeMethods.SetupDiGetDeviceRegistryProperty(descriptorInfoSet, ref currentDeviceInfoData, NativeMethods.SPDRP_HARDWAREID, out dataType, propertyBuffer, (uint)propertyBuffer.Length, out bufferSize);

            } while (!Encoding.Unicode.GetString(propertyBuffer).TrimEnd('\0').Contains(hwID));

            uint type;
            StringBuilder portNameString = new StringBuilder();
            uint cbData = 255;
            // DIREG_DEV with KEY_QUERY_VALUE opens the device's hardware key with read access,
            // which is where PortName is read from.
            IntPtr ptrHKEY1 = NativeMethods.SetupDiOpenDevRegKey(descriptorInfoSet, ref currentDeviceInfoData, NativeMethods.DICS_FLAG_GLOBAL, 0, NativeMethods.DIREG_DEV, NativeMethods.KEY_QUERY_VALUE);
            NativeMethods.RegQueryValueEx(ptrHKEY1,
                "PortName",
                0,
                out type,
                portNameString,
                ref cbData);
            NativeMethods.RegCloseKey(ptrHKEY1);
            
            return portNameString.ToString();
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            // The device list is destroyed only when the handle is neither zero nor -1, the
            // invalid-handle value.
            if (descriptorInfoSet != IntPtr.Zero && descriptorInfoSet != new IntPtr(-1))
            {
                NativeMethods.SetupDiDestroyDeviceInfoList(descriptorInfoSet);
            }
        }

    }

    /// <summary>
    /// Returns true only when the UpdateInProgress value reads 0. A missing key or value throws
    /// instead of returning false.
    /// </summary>
    private bool IsFWUpdateComplete()
    {
        string nameKey = "UpdateInProgress";
        string pathKey = @"SOFTWARE\Sierra Wireless Inc\FwDownload";

        try
        {
                // レジストリを開く
                RegistryKey rKey = Registry.LocalMachine.OpenSubKey(pathKey);

                if (rKey == null)
                {
                    throw new FWRefleshRegException("FwDownload Reg is not exsit");
                }

                // 値を取得
                var value = rKey.GetValue(nameKey);

                if (value == null)
                {
                    // 値が無ければ終了
                    rKey.Close();
                    throw new FWRefleshRegException("FW State is not exsit");
                }

                // レジストリに書かれていた数値にアクセス
                int result = Convert.ToInt32(value);

                rKey.Close();
                
                // Any non-zero value, for example 1, means an update is still in progress.
                return result == 0;
                
        }
        catch(Exception)
        {
            throw;
        }
    }
}
