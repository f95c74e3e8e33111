/*
 * Skips the current step by clearing every monster: UpdateData builds the clear track and
 * UpdateView plays it.
 */
using System.Collections;

namespace Battle
{
    public class BDState_JumpStep : BDBaseState
    {
        #region Fields

        private BTrackClearAllMonster _trackClearAllMonster;

        #endregion

        #region Constructors

        public BDState_JumpStep()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Goes to StepEnd while the battle still has another step; otherwise the skip ends the
        /// battle as a win.
        /// </summary>
        public override Battle.Data.BattleStateType GoToNextState
        {
            get
            {
                if (BData.Steps.IsHaveNextStep)
                    return Battle.Data.BattleStateType.StepEnd;
                return Battle.Data.BattleStateType.BattleWin;
            }
        }

        #endregion

        #region Implement BDBaseState

        public override void UpdateData(Json param = null)
        {
            // IsUpdate is always set here, unlike the states that may find nothing to do.
            _trackClearAllMonster = new BTrackClearAllMonster();
            IsUpdate = true;
        }
        public override string ToString()
        {
            return string.Format(TipSolor("[跳過一個進程]") + "\n\n");
        }

        public override IEnumerator UpdateView()
        {
            return _trackClearAllMonster.Show();
        }

        #endregion
    }
}
