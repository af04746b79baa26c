/*
 * Shared helpers for the mocking classes: one process-wide Random seeded from the clock, integer
 * wrappers over it, and helpers that capitalise a word or pick random items or subsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Honeywell.Mocking
{
    public static class MockingData
    {
        internal static char[] Separator = new char[] { ',' };
        internal static char[] Spaces = new char[] { ' ' };
        internal static Random Randomizer { get; } = new Random((int)DateTime.Now.Ticks);

        public static bool RandomBool()
        {
            // Values 0 to 39 include 20 even numbers, so true and false are equally likely.
            var p = Random(40);
            return ((p % 2) == 0);
        }
        public static int Random(int max)
        {
            return Randomizer.Next(0, max);
        }
        public static int Random(int min, int max)
        {
            return Randomizer.Next(min, max);
        }

        public static string CamelCase(string word)
        {
            // Expects a non-empty word; only the first character is upper-cased, so "li" becomes
            // "Li".
            return word[0].ToString().ToUpper() +  string.Join("",word.Skip(1));
        }

        public static List<T> GetRandomSubset<T>(IEnumerable<T> list, int chance=50)
        {
            // Each item is kept on its own when a draw from 0 to 99 is below chance, so 50 keeps
            // about half, 0 keeps none, 100 keeps all, and order is preserved.
            return list.Select(d => new { d, rnd = Random(100) }).Where(d => d.rnd < chance).Select(d => d.d).ToList();
        }

        public static T GetRandomItem<T>(List<T> list)
        {
            if (list == null || list.Count == 0)
            {
                return default(T);
            }
            return list[Random(list.Count)];
        }
    }
}
