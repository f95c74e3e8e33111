using System.Collections.Generic;
using Cyrevio.Timer.Core;
using UnityEngine;

// For Normal Scripts
public class TimerEx
{

	/// <summary>
	/// Maps each hook object to its timers so RemoveTimer can stop them all in one call.
	/// </summary>
	private static Dictionary<object, List<ITimer>> _hooks = new Dictionary<object, List<ITimer>>();

	// 전체 초
	public static ITimerCircle Count(float totalSec = 0)
	{
		return Count(null, totalSec);
	}
	
	// 사용된 Hook 타겟에 자동으로 Timer 가 메모리 정리 됨
	public static ITimerCircle Count(object hook)
	{
		return Count(hook, 0);
	}

	//  Hook 타겟에 자동으로 Timer 가 메모리 정리 됨
	//  전체 초
	public static ITimerCircle Count(object hook, float totalSec)
	{
		CountTimer timer = new CountTimer(totalSec, hook);
		if (hook != null)
		{
			AddHook(hook, timer);
		}
		return timer;
	}

	public static ITimerCircle Countdown(float totalSec = 0)
	{
		return Countdown(null, totalSec);
	}

	/// <summary>
	/// 事件绑定的对象否则无 tween事件无法自动清除
	/// </summary>
	/// <param name="hook"></param>
	/// <returns></returns>
	public static ITimerCircle Countdown(object hook)
	{
		return Countdown(hook, 0);
	}

	public static ITimerCircle Countdown(object hook, float totalSec)
	{
		CountdownTimer timer = new CountdownTimer(totalSec, hook);
		if (hook != null)
		{
			AddHook(hook, timer);
		}
		return timer;
	}

	// ex. TimerEx.OnTimer(null, 5f, delegate { Debug.Log("OnTimer"); })
	// ex. TimerEx.OnTimer(this, 10f, delegate { Debug.Log("OnTimer") });  // 당신이 사용된 보조 (this)를 죽일 때 즉시 이 타이머가 제거됩니다.
	public static ITimer OnTimer(object target, float stepTime, System.Action<float> callback)
	{
		// An unhooked count timer is created first and bound to target afterwards, so a null
		// target leaves it unmanaged.
		ITimer timer = Count().OnInterval(stepTime, callback);
		if (target != null)
		{
			AddHook(target, timer);
		}
		// Starts after a delay of one stepTime, so the first callback comes at one interval, not
		// at once.
		timer.Start(stepTime);
		return timer;
	}


	public static void RemoveTimer(object target)
	{
		List<ITimer> timers;
		// Throws if target is null, because Dictionary keys cannot be null.
		if (_hooks.TryGetValue(target, out timers))
		{
			// The size is read once, so Remove must not change this list while the loop runs.
			for (int i = 0, size = timers.Count; i < size; i++)
			{
				timers[i].Remove();
			}
			timers.Clear();
			_hooks.Remove(target);
		}
	}

	#region extesnion methods

	/// <summary>
	/// 서버 시간을 초기화합니다. (각주로 사용)
	/// </summary>
	/// <param name="sec"></param>
	public static void SetServerTime(double sec)
	{
		TimerExecutor.Instance.SetServerTime(sec);
	}

	/// <summary>
	/// 서버 시간 기반 현재 시간
	/// </summary>
	/// <param name="sec"></param>
	/// <returns></returns>
	public static double Add(double sec)
	{
		return TimerExecutor.Instance.Add(sec);
	}


	/// <summary>
	/// 주어진 시간에서 지금까지의 차이
	/// </summary>
	public static double Diff(double serverTime)
	{
		return TimerExecutor.Instance.Diff(serverTime);
	}

	/// <summary>
	/// 주어진 시간부터 우붕 올림
	/// </summary>
	public static int CeilDiff(double serverTime)
	{
		// The double is cast to float before rounding up, e.g. a diff of 2.1 gives 3 and -0.5
		// gives 0.
		return Mathf.CeilToInt((float)TimerExecutor.Instance.Diff(serverTime));
	}

	/// <summary>
	/// 시계가 결합되어 있고, 시계가 목표 개체의 수명주기에 묶여있을 때 자동으로 파괴됩니다.
	/// </summary>
	private static void AddHook(object target, ITimer timer)
	{
		List<ITimer> timers;
		if (!_hooks.TryGetValue(target, out timers))
		{
			timers = new List<ITimer>();
			_hooks.Add(target, timers);
		}

		// The same timer is never added twice under one hook, so Remove runs once per timer.
		if (!timers.Contains(timer))
		{
			timers.Add(timer);
		}
	}

	#endregion
}
