/*
 * Timers that advance by a supplied tick and fire callbacks registered as counters. The Timer base
 * holds the total duration, a cycle length (circleSec, which defaults to the whole duration) and
 * the counter list filled by the On* methods, and Start hands the timer to TimerExecutor with an
 * optional delay. CountTimer reports elapsed values, while CountdownTimer reports remaining ones.
 * Each UpdateTimer adds the tick to totalPass and circlePass, fires every counter whose own pass
 * reached its interval, then wraps circle time and calls Remove once total time is reached. Remove
 * clears and nulls the counter list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Cyrevio.Timer.Core
{
	/// <summary>
	/// One registered callback. pass accumulates ticks and the callback fires when pass reaches
	/// interval. isRemoved defers the actual removal to the next update.
	/// </summary>
	internal class Counter
	{
		public float interval;
		public Action<float> callback;
		public CounterType Type;
		public float pass;
		public bool isRemoved;

		private float _digits = 0;

		public float digits
		{
			get
			{
				// Zero marks the value as not yet computed. The result is ten to the number of
				// decimals in interval's string form, and reported values are rounded to that
				// precision. Example: 0.25 gives "0.25", so 4-1-1=2 and the result is 100. For 1,
				// IndexOf returns -1, clamped to 0, so 1-0-1=0 and the result is 1.
				if(_digits == 0)
				{
					string str = this.interval.ToString();
					_digits = Mathf.Pow(10f, (float)(str.Length - Mathf.Max(str.IndexOf('.'), 0) - 1));
				}

				return _digits;
			}
		}
	}

	/// <summary>
	/// 正數型計數器。一開始便會觸發一次事件
	/// </summary>
	public class CountTimer : Timer
	{
		public CountTimer(float totalSec, object hook) : base(totalSec, hook) { }

		/// <summary>
		/// Resets the elapsed values but not each counter's pass, then immediately reports 0 to
		/// interval-type counters.
		/// </summary>
		public override void StartTimer()
		{
			totalPass = 0;
			circlePass = 0;
			circleCount = 0;

			for (int i = 0, total = counters.Count; i < total; i++)
			{
				Counter c = counters[i];
				if (c.Type == CounterType.Interval || c.Type == CounterType.CircleInterval)
					c.callback(0);
			}
		}

		public override void UpdateTimer(float ticks)
		{
			if (pause)
				return;

			totalPass += ticks;
			circlePass += ticks;
			List<Counter> removeList = new List<Counter>();
			// total is read once, so counters added by a callback during this update are first
			// visited on the next one.
			for (int i = 0, total = counters.Count; i < total; i++)
			{
				// A callback that calls Remove nulls the list, and the update stops at once.
				if (counters == null)
					return;
				Counter c = counters[i];

				if (c.isRemoved)
				{
					removeList.Add(c);
					continue;
				}

				c.pass += ticks;
				// At most one firing per counter per update; the modulo keeps the overshoot.
				// Example: interval 1, pass 0.6, tick 0.7 gives 1.3, fires once, and pass becomes
				// 0.3.
				if(c.pass >= c.interval)
				{
					switch (c.Type)
					{
                        case CounterType.Interval:       
                            // Elapsed time is clamped to totalSeconds. Example: total 10,
                            // totalPass 10.02, digits 1 reports 10.
                            float pass1 = totalPass >= totalSeconds ? totalSeconds : totalPass;                 
                            c.callback(Mathf.Round(pass1 * c.digits) / c.digits);
                            break;

                        case CounterType.CircleInterval:                          
                            // circlePass is not wrapped yet at this point, hence the modulo.
                            // Example: circleSec 3, circlePass 3.2 reports 0.2.
                            float circle3 = totalPass >= totalSeconds ? totalSeconds : circlePass;             
                            circle3 = circle3 >= circleSec ? circle3 % (circleSec) : circle3;  
                            c.callback(Mathf.Round(circle3 * c.digits) / c.digits);
                            break;

						case CounterType.CircleComplete:
							// Whole cycles finished since the last wrap, capped so the running
							// circleCount never exceeds maxCircleCount. Example: circleSec 2,
							// circlePass 4.1 gives 2. The local variable hides the property.
							float circleCount = Mathf.Min((float)(int)(circlePass / circleSec), maxCircleCount - this.circleCount);
							this.circleCount += circleCount;
							c.callback(circleCount);
							break;

						case CounterType.Complete:
							c.callback(Mathf.Round(totalPass * c.digits) / c.digits);
							break;
					}

					if (c.pass >= c.interval)
						c.pass = c.pass % c.interval;
				}
			}

			// Wrapping happens after the counters so that the circle callbacks saw the unwrapped
			// value.
			if (circlePass >= circleSec)
				circlePass = circlePass % circleSec;

			// Reaching the total removes the whole timer, so flagged counters need no separate
			// removal.
			if (totalPass >= totalSeconds)
				Remove();
			else if (removeList.Count > 0)
			{
				for (int i = 0; i < removeList.Count; i++)
					counters.Remove(removeList[i]);
			}
		}
	}

	/// <summary>
	/// 負數型計數器。一開始不會有任何反應
	/// </summary>
	public class CountdownTimer : Timer
	{
		public CountdownTimer(float totalSec, object hook) : base(totalSec, hook) { }

		/// <summary>
		/// Emits the full duration and the full cycle as initial values for the countdown display.
		/// </summary>
		public override void StartTimer()
		{
			totalPass = 0;
			circlePass = 0;
			circleCount = 0;

			for (int i = 0, total = counters.Count; i < total; i++)
			{
				Counter c = counters[i];
				switch (c.Type)
				{
					case CounterType.Interval:
						c.callback(totalSeconds);
						break;

					case CounterType.CircleInterval:
						c.callback(circleSec);
						break;
				}
			}
		}

		public override void UpdateTimer(float ticks)
		{
			if (pause)
				return;
			totalPass += ticks;
			circlePass += ticks;

			List<Counter> removeList = new List<Counter>();
			for (int i = 0, total = counters.Count; i < total; i++)
			{
				if (counters == null)
					return;
				Counter c = counters[i];

				if (c.isRemoved)
				{
					removeList.Add(c);
					continue;
				}

				c.pass += ticks;
				if(c.pass >= c.interval)
				{
					switch (c.Type)
					{
						case CounterType.Interval:
							// Remaining time, never below 0. Example: total 10, totalPass 3.2,
							// digits 1 gives 6.8, which rounds to 7.
							float pass1 = Mathf.Max(totalSeconds - totalPass, 0f);
							c.callback(Mathf.Round(pass1 * c.digits) / c.digits);
							break;

						case CounterType.CircleInterval:
							// Time left in the current cycle; it drops to 0 once total time is
							// reached. Example: circleSec 5, circlePass 6 gives 1, so 4 is
							// reported.
							float circle3 = circlePass >= circleSec ? circlePass % circleSec : circlePass;
							circle3 = totalPass >= totalSeconds ? circleSec : circle3;
							circle3 = circleSec - circle3;
							c.callback(Mathf.Round(circle3 * c.digits) / c.digits);
							break;

						case CounterType.CircleComplete:
							float circleCount = Mathf.Min((float)(int)(circlePass / circleSec), maxCircleCount - this.circleCount);
							this.circleCount = this.circleCount + circleCount;
							c.callback(circleCount);
							break;

						case CounterType.Complete:
							c.callback(Mathf.Round(totalPass * c.digits) / c.digits);
							break;
					}

					if (c.pass >= c.interval)
						c.pass = c.pass % c.interval;
				}
			}

			if (circlePass >= circleSec)
				circlePass = circlePass % circleSec;

			if (totalPass >= totalSeconds)
				Remove();
			else if (removeList.Count > 0)
			{
				for (int i = 0; i < removeList.Count; i++)
					counters.Remove(removeList[i]);
			}
		}
	}

    #region Base
	public abstract class Timer : ITimerUpdate, ITimer, ITimerCircle
	{
		public abstract void StartTimer();
		public abstract void UpdateTimer(float ticks);

		/// <summary>
		/// A non-positive sec means float.MaxValue, which is effectively unlimited. The cycle
		/// starts equal to the whole duration, so maxCircleCount is 1.
		/// </summary>
		public Timer(float sec, object hook)
		{
			this.hook = hook;
			_totalSeconds = (sec <= 0f ? float.MaxValue : sec);
			this.circleSec = this._totalSeconds;
			this.maxCircleCount = 1;
			this.counters = new List<Counter>();
		}

		/// <summary>
		/// 是否暫停
		/// </summary>
		/// <value><c>true</c> if pause; otherwise, <c>false</c>.</value>
		public bool pause { get; set;	}

		/// <summary>
		/// 是否已啟動
		/// </summary>
		/// <value><c>true</c> if is started; otherwise, <c>false</c>.</value>
		public bool isStarted { get; private set; }

		/// <summary>
		/// 是否已停止
		/// </summary>
		/// <value><c>true</c> if is stopped; otherwise, <c>false</c>.</value>
		public bool isStopped { get ; private set;	}

		private float _totalSeconds;

		/// <summary>
		/// 總時間
		/// </summary>
		public float totalSeconds
		{
			get
			{
				return _totalSeconds;
			}
			set
			{
				// The elapsed values are shifted by the change so that remaining time stays the
				// same. Example: shrinking from 10 to 8 with totalPass 5 makes totalPass 3, and 5
				// seconds are still left.
				float totalDiff = totalSeconds - value;
				float circleDiff = 0;

                _totalSeconds = value;

                // A cycle longer than the new total, or non-positive, is clipped to the total.
                // circleDiff is nonzero only in that case.
                if (circleSec <= 0 || circleSec > value)
				{
					circleDiff = circleSec - value;
					circleSec = value;
				}

				maxCircleCount = (int)(value / circleSec);
				FixCounters(totalDiff, circleDiff);
			}
		}
			
		/// <summary>
		/// 設定循環間隔
		/// </summary>
		/// <param name="sec">Sec.</param>
		public ITimer Circle(float sec)
		{
			// A non-positive sec, or one above the total, falls back to the total. Example: total
			// 10, cycle 10, Circle(3) shifts circlePass by 7 and sets maxCircleCount to 3.
			float circleDiff = circleSec - ((sec <= 0f || sec > totalSeconds) ? totalSeconds : sec);

			circleSec = (sec <= 0f || sec > totalSeconds) ? totalSeconds : sec;
			maxCircleCount = (int)(totalSeconds / circleSec);

			FixCounters(0f, circleDiff);

			return this;
		}

		/// <summary>
		/// 監聽每秒事件
		/// </summary>
		/// <param name="callback">Callback.</param>
		public ITimer On1Second(Action<float> callback)
		{
			// Starting pass at the current elapsed time lines firings up with whole elapsed
			// seconds. Example: added at 0.4, it fires 0.6 seconds later.
			counters.Add(new Counter{ pass=totalPass, interval = 1f, callback = callback, Type = CounterType.Interval});
			return this;
		}

		/// <summary>
		/// 監聽固定時間間隔事件
		/// </summary>
		/// <param name="sec">Sec.</param>
		/// <param name="callback">Callback.</param>
		public ITimer OnInterval(float sec,Action<float> callback)
		{
			counters.Add(new Counter { pass = totalPass, interval = sec, callback = callback, Type = CounterType.Interval});
			return this;
		}

		/// <summary>
		/// 監聽計時結束事件
		/// </summary>
		/// <param name="callback">Callback.</param>
		public ITimer OnCompleted(Action<float> callback)
		{
			counters.Add(new Counter{ pass=totalPass, interval = totalSeconds, callback = callback, Type = CounterType.Complete});
			return this;
		}

		/// <summary>
		/// 監聽每一圈的每秒事件
		/// </summary>
		/// <param name="callback">Callback.</param>
		public ITimer OnCircle1Second(Action<float> callback)
		{
			counters.Add(new Counter { pass = circlePass, interval = 1f, callback = callback, Type = CounterType.CircleInterval});
			return this;
		}

		/// <summary>
		/// 監聽每一圈的固定時間間隔間
		/// </summary>
		/// <param name="sec">Sec.</param>
		/// <param name="callback">Callback.</param>
		public ITimer OnCircleInterval(float sec,Action<float> callback)
		{
			counters.Add(new Counter { pass = circlePass, interval = sec, callback = callback, Type = CounterType.CircleInterval});
            return this;
		}

		/// <summary>
		/// 循環事件
		/// </summary>
		/// <param name="callback">Callback.</param>
		public ITimer OnCircleCompleted(Action<float> callback)
		{
			// The interval is captured now; FixCounters updates it if the cycle or the total
			// changes later.
			counters.Add(new Counter { pass = circlePass, interval = circleSec, callback = callback, Type = CounterType.CircleComplete});
			return this;
		}

		/// <summary>
		/// 啟動
		/// </summary>
		public ITimer Start(float delaySec = 0)
		{
			// A timer starts at most once and cannot restart after Remove.
			if (isStopped || isStarted)
				return this;
			isStarted = true;

			TimerExecutor.Instance.AddTimer(this, delaySec);
            return this;
		}

		/// <summary>
		/// 移除
		/// </summary>
		public void Remove()
		{
			if (isStopped)
				return;
			isStopped = true;

			counters.Clear();
			counters = null;
		}
			
		/// <summary>
		/// 移除指定事件
		/// </summary>
		public void RemoveEvent(Action<float> callback)
		{
			if (counters == null || counters.Count == 0)
				return;

			// Flagging instead of deleting keeps the update loop's indices valid when this is
			// called from a callback. Flagged entries are dropped at the end of the next update.
			var removeList = counters.Where(r => r.callback == callback);
			foreach (var item in removeList)
				item.isRemoved = true;
		}

		/// <summary>
		/// 魂
		/// </summary>
		protected object hook { get; private set; }

		/// <summary>
		/// 計數中計數器
		/// </summary>
		internal List<Counter> counters { get; private set; }

		/// <summary>
		/// 循環時間
		/// </summary>
		protected float circleSec { get; private set;}

		/// <summary>
		/// 總計數時間
		/// </summary>
		protected float totalPass { get; set; }

		/// <summary>
		/// 循環時間
		/// </summary>
		protected float circlePass { get; set; }

		/// <summary>
		/// 循環付數
		/// </summary>
		protected float circleCount { get; set; }

		/// <summary>
		/// 最大循環計數
		/// </summary>
		protected int maxCircleCount;

		/// <summary>
		/// 當時間總時間修改時修復時間
		/// </summary>
		/// <param name="totalDiff">Total diff.</param>
		/// <param name="circleDiff">Circle diff.</param>
		private void FixCounters(float totalDiff, float circleDiff)
		{
			// Only Complete and CircleComplete counters take the new pass and interval. Interval
			// counters keep their own settings.
			totalPass -= totalDiff;
			circlePass -= circleDiff;

			if (counters == null || counters.Count == 0)
				return;

			foreach (var counter in counters)
			{
				switch (counter.Type)
				{
					case CounterType.CircleComplete:
						counter.pass -= circleDiff;
						counter.interval = circleSec;
						break;

					case CounterType.Complete:
						counter.pass -= totalDiff;
						counter.interval = totalSeconds;
						break;
				}
			}
		}
    }
    #endregion
}
