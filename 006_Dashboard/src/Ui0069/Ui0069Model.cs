/*
 * Thin wrapper over the native CMiscDLL ETM calls: the two reads each pass a category and return
 * the status word the call fills in, and the one write sets the fan mode. Reads throw a plain
 * Exception on any failure, while the write returns false.
 */
using Dashboard.UiItem.Ui0069.Data;
using Lorvolin.Misc;
using System;

namespace Ui0069
{
    public class Ui0069Model {
        private readonly CMiscDLL _misc;

        public Ui0069Model (CMiscDLL misc)
        {
            _misc = misc;
        }

        public int GetEtmFanSupported()
        {
            return GetEtmSettings(3);
        }

        public int GetEtmFanMode()
        {
            return GetEtmSettings(4);
        }

        public bool SetEtmFanMode(FanModeSettings setting)
        {
            if (_misc == null) { return false; }
            byte capability = 0;
            // This uses the same category 4 as GetEtmFanMode. A nonzero return code or a nonzero
            // capability byte written back by the call both count as failure.
            if (_misc.SetETMPolicy(ref capability, 4, 0, (ushort)setting, 0, 0, 0) != 0 || capability != 0) { return false; }
            return true;
        }

        private int GetEtmSettings(ushort category)
        {
            if (_misc == null)
            {
                throw new Exception();
            }
            byte capability = 0;
            ushort etmStatus = 0, size = 0, unknown = 0, unknownPlus1 = 0;
            // Only etmStatus is returned; the size and the other two outputs are discarded.
            if (_misc.GetETMSettings(ref capability, category, 0, ref etmStatus, ref size, ref unknown, ref unknownPlus1) != 0 || capability != 0)
            {
                throw new Exception();
            }
            return etmStatus;
        }
    }
}
