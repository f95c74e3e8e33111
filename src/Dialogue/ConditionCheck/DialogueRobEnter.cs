/*
 * Dialogue for entering the rob screen under the Rob_Enter condition, triggered exactly when
 * MapRobBtn.UnLockYet is set.
 */
using Assets.Common.Scripts.Datas.UIData;

namespace Dialogue.ConditionCheck
{
    public class DialogueRobEnter : DialogueBase
    {
        public DialogueRobEnter()
        {
            
        }
        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.EnterRob;
        }
        
        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.Rob_Enter;
        }

        
        public override bool IsTriggered(object[] param = null)
        {
            // While the rob button is still locked this dialogue never triggers.
            if (!MapRobBtn.UnLockYet)
            {
                return false;
            }

            return true;
        }

    }
}
