/*
 * Before the base battle start runs, UpdateData queues ten predicted shape attributes. The view
 * disables shape rotation, sets IgnoreDump on the main box, and runs the base view with a
 * half-second pause. It then asks the player a yes/no question, and the answer's callbacks decide
 * how the battle continues.
 */
using System.Collections;
using Common;
using Common.Settings;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_1_BattleStart : BDState_BattleStart
    {

        /// <summary>
        /// Reports Nil as the next state; progress past this state comes from the dialog callbacks
        /// below.
        /// </summary>
        public override BattleStateType GoToNextState
        {
            get { return BattleStateType.Nil; }
        }

        public override void UpdateData(Json param = null)
        {
            BData.Box.RecruitPredictShapes(PlayerAttribute.Blue, PlayerAttribute.Yellow, PlayerAttribute.Red, PlayerAttribute.Red,
                                        PlayerAttribute.Red, PlayerAttribute.Red, PlayerAttribute.Yellow, PlayerAttribute.Red,
                                        PlayerAttribute.Yellow, PlayerAttribute.Yellow);
            
            base.UpdateData(param);
        }

        public override IEnumerator UpdateView()
        {
            BController.IsShapeCanRotation = false;
            ((BVMainShapeBox)BController.ShapeManager.GetBox(BattleBoxType.Main)).IgnoreDump(true);

            yield return CoroutineV2.Single(base.UpdateView())
                .ThenWaitTime(0.5f)
                .Start(null);

            
            // The first callback runs RunStepStartForTeach and the second runs RunDirectWin;
            // neither result is awaited here.
            CommonMessage.createYesNoUI(
            PBSettingsV3.String[16044].Msg,
            (p) =>
            {
                CoroutineV2.Single(BController.RunStepStartForTeach()).Start(null);
            },
                 (p) =>
                 {
                     CoroutineV2.Single(BController.RunDirectWin()).Start(null);
                 },
            PBSettingsV3.String[16043].Msg,
            PBSettingsV3.String[16041].Msg,
            PBSettingsV3.String[16042].Msg
                );
        }
    }
}
