using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UniLinq;
using Cyrevio.CoroutineV2Core;

/// <summary>
/// V2 版本的協程工具
/// </summary>
public static class CoroutineV2
{
    /// <summary>
    /// Every routine runs on the single CoroutineExecutor instance, not on the caller's component.
    /// </summary>
    public static Coroutine StartCoroutine(IEnumerator routine)
    {
        return CoroutineExecutor.instance.StartCoroutine(routine);
    }

    public static void StopCoroutine(IEnumerator routine)
    {
        CoroutineExecutor.instance.StopCoroutine(routine);
    }

    /// <summary>
    /// 單一協程(原版)
    /// </summary>
    /// <returns>The single.</returns>
    /// <param name="routine">Routine.</param>
    public static IEnumeratorV2 Single(IEnumerator routine)
    {
        return new SingleEnumerator(routine);
    }

    /// <summary>
    /// 執行Action
    /// </summary>
    /// <returns>The action.</returns>
    /// <param name="action">Action.</param>
    /// <param name="delay">延遲時間</param>
    public static IEnumeratorV2 Action(Action action, float delay = 0.0f)
    {
        return new ActionEnumerator(action, delay);
    }

    /// <summary>
    /// 延遲時間
    /// </summary>
    /// <returns>The time.</returns>
    /// <param name="time">Time.</param>
    public static IEnumeratorV2 WaitTime(float time)
    {
        return new WaitTimeEnumerator(time);
    }
    
    /// <summary>
    /// 延遲幀
    /// </summary>
    /// <returns>The frame.</returns>
    /// <param name="frame">Frame.</param>
    public static IEnumeratorV2 WaitFrame(int frame)
    {
        return new WaitFrameEnumerator(frame);
    }

    #region Parallel
    /// <summary>
    /// 平行處理一個或數個協程
    /// </summary>
    /// <returns>The parallel.</returns>
    /// <param name="routines">Routines.</param>
    public static IEnumeratorV2 Parallel(params IEnumerator[] routines)
    {
        // The cast selects the IList overload. Without it this call would bind back to this params
        // overload and recurse forever.
        return Parallel((IList<IEnumerator>)routines);
    }

    /// <summary>
    /// 平行處理一個或數個協程
    /// </summary>
    /// <returns>The parallel.</returns>
    /// <param name="routines">Routines.</param>
    public static IEnumeratorV2 Parallel(IList<IEnumerator> routines)
    {
        // A null list gives a Single wrapping null instead of throwing. One routine skips the
        // parallel wrapper. An empty list still reaches ParallelEnumerator with nothing to run.
        if (routines == null)
            return Single(null);
        if (routines.Count == 1)
            return Single(routines[0]);
        return new ParallelEnumerator(routines);
    }

    /// <summary>
    /// 平行處理協程。<see cref="routines"/>中的協程將延遲至執行時順序決定
    /// </summary>
    /// <returns>The parallel.</returns>
    /// <param name="routines">Routines.</param>
    public static IEnumeratorV2 Parallel(params Func<IEnumerator>[] routines)
    {
        return Parallel((IList<Func<IEnumerator>>)routines);
    }

    /// <summary>
    /// 平行處理協程。<see cref="routines"/>中的協程將延遲至執行時順序決定
    /// </summary>
    /// <returns>The parallel.</returns>
    /// <param name="routines">Routines.</param>
    public static IEnumeratorV2 Parallel(IList<Func<IEnumerator>> routines)
    {
        if (routines == null)
            return Single(null);

        // The factories are not called here. ToList only builds the wrappers, so the count check
        // below counts factories, not routines.
        var cos = routines
            .Select(r => (IEnumerator)new DefferCalcEnumerator(r))
            .ToList();

        if (cos.Count == 1)
            return Single(cos[0]);
        return new ParallelEnumerator(cos);
    }
    #endregion

    #region Serial
    /// <summary>
    /// 順序處理一個或數個協程
    /// </summary>
    /// <returns>The serial.</returns>
    /// <param name="routines">Routines.</param>
    public static IEnumeratorV2 Serial(params IEnumerator[] routines)
    {
        // The cast selects the IList overload. Without it this call would recurse into itself.
        return Serial((IList<IEnumerator>)routines);
    }

    /// <summary>
    /// 順序處理一個或數個協程
    /// </summary>
    /// <returns>The serial.</returns>
    /// <param name="routines">Routines.</param>
    public static IEnumeratorV2 Serial(IList<IEnumerator> routines)
    {
        // Same edge cases as Parallel: null gives Single(null), one routine is returned unwrapped,
        // and an empty list still becomes a SerialEnumerator.
        if (routines == null)
            return Single(null);
        if (routines.Count == 1)
            return Single(routines[0]);
        return new SerialEnumerator(routines);
    }

    /// <summary>
    /// 順序處理協程。<see cref="routines"/>中的協程將延遲至執行時順序決定
    /// </summary>
    /// <returns>The parallel.</returns>
    /// <param name="routines">Routines.</param>
    public static IEnumeratorV2 Serial(params Func<IEnumerator>[] routines)
    {
        // The cast selects the IList overload. Without it this call would recurse into itself.
        return Serial((IList<Func<IEnumerator>>)routines);
    }

    /// <summary>
    /// 順序處理協程。<see cref="routines"/>中的協程將延遲至執行時順序決定
    /// </summary>
    /// <returns>The parallel.</returns>
    /// <param name="routines">Routines.</param>
    public static IEnumeratorV2 Serial(IList<Func<IEnumerator>> routines)
    {
        if (routines == null)
            return Single(null);

        // Wrapping only stores each factory. No routine is created until the serial chain reaches
        // it.
        var cos = routines
            .Select(r => (IEnumerator)new DefferCalcEnumerator(r))
            .ToList();

        if (cos.Count == 1)
            return Single(cos[0]);
        return new SerialEnumerator(cos);
    }
    #endregion

    public static void StopCoroutinesBy(object target, bool force = true)
    {
        CoroutineExecutor.instance.StopCoroutinesAdv(target, force);
    }
}
