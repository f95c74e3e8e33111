using UnityEngine;

namespace Cyrevio.CoroutineV2Core
{
	/// <summary>
	/// Waits the given seconds of unpaused game time.
	/// </summary>
	public class WaitTimeEnumerator: BaseEnumerator
	{
		private float _time;
		private float _pass;
		private bool _started;

		public WaitTimeEnumerator(float time)
		{
			_time=time;
		}

		public override bool MoveNext()
		{
			if(_stopped) {
				return false;
			}
			if(_paused) {
				return true;
			}
			// Time counts from the frame after the first step.
			if(_started) {
				_pass+=Time.deltaTime;
			}
			_started=true;
			if(_pass<_time) {
				return true;
			}
			Stop(false);
			return false;
		}

		public override void Stop(bool force=true)
		{
			_stopped=true;
			CoroutineExecutor.instance.StopCoroutineAdv(this, force);
		}
	}
}
