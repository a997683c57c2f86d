/*
 * Stand-in for the maker's battery driver: the name and serial of the battery in each slot, read from the plain file
 * of Lorvolin.Misc.MiscSettings. Battery.Slots is the number of slots (missing: 1); Battery.N holds "NAME SERIAL" of
 * the battery in slot N, and a slot without that key has no battery connected.
 */
using Lorvolin.Misc;

namespace Dashboard.UiItem.Ui0062.BatteryInfo
{
    internal class GetBatteryInfo
    {
        public bool GetBatterySlotExist(int slot)
        {
            return slot >= 1 && slot <= (int.TryParse(MiscSettings.Get("Battery.Slots"), out int slots) ? slots : 1);
        }

        public (ReturnCode retCode, string ID) GetBatteryID(int slot)
        {
            if (!GetBatterySlotExist(slot))
            {
                return (ReturnCode.InvalidSlotId, null);
            }
            string id = MiscSettings.Get("Battery." + slot);
            return (id == null ? ReturnCode.DisConnected : ReturnCode.Success, id);
        }
    }
}
