/*
 * Rob-entry dialogue for Rob_PointFull, triggered once the rob button is unlocked and the user's
 * rob points have reached their maximum.
 */
using Assets.Common.Scripts.Datas.UIData;
using static Common.Data.PBDatas;

namespace Dialogue.ConditionCheck
{
    public class DialogueRobPointFull : DialogueBase
    {
        public DialogueRobPointFull()
        {
            
        }
        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.EnterRob;
        }
        
        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.Rob_PointFull;
        }


        public override bool IsTriggered(object[] param = null)
        {
            if (!MapRobBtn.UnLockYet)
            {
                return false;
            }

            // With >=, points at or above the cap both count: 10 of 10 triggers, 9 of 10 does not.
            return UserData.RobPoint >= UserData.RobPointMax;
        }

    }
}
