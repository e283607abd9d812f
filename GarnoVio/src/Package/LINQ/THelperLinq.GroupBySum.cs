/*
 * Extension methods that group a sequence by a key and produce one result object per group,
 * carrying the key, a total of a selected numeric value and, in some overloads, a count or the
 * group's elements. Each overload passes a result selector to Enumerable.GroupBy, so nothing runs
 * until the returned sequence is enumerated. Each enumeration regroups the source and builds new
 * result objects. Groups come out in the order their keys first appear in the source, and each
 * group keeps its elements in source order. Overloads differ only in the numeric type of the
 * summed value, whether it is nullable, and which fields are filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GarnoVio.Package.LINQ
{

    public static partial class THelperLinq
    {
        /// <summary>
        /// Sums a long per element and counts the elements that pass countSelector, or all elements
        /// when countSelector is null. Example: source (A,5),(B,2),(A,3) with x =&gt; x.v &gt; 4
        /// yields A with Sum 8 and Count 1, then B with Sum 2 and Count 0. Summing long values is
        /// checked, so a group total beyond long range throws OverflowException during enumeration.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumlong<T>> GroupBySumAndCount<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, long> sumSelector, Func<TEntity, bool> countSelector)
        {
            // The result selector runs once per group. Sum and Count each walk that group's
            // elements, so sumSelector and countSelector are called once per element per group.
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedCountAndSumlong<T>()
                {
                    Key = key,
                    Sum = values.Sum(sumSelector),
                    Count = countSelector != null ? values.Count(countSelector) : values.Count()
                });
        }
        /// <summary>
        /// This is the nullable-long form of the overload above. Sum skips null values, so a group
        /// whose values are all null gets Sum 0 while Count still includes those elements. The ?? 0
        /// turns any null result into 0, so Sum is never null.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumlong<T>> GroupBySumAndCount<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, long?> sumSelector, Func<TEntity, bool> countSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedCountAndSumlong<T>()
                {
                    Key = key,
                    Sum = values.Sum(sumSelector) ?? 0,
                    Count = countSelector != null ? values.Count(countSelector) : values.Count()
                });
        }

        /// <summary>
        /// This works like GroupBySumAndCount but also stores the group itself in Values. Callers
        /// can then reach the elements behind each total. Sum overflow and the null-countSelector
        /// rule are the same as above.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumlong<T, TEntity>> GroupByDataSumAndCount<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, long> sumSelector, Func<TEntity, bool> countSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedDataCountAndSumlong<T, TEntity>()
                {
                    Key = key,
                    Values = values,
                    Sum = values.Sum(sumSelector),
                    Count = countSelector != null ? values.Count(countSelector) : values.Count()

                });
        }
        /// <summary>
        /// This is the nullable-long form with Values. Null values add nothing to Sum but are still
        /// counted by Count and still present in Values.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumlong<T, TEntity>> GroupByDataSumAndCount<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, long?> sumSelector, Func<TEntity, bool> countSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedDataCountAndSumlong<T, TEntity>()
                {
                    Key = key,
                    Values = values,
                    Sum = values.Sum(sumSelector) ?? 0,
                    Count = countSelector != null ? values.Count(countSelector) : values.Count()
                });
        }

        /// <summary>
        /// This sums decimal values per group with no count. A decimal total that exceeds the
        /// type's range throws OverflowException when that group is produced.
        /// </summary>
        public static IEnumerable<TGroupedSumdecimal<T>> GroupBySum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, decimal> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedSumdecimal<T>()
                {
                    Key = key,
                    Sum = values.Sum(sumSelector)
                });
        }
        /// <summary>
        /// Nulls are skipped by Sum, so for example values 2.5, null and 1.5 in one group give Sum
        /// 4.0.
        /// </summary>
        public static IEnumerable<TGroupedSumdecimal<T>> GroupBySum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, decimal?> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedSumdecimal<T>()
                {
                    Key = key,
                    Sum = values.Sum(sumSelector) ?? 0
                });
        }
        /// <summary>
        /// This is the decimal sum plus the group's elements in Values, so each total can be traced
        /// back to the items that formed it.
        /// </summary>
        public static IEnumerable<TGroupedDataSumdecimal<T, TEntity>> GroupByDataSum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, decimal> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedDataSumdecimal<T, TEntity>()
                {
                    Key = key,
                    Values = values,
                    Sum = values.Sum(sumSelector)
                });
        }
        /// <summary>
        /// This is the nullable-decimal form with Values. Elements whose selected value is null
        /// stay in Values but contribute nothing to Sum.
        /// </summary>
        public static IEnumerable<TGroupedDataSumdecimal<T, TEntity>> GroupByDataSum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, decimal?> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedDataSumdecimal<T, TEntity>()
                {
                    Key = key,
                    Values = values,
                    Sum = values.Sum(sumSelector) ?? 0
                });
        }

        /// <summary>
        /// This sums double values per group. Unlike the long, int and decimal forms, an oversized
        /// total does not throw. It follows IEEE rules, so infinities or NaN from any element carry
        /// into the group's Sum.
        /// </summary>
        public static IEnumerable<TGroupedSumdouble<T>> GroupBySum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, double> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedSumdouble<T>()
                {
                    Key = key,
                    Sum = values.Sum(sumSelector)
                });
        }
        /// <summary>
        /// This is the nullable-double form. Null values are skipped, and the ?? 0 keeps Sum a
        /// plain double.
        /// </summary>
        public static IEnumerable<TGroupedSumdouble<T>> GroupBySum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, double?> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedSumdouble<T>()
                {
                    Key = key,
                    Sum = values.Sum(sumSelector) ?? 0
                });
        }
        /// <summary>
        /// This is the double sum with the grouping kept in Values.
        /// </summary>
        public static IEnumerable<TGroupedDataSumdouble<T, TEntity>> GroupByDataSum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, double> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedDataSumdouble<T, TEntity>()
                {
                    Key = key,
                    Values = values,
                    Sum = values.Sum(sumSelector)
                });
        }
        /// <summary>
        /// This is the nullable-double form with Values. Its result selector is a block lambda, but
        /// it behaves the same as the expression-bodied overloads.
        /// </summary>
        public static IEnumerable<TGroupedDataSumdouble<T, TEntity>> GroupByDataSum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, double?> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
            {
                return new TGroupedDataSumdouble<T, TEntity>()
                {
                    Key = key,
                    Values = values,
                    Sum = values.Sum(sumSelector) ?? 0
                };
            });
        }

        /// <summary>
        /// This sums float values per group. Float totals follow IEEE rules, so very large sums
        /// become infinity instead of throwing.
        /// </summary>
        public static IEnumerable<TGroupedSumfloat<T>> GroupBySum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, float> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedSumfloat<T>()
                {
                    Key = key,
                    Sum = values.Sum(sumSelector)
                });
        }
        /// <summary>
        /// This is the nullable-float form. Nulls are skipped, so a group whose values are all null
        /// reports Sum 0.
        /// </summary>
        public static IEnumerable<TGroupedSumfloat<T>> GroupBySum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, float?> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedSumfloat<T>()
                {
                    Key = key,
                    Sum = values.Sum(sumSelector) ?? 0
                });
        }

        /// <summary>
        /// This is the float sum with the grouping kept in Values.
        /// </summary>
        public static IEnumerable<TGroupedDataSumfloat<T, TEntity>> GroupByDataSum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, float> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedDataSumfloat<T, TEntity>()
                {
                    Key = key,
                    Values = values,
                    Sum = values.Sum(sumSelector)
                });
        }
        /// <summary>
        /// This is the nullable-float form with Values. Elements with a null value stay in Values.
        /// </summary>
        public static IEnumerable<TGroupedDataSumfloat<T, TEntity>> GroupByDataSum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, float?> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedDataSumfloat<T, TEntity>()
                {
                    Key = key,
                    Values = values,
                    Sum = values.Sum(sumSelector) ?? 0
                });
        }


        /// <summary>
        /// This sums int values per group. Summing int values is checked, so a group total above
        /// int.MaxValue, such as two values of 2,000,000,000, throws OverflowException.
        /// </summary>
        public static IEnumerable<TGroupedSumint<T>> GroupBySum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, int> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedSumint<T>()
                {
                    Key = key,
                    Sum = values.Sum(sumSelector)
                });
        }
        /// <summary>
        /// This is the nullable-int form. Null values are skipped and the ?? 0 gives a non-nullable
        /// Sum, while overflow still throws as in the int form.
        /// </summary>
        public static IEnumerable<TGroupedSumint<T>> GroupBySum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, int?> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
                new TGroupedSumint<T>()
                {
                    Key = key,
                    Sum = values.Sum(sumSelector) ?? 0
                });
        }

        /// <summary>
        /// This is the int sum with the grouping kept in Values. Sum and Values come from the same
        /// group, so they always describe the same elements.
        /// </summary>
        public static IEnumerable<TGroupedDataSumint<T, TEntity>> GroupByDataSum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, int> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
             new TGroupedDataSumint<T, TEntity>()
             {
                 Key = key,
                 Values = values,
                 Sum = values.Sum(sumSelector)
             });
        }
        /// <summary>
        /// This is the nullable-int form with Values. Null entries remain in Values but do not
        /// change Sum.
        /// </summary>
        public static IEnumerable<TGroupedDataSumint<T, TEntity>> GroupByDataSum<TEntity, T>(this IEnumerable<TEntity> enumerable, Func<TEntity, T> groupKeySelector, Func<TEntity, int?> sumSelector)
        {
            return enumerable.GroupBy(groupKeySelector, (key, values) =>
             new TGroupedDataSumint<T, TEntity>()
             {
                 Key = key,
                 Values = values,
                 Sum = values.Sum(sumSelector) ?? 0
             });
        }

    }
}
