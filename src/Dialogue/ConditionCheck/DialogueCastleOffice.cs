/*
 * Office dialogue checked on entering the main castle; it fires when dialogues are configured, the
 * office button is unlocked and the internal value has reached its maximum.
 */
using Common.Data;
using Common.Settings;

namespace Dialogue.ConditionCheck
{
    public class DialogueCastleOffice : DialogueBase
    {
        public DialogueCastleOffice()
            : base()
        {
        }

        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.EnterMainCastle;
        }

        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.Castle_OfficeFull;
        }

        public override bool IsTriggered(object[] param = null)
        {
            if (!base.IsTriggered())
            {
                return false;
            }

            if (!OfficeBtn.UnLockYet)
            {
                return false;
            }

            // Reaching the cap counts: Internal 50 with InternalMax 50 fires, but 49 does not.
            return PBDatas.UserData.Internal >= PBDatas.UserData.InternalMax;
        }
    }
}
