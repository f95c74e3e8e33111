using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public static class StringExtension
{
    public static bool ExIsNullOrEmpty(this string str)
    {
        return string.IsNullOrEmpty(str);
    }

    /// <summary>
    /// Fills the 1-based marks {1}, {2}, ... with the arguments in order:
    /// "{1}:{2}".ExCombineString("05", "30") gives "05:30". Marks without an argument stay.
    /// </summary>
    public static string ExCombineString(this string str, params object[] args)
    {
        if (str == null || args == null)
        {
            return str;
        }

        StringBuilder sb = new StringBuilder(str);
        for (int i = 0; i < args.Length; i++)
        {
            sb.Replace("{" + (i + 1) + "}", Convert.ToString(args[i]));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Drops the extension of the last path part: "textures/ui.png" gives "textures/ui".
    /// </summary>
    public static string ExRemoveExtension(this string str)
    {
        int dot = str.LastIndexOf('.');
        if (dot < 0 || dot < str.LastIndexOf('/'))
        {
            return str;
        }
        return str.Substring(0, dot);
    }

    /// <summary>
    /// MD5 of the UTF-8 bytes as 32 lower-case hex digits.
    /// </summary>
    public static string ExMd5Sum(this string str)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Reads a comma list of numbers and ranges: "1-5,11,13" gives 1, 2, 3, 4, 5, 11, 13.
    /// </summary>
    public static List<int> ExAnalyticsStringNum(this string str)
    {
        List<int> nums = new List<int>();
        if (string.IsNullOrEmpty(str))
        {
            return nums;
        }

        foreach (string part in str.Split(','))
        {
            string item = part.Trim();
            if (item.Length == 0)
            {
                continue;
            }

            int dash = item.IndexOf('-', 1);
            if (dash > 0)
            {
                int from = int.Parse(item.Substring(0, dash));
                int to = int.Parse(item.Substring(dash + 1));
                for (int n = from; n <= to; n++)
                {
                    nums.Add(n);
                }
            }
            else
            {
                nums.Add(int.Parse(item));
            }
        }
        return nums;
    }

    /// <summary>
    /// True when any character is neither a letter nor a digit (spaces and punctuation count).
    /// </summary>
    public static bool ExIncludeSpecialSymbol(this string str)
    {
        foreach (char c in str)
        {
            if (!char.IsLetterOrDigit(c))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The date part of a "yyyyMMddHHmm" time as "yyyy/MM/dd": "201309162119" gives "2013/09/16".
    /// Shorter strings come back unchanged.
    /// </summary>
    public static string ExGetYYYYMMDD(this string str)
    {
        if (str == null || str.Length < 8)
        {
            return str;
        }
        return str.Substring(0, 4) + "/" + str.Substring(4, 2) + "/" + str.Substring(6, 2);
    }
}
