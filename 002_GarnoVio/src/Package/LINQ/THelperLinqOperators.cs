using System;
using System.Collections.Generic;

namespace GarnoVio.Package.LINQ
{
    public static partial class THelperLinq
    {
        /// <summary>
        /// Integer sum. An empty source gives 0. The checked block makes overflow throw
        /// OverflowException, e.g. int.MaxValue plus 1, instead of wrapping negative.
        /// </summary>
        public static int TSumOrDefault(this IEnumerable<int> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(int).Name + "'.");
            }
            
            int num = 0;
            using (IEnumerator<int> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // Remove checked and a sale total past int.MaxValue would wrap silently to a
                    // negative number.
                    checked
                    {
                        int num2 = enumerator.Current;
                        num += num2;
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// Nullable sum. Nulls add nothing and an empty or all-null source gives 0, never null.
        /// Example: {1, null, 2} gives 3.
        /// </summary>
        public static int? TSumOrDefault(this IEnumerable<int?> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(int).Name + "'.");
            }

            int num = 0;
            using (IEnumerator<int?> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // Overflow is still checked, even though some elements may be null.
                    checked
                    {
                        int? num2 = enumerator.Current;
                        if (num2.HasValue == true)
                        {
                            num += num2.GetValueOrDefault();
                        }
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// long sum. An empty source gives 0, and overflow past long.MaxValue throws because of
        /// checked.
        /// </summary>
        public static long TSumOrDefault(this IEnumerable<long> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(long).Name + "'.");
            }

            long num = 0L;
            using (IEnumerator<long> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    checked
                    {
                        long num2 = enumerator.Current;
                        num += num2;
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// long? sum. Nulls are skipped and the result is 0 when nothing is added, never null.
        /// </summary>
        public static long? TSumOrDefault(this IEnumerable<long?> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(long).Name + "'.");
            }

            long num = 0L;
            using (IEnumerator<long?> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    checked
                    {
                        long? num2 = enumerator.Current;
                        if (num2.HasValue == true)
                        {
                            num += num2.GetValueOrDefault();
                        }
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// Accumulates in double and narrows once at the end. Summing 16777216f with 1f and 1f
        /// gives 16777218; float steps would stay at 16777216.
        /// </summary>
        public static float TSumOrDefault(this IEnumerable<float> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(float).Name + "'.");
            }

            // Float sums use no checked block; overflow gives infinity, and a NaN element makes
            // the result NaN.
            double num = 0.0;
            using (IEnumerator<float> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    float num2 = enumerator.Current;
                    num += num2;
                }
            }

            // The single narrowing cast here rounds to float only once.
            return (float)num;
        }

        /// <summary>
        /// float? sum. Nulls are skipped, the double accumulator limits rounding, and an empty
        /// source gives 0.
        /// </summary>
        public static float? TSumOrDefault(this IEnumerable<float?> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(float).Name + "'.");
            }

            double num = 0.0;
            using (IEnumerator<float?> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    float? num2 = enumerator.Current;
                    if (num2.HasValue == true)
                    {
                        num += num2.GetValueOrDefault();
                    }
                }
            }

            return (float)num;
        }

        /// <summary>
        /// Double sum. An empty source gives 0.0, a NaN element makes the total NaN, and overflow
        /// gives infinity instead of throwing.
        /// </summary>
        public static double TSumOrDefault(this IEnumerable<double> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(double).Name + "'.");
            }

            double num = 0.0;
            using (IEnumerator<double> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    double num2 = enumerator.Current;
                    num += num2;
                }
            }

            return num;
        }

        /// <summary>
        /// double? sum. Null elements are skipped and the total is 0.0 when all are null.
        /// </summary>
        public static double? TSumOrDefault(this IEnumerable<double?> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(double).Name + "'.");
            }

            double num = 0.0;
            using (IEnumerator<double?> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    double? num2 = enumerator.Current;
                    if (num2.HasValue == true)
                    {
                        num += num2.GetValueOrDefault();
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// decimal addition throws OverflowException past decimal.MaxValue whether or not it is
        /// checked, so no checked block is needed.
        /// </summary>
        public static decimal TSumOrDefault(this IEnumerable<decimal> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(decimal).Name + "'.");
            }

            decimal num = default(decimal);
            foreach (decimal item in oData)
            {
                num += item;
            }

            return num;
        }

        /// <summary>
        /// decimal? sum. Nulls are skipped, and an empty or all-null source gives 0m, not null.
        /// </summary>
        public static decimal? TSumOrDefault(this IEnumerable<decimal?> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(decimal).Name + "'.");
            }

            decimal value = default(decimal);
            using (IEnumerator<decimal?> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    decimal? num = enumerator.Current;
                    if (num.HasValue == true)
                    {
                        value += num.GetValueOrDefault();
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Sums oPred over each item with overflow checked. An empty source gives 0, and oPred runs
        /// once per item in order.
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

            int num = 0;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    checked
                    {
                        T current = enumerator.Current;
                        // Both the call and the addition sit inside checked; an overflow of the
                        // running total throws.
                        num += oPred(current);
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// Sums the non-null picks. Items whose pick is null add nothing, and the result is 0
        /// rather than null when none are present.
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

            int num = 0;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    checked
                    {
                        T current = enumerator.Current;
                        int? num2 = oPred(current);
                        if (num2.HasValue == true)
                        {
                            num += num2.GetValueOrDefault();
                        }
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// long sum of picks. Overflow throws because of checked, and an empty source gives 0.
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

            long num = 0L;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    checked
                    {
                        T current = enumerator.Current;
                        num += oPred(current);
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// long? sum of picks. Null picks are skipped and the result is never null.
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

            long num = 0L;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    checked
                    {
                        T current = enumerator.Current;
                        long? num2 = oPred(current);
                        if (num2.HasValue == true)
                        {
                            num += num2.GetValueOrDefault();
                        }
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// Picked floats are summed in double and narrowed once, so small amounts added to a large
        /// total are not lost at every step.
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

            double num = 0.0;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    T current = enumerator.Current;
                    num += oPred(current);
                }
            }

            return (float)num;
        }

        /// <summary>
        /// Null picks are skipped. The double accumulator and the final cast follow the same rules
        /// as the float overload.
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

            double num = 0.0;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    T current = enumerator.Current;
                    float? num2 = oPred(current);
                    if (num2.HasValue == true)
                    {
                        num += num2.GetValueOrDefault();
                    }
                }
            }

            return (float)num;
        }

        /// <summary>
        /// Double sum of picks. NaN or infinity from any pick carries into the total; nothing is
        /// checked.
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

            double num = 0.0;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    T current = enumerator.Current;
                    num += oPred(current);
                }
            }

            return num;
        }

        /// <summary>
        /// Null picks add nothing, and an empty or all-null source gives 0.0.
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

            double num = 0.0;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    T current = enumerator.Current;
                    double? num2 = oPred(current);
                    if (num2.HasValue == true)
                    {
                        num += num2.GetValueOrDefault();
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// decimal sum of picks. It keeps exact decimal amounts, e.g. 0.1m plus 0.2m gives exactly
        /// 0.3m, and throws OverflowException past decimal.MaxValue.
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

            decimal num = 0m;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    T current = enumerator.Current;
                    num += oPred(current);
                }
            }

            return num;
        }
    }
}
