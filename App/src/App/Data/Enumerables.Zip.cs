using System;
using System.Collections.Generic;

namespace App.Data
{
    /// <summary>
    /// Extensions of the <see cref="IEnumerable{T}"/>.
    /// </summary>
    internal static partial class Enumerables
    {
        /// <summary>
        /// Zips the elements of the given sequences.
        /// </summary>
        /// <typeparam name="TFirst">The type of the first sequence.</typeparam>
        /// <typeparam name="TSecond">The type of the second sequence.</typeparam>
        /// <typeparam name="TResult">The target type.</typeparam>
        /// <param name="firstSource">The first sequence.</param>
        /// <param name="secondSource">The second sequence.</param>
        /// <param name="resultSelector">The projection function to apply.</param>
        /// <returns>A sequence of pair wise calculated elements.</returns>
        public static IEnumerable<TResult> Zip<TFirst, TSecond, TResult>(this IEnumerable<TFirst> firstSource, IEnumerable<TSecond> secondSource, Func<TFirst, TSecond, TResult> resultSelector)
        {
            if (firstSource == null)
            {
                throw new System.ArgumentNullException(nameof(firstSource));
            }

            if (secondSource == null)
            {
                throw new System.ArgumentNullException(nameof(secondSource));
            }

            if (resultSelector == null)
            {
                throw new System.ArgumentNullException(nameof(resultSelector));
            }

            // These checks run when Zip is called, since only ZipIterator is deferred; inside the
            // iterator they would fire at the first MoveNext.
            return ZipIterator(firstSource, secondSource, resultSelector);
        }

        static IEnumerable<TResult> ZipIterator<TFirst, TSecond, TResult>(IEnumerable<TFirst> firstSource, IEnumerable<TSecond> secondSource, Func<TFirst, TSecond, TResult> resultSelector)
        {
            // Both enumerators are disposed on early stop or a selector exception.
            using (var enumerator1 = firstSource.GetEnumerator())
            using (var enumerator2 = secondSource.GetEnumerator())
            {
                // && stops at the shorter sequence, and empty input yields nothing. If the second
                // ends first, one extra element of the first has already been read; if the first
                // ends, the second is not advanced.
                while (enumerator1.MoveNext() && enumerator2.MoveNext())
                {
                    yield return resultSelector(enumerator1.Current, enumerator2.Current);
                }
            }
        }
    }
}
