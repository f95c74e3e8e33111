/*
 * Refills the shape box at the start of a round. UpdateData asks BData.Box to recruit new shapes
 * and to predict the following ones, and keeps the recruited list. UpdateView later hands that
 * same list to the shape manager to display. The state always moves on to the round-start skill
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Battle
{
    public class BDState_CreateShapes : BDBaseState
    {
        /// <summary>
        /// Records one recruited shape as its box type and index, both fixed at construction.
        /// </summary>
        public class CreateShapes {
            public CreateShapes(Battle.Data.BattleBoxType type, int index) {
                BoxType = type;
				Index = index;
            }
            public Data.BattleBoxType BoxType { get; private set; }
			public int Index { get; private set; }
        }

        #region Fields

        protected List<CreateShapes> _trackCreateShapes = new List<CreateShapes>();

        #endregion

        #region Constructors

        public BDState_CreateShapes() {

        }

        #endregion

        #region Properties

        public override Battle.Data.BattleStateType GoToNextState {
            get {
                return Battle.Data.BattleStateType.RoundStartSkill;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces the tracked list with the given shapes, so shapes from an earlier round are
        /// never shown again.
        /// </summary>
        protected void SetShapes(List<CreateShapes> shapes) {
			_trackCreateShapes.Clear();
			foreach(var i in shapes) {
				_trackCreateShapes.ExAdd(i);
			}
        }

        #endregion

        #region Implement BDBaseState
        public override void UpdateData(Json param = null) {
			SetShapes (BData.Box.AutoRecruitShapes ());
			BData.Box.AutoRecruitPredictShapes();
        }
        public override string ToString() {
            return TipSolor("[產生拼圖]");
        }
        public override IEnumerator UpdateView() {
            return BController.ShapeManager.AddShapes(_trackCreateShapes);
        }
        #endregion
    }
}
