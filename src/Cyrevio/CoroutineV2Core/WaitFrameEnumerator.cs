/*
 * Counts unpaused MoveNext calls against frame: with frame 2 it returns true twice, then stops
 * itself and returns false; frame 0 stops on the first call, and a paused call returns true
 * without counting.
 */
namespace Cyrevio.CoroutineV2Core
{
	/// <summary>
	/// Waits the given number of unpaused frames.
	/// </summary>
	public class WaitFrameEnumerator: BaseEnumerator
	{
		private int _frame;
		private int _count;

		public WaitFrameEnumerator(int frame)
		{
			_frame=frame;
		}

		public override bool MoveNext()
		{
			if(_stopped) {
				return false;
			}
			if(_paused) {
				return true;
			}
			if(_count<_frame) {
				_count++;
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
