/*
 * In-memory form of the product data: the mode, the places with their type and lock cause, and the
 * display order of actions. It also holds the action definitions with their launch command, and
 * the lock rules that tie a lock cause to places and locked actions. Place, Order, Action and Lock
 * are get-only and created with the Master, so they are never null and are filled rather than
 * replaced.
 */
using System.Collections.Generic;

namespace Dashboard.UiItem.Ui0061.Data
{
    /// <summary>
    /// HKLM\...\PButtonKey の製品データ(モード、Place、Order、Action、Lock)
    /// </summary>
    public class Master
    {
        public HKLMMode Mode { get; set; }
        public PlaceArea Place { get; } = new PlaceArea();
        public Order Order { get; } = new Order();
        public ActionArea Action { get; } = new ActionArea();
        public LockArea Lock { get; } = new LockArea();
    }

    public class PlaceArea
    {
        /// <summary>
        /// Size is stored apart from PlaceRecords; nothing here keeps it equal to the list count.
        /// </summary>
        public uint Size { get; set; }
        public List<PlaceRecord> PlaceRecords { get; set; } = new List<PlaceRecord>();
    }

    public class PlaceRecord
    {
        public uint PlaceId { get; set; }
        public string Name { get; set; }
        public PlaceType Type { get; set; }
        public PlaceActionLockCause ActionLock { get; set; }
    }

    /// <summary>
    /// アクションの表示順 (番号, ActionId)
    /// </summary>
    public class Order
    {
        /// <summary>
        /// Pairs of display number and ActionId. The list keeps insertion order, and nothing here
        /// sorts it by the number.
        /// </summary>
        public List<(uint, ActionId)> ActionOrder { get; set; } = new List<(uint, ActionId)>();
    }

    public class ActionArea
    {
        public List<ActionRecord> ActionRecords { get; } = new List<ActionRecord>();
    }

    public class ActionRecord
    {
        public ActionId ActionId { get; set; }
        public string Name { get; set; }
        public string Program { get; set; }
        public string Arguments { get; set; }
        public string Directory { get; set; }

        public ActionRecord() { }
        /// <summary>
        /// Copies all five fields; the strings are immutable, so the copy shares nothing that can
        /// change.
        /// </summary>
        public ActionRecord(ActionRecord src)
        {
            ActionId = src.ActionId;
            Name = src.Name;
            Program = src.Program;
            Arguments = src.Arguments;
            Directory = src.Directory;
        }
    }

    public class LockArea
    {
        public List<LockCauseRecord> LockRecords { get; } = new List<LockCauseRecord>();
    }

    public class LockCauseRecord
    {
        public PlaceActionLockCause LockCause { get; set; }
        public List<LockPlaceRecord> LockPlaceRecords { get; set; } = new List<LockPlaceRecord>();
    }

    public class LockPlaceRecord
    {
        public string Name { get; set; }
        public uint PlaceId { get; set; }
        public ActionId LockedActionID { get; set; }
    }
}
