using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GarnoVio.Package.LINQ
{
    public static partial class THelperLinq
    {
        // Argument checks worded as in the other pieces of THelperLinq.
        private static void TCheckSource(object oData, string sTipo)
        {
            if (oData == null)
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + sTipo + "'.");
        }

        private static void TCheckSourceAndPred(object oData, object oPred, string sTipo)
        {
            TCheckSource(oData, sTipo);
            if (oPred == null)
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + sTipo + "'.");
        }

        /// <summary>
        /// The sequence with one more element at its end, as TAppend.
        /// </summary>
        public static IEnumerable<T> TConcat<T>(this IEnumerable<T> oData, T oItem)
        {
            return oData.TAppend(oItem);
        }

        public static T[] TToArray<T>(this IEnumerable<T> oData)
        {
            TCheckSource(oData, typeof(T).Name);
            return oData.ToArray();
        }

        /// <summary>
        /// The first index of the array (its lower bound, 0 for a C# array).
        /// </summary>
        public static int TGetIndexInicial(this Array oData)
        {
            TCheckSource(oData, oData == null ? "Array" : oData.GetType().Name);
            return oData.GetLowerBound(0);
        }

        public static IEnumerable<T> TAsEnumerable<T>(this IEnumerable<T> oData)
        {
            return oData;
        }

        public static IEnumerable<T> TOfType<T>(this IEnumerable oData)
        {
            TCheckSource(oData, typeof(T).Name);
            return oData.OfType<T>();
        }

        public static IEnumerable<T> TCast<T>(this IEnumerable oData)
        {
            TCheckSource(oData, typeof(T).Name);
            return oData.Cast<T>();
        }

        public static IEnumerable<T> TWhere<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(T).Name);
            return oData.Where(oPred);
        }

        /// <summary>
        /// The first element of each key, in source order.
        /// </summary>
        public static IEnumerable<T> TDistinctBy<T, U>(this IEnumerable<T> oData, Func<T, U> oSelect)
        {
            TCheckSourceAndPred(oData, oSelect, typeof(T).Name);
            return oData.DistinctBy(oSelect);
        }

        /// <summary>
        /// Each key with the number of elements that have it, in the order keys first appear; a
        /// null comparer compares keys by default equality.
        /// </summary>
        public static IEnumerable<KeyValuePair<U, int>> TCountByV2<T, U>(this IEnumerable<T> oData, Func<T, U> oSelect, IEqualityComparer<U> oComparer)
        {
            return oData.GroupBy(oSelect, oComparer).Select(g => new KeyValuePair<U, int>(g.Key, g.Count()));
        }

        /// <summary>
        /// decimal? sum of picks. Null picks add nothing, and an empty or all-null source gives 0.
        /// </summary>
        public static decimal? TSumOrDefault<T>(this IEnumerable<T> oData, Func<T, decimal?> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(decimal).Name);
            return oData.Sum(oPred) ?? 0m;
        }

        // Max and Min follow the overloads already here: an empty source of a non-nullable type is
        // an error (NoElements), a nullable one gives null and null picks are skipped.

        public static int TMaxOrDefault(this IEnumerable<int> oData)
        {
            TCheckSource(oData, typeof(int).Name);
            return oData.Max();
        }

        public static int? TMaxOrDefault(this IEnumerable<int?> oData)
        {
            TCheckSource(oData, typeof(int).Name);
            return oData.Max();
        }

        public static long TMaxOrDefault(this IEnumerable<long> oData)
        {
            TCheckSource(oData, typeof(long).Name);
            return oData.Max();
        }

        public static long? TMaxOrDefault(this IEnumerable<long?> oData)
        {
            TCheckSource(oData, typeof(long).Name);
            return oData.Max();
        }

        public static float TMaxOrDefault(this IEnumerable<float> oData)
        {
            TCheckSource(oData, typeof(float).Name);
            return oData.Max();
        }

        public static float? TMaxOrDefault(this IEnumerable<float?> oData)
        {
            TCheckSource(oData, typeof(float).Name);
            return oData.Max();
        }

        public static double TMaxOrDefault(this IEnumerable<double> oData)
        {
            TCheckSource(oData, typeof(double).Name);
            return oData.Max();
        }

        public static double? TMaxOrDefault(this IEnumerable<double?> oData)
        {
            TCheckSource(oData, typeof(double).Name);
            return oData.Max();
        }

        public static decimal TMaxOrDefault(this IEnumerable<decimal> oData)
        {
            TCheckSource(oData, typeof(decimal).Name);
            return oData.Max();
        }

        public static decimal? TMaxOrDefault(this IEnumerable<decimal?> oData)
        {
            TCheckSource(oData, typeof(decimal).Name);
            return oData.Max();
        }

        public static int TMinOrDefault(this IEnumerable<int> oData)
        {
            TCheckSource(oData, typeof(int).Name);
            return oData.Min();
        }

        public static int? TMinOrDefault(this IEnumerable<int?> oData)
        {
            TCheckSource(oData, typeof(int).Name);
            return oData.Min();
        }

        public static long TMinOrDefault(this IEnumerable<long> oData)
        {
            TCheckSource(oData, typeof(long).Name);
            return oData.Min();
        }

        public static long? TMinOrDefault(this IEnumerable<long?> oData)
        {
            TCheckSource(oData, typeof(long).Name);
            return oData.Min();
        }

        public static float TMinOrDefault(this IEnumerable<float> oData)
        {
            TCheckSource(oData, typeof(float).Name);
            return oData.Min();
        }

        public static float? TMinOrDefault(this IEnumerable<float?> oData)
        {
            TCheckSource(oData, typeof(float).Name);
            return oData.Min();
        }

        public static double TMinOrDefault(this IEnumerable<double> oData)
        {
            TCheckSource(oData, typeof(double).Name);
            return oData.Min();
        }

        public static double? TMinOrDefault(this IEnumerable<double?> oData)
        {
            TCheckSource(oData, typeof(double).Name);
            return oData.Min();
        }

        public static decimal TMinOrDefault(this IEnumerable<decimal> oData)
        {
            TCheckSource(oData, typeof(decimal).Name);
            return oData.Min();
        }

        public static decimal? TMinOrDefault(this IEnumerable<decimal?> oData)
        {
            TCheckSource(oData, typeof(decimal).Name);
            return oData.Min();
        }

        public static int TMaxOrDefault<T>(this IEnumerable<T> oData, Func<T, int> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(T).Name);
            return oData.Max(oPred);
        }

        public static int? TMaxOrDefault<T>(this IEnumerable<T> oData, Func<T, int?> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(T).Name);
            return oData.Max(oPred);
        }

        public static long TMaxOrDefault<T>(this IEnumerable<T> oData, Func<T, long> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(T).Name);
            return oData.Max(oPred);
        }

        public static long? TMaxOrDefault<T>(this IEnumerable<T> oData, Func<T, long?> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(T).Name);
            return oData.Max(oPred);
        }

        public static float TMaxOrDefault<T>(this IEnumerable<T> oData, Func<T, float> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(T).Name);
            return oData.Max(oPred);
        }

        public static float? TMaxOrDefault<T>(this IEnumerable<T> oData, Func<T, float?> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(T).Name);
            return oData.Max(oPred);
        }

        public static double TMaxOrDefault<T>(this IEnumerable<T> oData, Func<T, double> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(T).Name);
            return oData.Max(oPred);
        }

        public static double? TMaxOrDefault<T>(this IEnumerable<T> oData, Func<T, double?> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(T).Name);
            return oData.Max(oPred);
        }

        public static decimal TMaxOrDefault<T>(this IEnumerable<T> oData, Func<T, decimal> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(T).Name);
            return oData.Max(oPred);
        }

        public static decimal? TMaxOrDefault<T>(this IEnumerable<T> oData, Func<T, decimal?> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(T).Name);
            return oData.Max(oPred);
        }

        public static int TMinOrDefault<T>(this IEnumerable<T> oData, Func<T, int> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(T).Name);
            return oData.Min(oPred);
        }

        public static int? TMinOrDefault<T>(this IEnumerable<T> oData, Func<T, int?> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(T).Name);
            return oData.Min(oPred);
        }

        public static long TMinOrDefault<T>(this IEnumerable<T> oData, Func<T, long> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(T).Name);
            return oData.Min(oPred);
        }

        // Mixed objects are read as TMinAnyNumberOrDefault reads them: through ToString and
        // THelperConvert.TToDoubleOrDefault; null elements, and those oPred rejects, are left out.
        private static IEnumerable<double> TAnyNumbers(IEnumerable<object> oData, Func<object, bool> oPred)
        {
            return oData.Where(o => o != null && (oPred == null || oPred(o))).Select(o => THelperConvert.TToDoubleOrDefault(o.ToString()));
        }

        /// <summary>
        /// Average of mixed numbers; no number to average is an error (NoElements).
        /// </summary>
        public static double TAvgAnyNumberOrDefault(this IEnumerable<object> oData)
        {
            TCheckSource(oData, typeof(double).Name);
            return TAnyNumbers(oData, null).Average();
        }

        public static double TAvgAnyNumberOrDefault(this IEnumerable<object> oData, Func<object, bool> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(double).Name);
            return TAnyNumbers(oData, oPred).Average();
        }

        public static double TMaxAnyNumberOrDefault(this IEnumerable<object> oData)
        {
            TCheckSource(oData, typeof(double).Name);
            return TAnyNumbers(oData, null).Max();
        }

        public static double TMaxAnyNumberOrDefault(this IEnumerable<object> oData, Func<object, bool> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(double).Name);
            return TAnyNumbers(oData, oPred).Max();
        }

        /// <summary>
        /// Sum of mixed numbers; an empty source gives 0.
        /// </summary>
        public static double TSumAnyNumberOrDefault(this IEnumerable<object> oData)
        {
            TCheckSource(oData, typeof(double).Name);
            return TAnyNumbers(oData, null).Sum();
        }

        public static double TSumAnyNumberOrDefault(this IEnumerable<object> oData, Func<object, bool> oPred)
        {
            TCheckSourceAndPred(oData, oPred, typeof(double).Name);
            return TAnyNumbers(oData, oPred).Sum();
        }
    }
}
