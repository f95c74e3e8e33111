using System;
using UnityEngine;

/// <summary>
/// Log helpers. The arguments are joined without separators into one message, so
/// Log("count:", 3) logs "count:3".
/// </summary>
public static class DebugEx
{
    public static void Log(params object[] args)
    {
        Debug.Log(Combine(args));
    }

    public static void LogWarning(params object[] args)
    {
        Debug.LogWarning(Combine(args));
    }

    public static void LogError(params object[] args)
    {
        Debug.LogError(Combine(args));
    }

    private static string Combine(object[] args)
    {
        // A single null argument arrives as a null array.
        if (args == null)
        {
            return "Null";
        }
        return string.Concat(args);
    }
}
