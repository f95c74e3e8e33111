/*
 * Pairs the EnterMainCastle trigger with the MainMap_Activity condition; it overrides no
 * IsTriggered, so DialogueBase supplies the trigger check.
 */
using Common.Settings;


namespace Dialogue.ConditionCheck
{
    public class DialogueMainMapActivity : DialogueBase
    {
        public DialogueMainMapActivity()
        {
            
        }
        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.EnterMainCastle;
        }
        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.MainMap_Activity;
        }
    }
}
