// Stand-in for UniLinq (Unity's AOT-safe copy of LINQ): the query methods the game calls, handed on to System.Linq.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UniLinq
{
    public static class Enumerable
    {
        public static IEnumerable<TSource> Where<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate) => System.Linq.Enumerable.Where(source, predicate);

        public static IEnumerable<TResult> Select<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector) => System.Linq.Enumerable.Select(source, selector);

        public static List<TSource> ToList<TSource>(this IEnumerable<TSource> source) => System.Linq.Enumerable.ToList(source);

        public static TSource[] ToArray<TSource>(this IEnumerable<TSource> source) => System.Linq.Enumerable.ToArray(source);

        public static int Count<TSource>(this IEnumerable<TSource> source) => System.Linq.Enumerable.Count(source);

        public static TSource FirstOrDefault<TSource>(this IEnumerable<TSource> source) => System.Linq.Enumerable.FirstOrDefault(source);

        public static TSource FirstOrDefault<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate) => System.Linq.Enumerable.FirstOrDefault(source, predicate);

        public static IEnumerable<TSource> Take<TSource>(this IEnumerable<TSource> source, int count) => System.Linq.Enumerable.Take(source, count);

        public static IOrderedEnumerable<TSource> OrderBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector) => System.Linq.Enumerable.OrderBy(source, keySelector);

        public static IOrderedEnumerable<TSource> OrderByDescending<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector) => System.Linq.Enumerable.OrderByDescending(source, keySelector);

        public static IOrderedEnumerable<TSource> ThenBy<TSource, TKey>(this IOrderedEnumerable<TSource> source, Func<TSource, TKey> keySelector) => System.Linq.Enumerable.ThenBy(source, keySelector);

        public static IOrderedEnumerable<TSource> ThenByDescending<TSource, TKey>(this IOrderedEnumerable<TSource> source, Func<TSource, TKey> keySelector) => System.Linq.Enumerable.ThenByDescending(source, keySelector);
    }
}
