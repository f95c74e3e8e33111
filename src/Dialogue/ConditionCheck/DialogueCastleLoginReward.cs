/*
 * Login-reward dialogue for entering the main castle, usable only once the settings table has
 * dialogues for its condition type.
 */
using Common.Data;
using Common.Settings;

namespace Dialogue.ConditionCheck
{
    public class DialogueCastleLoginReward : DialogueBase
    {
        public DialogueCastleLoginReward()
            : base()
        {
        }

        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.EnterMainCastle;
        }

        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.Castle_LoginReward;
        }

        public override bool IsTriggered(object[] param = null)
        {
            if (!base.IsTriggered())
            {
                return false;
            }

            // Fires only while the login reward data's UpdateFlag is false; a true flag suppresses
            // the dialogue even when dialogues are configured.
            return !PBDatas.LoginRewardData.UpdateFlag;
        }
    }
}
