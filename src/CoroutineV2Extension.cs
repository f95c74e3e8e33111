using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// CoroutineV2 as extension methods: routine.Single(), routines.Parallel(), routines.Serial(),
/// owner.StopCoroutinesBy().
/// </summary>
public static class CoroutineV2Extension
{
    public static IEnumeratorV2 Single(this IEnumerator routine)
    {
        return CoroutineV2.Single(routine);
    }

    public static IEnumeratorV2 Serial(this IEnumerator routine)
    {
        return CoroutineV2.Serial(routine);
    }

    public static IEnumeratorV2 Parallel(this IList<IEnumerator> routines)
    {
        return CoroutineV2.Parallel(routines);
    }

    public static IEnumeratorV2 Serial(this IList<IEnumerator> routines)
    {
        return CoroutineV2.Serial(routines);
    }

    public static IEnumeratorV2 Serial(this IList<Func<IEnumerator>> routines)
    {
        return CoroutineV2.Serial(routines);
    }

    /// <summary>
    /// Stops the coroutines started with this object as their target, as CoroutineV2.StopCoroutinesBy.
    /// </summary>
    public static void StopCoroutinesBy(this object target, bool force = true)
    {
        CoroutineV2.StopCoroutinesBy(target, force);
    }
}
