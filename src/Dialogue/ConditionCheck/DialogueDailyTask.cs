/*
 * Dialogue condition for entering the main castle under MainMap_DailyTask, triggered while the
 * daily task data reports unfinished tasks.
 */
using Common.Data;
using static Common.Data.PBDatas;
using UnityEngine;

namespace Dialogue.ConditionCheck
{
    public class DialogueDailyTask : DialogueBase
    {
        public DialogueDailyTask()
        {
           
        }
        
        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.EnterMainCastle;
        }
        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.MainMap_DailyTask;
        }
        
        public override bool IsTriggered(object[] param = null)
        {
            var doCount = Common.Data.PBDatas.DailyTaskData.NotFinishCount;
            // Any positive count triggers; a count of zero leaves the dialogue untriggered.
            return doCount > 0;
        }

    }
}
