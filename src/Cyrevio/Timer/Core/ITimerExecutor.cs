/*
 * Contract for scheduling timer updates after a start delay and tracking server time.
 */
namespace Cyrevio.Timer.Core
{
    internal interface ITimerExecutor
    {
        void AddTimer(ITimerUpdate timer, float startDelay);

        void SetServerTime(double sec);

        double Diff(double serverTime);

        double Add(double sec);
    }
}
