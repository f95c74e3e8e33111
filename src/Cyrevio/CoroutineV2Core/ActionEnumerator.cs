using System;
using UnityEngine;

namespace Cyrevio.CoroutineV2Core
{
	/// <summary>
	/// Calls the action on the first step, then waits delay seconds of unpaused game time.
	/// </summary>
	public class ActionEnumerator: BaseEnumerator
	{
		private Action _action;
		private float _delay;
		private float _pass;
		private bool _called;

		public ActionEnumerator(Action action, float delay)
		{
			_action=action;
			_delay=delay;
		}

		public override bool MoveNext()
		{
			if(_stopped) {
				return false;
			}
			if(_paused) {
				return true;
			}
			if(!_called) {
				_called=true;
				if(_action!=null) {
					_action();
				}
			} else {
				_pass+=Time.deltaTime;
			}
			if(_pass<_delay) {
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
