/*
 * Rebuilds a saved battle: UpdateData keeps the saved list, and UpdateView replays each entry into
 * BData, then restores all managers and starts the battle music.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Battle.Data;

namespace Battle
{
	public class BDState_Restore:BDBaseState {
		#region Fields
		Json _saveData;
		#endregion

		#region Constructors

		public BDState_Restore() {

		}

		#endregion

		#region Implement BDBaseState

		public override void UpdateData(Json param = null) {
			_saveData = param;
			IsUpdate = true;
		}
		public override string ToString() {
			return string.Format (TipSolor ("[戰鬥回復]") + string.Empty);
		}

		public override IEnumerator UpdateView() {

			// Each entry holds a state type as an int at 0 and its param at 1; yielding null after
			// each spreads the replays over frames.
			foreach (var i in _saveData) {
				BData.RunReplay((BattleStateType)(int) i.Value[0],
							   i.Value[1]);
				yield return null;
			}

			yield return CoroutineV2.Single (BController.RestoreAllManager ()).Start ();

      BController.PlayBattleMusic();
    }

    #endregion
  }
}
