/*
 * Fills a user's place assignments from a template. ComplementAssign keeps one record per template
 * place: the user's record when its PlaceId matches, or else a copy of the template's. It fills
 * that record's null fields from the template, then has ComplementActionRecords add each missing
 * master action by ActionId and sort the list.
 */
using Dashboard.UiItem.Ui0061.Data;
using System.Collections.Generic;
using System.Linq;

namespace UserExtension.Utility
{
    public static class Helper
    {
        /// <summary>
        /// 割り当て側に無いアクションを製品データのアクションから補完する
        /// </summary>
        public static List<ActionRecord> ComplementActionRecords(List<ActionRecord> master, List<ActionRecord> assigned)
        {
            var records = new List<ActionRecord>(assigned ?? new List<ActionRecord>());
            // Example: assigned ids 3 and 1 with master ids 1 and 2 give 1, 2, 3, with 2 copied
            // from master.
            records.AddRange(master.Where(m => !records.Any(r => r.ActionId == m.ActionId)).Select(m => new ActionRecord(m)));
            return records.OrderBy(v => v.ActionId).ToList();
        }

        /// <summary>
        /// テンプレートの Place ごとに、ユーザー定義の割り当てをテンプレートで補完したものを返す
        /// </summary>
        public static Assign ComplementAssign(Assign template, Assign user)
        {
            var assign = new Assign();
            foreach (var tr in template.AssignRecords)
            {
                // The user's record is changed in place, not copied, and user places with no
                // matching template place are left out of the result.
                var ur = user.AssignRecords.FirstOrDefault(v => v.PlaceId == tr.PlaceId) ?? new AssignRecord(tr);
                ur.Name = ur.Name ?? tr.Name;
                ur.SelectedActionId = ur.SelectedActionId ?? tr.SelectedActionId;
                ur.ActionRecords = ComplementActionRecords(tr.ActionRecords, ur.ActionRecords);
                assign.AssignRecords.Add(ur);
            }
            return assign;
        }
    }
}
