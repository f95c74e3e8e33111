using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cyrevio.Timer.Core
{
    /// <summary>
    /// One hidden executor drives every started timer each frame and keeps the server clock.
    /// While the application quits, Instance gives an ApplicationQuitExecutor so nothing new is
    /// created.
    /// </summary>
    internal class TimerExecutor : MonoBehaviour, ITimerExecutor
    {
        private class DelayedTimer
        {
            public ITimerUpdate timer;
            public float delay;
        }

        private static TimerExecutor _instance;
        private static bool _isQuitting;

        private List<ITimerUpdate> _timers = new List<ITimerUpdate>();
        private List<DelayedTimer> _delayedTimers = new List<DelayedTimer>();
        private ServerTime _serverTime;

        internal static ITimerExecutor Instance
        {
            get
            {
                if (_isQuitting)
                {
                    return new ApplicationQuitExecutor();
                }
                if (_instance == null)
                {
                    var type = typeof(TimerExecutor);
                    var go = new GameObject(type.ToString(), type);
                    DontDestroyOnLoad(go);
                    go.hideFlags = HideFlags.HideAndDontSave;
                    _instance = go.GetComponent<TimerExecutor>();
                }
                return _instance;
            }
        }

        void Awake()
        {
            // Awake runs before the getter assigns _instance, so only later copies go.
            if (_instance != null)
            {
                Destroy(gameObject);
            }
        }

        void OnApplicationQuit()
        {
            _isQuitting = true;
        }

        void Update()
        {
            float ticks = Time.deltaTime;

            foreach (var delayed in _delayedTimers.ToArray())
            {
                delayed.delay -= ticks;
                if (delayed.delay <= 0f)
                {
                    _delayedTimers.Remove(delayed);
                    StartTimer(delayed.timer);
                }
            }

            // A copy, because callbacks may start or stop timers.
            foreach (var timer in _timers.ToArray())
            {
                if (!timer.isStopped)
                {
                    timer.UpdateTimer(ticks);
                }
            }
            _timers.RemoveAll(t => t.isStopped);
        }

        public void AddTimer(ITimerUpdate timer, float startDelay)
        {
            if (startDelay > 0f)
            {
                _delayedTimers.Add(new DelayedTimer { timer = timer, delay = startDelay });
            }
            else
            {
                StartTimer(timer);
            }
        }

        private void StartTimer(ITimerUpdate timer)
        {
            // A timer removed while it waited is not started.
            if (timer.isStopped)
            {
                return;
            }
            timer.StartTimer();
            _timers.Add(timer);
        }

        /// <summary>
        /// Server seconds now; ticks is the server time at the last sync and diff the
        /// realtimeSinceStartup then.
        /// </summary>
        public void SetServerTime(double sec)
        {
            _serverTime = new ServerTime { ticks = sec, diff = Time.realtimeSinceStartup };
        }

        /// <summary>
        /// Seconds from now until serverTime; negative once it has passed.
        /// </summary>
        public double Diff(double serverTime)
        {
            return serverTime - Now;
        }

        /// <summary>
        /// The server time sec seconds from now.
        /// </summary>
        public double Add(double sec)
        {
            return Now + sec;
        }

        private double Now
        {
            get
            {
                // Until the server has sent its time, the device clock stands in.
                if (_serverTime == null)
                {
                    return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                }
                return _serverTime.ticks + (Time.realtimeSinceStartup - _serverTime.diff);
            }
        }
    }
}
