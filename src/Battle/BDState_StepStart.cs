/*
 * Battle state that opens the next step. It advances BData.Steps, resets monster data for the
 * step, creates the step's monsters and queues every StepStart passive of the user, the map and
 * the monsters. The view starts the step before showing the created monsters, and the machine then
 * moves on to EnemyOpenAction.
 */
using System.Collections;
using System.Collections.Generic;

namespace Battle
{
    using Data;

    /// <summary>
    /// 進程開始: 進入下一個進程，怪物出場，觸發進程開始的被動技能。
    /// </summary>
    public class BDState_StepStart : BDBaseState
    {
        #region Fields

        protected int _step;

        protected Json _monsters;

        #endregion

        #region Constructors

        public BDState_StepStart()
        {

        }

        #endregion

        #region Properties

        public override BattleStateType GoToNextState
        {
            get
            {
                return BattleStateType.EnemyOpenAction;
            }
        }

        #endregion

        #region Implement BDBaseState

        public override void UpdateData(Json param = null)
        {
            _step = BData.Steps.GoNextStep();
            BData.Monster.ResetByStep();
            _monsters = BData.Monster.CreateMonster(BData.Steps.GetNowData());

            // 進程開始的被動技能 (GoNextStep 換上的進程事件也在本體上)
            var timings = new List<TimingType>() { TimingType.StepStart };
            // The same one-item timing list serves all three calls, so user, map and monster
            // passives are queued in that order.
            BData.User.UserObj.InsertReadyPassiveGroup(timings, null);
            BData.Map.InsertGlobalPassive(timings);
            BData.Monster.InsertGlobalPassive(timings);

            IsUpdate = true;
        }

        public override string ToString()
        {
            return string.Format(TipSolor("[進程開始]") + "\n進程: {0}\n怪物: {1}\n", _step, _monsters.ToString());
        }

        public override IEnumerator UpdateView()
        {
            return CoroutineV2.Serial(BController.StartStep(_step), BController.CreateMonster(_monsters));
        }

        #endregion
    }
}
