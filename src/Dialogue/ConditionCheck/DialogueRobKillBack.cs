/*
 * Rob-entry dialogue for Rob_KillBack: once MapRobBtn.UnLockYet is set, it triggers when the rob
 * UI data has a new report.
 */
using Assets.Common.Scripts.Datas.UIData;

namespace Dialogue.ConditionCheck
{
    public class DialogueRobKillBack : DialogueBase
    {
        public DialogueRobKillBack()
        {
            
        }
        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.EnterRob;
        }
        
        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.Rob_KillBack;
        }

        
        public override bool IsTriggered(object[] param = null)
        {
            // The lock test comes first, so the UI data is not read while locked.
            if (!MapRobBtn.UnLockYet)
            {
                return false;
            }

            // This is a hard cast, so UI data of another type under SID.RobController throws
            // InvalidCastException.
            var robData = (RobUIData)Common.Data.PBDatas.UIDatas.UI(SID.RobController);

            return robData.HasNewReport;
        }

    }
}
