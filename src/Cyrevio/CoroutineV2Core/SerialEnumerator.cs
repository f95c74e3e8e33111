using System.Collections;
using System.Collections.Generic;

namespace Cyrevio.CoroutineV2Core
{
	/// <summary>
	/// Runs the routines one after another, handing each yield to the caller as SingleEnumerator
	/// does. Null routines are skipped.
	/// </summary>
	public class SerialEnumerator: BaseEnumerator
	{
		private IList<IEnumerator> _routines;
		private int _index;
		private object _current;

		public SerialEnumerator(IList<IEnumerator> routines)
		{
			_routines=routines ?? new List<IEnumerator>();
		}

		public override object Current
		{
			get { return _current; }
		}

		public override bool pause
		{
			get { return _paused; }
			set {
				_paused=value;
				foreach(var routine in _routines) {
					var v2=routine as IEnumeratorV2;
					if(v2!=null) {
						v2.pause=value;
					}
				}
			}
		}

		public override bool MoveNext()
		{
			_current=null;
			if(_stopped) {
				return false;
			}
			if(_paused) {
				return true;
			}
			// A finished routine hands over to the next one within the same step.
			while(_index<_routines.Count) {
				var routine=_routines[_index];
				if(routine!=null && routine.MoveNext()) {
					_current=routine.Current;
					return true;
				}
				_index++;
			}
			Stop(false);
			return false;
		}

		public override void Stop(bool force=true)
		{
			_stopped=true;
			if(_index<_routines.Count) {
				var v2=_routines[_index] as IEnumeratorV2;
				if(v2!=null && !v2.isDone) {
					v2.Stop(force);
				}
			}
			CoroutineExecutor.instance.StopCoroutineAdv(this, force);
		}
	}
}
