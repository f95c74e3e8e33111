/*
 * Robbed dialogue for entering the main castle: it fires only when the settings table has
 * dialogues for the robbed condition and the rob UI data reports a new report.
 */
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;
using Common.Settings;

namespace Dialogue.ConditionCheck
{
    public class DialogueBeRobbed : DialogueBase
    {
        public DialogueBeRobbed()
            : base()
        {
        }

        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.EnterMainCastle;
        }

        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.MainMap_Robbed;
        }

        public override bool IsTriggered(object[] param = null)
        {
            // The param argument is not passed on to the base check.
            var isTriggered = base.IsTriggered();
            if (!isTriggered)
            {
                return false;
            }

            var robUIData = PBDatas.UIDatas.UI(SID.RobController) as RobUIData;
            return robUIData.HasNewReport;
        }
    }
}
