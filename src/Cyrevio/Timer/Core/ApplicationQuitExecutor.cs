/*
 * Provides a timer executor that does nothing: AddTimer and SetServerTime ignore their input, and
 * Diff and Add always return 0. ServerTime holds ticks and a diff.
 */
using UnityEngine;

namespace Cyrevio.Timer.Core
{
    internal struct ApplicationQuitExecutor : ITimerExecutor
    {
        public void AddTimer(ITimerUpdate timer, float startDelay)
        {
        }

        public void SetServerTime(double sec)
        {
        }

        public double Diff(double serverTime)
        {
            return default(double);
        }

        public double Add(double sec)
        {
            return default(double);
        }

    }

    class ServerTime
    {
        public double ticks;
        public float diff;
    }
}
