using System;
using System.Collections.Generic;

namespace GarnoVio.Package.LINQ
{
   public static partial class THelperLinq
    {
        /// <summary>
        /// Skips elements up to and including the first one matching predicate, then yields the
        /// rest. If nothing matches, it yields nothing. For [1,2,3,4] with x == 2 it yields 3, 4.
        /// </summary>
        public static IEnumerable<Source> BreakUpList<Source>(this IEnumerable<Source> source, Func<Source, bool> predicate)
        {
            return BreakUpListImpl();

            IEnumerable<Source> BreakUpListImpl()
            {
                using (var enumerator = source.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        if (predicate(enumerator.Current))
                            break;
                    }

                    // Continues on the same enumerator, so the matched element has already been
                    // consumed.
                    while (enumerator.MoveNext())
                    {
                        yield return enumerator.Current;
                    }
                }
            }
        }

        private static IEnumerable<Source> TakeCountImpl<Source>(
       IEnumerable<Source> source, int count)
        {
            if (THelperValidate.TIsNull(source))
            {
                THelperInfoEstatus.ArgumentNull("source");
            }
            if (count == 0)
            {
                THelperInfoEstatus.ArgumentNull(nameof(count));
            }

            using (var enumerator = source.GetEnumerator())
            {
                // index < count is tested before MoveNext, so no element past count is pulled. A
                // negative count yields nothing.
                for (int index = 0; index < count && enumerator.MoveNext(); index++)
                {
                    yield return enumerator.Current;
                }
            }
        }

        private static IEnumerable<Source> TakeCountWhereImpl<Source>(
       IEnumerable<Source> source, int count, Func<Source, bool> predicate)
        {
            if (THelperValidate.TIsNull(source))
            {
                THelperInfoEstatus.ArgumentNull("source");
            }
            if (count == 0)
            {
                THelperInfoEstatus.ArgumentNull(nameof(count));
            }
            if (THelperValidate.TIsNull(predicate))
            {
                THelperInfoEstatus.ArgumentNull("predicate");
            }

            using (var enumerator = source.GetEnumerator())
            {
                // count limits how many elements are examined, not how many are yielded. For
                // [1,2,3,4] with count 3 and "even", only 2 is yielded.
                for (int index = 0; index < count && enumerator.MoveNext(); index++)
                {
                    if (predicate(enumerator.Current))
                        yield return enumerator.Current;
                }
            }
        }

    }
}
