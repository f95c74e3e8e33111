/*
 * Pairs the TeamChangeArmy trigger with the Team_ChangeArmy condition; it overrides no
 * IsTriggered, so the trigger check is whatever DialogueBase provides.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Dialogue.ConditionCheck
{
    public class DialogueEidtChangeArmy : DialogueBase
    {
        public DialogueEidtChangeArmy()
        {
            
        }
        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.TeamChangeArmy;
        }
        
        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.Team_ChangeArmy;
        }

    }
}
