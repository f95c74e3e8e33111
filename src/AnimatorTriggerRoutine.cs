using UnityEngine;
using Cyrevio.CoroutineV2Core;

// A wrapper for Unity 4.3's Triggers 
// component that allows the developer to use them in coroutines.

// Use MoveNext to either Start or Continue. Cache this instance to access methods / members like Speed to change speed, SpeedMultiple, Stop(), pause, etc.

public class AnimatorTriggerRoutine : BaseEnumerator 
{
	private enum TriggerState
	{
		None,
		WaitForTrigger, //Set trigger
		Running,        //After a transition from entry node to a state node
		Complete,       //State node where all states are inactive with no next connections, supposedly (until reset)
		Pause
	}

	public Animator animator { get; private set; }

	public float Speed
	{
		get { return _speed; }
		set
		{
			_speed = value;

			// Speed reaches the animator only while Running. Otherwise it is applied when the
			// transition is detected or on unpause.
			if (_state == TriggerState.Running)
				animator.speed = _speed*_speedMultiple;
		}
	}

	public float SpeedMultiple
	{
		get { return _speedMultiple; }
		set
		{
			_speedMultiple = value;

			if (_state == TriggerState.Running)
				animator.speed = _speed * _speedMultiple;
		}
	}

	public override bool isDone
	{
		get { return _state == TriggerState.Complete; }
	}

	public override bool pause
	{
		get { return _state == TriggerState.Pause; }
		set
		{
			// Returns early when done or when the value equals the current pause state, because
			// the XOR is false exactly when nothing would change.
			if( ( isDone == true ) || ( value ^ ( _state == TriggerState.Pause ) ) == false )
			{
				return;
			}

			if( value == true )
			{
				if( _state == TriggerState.Running )
				{
					animator.speed = 0;
				}
				// Remember the pre-pause state so unpausing resumes it. Pausing during
				// WaitForTrigger leaves animator.speed as it is.
				_pauseState = _state;
				_state = TriggerState.Pause;
			}
			else
			{
				_state = _pauseState;
				_pauseState = TriggerState.None;
				
				if( _state == TriggerState.Running )
				{
					animator.speed = _speed*_speedMultiple;
				}
			}
		}
	}
	
	private string _triggerName;
	private float _speed; //Anim speed
	private float _speedMultiple;

	private int _nameHash; //You can check for nameHash to choose different transitions / states for the same anim via anystate transitions, etc

	private TriggerState _state;
	private TriggerState _pauseState;

	public AnimatorTriggerRoutine( Animator animator, string triggerName, float speed, float speedMultiple )
	{
		this.animator = animator;
		_triggerName = triggerName;
		_speed = speed;
		_speedMultiple = speedMultiple;
	}

	public override void Stop(bool force = true)
	{
		_state = TriggerState.Complete;
	}
		
	public override bool MoveNext()
	{
		switch( _state )
		{
			case TriggerState.None:
			{
				animator.SetTrigger( _triggerName );
				_state = TriggerState.WaitForTrigger;
				break;
			}
				
			case TriggerState.WaitForTrigger:
			{
				// The trigger counts as taken only once layer 0 is transitioning and the trigger
				// bool has been consumed.
				if( animator.IsInTransition( 0 ) == true && animator.GetBool( _triggerName ) == false )
				{
					AnimatorStateInfo info = animator.GetNextAnimatorStateInfo( 0 );

					// A target state with zero length completes at once instead of running.
					if( info.length == 0 )
					{
						_state = TriggerState.Complete;
						break;
					}

					animator.speed = _speed*_speedMultiple;
					// Running waits until layer 0's current state is this target state, so earlier
					// states in the transition are ignored.
					_nameHash = info.nameHash;
					_state = TriggerState.Running;
				}
				break;
			}
				
			case TriggerState.Running:
			{
				AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo( 0 );

				if( info.nameHash == _nameHash )
				{
					// In the case where the end of the animation clip maps to the 100% mark, 
					// we need to force the state to complete on < 100%, because Unity AnimationStates 
					// will constantly loop despite how much speed it's given.
					if( info.normalizedTime >= 0.975f )
					{
						Debug.Log( info.normalizedTime );
						_state = TriggerState.Complete;
					}
				}
				break;
			}
				
			case TriggerState.Complete:
			{
				break;
			}
				
			case TriggerState.Pause:
			{
				break;
			}
		}
		// False only once Complete, which ends the coroutine. Paused and waiting states keep
		// returning true without advancing.
		return _state != TriggerState.Complete;
	}
}
