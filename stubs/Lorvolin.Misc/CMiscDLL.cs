/*
 * Stand-in for the maker's firmware and driver access (the driver the hidden payload Dashboard.Resources.PFunc
 * carries; the payload is taken and left undecoded). Every value is kept in the plain file of MiscSettings, under
 * keys named after the call and its input numbers (hex for ids and EC bytes):
 *   Model.MODEL_NO_ID=...                          GetModelNumber, one key per MiscModelNoType (missing: "")
 *   Device.800A.8A33=settingType,v1,v2,v3,v4       GetDeviceEnableDisable(type 0x800A, sub type 0x8A33)
 *   NVRAM.130=type,value                           GetNVRAMConfig
 *   ETM.3.0=v1,v2,v3,v4,v5                         GetETMSettings (command 3, sub command 0)
 *   ETM.4.0=v1,v2,v3,v4                            SetETMPolicy (command 4, sub command 0), read back by GetETMSettings
 *   EC.C0.EE.00.00=error,cmd,dat1,dat2,dat3        ExecuteEcH8 reply to command C0 with data EE, 00, 00
 * Missing numbers read as 0, and every call succeeds.
 */
using System;

namespace Lorvolin.Misc
{
    public class CMiscDLL : IDisposable
    {
        public CMiscDLL(byte[] data)
        {
        }

        public MiscError OpenDriver()
        {
            return MiscError.MISC_SUCCESS;
        }

        public MiscError CloseDriver()
        {
            return MiscError.MISC_SUCCESS;
        }

        public void Dispose()
        {
        }

        public MiscError GetModelNumber(MiscModelNoType type, ref string modelNumber, UInt64 length)
        {
            modelNumber = MiscSettings.Get("Model." + type) ?? "";
            return MiscError.MISC_SUCCESS;
        }

        public MiscError GetDeviceEnableDisable(ref byte settingType, UInt16 deviceType, UInt16 deviceSubType,
            ref UInt16 value1, ref UInt16 value2, ref UInt16 value3, ref UInt16 value4)
        {
            uint[] v = MiscSettings.GetNumbers(string.Format("Device.{0:X4}.{1:X4}", deviceType, deviceSubType), 5);
            settingType = (byte)v[0];
            value1 = (UInt16)v[1];
            value2 = (UInt16)v[2];
            value3 = (UInt16)v[3];
            value4 = (UInt16)v[4];
            return MiscError.MISC_SUCCESS;
        }

        public MiscError GetNVRAMConfig(ref byte type, UInt16 index, ref UInt32 value)
        {
            uint[] v = MiscSettings.GetNumbers("NVRAM." + index, 2);
            type = (byte)v[0];
            value = v[1];
            return MiscError.MISC_SUCCESS;
        }

        public byte GetETMSettings(ref byte status, UInt16 command, UInt16 subCommand,
            ref UInt16 value1, ref UInt16 value2, ref UInt16 value3, ref UInt16 value4, ref UInt16 value5)
        {
            uint[] v = MiscSettings.GetNumbers(string.Format("ETM.{0}.{1}", command, subCommand), 5);
            status = 0;
            value1 = (UInt16)v[0];
            value2 = (UInt16)v[1];
            value3 = (UInt16)v[2];
            value4 = (UInt16)v[3];
            value5 = (UInt16)v[4];
            return 0;
        }

        public byte GetETMSettings(ref byte status, UInt16 command, UInt16 subCommand,
            ref UInt16 value1, ref UInt16 value2, ref UInt16 value3, ref UInt16 value4)
        {
            UInt16 value5 = 0;
            return GetETMSettings(ref status, command, subCommand, ref value1, ref value2, ref value3, ref value4, ref value5);
        }

        public byte SetETMPolicy(ref byte status, UInt16 command, UInt16 subCommand,
            UInt16 value1, UInt16 value2, UInt16 value3, UInt16 value4)
        {
            MiscSettings.Set(string.Format("ETM.{0}.{1}", command, subCommand), string.Join(",", value1, value2, value3, value4));
            status = 0;
            return 0;
        }

        public MiscError ExecuteEcH8(ref byte errorRet, byte command, byte data1, byte data2, byte data3,
            ref byte commandRet, ref byte data1Ret, ref byte data2Ret, ref byte data3Ret)
        {
            uint[] v = MiscSettings.GetNumbers(string.Format("EC.{0:X2}.{1:X2}.{2:X2}.{3:X2}", command, data1, data2, data3), 5);
            errorRet = (byte)v[0];
            commandRet = (byte)v[1];
            data1Ret = (byte)v[2];
            data2Ret = (byte)v[3];
            data3Ret = (byte)v[4];
            return MiscError.MISC_SUCCESS;
        }
    }
}
