using System.Collections;

namespace Cyrevio.CoroutineV2Core
{
	/// <summary>
	/// Runs one routine as Unity would: each step hands the routine's yield to the caller, so
	/// waits and nested routines work as usual. A null routine ends at once.
	/// </summary>
	public class SingleEnumerator: BaseEnumerator
	{
		protected IEnumerator _routine;
		private object _current;

		public SingleEnumerator(IEnumerator routine)
		{
			_routine=routine;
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
				var v2=_routine as IEnumeratorV2;
				if(v2!=null) {
					v2.pause=value;
				}
			}
		}

		public override bool MoveNext()
		{
			_current=null;
			if(_stopped) {
				return false;
			}
			// A paused routine waits a frame per step without advancing.
			if(_paused) {
				return true;
			}
			if(_routine!=null && _routine.MoveNext()) {
				_current=_routine.Current;
				return true;
			}
			Stop(false);
			return false;
		}

		public override void Stop(bool force=true)
		{
			_stopped=true;
			var v2=_routine as IEnumeratorV2;
			if(v2!=null && !v2.isDone) {
				v2.Stop(force);
			}
			CoroutineExecutor.instance.StopCoroutineAdv(this, force);
		}
	}
}
