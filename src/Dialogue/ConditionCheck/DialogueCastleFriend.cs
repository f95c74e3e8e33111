/*
 * Friend dialogue tied to entering the main castle; its trigger check returns false, so it never
 * fires, even when the settings table holds dialogues for it.
 */
using Common.Settings;

namespace Dialogue.ConditionCheck
{
    public class DialogueCastleFriend : DialogueBase
    {
        public DialogueCastleFriend()
            : base()
        {
        }

        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.EnterMainCastle;
        }

        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.Castle_Friend;
        }

        public override bool IsTriggered(object[] param = null)
        {
            return false;
        }
    }
}
