/*
 * Stand-in for the maker's PC information driver: model, serial and firmware versions, the expansion areas and the
 * dock, read from the plain file of Lorvolin.Misc.MiscSettings (the model keys are those of CMiscDLL.GetModelNumber):
 *   Model.MODEL_NO_MODEL, Model.MODEL_NO_SERIAL, Model.MODEL_NO_BIOSVERSION, PCInfo.ECVersion
 *   PCInfo.ExpansionAreaType=FM211|FM216, PCInfo.Expansion.N.Model, PCInfo.Expansion.N.Serial (area N)
 *   PCInfo.DockingType=number, PCInfo.Docking.Model, PCInfo.Docking.Serial, PCInfo.Docking.ECVersion
 * A missing value is one the driver could not read. The OS information comes from the running system.
 */
using System;
using Lorvolin.Misc;
using Microsoft.Win32;

namespace Dashboard.UiItem.Ui0063.PCInfo
{
    public class GetPCInfo
    {
        public enum ReturnCode
        {
            Success,
            UnSupport,
            UnDock,
        }

        public enum ExpansionAreaType
        {
            None,
            FM211,
            FM216,
        }

        public (bool, string) GetModelNumber()
        {
            return Read("Model." + MiscModelNoType.MODEL_NO_MODEL);
        }

        public (bool, string) GetSerialNumber()
        {
            return Read("Model." + MiscModelNoType.MODEL_NO_SERIAL);
        }

        public (bool, string) GetBIOSVersion()
        {
            return Read("Model." + MiscModelNoType.MODEL_NO_BIOSVERSION);
        }

        public (bool, string) GetECVersion()
        {
            return Read("PCInfo.ECVersion");
        }

        public ExpansionAreaType CheckExpansionAreaType()
        {
            return Enum.TryParse(MiscSettings.Get("PCInfo.ExpansionAreaType"), out ExpansionAreaType type) ? type : ExpansionAreaType.None;
        }

        public (ReturnCode, string, string) GetEpansionAreaInfo(int area)
        {
            string model = MiscSettings.Get("PCInfo.Expansion." + area + ".Model");
            return (model == null ? ReturnCode.UnDock : ReturnCode.Success, model, MiscSettings.Get("PCInfo.Expansion." + area + ".Serial"));
        }

        public (ReturnCode, int) GetDockingType()
        {
            return int.TryParse(MiscSettings.Get("PCInfo.DockingType"), out int type) ? (ReturnCode.Success, type) : (ReturnCode.UnSupport, 0);
        }

        public (ReturnCode, string) GetDockingModel()
        {
            return ReadDocking("PCInfo.Docking.Model");
        }

        public (ReturnCode, string) GetDockingSerial()
        {
            return ReadDocking("PCInfo.Docking.Serial");
        }

        public (ReturnCode, string) GetDockingECVersion()
        {
            return ReadDocking("PCInfo.Docking.ECVersion");
        }

        /// <summary>
        /// The product name of the running Windows, and its version and build.
        /// </summary>
        public static (bool, string, string) GetOSInfo()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                string name = key?.GetValue("ProductName") as string;
                return (name != null, name, string.Format("{0} ({1}.{2})", key?.GetValue("DisplayVersion"), key?.GetValue("CurrentBuild"), key?.GetValue("UBR")));
            }
        }

        private static (bool, string) Read(string key)
        {
            string value = MiscSettings.Get(key);
            return (!string.IsNullOrEmpty(value), value);
        }

        private static (ReturnCode, string) ReadDocking(string key)
        {
            string value = MiscSettings.Get(key);
            return (value == null ? ReturnCode.UnSupport : ReturnCode.Success, value);
        }
    }
}
