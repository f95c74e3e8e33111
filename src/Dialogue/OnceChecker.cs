/*
 * Link in a PriorityChecker chain for ONCE priority dialogues. CheckPriority collects every
 * condition of the row at this priority that has a DialogueSet row, is not in the shown list and
 * is currently triggered. When none qualify, it hands the row to the next checker.
 */
using System.Collections.Generic;
using Common.Settings;
using Common.Settings.TablesV3;

namespace Dialogue
{
    /// <summary>
    /// 条件只触发一次
    /// </summary>
    public class OnceChecker : PriorityChecker
    {
        public OnceChecker(PriorityChecker checker) : base(checker)
        {
            _priority = DialoguePriority.ONCE;
        }

        public override List<Dialogue.ConditionCheck.DialogueBase> CheckPriority(DialogueTable.CheckListTable.Row data,List<int> onceShownList = null,object[] result = null)
        {
            if(data == null)
                return null;
            List<Dialogue.ConditionCheck.DialogueBase> conditionDb = new List<Dialogue.ConditionCheck.DialogueBase>();
            var checkIds= data.GetCheckIdsByPriority(_priority);
            if (checkIds != null && checkIds.Count > 0)
            {
                foreach (var item in checkIds)
                {
                    // Ids already in onceShownList are skipped.
                    if (onceShownList != null && onceShownList.Contains(item))
                        continue;
                    // Ids with no DialogueSet row are dropped before any condition object is
                    // built.
                    if(!PBSettingsV3.Dialogue.DialogueSet.ContainsRow(item))
                        continue;
                    // The check id is cast straight to DialogueConditionType, so ids must equal
                    // enum values.
                    var condition = GetDialogueConditionByType((Dialogue.ConditionCheck.DialogueConditionType) item);
                    if(!condition.IsTriggered(result))
                        continue;
     
                    conditionDb.Add(condition);
                }
            }

            // A non-empty result ends the chain here.
            if (conditionDb.Count > 0)
                return conditionDb;
            if (_nextChecker != null)
                return _nextChecker.CheckPriority(data,null,result);

            return null;
        }
    }
}
