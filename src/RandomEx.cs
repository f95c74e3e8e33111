using UnityEngine;

/// <summary>
/// Random helpers on Unity's generator.
/// </summary>
public static class RandomEx
{
    /// <summary>
    /// min is inclusive and max exclusive, as in Random.Range: GetInt(0, count) is a valid index.
    /// </summary>
    public static int GetInt(int min, int max)
    {
        return Random.Range(min, max);
    }

    /// <summary>
    /// One of the given values, each equally likely.
    /// </summary>
    public static T GetOne<T>(params T[] values)
    {
        return values[Random.Range(0, values.Length)];
    }

    public static bool GetBool()
    {
        return Random.Range(0, 2) == 1;
    }
}
