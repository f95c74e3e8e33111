/*
 * Lets the player's side act one array at a time. UpdateData takes the next array able to act,
 * plays its combo in the data, splits each hero's action results into attacks and restores, and
 * applies them all. UpdateView shows the combo and then plays the attacks and the restores as two
 * parallel waves, and EndUpdateView plays the stop-combo track. While an array is found the next
 * state is this state again, so arrays keep acting until none is left and the flow goes to
 * SelfActionEnd.
 */
using System.Collections;
using System.Collections.Generic;

using Battle.Data;
namespace Battle
{
	public class BDState_SelfAction:BDBaseState {
        #region Class

        /// <summary>
        /// Holds the array combo and line combo data returned by BData.Map.PlayCombo, which
        /// UpdateView passes on to the map manager for display.
        /// </summary>
        public class Combo {
            public Combo(Json arrayCombo, Json lineCombo) {
                ArrayCombo = arrayCombo;
                LineCombo = lineCombo;
            }
            public Json ArrayCombo { get; private set; }
            public Json LineCombo { get; private set; }
        }

        #endregion

		#region Fields

        protected Combo _trackCombo;
		
		protected BTrackStopCombo _trackStopCombo;

		protected bool _isFindArray;

        protected List< List < BDBaseActionResult > > _mainResults = new List< List < BDBaseActionResult > >();
        protected List< List < BDBaseActionResult > > _supportResults = new List< List < BDBaseActionResult > >();

		#endregion

		#region Constructors

		public BDState_SelfAction() {
		}

		#endregion

		#region Properties

        public override Battle.Data.BattleStateType GoToNextState {
			get {
				if(_isFindArray)
					return Battle.Data.BattleStateType.SelfAction;
                return Battle.Data.BattleStateType.SelfActionEnd;
			}
		}

		#endregion

        #region Virtual Methods

        /// <summary>
        /// All attack lists play in parallel with ArrayMainActiveTime passed along, and the restore
        /// lists follow only after that wave, with ArraySupportActiveTime.
        /// </summary>
        protected virtual IEnumerator RunActions() {
            return CoroutineV2.Serial(
                BController.RunActiveActionParallel(_mainResults, BattleParam.ArrayMainActiveTime),
                BController.RunActiveActionParallel(_supportResults, BattleParam.ArraySupportActiveTime)
            );
        }

        #endregion

        #region Implement BDBaseState

        public override void UpdateData(Json param = null) {
            _trackCombo = null;
			_mainResults.Clear();
			_supportResults.Clear();

			var array = BData.Map.GetCanActionArray();
			if (array != null) {
                _trackCombo = BData.Map.PlayCombo(array);
				foreach (var i in BData.Map.GetBlockObjs(array.Indexs)) {
					var ma = i.GetMapObj<Data.BDMapPlayerObj>();
					// Only blocks holding a player object that can attack and has an active take
					// part; other blocks in the array are skipped.
					if (ma != null && ma.BDPlayerObj.IsCanAtk) {
						var ac = ma.BDPlayerObj.GetActive();
						if (ac != null) {
                            var atkResults = new List<BDBaseActionResult>();
                            var supportResults = new List<BDBaseActionResult>();
                            foreach (var j in ac.RunAction())
                            {
                                // Results of any kind other than Attack and Restore are not kept,
                                // so they are neither applied nor shown.
                                switch (j.Kind)
                                {
                                    case BattleActionKind.Attack:
                                        atkResults.Add(j);
                                        break;
                                    case BattleActionKind.Restore:
                                        supportResults.Add(j);
                                        break;
                                }
                            }
                            // Empty lists are not added, so each hero adds at most one list to
                            // each wave.
                            if(atkResults.Count > 0)
                                _mainResults.Add(atkResults);
                            if (supportResults.Count > 0)
                                _supportResults.Add(supportResults);
						}
					}
				}
                // All attack results are applied before any restore result.
                foreach (var i in _mainResults)
					foreach (var j in i)
						j.Run();

                foreach (var i in _supportResults)
                    foreach (var j in i)
                        j.Run();

				_trackStopCombo = new BTrackStopCombo (array);

				_isFindArray = true;
				IsUpdate = true;
			} else {
				_isFindArray = false;
				IsUpdate = false;
			}
		}
		public override string ToString() {
			if (_isFindArray)
				return string.Format (TipSolor ("[我方行動]"));
			return string.Format (TipSolor ("[我方行動]") + "無人行動");
		}

		public override IEnumerator UpdateView() {
			if (_isFindArray)
				return CoroutineV2.Single (BController.MapManager.PlayCombo (_trackCombo))
					.Then (RunActions ());
			return new EmptyRoutine ();
		}

		public override IEnumerator EndUpdateView() {
			if (_isFindArray)
				return _trackStopCombo.Show ();
			return new EmptyRoutine ();
		}

		#endregion
	}
}
