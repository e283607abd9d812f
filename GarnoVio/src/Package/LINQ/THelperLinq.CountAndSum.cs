/*
 * Groups a sequence by a caller-supplied key and, for each group, yields the key, a sum over a
 * selected numeric value and a count, optionally with the group's elements. The overloads differ
 * only in the numeric type (decimal, double, float, int, nullable or not) and in whether the
 * grouped elements are kept in Values. Every overload runs lazily through Enumerable.GroupBy, so
 * the source is read and grouped only when the result is enumerated, and again on each new
 * enumeration. Groups come out in the order their keys first appear in the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarnoVio.Package.LINQ
{
    public static partial class THelperLinq
    {
        /// <summary>
        /// Sum always covers every element of the group, while Count covers only elements matching
        /// pCount when one is given. For example, a group of three rows with amounts 2, 5 and 7
        /// where pCount matches one row yields Sum 14 and Count 1.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumdecimal<S, T>> DataCountAndSum<T, S>(this IEnumerable<T> data, Func<T, S> pGroupBy, Func<T, decimal> pSum, Func<T, bool>? pCount = null)
        {
            // GroupBy only creates groups for keys that occur, so without pCount each Count is at
            // least 1; with pCount it can be 0. A decimal sum that exceeds the decimal range
            // throws OverflowException.
            return data.GroupBy(pGroupBy, (pKey, pValues) => new TGroupedDataCountAndSumdecimal<S, T>()
            {
                Key = pKey,
                Values = pValues,
                Sum = pValues.Sum(pSum),
                Count = pCount == null ? pValues.Count() : pValues.Count(pCount),
            });
        }

        /// <summary>
        /// Same as the decimal overload above, but the selector may return null for some elements.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumdecimal<S, T>> DataCountAndSum<T, S>(this IEnumerable<T> data, Func<T, S> pGroupBy, Func<T, decimal?> pSum, Func<T, bool>? pCount = null)
        {
            // Nullable Sum skips null values; the ?? 0 turns its nullable result into a plain
            // decimal for Sum. For amounts 4, null and 6 the Sum is 10 while the unfiltered Count
            // is 3, because Count still includes the row whose value is null.
            return data.GroupBy(pGroupBy, (pKey, pValues) => new TGroupedDataCountAndSumdecimal<S, T>()
            {
                Key = pKey,
                Values = pValues,
                Sum = pValues.Sum(pSum) ?? 0,
                Count = pCount == null ? pValues.Count() : pValues.Count(pCount),
            });
        }

        /// <summary>
        /// Returns only Key, Sum and Count, without the group's elements, for callers that need
        /// totals only.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumdouble<S>> CountAndSum<T, S>(this IEnumerable<T> data, Func<T, S> pGroupBy, Func<T, double> pSum, Func<T, bool>? pCount = null)
        {
            // A double sum does not throw on overflow; it yields infinity instead.
            return data.GroupBy(pGroupBy, (pKey, pValues) => new TGroupedCountAndSumdouble<S>()
            {
                Key = pKey,
                Sum = pValues.Sum(pSum),
                Count = pCount == null ? pValues.Count() : pValues.Count(pCount),
            });
        }

        /// <summary>
        /// Null selector results are left out of Sum but still counted when pCount is null.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumdouble<S>> CountAndSum<T, S>(this IEnumerable<T> data, Func<T, S> pGroupBy, Func<T, double?> pSum, Func<T, bool>? pCount = null)
        {
            return data.GroupBy(pGroupBy, (pKey, pValues) => new TGroupedCountAndSumdouble<S>()
            {
                Key = pKey,
                Sum = pValues.Sum(pSum) ?? 0,
                Count = pCount == null ? pValues.Count() : pValues.Count(pCount),
            });
        }

        /// <summary>
        /// Like the double CountAndSum, but also hands back the group's elements in Values.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumdouble<S, T>> DataCountAndSum<T, S>(this IEnumerable<T> data, Func<T, S> pGroupBy, Func<T, double> pSum, Func<T, bool>? pCount = null)
        {
            // Values is the group itself, so reading it later still walks only that group's
            // elements, in source order.
            return data.GroupBy(pGroupBy, (pKey, pValues) => new TGroupedDataCountAndSumdouble<S, T>()
            {
                Key = pKey,
                Values = pValues,
                Sum = pValues.Sum(pSum),
                Count = pCount == null ? pValues.Count() : pValues.Count(pCount),
            });
        }

        /// <summary>
        /// Nullable variant of the double overload above; null values are excluded from Sum.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumdouble<S, T>> DataCountAndSum<T, S>(this IEnumerable<T> data, Func<T, S> pGroupBy, Func<T, double?> pSum, Func<T, bool>? pCount = null)
        {
            return data.GroupBy(pGroupBy, (pKey, pValues) => new TGroupedDataCountAndSumdouble<S, T>()
            {
                Key = pKey,
                Values = pValues,
                Sum = pValues.Sum(pSum) ?? 0,
                Count = pCount == null ? pValues.Count() : pValues.Count(pCount),
            });
        }

        /// <summary>
        /// Float variant of CountAndSum; Key, Sum and Count only.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumfloat<S>> CountAndSum<T, S>(this IEnumerable<T> data, Func<T, S> pGroupBy, Func<T, float> pSum, Func<T, bool>? pCount = null)
        {
            return data.GroupBy(pGroupBy, (pKey, pValues) => new TGroupedCountAndSumfloat<S>()
            {
                Key = pKey,
                Sum = pValues.Sum(pSum),
                Count = pCount == null ? pValues.Count() : pValues.Count(pCount),
            });
        }

        /// <summary>
        /// Null float values add nothing to Sum; the ?? 0 makes Sum a plain float.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumfloat<S>> CountAndSum<T, S>(this IEnumerable<T> data, Func<T, S> pGroupBy, Func<T, float?> pSum, Func<T, bool>? pCount = null)
        {
            return data.GroupBy(pGroupBy, (pKey, pValues) => new TGroupedCountAndSumfloat<S>()
            {
                Key = pKey,
                Sum = pValues.Sum(pSum) ?? 0,
                Count = pCount == null ? pValues.Count() : pValues.Count(pCount),
            });
        }

        /// <summary>
        /// Float variant that keeps the grouped elements in Values.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumfloat<S, T>> DataCountAndSum<T, S>(this IEnumerable<T> data, Func<T, S> pGroupBy, Func<T, float> pSum, Func<T, bool>? pCount = null)
        {
            return data.GroupBy(pGroupBy, (pKey, pValues) => new TGroupedDataCountAndSumfloat<S, T>()
            {
                Key = pKey,
                Values = pValues,
                Sum = pValues.Sum(pSum),
                Count = pCount == null ? pValues.Count() : pValues.Count(pCount),
            });
        }

        /// <summary>
        /// Nullable float variant that keeps the grouped elements in Values.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumfloat<S, T>> DataCountAndSum<T, S>(this IEnumerable<T> data, Func<T, S> pGroupBy, Func<T, float?> pSum, Func<T, bool>? pCount = null)
        {
            return data.GroupBy(pGroupBy, (pKey, pValues) => new TGroupedDataCountAndSumfloat<S, T>()
            {
                Key = pKey,
                Values = pValues,
                Sum = pValues.Sum(pSum) ?? 0,
                Count = pCount == null ? pValues.Count() : pValues.Count(pCount),
            });
        }

        /// <summary>
        /// Int variant of CountAndSum; Enumerable.Sum on int is checked, so a group total above
        /// int.MaxValue throws OverflowException instead of wrapping.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumint<S>> CountAndSum<T, S>(this IEnumerable<T> data, Func<T, S> pGroupBy, Func<T, int> pSum, Func<T, bool>? pCount = null)
        {
            return data.GroupBy(pGroupBy, (pKey, pValues) => new TGroupedCountAndSumint<S>()
            {
                Key = pKey,
                Sum = pValues.Sum(pSum),
                Count = pCount == null ? pValues.Count() : pValues.Count(pCount),
            });
        }

        /// <summary>
        /// Nullable int variant; nulls add nothing to Sum and still count when pCount is null.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumint<S>> CountAndSum<T, S>(this IEnumerable<T> data, Func<T, S> pGroupBy, Func<T, int?> pSum, Func<T, bool>? pCount = null)
        {
            return data.GroupBy(pGroupBy, (pKey, pValues) => new TGroupedCountAndSumint<S>()
            {
                Key = pKey,
                Sum = pValues.Sum(pSum) ?? 0,
                Count = pCount == null ? pValues.Count() : pValues.Count(pCount),
            });
        }

        /// <summary>
        /// Int variant that keeps the grouped elements in Values; the same overflow rule applies.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumint<S, T>> DataCountAndSum<T, S>(this IEnumerable<T> data, Func<T, S> pGroupBy, Func<T, int> pSum, Func<T, bool>? pCount = null)
        {
            return data.GroupBy(pGroupBy, (pKey, pValues) => new TGroupedDataCountAndSumint<S, T>()
            {
                Key = pKey,
                Values = pValues,
                Sum = pValues.Sum(pSum),
                Count = pCount == null ? pValues.Count() : pValues.Count(pCount),
            });
        }

        /// <summary>
        /// Nullable int variant that keeps the grouped elements in Values and maps a nullable total
        /// to a plain int through ?? 0.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumint<S, T>> DataCountAndSum<T, S>(this IEnumerable<T> data, Func<T, S> pGroupBy, Func<T, int?> pSum, Func<T, bool>? pCount = null)
        {
            return data.GroupBy(pGroupBy, (pKey, pValues) => new TGroupedDataCountAndSumint<S, T>()
            {
                Key = pKey,
                Values = pValues,
                Sum = pValues.Sum(pSum) ?? 0,
                Count = pCount == null ? pValues.Count() : pValues.Count(pCount),
            });
        }
    }
}
