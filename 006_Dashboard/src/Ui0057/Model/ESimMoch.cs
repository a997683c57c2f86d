/*
 * Test doubles for the eSIM interface, with MochData reading each answer from a named element of a
 * fixed XML config file; the file is reloaded on every call, so edits take effect on the next
 * call.
 */
using System.Threading;

namespace Ui0057.Model
{
    class ESimMoch : IESim
    {
        public bool IsPrepared
        {
            get
            {
                return MochData.LoadBool("ESimMoch_IsPrepared", false);
            }
        }

        private SlotStatus state;
        public SlotStatus GetStatus()
        {
            // Unknown means nothing is cached yet, so the file is read again on each call until it
            // yields first or second; after that, or after SetStatus, the stored value is
            // returned.
            if (this.state == SlotStatus.Unknown)
            {
                this.state = MochData.LoadSlotStatus("ESimMoch_GetStatus");
            }

            return this.state;
        }
        public SlotStatus SetStatus(SlotStatus slot)
        {
            // Blocks the calling thread for two seconds before the slot is stored.
            Thread.Sleep(2000);
            this.state = slot;
            return this.state;
        }
        public bool IsReady()
        {
            return MochData.LoadBool("ESimMoch_IsReady", false);
        }
        public bool Prepare()
        {
            return MochData.LoadBool("ESimMoch_Prepare", false);
        }

    }

    static class MochData
    {
        public static bool LoadBool(string name, bool defaultVar)
        {
            var xml = System.Xml.Linq.XDocument.Load(@"c:\work\MochConfig.xml");
            var raw = xml.Element("MochConfig").Element(name).Value;
            bool b;
            // Text that bool parsing rejects gives the default instead of throwing; true or false
            // in any letter case is accepted.
            if (!bool.TryParse(raw, out b))
            {
                return defaultVar;
            }
            return bool.Parse(raw);
        }

        public static SlotStatus LoadSlotStatus(string name, SlotStatus defaultVar = SlotStatus.Unknown)
        {
            var xml = System.Xml.Linq.XDocument.Load(@"c:\work\MochConfig.xml");
            var raw = xml.Element("MochConfig").Element(name).Value;
            // Matching is exact and case-sensitive, so any other text, such as First, yields
            // defaultVar.
            switch (raw)
            {
                case "first": return SlotStatus.First;
                case "second": return SlotStatus.Second;
            }
            return defaultVar;
        }
    }
}
