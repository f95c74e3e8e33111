/*
 * Array extension helpers that each handle a null or zero-length array first with a fixed result
 * instead of throwing. ForEach and TrueForAll reuse ExIsNullOrEmpty for that check.
 */
using System;

public static class ArrayExtension
{
    // 取得陣列中隨機一個元素
    public static T ExGetRandom1<T>(this T[] array)
    {
        // 如果陣列為 null 或是 陣列長度 為 0
        if (array == null || array.Length == 0)
        {
            return default(T);
        }

        // 取得隨機 Index
        int index = UnityEngine.Random.Range(0, array.Length);
        // The int overload of Random.Range leaves out its upper bound, so for a length of 3 the
        // index is 0, 1 or 2 and stays inside the array.
        return array[index];
    }

    // 陣列轉換成字串依使用 连接字元 进行字符串拼接
    public static string ExJoin<T>(this T[] array, string separator)
    {
        if (array == null)
        {
            return "null";
        }

        if (array.Length == 0)
        {
            return string.Empty;
        }

        if (separator == null)
        {
            separator = string.Empty;
        }

        int length = array.Length;
        string[] temp = new string[length];

        for (int i = 0; i < length; i++)
        {
            // Null elements become "null" here instead of throwing in ToString. A null array as a
            // whole also yields "null", while an empty one yields an empty string.
            temp[i] = array[i] == null ? "null" : array[i].ToString();
        }

        return string.Join(separator, temp);
    }

    // 重置陣列中的值
    public static void ExResetValue<T>(this T[] array)
    {
        if (array == null || array.Length == 0)
        {
            return;
        }

        for (int i = 0; i < array.Length; i++)
        {
            array[i] = default(T);
        }
    }

    // 檢查陣列是否是 Null 或是 陣列長度是不是 0
    public static bool ExIsNullOrEmpty<T>(this T[] array)
    {
        return array == null || array.Length == 0;
    }

    // 執行 callback
    public static void ForEach<T>(this T[] array, Action<T> callback)
    {
        if (ExIsNullOrEmpty<T>(array))
        {
            return;
        }
        for (int i = 0; i < array.Length; i++)
        {
            callback(array[i]);
        }
    }

    // 檢查陣列中是否「全部」符合 callback 條件
    public static bool TrueForAll<T>(this T[] array, Func<T, bool> callback)
    {
        // A null or empty array does not count as all true, so it returns false. Otherwise the
        // loop stops at the first failing element, and later callbacks do not run.
        if (ExIsNullOrEmpty<T>(array))
        {
            return false;
        }

        bool result = true;

        for (int i = 0; i < array.Length; i++)
        {
            result = result && callback(array[i]);

            if (result == false)
            {
                return false;
            }
        }

        return true;
    }
}
