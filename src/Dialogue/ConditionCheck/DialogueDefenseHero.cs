/*
 * Pairs the DefenseChangeHero trigger with the Team_ChangeDefenseHero condition; it overrides no
 * IsTriggered, so the trigger check is whatever DialogueBase provides.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dialogue.ConditionCheck
{
    public class DialogueDefenseHero : DialogueBase
    {
        public DialogueDefenseHero()
        {
            
        }
        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.DefenseChangeHero;
        }
        
        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.Team_ChangeDefenseHero;
        }
    }
}
