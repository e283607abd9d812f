/*
 * Adds up sequences of numbers, either directly or through a selector, with overloads for int,
 * long, float, double and decimal, most of them with nullable forms. Each method checks the
 * source, and the selector where present, with THelperValidate.TIsNull and reports a missing one
 * through THelperInfoEstatus. It then walks the sequence once and returns zero for an empty
 * source. Nullable overloads skip null values and keep a non-nullable running total, so their
 * result always has a value.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.Package.LINQ
{
    public static partial class THelperLinq
    {
        /// <summary>
        /// Example: 1, 2, 3 returns 6, and an empty source returns 0. int.MaxValue followed by 1
        /// throws OverflowException from the checked addition instead of wrapping to int.MinValue.
        /// </summary>
        public static int TSumOrDefault(this IEnumerable<int> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                // The message names the result type, Int32, since the element type is fixed for
                // this overload.
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(int).Name + "'.");
            }
            
            int total = 0;
            using (IEnumerator<int> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // The checked block covers the addition below. Outside it, an overflowing sum
                    // would wrap silently in the default unchecked context.
                    checked
                    {
                        int value = enumerator.Current;
                        total += value;
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// Returns int?, but the running total is a plain int, so an empty or all-null source gives
        /// 0 rather than null. Example: null, 4, null, 5 returns 9.
        /// </summary>
        public static int? TSumOrDefault(this IEnumerable<int?> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(int).Name + "'.");
            }

            int total = 0;
            using (IEnumerator<int?> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    checked
                    {
                        int? value = enumerator.Current;
                        // Null entries add nothing; only values that are present enter the checked
                        // addition.
                        if (value.HasValue == true)
                        {
                            total += value.GetValueOrDefault();
                        }
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// Works like the int overload with a long total; long.MaxValue plus 1 throws
        /// OverflowException.
        /// </summary>
        public static long TSumOrDefault(this IEnumerable<long> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(long).Name + "'.");
            }

            long total = 0L;
            using (IEnumerator<long> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    checked
                    {
                        long value = enumerator.Current;
                        total += value;
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// Nulls are skipped, and 0L is returned when no value is present.
        /// </summary>
        public static long? TSumOrDefault(this IEnumerable<long?> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(long).Name + "'.");
            }

            long total = 0L;
            using (IEnumerator<long?> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    checked
                    {
                        long? value = enumerator.Current;
                        if (value.HasValue == true)
                        {
                            total += value.GetValueOrDefault();
                        }
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// Accumulates in double and narrows to float once at the end, which keeps small addends
        /// that a float running total would round away. Example: 16777216, 1, 1 gives 16777216 when
        /// added in float, but 16777218 here.
        /// </summary>
        public static float TSumOrDefault(this IEnumerable<float> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(float).Name + "'.");
            }

            double total = 0.0;
            using (IEnumerator<float> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    float value = enumerator.Current;
                    total += value;
                }
            }

            // Narrowing a double above float.MaxValue gives positive infinity. Float conversion
            // never throws, so this path raises no overflow error.
            return (float)total;
        }

        /// <summary>
        /// Null values are skipped and the double total is cast to float, so an empty or all-null
        /// source returns 0.
        /// </summary>
        public static float? TSumOrDefault(this IEnumerable<float?> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(float).Name + "'.");
            }

            double total = 0.0;
            using (IEnumerator<float?> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    float? value = enumerator.Current;
                    if (value.HasValue == true)
                    {
                        total += value.GetValueOrDefault();
                    }
                }
            }

            return (float)total;
        }

        /// <summary>
        /// There is no checked block because double addition does not throw. A total past
        /// double.MaxValue becomes infinity, and any NaN value makes the total NaN.
        /// </summary>
        public static double TSumOrDefault(this IEnumerable<double> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(double).Name + "'.");
            }

            double total = 0.0;
            using (IEnumerator<double> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    double value = enumerator.Current;
                    total += value;
                }
            }

            return total;
        }

        /// <summary>
        /// Nulls add nothing; an empty or all-null source returns 0.0, not null.
        /// </summary>
        public static double? TSumOrDefault(this IEnumerable<double?> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(double).Name + "'.");
            }

            double total = 0.0;
            using (IEnumerator<double?> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    double? value = enumerator.Current;
                    if (value.HasValue == true)
                    {
                        total += value.GetValueOrDefault();
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// foreach disposes the enumerator just as the using blocks elsewhere do. Decimal addition
        /// throws OverflowException when the total leaves the decimal range, even without a checked
        /// block.
        /// </summary>
        public static decimal TSumOrDefault(this IEnumerable<decimal> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(decimal).Name + "'.");
            }

            decimal total = default(decimal);
            foreach (decimal item in oData)
            {
                total += item;
            }

            return total;
        }

        /// <summary>
        /// Skips nulls like the other nullable overloads. Example: 1.5m, null, 2.25m returns 3.75m.
        /// </summary>
        public static decimal? TSumOrDefault(this IEnumerable<decimal?> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(decimal).Name + "'.");
            }

            decimal total = default(decimal);
            using (IEnumerator<decimal?> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    decimal? value = enumerator.Current;
                    if (value.HasValue == true)
                    {
                        total += value.GetValueOrDefault();
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// Applies oPred to each element and sums the results under checked. Example: the strings
        /// "ab" and "cde" with a length selector return 5.
        /// </summary>
        public static int TSumOrDefault<T>(this IEnumerable<T> oData, Func<T, int> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(int).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(int).Name + "'.");
            }

            int total = 0;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    checked
                    {
                        T current = enumerator.Current;
                        // The checked context is lexical: it covers this addition but not
                        // arithmetic inside the selector's own body.
                        total += oPred(current);
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// A null from oPred adds nothing; the result is 0 when every selected value is null.
        /// </summary>
        public static int? TSumOrDefault<T>(this IEnumerable<T> oData, Func<T, int?> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(int).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(int).Name + "'.");
            }

            int total = 0;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    checked
                    {
                        T current = enumerator.Current;
                        // oPred is called exactly once per element, and its result is tested and
                        // then added.
                        int? value = oPred(current);
                        if (value.HasValue == true)
                        {
                            total += value.GetValueOrDefault();
                        }
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// Long counterpart of the int selector overload; a total past long.MaxValue throws
        /// OverflowException.
        /// </summary>
        public static long TSumOrDefault<T>(this IEnumerable<T> oData, Func<T, long> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(long).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(long).Name + "'.");
            }

            long total = 0L;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    checked
                    {
                        T current = enumerator.Current;
                        total += oPred(current);
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// Null selector results are skipped, and the total is 0L when every result is null.
        /// </summary>
        public static long? TSumOrDefault<T>(this IEnumerable<T> oData, Func<T, long?> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(long).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(long).Name + "'.");
            }

            long total = 0L;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    checked
                    {
                        T current = enumerator.Current;
                        long? value = oPred(current);
                        if (value.HasValue == true)
                        {
                            total += value.GetValueOrDefault();
                        }
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// Selector results are widened to double before being added, and the sum is narrowed to
        /// float on return, as in the sequence overload.
        /// </summary>
        public static float TSumOrDefault<T>(this IEnumerable<T> oData, Func<T, float> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(float).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(float).Name + "'.");
            }

            double total = 0.0;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    T current = enumerator.Current;
                    total += oPred(current);
                }
            }

            return (float)total;
        }

        /// <summary>
        /// Null selector results are skipped, and the double total is cast to float at the end, so
        /// the result is 0 rather than null when nothing is present.
        /// </summary>
        public static float? TSumOrDefault<T>(this IEnumerable<T> oData, Func<T, float?> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(float).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(float).Name + "'.");
            }

            double total = 0.0;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    T current = enumerator.Current;
                    float? value = oPred(current);
                    if (value.HasValue == true)
                    {
                        total += value.GetValueOrDefault();
                    }
                }
            }

            return (float)total;
        }

        /// <summary>
        /// Double accumulation without a checked block: an infinite or NaN selector result carries
        /// into the total.
        /// </summary>
        public static double TSumOrDefault<T>(this IEnumerable<T> oData, Func<T, double> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(double).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(double).Name + "'.");
            }

            double total = 0.0;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    T current = enumerator.Current;
                    total += oPred(current);
                }
            }

            return total;
        }

        /// <summary>
        /// Null selector results add nothing; an all-null source returns 0.0.
        /// </summary>
        public static double? TSumOrDefault<T>(this IEnumerable<T> oData, Func<T, double?> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(double).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(double).Name + "'.");
            }

            double total = 0.0;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    T current = enumerator.Current;
                    double? value = oPred(current);
                    if (value.HasValue == true)
                    {
                        total += value.GetValueOrDefault();
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// The decimal total starts at 0m, and decimal addition throws OverflowException on
        /// overflow. There is no nullable-selector decimal overload among these methods.
        /// </summary>
        public static decimal TSumOrDefault<T>(this IEnumerable<T> oData, Func<T, decimal> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(decimal).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(decimal).Name + "'.");
            }

            decimal total = 0m;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    T current = enumerator.Current;
                    total += oPred(current);
                }
            }

            return total;
        }
    }
}
