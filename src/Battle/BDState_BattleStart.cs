/*
 * Opening battle state: it creates the user object and auto-recruits predicted shapes. On the view
 * path it builds the user object and player team and refreshes the predicted-shape display, then
 * hands over to StepStart.
 */
using System.Collections.Generic;

namespace Battle
{
    public class BDState_BattleStart : BDBaseState
    {
        public override Data.BattleStateType GoToNextState => Data.BattleStateType.StepStart;

        public override void UpdateData(Json param = null)
        {
            BData.User.CreateUserObj();
            BData.Box.AutoRecruitPredictShapes();
        }

        public override string ToString()
        {
            return $"{TipSolor("[戰鬥開始]")}\n產生本體: {BData.User.UserObj.ToString()}\n";
        }

        /// <summary>
        /// Runs after UpdateData, so the data it displays already exists.
        /// </summary>
        public override System.Collections.IEnumerator UpdateView() {
            BController.PlayManager.CreateUserObj();
            BController.PlayManager.CreatePlayerTeam();
            BController.BattleInfoManager.UpdatePredictShape();
            yield break;
        }
    }
}
