/*
 * Closes a step the same way a round ends: it ages buffers once per sub-round, resets the
 * sub-round count to 2 and moves the map. It then goes to StepStart instead of RoundStart.
 */
using System.Collections;
using Common.Audio;

namespace Battle
{
    public class BDState_StepEnd : BDBaseState
    {
        #region Fields

		private Data.BDMapMoveResult _mapMoveResult;

        #endregion

        #region Constructors

        public BDState_StepEnd()
        {

        }

        #endregion

        #region Properties

        public override Battle.Data.BattleStateType GoToNextState
        {
            get
            {
                return Battle.Data.BattleStateType.StepStart;
            }
        }

        #endregion

        #region Implement BDBaseState

        public override void UpdateData(Json param = null)
        {
            for(int i=0; i<BData.SubRoundCount;i++)
            BData.BattleEvent.DispatchCallback(BattleEventType.BufferUpdateLifeTime);
            BData.SubRoundCount = 2;
            _mapMoveResult = BData.Steps.RunMapMove();
            IsUpdate = true;
        }

        public override string ToString()
        {
            return string.Format(TipSolor("[進程結束]") + "\n\n");
        }

        public override IEnumerator UpdateView()
        {
            // play sound
            PBAudio.Play(AudioID.NextStep);

			// The background scroll in the move's direction and the map move actions run as two
			// parallel routines. Each is wrapped in a lambda, so neither routine is built until
			// the parallel routine invokes it.
			return CoroutineV2.Parallel(
				() => BController.MapManager.BackgroundPanel.OnMoveBg(_mapMoveResult.Direction),
				() => BController.RunAction (_mapMoveResult)
			);
        }

        #endregion
    }
}
