namespace Cyrevio.Timer.Core
{
    /// <summary>
    /// What the executor drives: StartTimer once when the start delay has passed, then
    /// UpdateTimer with each frame's seconds until the timer is stopped.
    /// </summary>
    internal interface ITimerUpdate
    {
        bool isStopped { get; }

        void StartTimer();

        void UpdateTimer(float ticks);
    }
}
