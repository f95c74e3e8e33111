/*
 * Fires one Animator trigger in the constructor and exposes it as an enumerator step that keeps
 * running while the trigger is still set or while layer 0's current state is below loopTime in
 * normalized time. Pausing freezes the Animator by setting its speed to zero and restores the
 * saved speed on resume. Stop only marks the routine finished and leaves the Animator untouched.
 */
using UnityEngine;

/// <summary>
/// 播放一次Animator中的一个Trigger，并且等待该Trigger以及Animator所有状态播放完毕；
/// </summary>
public class AnimatorRoutine : Cyrevio.CoroutineV2Core.BaseEnumerator
{
    private readonly Animator animator;
    private readonly string triggerName;
    private readonly float loopTime;
    private float _normalSpeed;
    private bool _hasNext = true;

    public AnimatorRoutine(Animator animator, string triggerName, float loopTime = 1.0f)
    {
        this.animator = animator;
        this.triggerName = triggerName;
        this.loopTime = loopTime;

        animator.SetTrigger(triggerName);
    }

    public override bool pause
    {
        set
        {
            // The speed is saved only on a real change, so setting pause to true twice cannot
            // overwrite the saved speed with zero.
            if (_paused != value)
            {
                if (value)
                {
                    _normalSpeed = animator.speed;
                    animator.speed = 0f;
                }
                else
                {
                    animator.speed = _normalSpeed;
                }
            }
            _paused = value;
        }
    }

    public override void Stop(bool force = true)
    {
        _stopped = true;
    }

    public override bool MoveNext()
    {
        if (_stopped)
        {
            return false;
        }
        if (_paused)
            return true;

        // normalizedTime counts completed passes of the clip, so the default loopTime of 1.0 waits
        // for one play and 2.0 waits for two loops.
        if (animator.GetBool(this.triggerName) || this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime <
            this.loopTime)
        {
            return true;
        }
        else
        {
            _stopped = true;
            return false;
        }
    }
}
