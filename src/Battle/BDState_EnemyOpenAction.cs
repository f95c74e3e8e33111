/*
 * Battle state that lets monsters with an opening skill act one at a time. UpdateData picks one
 * such monster, runs each of its opening skill actives, then applies every collected result.
 * GoToNextState sends the machine back into this state while a monster was found, and on to
 * RoundStart once none is left. UpdateView replays the results with that monster in focus.
 */
using System.Collections;
using System.Collections.Generic;

namespace Battle
{
    using Data;

    /// <summary>
    /// 敵方開場技: 每次一隻有開場技的怪物出手，直到沒有為止。
    /// </summary>
    public class BDState_EnemyOpenAction : BDBaseState
    {
        #region Fields

        protected int _orderId;

        protected bool _isFindMonster;

        /// <summary>
        /// Holds one result list per opening active, in the order GetOpenSkillActives returns them.
        /// It is cleared at the start of every UpdateData, so a pass with no monster never replays
        /// old results.
        /// </summary>
        protected List<List<BDBaseActionResult>> _actionResults = new List<List<BDBaseActionResult>>();

        #endregion

        #region Constructors

        public BDState_EnemyOpenAction()
        {

        }

        #endregion

        #region Properties

        public override BattleStateType GoToNextState
        {
            get
            {
                if (_isFindMonster)
                    return BattleStateType.EnemyOpenAction;
                return BattleStateType.RoundStart;
            }
        }

        #endregion

        #region Implement BDBaseState

        public override void UpdateData(Json param = null)
        {
            _actionResults.Clear();

            var monster = BData.Monster.GetCanOpenActionMonster();
            if (monster != null)
            {
                // Each call uses up one opening of the monster, so the loop ends.
                _orderId = monster.BDModel.OrderId;
                // Results are applied only after every active has produced its list.
                foreach (BDActive active in monster.GetOpenSkillActives())
                    _actionResults.Add(active.RunAction());
                foreach (var i in _actionResults)
                    foreach (BDBaseActionResult j in i)
                        j.Run();

                _isFindMonster = true;
                IsUpdate = true;
            }
            else
            {
                _isFindMonster = false;
                IsUpdate = false;
            }
        }

        public override string ToString()
        {
            if (_isFindMonster)
                return string.Format(TipSolor("[敵方開場技]"));
            return string.Format(TipSolor("[敵方開場技]") + "無人行動");
        }

        public override IEnumerator UpdateView()
        {
            // No view is played when no monster acted or its actives produced no results; an
            // EmptyRoutine is returned then instead of null.
            if (_isFindMonster && _actionResults.Count > 0)
                return CoroutineV2.Single(BController.MonsterManager.PlayFocus(_orderId))
                    .Then(BController.RunActiveActionSerial(_actionResults))
                        .Then(BController.MonsterManager.StopFocus(_orderId));
            return new EmptyRoutine();
        }

        #endregion
    }
}
