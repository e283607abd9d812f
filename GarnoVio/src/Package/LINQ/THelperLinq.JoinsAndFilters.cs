/*
 * Extension methods over sequences: cross joins, a left join that fills an empty right side with a
 * new TRight, pairwise zipping, string joining, projection, membership tests, filtering and
 * counting. The joins, zip, selects and filters are deferred, so their delegates run only when the
 * result is enumerated. TToString, TIn, TNotIn, TToList and TCount run at once. The methods share
 * no state.
 */
#pragma warning disable CS1591

namespace GarnoVio.Package.LINQ
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    public static partial class THelperLinq
    {
        /// <summary>
        /// Cross product: every left item is paired with every right item, so 3 left and 4 right
        /// items give 12 results, and right is enumerated once per left item.
        /// </summary>
        public static IEnumerable<TResult> TJoin<TLeft, TRight, TResult>(
            this IEnumerable<TLeft> left,
            IEnumerable<TRight> right,
            Func<TLeft, TRight, TResult> joiner
        )
        {
            return from l in left
                   from r in right
                   select joiner(l, r);
        }

        public static IEnumerable<TResult> TJoinLeft<TLeft, TRight, TResult>(
            this IEnumerable<TLeft> left,
            IEnumerable<TRight> right,
            Func<TLeft, TRight, TResult> joiner
        )
            where TRight : new()
        {
            // An empty right yields one new TRight() per left item, so 3 left items give 3
            // results. A fresh instance is built for each left item. A non-empty right behaves as
            // in TJoin.
            return from l in left
                   from r in right.DefaultIfEmpty(new TRight())
                   select joiner(l, r);
        }

        public static IEnumerable<TResult> TZip<TFirst, TSecond, TResult>(
            this IEnumerable<TFirst> first,
            IEnumerable<TSecond> second,
            Func<TFirst, TSecond, TResult> resultSelector
        )
        {
            using (var firstEnumerator = first.GetEnumerator())
            using (var secondEnumerator = second.GetEnumerator())
            {
                // Ends when either side runs out, so lengths 5 and 3 give 3 results. Once first is
                // exhausted, second is not advanced.
                while (firstEnumerator.MoveNext() && secondEnumerator.MoveNext())
                {
                    yield return resultSelector(firstEnumerator.Current, secondEnumerator.Current);
                }
            }
        }

        public static string TToString<T>(this IEnumerable<T> this_, String separator)
        {
            return string.Join(separator, this_);
        }

        /// <summary>The items joined by separator, each written with the format sFormat when it takes one.</summary>
        public static string TToString<T>(this IEnumerable<T> this_, String separator, String sFormat)
        {
            return string.Join(separator, this_.Select(x => x is IFormattable f ? f.ToString(sFormat, null) : Convert.ToString(x)));
        }

        public static IEnumerable<TResult> TSelect<TLeft, TResult>(
            this IEnumerable<TLeft> left,
            Func<TLeft, TResult> selector
        )
        {
            return from l in left
                   select selector(l);
        }

        public static IEnumerable<TResult> TSelect<TLeft, TResult>(
            this IEnumerable<TLeft> left,
            Func<TLeft, int, TResult> selector
        )
        {
            int i = 0;
            foreach (var l in left)
            {
                // Indexes start at 0, and checked makes an index past int.MaxValue throw
                // OverflowException.
                yield return selector(l, checked(i++));
            }
        }

        public static bool TIn<T>(this T this_, IEnumerable<T> enume)
        {
            return enume.Contains(this_);
        }


        public static bool TNotIn<T>(this T this_, IEnumerable<T> enume)
        {
            // Copies enume into a HashSet with the default comparer on every call, so each test
            // costs a full pass over enume.
            return new HashSet<T>(enume).Contains(this_) == false;
        }


        /// <summary>
        /// Wraps the value in a one-element list, even when it is null.
        /// </summary>
        public static List<T> TToList<T>(this T this_)
        {
            List<T> lista = new List<T>();
            lista.Add(this_);
            return lista;
        }

        public static IEnumerable<TLeft> TFiltrar<TLeft>(
              this IEnumerable<TLeft> left,
              Func<TLeft, bool> predicateExpre
          )
        {
            return from l in left
                   where predicateExpre(l)
                   select l;
        }

        public static IEnumerable<TLeft> TFiltrarTexto<TLeft, TValue>(
              this IEnumerable<TLeft> left,
              Func<TLeft, TValue> selector,
              string texto
          )
        {
            // The match is ordinal and case-sensitive on the selector result's ToString. A null
            // result throws.
            return left.Where(l => selector(l).ToString().Contains(texto));
        }

        /// <summary>
        /// For a string receiver, this non-generic overload is chosen over the generic TNotIn.
        /// </summary>
        public static bool TNotIn(this string cadena, IEnumerable<string> enume)
        {
            return new HashSet<string>(enume).Contains(cadena) == false;
        }

        public static int TCount<T>(this IEnumerable<T> source, Func<T, bool> filter)
        {
            int ret = 0; 
            foreach (var element in source)
            {
                if (filter(element))
                {
                    // checked makes a count past int.MaxValue throw instead of wrapping to a
                    // negative number.
                    ret = checked(ret + 1);
                }                
            }
            return ret;
        }

    }
}
#pragma warning restore CS1591
