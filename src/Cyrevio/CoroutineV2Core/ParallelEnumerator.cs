using System.Collections;
using System.Collections.Generic;

namespace Cyrevio.CoroutineV2Core
{
	/// <summary>
	/// Starts every routine as its own coroutine on the first step and ends when all have ended.
	/// Plain routines are wrapped in a SingleEnumerator; null routines are skipped.
	/// </summary>
	public class ParallelEnumerator: BaseEnumerator
	{
		private IList<IEnumerator> _source;
		private List<IEnumeratorV2> _routines;

		public ParallelEnumerator(IList<IEnumerator> routines)
		{
			_source=routines ?? new List<IEnumerator>();
		}

		public override bool pause
		{
			get { return _paused; }
			set {
				_paused=value;
				if(_routines!=null) {
					foreach(var routine in _routines) {
						routine.pause=value;
					}
				}
			}
		}

		public override bool MoveNext()
		{
			if(_stopped) {
				return false;
			}
			if(_routines==null) {
				_routines=new List<IEnumeratorV2>();
				foreach(var routine in _source) {
					if(routine!=null) {
						_routines.Add(routine as IEnumeratorV2 ?? new SingleEnumerator(routine));
					}
				}
				foreach(var routine in _routines) {
					routine.pause=_paused;
					routine.Start();
				}
			}
			foreach(var routine in _routines) {
				if(!routine.isDone) {
					return true;
				}
			}
			Stop(false);
			return false;
		}

		public override void Stop(bool force=true)
		{
			_stopped=true;
			if(_routines!=null) {
				foreach(var routine in _routines) {
					if(!routine.isDone) {
						routine.Stop(force);
					}
				}
			}
			CoroutineExecutor.instance.StopCoroutineAdv(this, force);
		}
	}
}
