namespace Battle {
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	public class BTrackSetMonsterAction : BTrack {
	
		public BTrackSetMonsterAction () {

		}

        public override IEnumerator Show()
        {
            // Playback of this step lasts exactly as long as the monster manager's coroutine for
            // this track's Data.
            return BController.MonsterManager.SetActions(Data);
        }

    }
}
