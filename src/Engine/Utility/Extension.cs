using System;

namespace Engine.Utility
{
    public static class Extension
    {
        /// <summary>
        /// TimerEx.OnTimer hooked to this object: callback every stepTime seconds until
        /// RemoveTimer.
        /// </summary>
        public static ITimer OnTimer(this object target, float stepTime, Action<float> callback)
        {
            return TimerEx.OnTimer(target, stepTime, callback);
        }

        /// <summary>
        /// Removes every timer hooked to this object, as TimerEx.RemoveTimer.
        /// </summary>
        public static void RemoveTimer(this object target)
        {
            TimerEx.RemoveTimer(target);
        }
    }
}
