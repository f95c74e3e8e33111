/*
 * Small IList helpers: add while skipping nulls, remove and return by index, test for any shared
 * item, and make a shallow List copy.
 */
using System;
using System.Collections.Generic;

public static class ListExtension
{
    public static void ExAdd<T>(this IList<T> list, T item)
    {
        // For value types this check is always true, so only null references are skipped.
        if (item != null == true)
        {
            list.Add(item);
        }
    }

    public static T ExRemoveAt<T>(this IList<T> list,int index)
    {
        // An out-of-range index throws from the indexer before anything is removed.
        T item = list[index];
        list.RemoveAt(index);
        return item;
    }

    public static bool ExContainsWithList<T>(this IList<T> list, IList<T> targetList)
    {
        // Each item is checked with Contains, so the cost is list size times targetList size. An
        // empty list returns false.
        for (int i = 0; i < list.Count; i++)
        {
            if (targetList.Contains(list[i]) == true)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A new list with the same items (a shallow copy).
    /// </summary>
    public static List<T> Clone<T>(this List<T> list)
    {
        return new List<T>(list);
    }
}
