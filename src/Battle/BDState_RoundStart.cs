/*
 * Battle state entered after the opening actions. UpdateData advances the round counter and builds
 * a BTrackSetMonsterAction, which ToString and UpdateView both read, so those two need UpdateData
 * to have run first. The view sets the round label and then plays the tracked monster actions. The
 * next state is always CreateShapes.
 */
using System.Collections;

namespace Battle
{
    using Data;

    /// <summary>
    /// 回合開始: 回合數加一，怪物決定本回合的動作。
    /// </summary>
    public class BDState_RoundStart : BDBaseState
    {
        #region Fields

        private BTrackSetMonsterAction _trackSetMonsterAction;

        #endregion

        #region Constructors

        public BDState_RoundStart()
        {

        }

        #endregion

        #region Properties

        public override BattleStateType GoToNextState
        {
            get
            {
                return BattleStateType.CreateShapes;
            }
        }

        #endregion

        #region Implement BDBaseState

        public override void UpdateData(Json param = null)
        {
            BData.GoNextRound();
            _trackSetMonsterAction = new BTrackSetMonsterAction();
        }

        public override string ToString()
        {
            return string.Format(TipSolor("[回合開始]") + "\n回合: {0}\n{1}\n", BData.NowRound, _trackSetMonsterAction.ToString());
        }

        public override IEnumerator UpdateView()
        {
            BController.BattleInfoManager.SetRound(BData.NowRound);
            return _trackSetMonsterAction.Show();
        }

        #endregion
    }
}
