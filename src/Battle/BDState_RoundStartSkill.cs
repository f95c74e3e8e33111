/*
 * Runs the stage effects that fire when a round begins. UpdateData gathers the round-start actives
 * from BData.Steps and applies their results at once, and UpdateView plays them in series. Unlike
 * the enemy and self action states, it runs only one pass and always goes on to waiting for the
 * player.
 */
using System.Collections.Generic;

namespace Battle
{
    using Data;

    public class BDState_RoundStartSkill : BDBaseState
    {
        #region Fields

        /// <summary>
        /// Set by UpdateData; it chooses between playing the results and an empty routine in
        /// UpdateView, and picks the ToString text.
        /// </summary>
        protected bool _isFindSkill;

        protected List<List<BDBaseActionResult>> _actionResults = new List<List<BDBaseActionResult>>();

        #endregion

        #region Constructors

        public BDState_RoundStartSkill()
        {

        }

        #endregion

        #region Properties

        public override Battle.Data.BattleStateType GoToNextState
        {
            get
            {
                return Battle.Data.BattleStateType.WaitingForPlayer;
            }
        }

        #endregion

        #region Implement BDBaseState

        /// <summary>
        /// All actives produce their results before any result is applied with Run. With no
        /// actives, IsUpdate is false and UpdateView returns an empty routine.
        /// </summary>
        public override void UpdateData(Json param = null)
        {
            _actionResults.Clear();

            var actives = BData.Steps.GetRoundStartSkillActives();
            if (actives.Count > 0)
            {
                foreach (BDActive active in actives)
                    _actionResults.Add(active.RunAction());
                foreach (var i in _actionResults)
                    foreach (BDBaseActionResult j in i)
                        j.Run();

                _isFindSkill = true;
                IsUpdate = true;
            }
            else
            {
                _isFindSkill = false;
                IsUpdate = false;
            }
        }
        public override string ToString()
        {
            if (_isFindSkill)
                return string.Format(TipSolor("[回合開始關卡梗]") + "有");
            return string.Format(TipSolor("[回合開始關卡梗]") + "沒有");
        }

        public override System.Collections.IEnumerator UpdateView()
        {
            if (_isFindSkill)
                return BController.RunActiveActionSerial(_actionResults);
            return new EmptyRoutine();
        }

        #endregion
    }
}
