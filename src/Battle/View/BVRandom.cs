/*
 * Implements IBRandom on top of RandomEx.GetInt. GetOne and GetMulti pass the list count as the
 * upper bound when picking an index, and GetMultiNoRepeat shuffles by random sort keys.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Battle.Data;
using UniLinq;

namespace Battle.View
{
    public class BVRandom : IBRandom
    {
        public int GetProb()
        {
            return RandomEx.GetInt(0, 100);
        }

        public int GetInt(int min = 0, int max = 1000)
        {
            return RandomEx.GetInt(min, max);
        }

        public bool IsProbability(int number)
        {
            // Treats number as a percentage: 30 is true when the draw from 0 to 100 is below 30.
            return GetInt(0, 100) < number;
        }

        public T GetOne<T>(List<T> items)
        {
            if (items == null || items.Count == 0)
            {
                return default(T);
            }
            return items[GetInt(0, items.Count)];
        }

        public List<T> GetMultiNoRepeat<T>(int num, List<T> items)
        {
            // Orders the list by a random key per element, then takes num, so no position repeats
            // and fewer than num come back from a shorter list.
            return items.OrderBy(x => GetInt()).Take(num).ToList();
        }

        public List<T> GetMulti<T>(int num, List<T> items)
        {
            List<T> result = new List<T>();
            int count = items.Count;
            for (int i = 0; i < num; i++)
            {
                // Draws with replacement, so the same item can appear more than once.
                result.Add(items[GetInt(0, count)]);
            }
            return result;
        }
    }
}
