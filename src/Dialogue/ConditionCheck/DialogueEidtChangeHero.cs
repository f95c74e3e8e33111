/*
 * Pairs the TeamChangeHero trigger with the Team_ChangeHero condition; it overrides no
 * IsTriggered, so the trigger check is whatever DialogueBase provides.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Dialogue.ConditionCheck
{
    public class DialogueEidtChangeHero : DialogueBase
    {
        public DialogueEidtChangeHero()
        {
            
        }
        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.TeamChangeHero;
        }
        
        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.Team_ChangeHero;
        }

    }
}
