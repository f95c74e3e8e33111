namespace Battle {
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	public class BTrackSetMonsterAction : BTrack {
	
		public BTrackSetMonsterAction () {
			// Monsters whose cooldown ran out pick their next action here; Data lists their order ids.
			this.Data = this.BData.Monster.SetActions();
		}

		public override string ToString()
		{
			return string.Format("[設定怪物動作]:\n{0}", this.Data.ToString());
		}

        public override IEnumerator Show()
        {
            // Playback of this step lasts exactly as long as the monster manager's coroutine for
            // this track's Data.
            return BController.MonsterManager.SetActions(Data);
        }

    }
}
