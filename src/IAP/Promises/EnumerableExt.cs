/*
 * Small sequence helpers: an empty sequence, a deferred per-item action, and eager per-item
 * actions with or without the item's index.
 */
using System;
using System.Collections.Generic;

namespace DRATEREX.IAP.Promises
{
    public static class EnumerableExt
    {
        public static IEnumerable<T> Empty<T>()
        {
            return new T[0];
        }

        /// <summary>
        /// Deferred: fn runs only as a caller enumerates the result, once per item per enumeration,
        /// so nothing runs if the result is never enumerated.
        /// </summary>
        public static IEnumerable<T> LazyEach<T>(this IEnumerable<T> source, Action<T> fn)
        {
            foreach (T item in source)
            {
                fn(item);
                yield return item;
            }
        }

        public static void Each<T>(this IEnumerable<T> source, Action<T> fn)
        {
            foreach (T item in source)
            {
                fn(item);
            }
        }

        public static void Each<T>(this IEnumerable<T> source, Action<T, int> fn)
        {
            int index = 0;
            foreach (T item in source)
            {
                fn(item, index);
                index++;
            }
        }
    }
}
