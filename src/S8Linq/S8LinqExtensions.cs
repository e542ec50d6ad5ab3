/*
 * Extension methods over IEnumerable: an emptiness test, an element-returning Min by comparison
 * and Max by key, and a random pick. IsEmpty, Min and Max each walk the source once with a single
 * enumerator that is disposed at the end, so lazy sequences are evaluated at most once. Random may
 * first copy the source into a list.
 */
using System;
using System.Collections.Generic;

namespace Belsavel.S8Linq
{
    /// <summary>
    /// Element-returning Min/Max and a random pick. Each throws InvalidOperationException on an
    /// empty sequence; on ties Min and Max keep the earliest element.
    /// </summary>
    public static class S8LinqExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            // Only the first element is requested, so a lazy sequence is not run past it.
            using (IEnumerator<T> enumerator = source.GetEnumerator())
            {
                return !enumerator.MoveNext();
            }
        }

        public static T Min<T>(this IEnumerable<T> source, Comparison<T> comparison)
        {
            using (IEnumerator<T> enumerator = source.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                {
                    throw new InvalidOperationException("Sequence contains no elements");
                }
                T best = enumerator.Current;
                while (enumerator.MoveNext())
                {
                    // The strict less-than means a later element that compares equal never
                    // replaces the current best.
                    if (comparison(enumerator.Current, best) < 0)
                    {
                        best = enumerator.Current;
                    }
                }
                return best;
            }
        }

        /// <summary>
        /// The element with the highest key, not the key itself.
        /// </summary>
        public static T Max<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) where TKey : IComparable<TKey>
        {
            using (IEnumerator<T> enumerator = source.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                {
                    throw new InvalidOperationException("Sequence contains no elements");
                }
                T best = enumerator.Current;
                // Each element's key is computed once, and the best key is cached rather than
                // recomputed for every comparison.
                TKey bestKey = keySelector(best);
                while (enumerator.MoveNext())
                {
                    TKey key = keySelector(enumerator.Current);
                    if (key.CompareTo(bestKey) > 0)
                    {
                        best = enumerator.Current;
                        bestKey = key;
                    }
                }
                return best;
            }
        }

        /// <summary>
        /// A uniformly chosen element, drawn from UnityEngine.Random.
        /// </summary>
        public static T Random<T>(this IEnumerable<T> source)
        {
            // A source that is already an IList is indexed directly. Any other source is copied
            // once so that Count and indexing work.
            IList<T> list = source as IList<T> ?? new List<T>(source);
            if (list.Count == 0)
            {
                throw new InvalidOperationException("Sequence contains no elements");
            }
            // The integer Range excludes its upper bound, so a Count of 4 yields an index from 0
            // to 3.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
    }
}
