using System;
using System.Collections;

namespace Cyrevio.CoroutineV2Core
{
	/// <summary>
	/// Calls the factory on the first step and then runs the routine it returns, so the routine is
	/// built only when its turn comes.
	/// </summary>
	public class DefferCalcEnumerator: SingleEnumerator
	{
		private Func<IEnumerator> _factory;

		public DefferCalcEnumerator(Func<IEnumerator> routine): base(null)
		{
			_factory=routine;
		}

		public override bool MoveNext()
		{
			if(_factory!=null && !_stopped && !_paused) {
				_routine=_factory();
				_factory=null;
			}
			return base.MoveNext();
		}
	}
}
