/*
 * Holds the per-place action assignments. Each AssignRecord names a place, its selected action if
 * any, and the actions available to it. Its copy constructor clones the action list entry by
 * entry.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dashboard.UiItem.Ui0061.Data
{
    /// <summary>
    /// Place ごとのアクション割り当て (dtransu61.xml として書き出される)
    /// </summary>
    public class Assign
    {
        public List<AssignRecord> AssignRecords { get; set; } = new List<AssignRecord>();
    }

    public class AssignRecord
    {
        public uint PlaceId { get; set; }
        public string Name { get; set; }
        public ActionId? SelectedActionId { get; set; }
        public List<ActionRecord> ActionRecords { get; set; } = new List<ActionRecord>();

        public AssignRecord() { }
        public AssignRecord(AssignRecord src)
        {
            PlaceId = src.PlaceId;
            Name = src.Name;
            SelectedActionId = src.SelectedActionId;
            // Copies each ActionRecord into a new object; a null list stays null.
            ActionRecords = src.ActionRecords?.Select(v => new ActionRecord(v)).ToList();
        }
    }
}
