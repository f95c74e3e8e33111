/*
 * Wraps the MT19937 generator with random helpers for the game: integer ranges with an exclusive
 * upper bound, percentage rolls, picks from lists and a weighted choice among four attributes.
 */
using System;
using System.Collections.Generic;
using UniLinq;
using MT19937;

namespace Battle.Data
{
    public class BDRandom : MT, IBRandom
    {
        public BDRandom(ulong seed) : base(seed)
        {
            Seed = seed;
        }

        public ulong Seed { get; private set; }

        public int GetProb()
        {
            return GetInt(0, 100);
        }

        public int GetInt(int min = 0, int max = 1000)
        {
            // rand includes both ends, so lowering max makes the bound exclusive: GetInt(0, 100)
            // draws from 0 to 99.
            max--;// rand max not include
            // An empty range such as GetInt(5, 5) collapses to min instead of passing rand a
            // reversed range.
            if (max < min) max = min;
            return rand(min, max);
        }

        public bool IsProbability(int number)
        {
            return GetInt(0, 100) < number; ;
        }

        public T GetOne<T>(List<T> items)
        {
            if (items == null || items.Count == 0)
                return default(T);
            else
                return items[GetInt(0, items.Count)];
        }

        public List<T> GetMultiNoRepeat<T>(int num, List<T> items)
        {
            // Each element gets a random sort key, so the first num results come from distinct
            // positions in the list.
            return items.OrderBy(x => GetInt()).Take(num).ToList();
        }

        public List<T> GetMulti<T>(int num, List<T> items)
        {
            List<T> results = new List<T>();
            int max = items.Count;

            for (int i = 0; i < num; i++)
                results.Add(items[GetInt(0, max)]);

            return results;
        }

        public PlayerAttribute GetAttribute(int blue, int red, int green, int yellow)
        {
            var ramdomNum = GetInt(0, blue + red + green + yellow);

            if (ramdomNum < blue) return PlayerAttribute.Blue;
            if (ramdomNum < blue + red) return PlayerAttribute.Red;
            if (ramdomNum < blue + red + green) return PlayerAttribute.Green;
            if (ramdomNum < blue + red + green + yellow) return PlayerAttribute.Yellow;

            // Reached when all four weights are zero: the draw is 0, no test passes, and a value
            // from 1 to 4 is cast to PlayerAttribute.
            return (PlayerAttribute)GetInt(1, 5);
        }
    }
}
