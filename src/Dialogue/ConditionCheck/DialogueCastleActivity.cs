/*
 * Bar-activity dialogue for entering the main castle; it keeps the base behaviour, so it fires
 * whenever the settings table lists dialogues for its condition type.
 */
using Common.Settings;

namespace Dialogue.ConditionCheck
{
    public class DialogueCastleActivity : DialogueBase
    {
        public DialogueCastleActivity()
            : base()
        {
        }

        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.EnterMainCastle;
        }

        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.Castle_BarActivity;
        }
    }
}
