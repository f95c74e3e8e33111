/*
 * Main-castle dialogue for MainMap_MailBox that triggers when AllBuildStatus.MailInfo's value is
 * above the Param configured for this condition.
 */
using Common.Settings;


namespace Dialogue.ConditionCheck
{
    public class DialogueMailBox : DialogueBase
    {
        public DialogueMailBox()
        {
            
        }
        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.EnterMainCastle;
        }
        
        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.MainMap_MailBox;
        }
        
        public override bool IsTriggered(object[] param = null)
        {
            // The settings row is found by casting this class's condition type to int; the test is
            // strict, so with Param 3 a value of 3 does not trigger but 4 does.
            if (AllBuildStatus.MailInfo.Value > Common.Settings.PBSettingsV3.Dialogue.DialogueSet[(int)GetDialogueConditionType()].Param)
            {
                return true;
            }
            return false;
        }
    }
}
