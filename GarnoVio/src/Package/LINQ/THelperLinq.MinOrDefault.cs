/*
 * Finds the smallest value a selector yields over a sequence. There is one overload per numeric
 * result type, a generic overload for any comparable result, and two overloads that convert boxed
 * objects to double. Each method checks the source, and the selector where it has one, with
 * THelperValidate.TIsNull and reports a missing argument through THelperInfoEstatus. It then walks
 * the source once with a single enumerator that a using block disposes. Nullable overloads skip
 * null picks and return null when no non-null pick exists; the others report an empty source
 * through THelperInfoEstatus.NoElements before the first element is read.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.Package.LINQ
{
    public static partial class THelperLinq
    {
        /// <summary>
        /// Returns the least non-null long the selector yields, or null when the source is empty or
        /// every pick is null. Example: picks null, 7, null, 3, 9 give 3. The first loop stops at
        /// 7, then 3 replaces it, and 9 and the null are passed over.
        /// </summary>
        public static long? TMinOrDefault<T>(this IEnumerable<T> oData, Func<T, long?> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                // The message names the element type through typeof(T).Name, so a sequence of
                // Order elements is reported as 'Order'.
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(T).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(T).Name + "'.");
            }

            long? min = null;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                // The empty body is intended: the loop only advances past leading nulls and leaves
                // the first non-null pick in min.
                while (enumerator.MoveNext() && (min = oPred(enumerator.Current)) == null)
                {
                }

                // min can only be null here when MoveNext returned false before any non-null pick,
                // meaning the source was empty or every pick was null.
                if (min == null)
                {
                    return null;
                }

                // minValue holds the unwrapped minimum so each later comparison is between plain
                // longs instead of being lifted through the nullable type.
                var minValue = min.GetValueOrDefault();

                while (enumerator.MoveNext())
                {
                    long? pick = oPred(enumerator.Current);
                    // A null pick unwraps to 0 here. On the next line, pick != default compares
                    // against null (the default of long?), so that 0 can never be taken as a new
                    // minimum.
                    long pickValue = pick.GetValueOrDefault();

                    if (pick != default && pickValue < minValue)
                    {
                        minValue = pickValue;
                        // min is updated together with minValue, so the value returned is the same
                        // minimum the loop compared against.
                        min = pick;
                    }
                }
            }

            return min;
        }

        /// <summary>
        /// Returns the least float, except that a NaN pick after the first element is returned at
        /// once. Example: 4, 2, NaN, 1 returns NaN on the third element without reading 1.
        /// </summary>
        public static float TMinOrDefault<T>(this IEnumerable<T> oData, Func<T, float> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(T).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch +  "Delegado clasificador '" + typeof(T).Name + "'.");
            }

            // NaN is only a starting value; the first pick overwrites it before any comparison.
            float min = float.NaN;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                if (enumerator.MoveNext() == false)
                {
                    // The empty case is reported before the first pick is read from Current.
                    THelperInfoEstatus.NoElements();
                }

                // If this first pick is NaN, min stays NaN to the end. Every pick < NaN test is
                // false, and the only other exit returns another NaN.
                min = oPred(enumerator.Current);

                while (enumerator.MoveNext())
                {
                    float pick = oPred(enumerator.Current);
                    
                    // The less-than test runs first. A NaN pick fails it, because every comparison
                    // with NaN is false, so NaN always reaches the check below.
                    if (pick < min)
                    {
                        min = pick;
                        continue;
                    }

                    if (float.IsNaN(pick) == true)
                    {
                        return pick;
                    }
                }
            }

            return min;
        }

        /// <summary>
        /// Combines the rules of the long? and float overloads: null picks are skipped before and
        /// after the first value, and the first NaN after that value is returned at once. Example:
        /// null, 5, null, NaN, 1 returns NaN.
        /// </summary>
        public static float? TMinOrDefault<T>(this IEnumerable<T> oData, Func<T, float?> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(T).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(T).Name + "'.");
            }

            float? min = null;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                // Skips leading nulls. min holds the first non-null pick, or null if the source
                // runs out.
                while (enumerator.MoveNext() && (min = oPred(enumerator.Current)) == null)
                {
                }

                if (min == null)
                {
                    return null;
                }

                var minValue = min.GetValueOrDefault();
                while (enumerator.MoveNext())
                {
                    float? pick = oPred(enumerator.Current);

                    // Null picks leave min untouched, so they neither lower the minimum nor end
                    // the loop.
                    if (pick != null)
                    {
                        var pickValue = pick.GetValueOrDefault();
                        if (pickValue < minValue)
                        {
                            minValue = pickValue;
                            min = pick;
                            continue;
                        }

                        if (float.IsNaN(pickValue) == true)
                        {
                            return pick;
                        }
                    }
                }
            }

            return min;
        }

        /// <summary>
        /// Follows the float overload at double precision: an empty source goes to NoElements, a
        /// later NaN is returned at once, and a NaN first element is kept to the end.
        /// </summary>
        public static Double TMinOrDefault<T>(this IEnumerable<T> oData, Func<T, Double> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(T).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(T).Name + "'.");
            }

            double min = Double.NaN;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                if (enumerator.MoveNext() == false)
                {
                    THelperInfoEstatus.NoElements();
                }

                // Example: 3.5, -1.0, 2.0 sets min to 3.5 here, then -1.0 replaces it and 2.0 does
                // not.
                min = oPred(enumerator.Current);

                while (enumerator.MoveNext())
                {
                    double pick = oPred(enumerator.Current);
                    if (pick < min)
                    {
                        min = pick;
                        continue;
                    }

                    if (Double.IsNaN(pick) == true)
                    {
                        return pick;
                    }
                }
            }

            return min;
        }

        /// <summary>
        /// Mirrors the float? overload: null picks are skipped, null is returned when no non-null
        /// pick exists, and the first NaN after the starting value is returned at once.
        /// </summary>
        public static Double? TMinOrDefault<T>(this IEnumerable<T> oData, Func<T, Double?> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(T).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(T).Name + "'.");
            }

            Double? min = null;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                // Leaves min at the first non-null pick, or null when the source ends first.
                while (enumerator.MoveNext() && (min = oPred(enumerator.Current)) == null)
                {
                }

                if (min == null)
                {
                    return null;
                }

                var minValue = min.GetValueOrDefault();
                while (enumerator.MoveNext())
                {
                    Double? pick = oPred(enumerator.Current);

                    if (pick != null)
                    {
                        var pickValue = pick.GetValueOrDefault();
                        if (pickValue < minValue)
                        {
                            minValue = pickValue;
                            min = pick;
                            continue;
                        }
                        
                        if (Double.IsNaN(pickValue) == true)
                        {
                            return pick;
                        }
                    }
                }
            }

            return min;
        }

        /// <summary>
        /// Decimal has no NaN, so the loop only keeps a strictly smaller pick. Equal values keep
        /// the earlier element, scale included. Example: 2.50m, 1.0m, 1.00m returns 1.0m, because
        /// 1.00m &lt; 1.0m is false.
        /// </summary>
        public static decimal TMinOrDefault<T>(this IEnumerable<T> oData, Func<T, decimal> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(T).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(T).Name + "'.");
            }

            // The default of 0 is never returned as a result from an element; the first pick
            // overwrites it.
            decimal min = default;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                if (enumerator.MoveNext() == false)
                {
                    THelperInfoEstatus.NoElements();
                }

                min = oPred(enumerator.Current);

                while (enumerator.MoveNext())
                {
                    decimal pick = oPred(enumerator.Current);
                    if (pick < min)
                    {
                        min = pick;
                    }
                }
            }

            return min;
        }

        /// <summary>
        /// Skips null picks like the long? overload and returns null when none are left. Example:
        /// null, 4.5m, null, 2m returns 2m, and null, null returns null.
        /// </summary>
        public static decimal? TMinOrDefault<T>(this IEnumerable<T> oData, Func<T, decimal?> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(T).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(T).Name + "'.");
            }

            decimal? min = null;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext() && (min = oPred(enumerator.Current)) == null)
                {
                }

                if (min == null)
                {
                    return null;
                }

                var minValue = min.GetValueOrDefault();
                while (enumerator.MoveNext())
                {
                    decimal? pick = oPred(enumerator.Current);
                    // A null pick unwraps to 0m. The pick != default test below is false for
                    // exactly that null case, so the 0m is never compared.
                    var pickValue = pick.GetValueOrDefault();

                    if (pick != default && pickValue < minValue)
                    {
                        minValue = pickValue;
                        min = pick;
                    }
                }
            }
                
            return min;
        }
        
        /// <summary>
        /// Uses Comparer&lt;U&gt;.Default and splits on whether default(U) is null. Types that can
        /// hold null take the first path, which skips null picks and returns null when none remain.
        /// Other value types take the second path, which reports an empty source and compares every
        /// pick. Example: U = string with picks null, "pear", "apple" gives "apple".
        /// </summary>
        public static U TMinOrDefault<T, U>(this IEnumerable<T> oData, Func<T, U> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(T).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(T).Name + "'.");
            }

            var comparer = Comparer<U>.Default;
            U min = default(U);
            // True for reference types and Nullable<T>. For U = int, default(U) is 0 and this test
            // is false, so execution goes to the second path.
            if (min == null)
            {
                using (IEnumerator<T> enumerator = oData.GetEnumerator())
                {
                    // Advances past null picks. If the source ends first, min is still null and is
                    // returned.
                    do
                    {
                        if (enumerator.MoveNext() == false)
                        {
                            return min;
                        }

                    } while ((min = oPred(enumerator.Current)) == null);

                    // From here on min is non-null, so the comparer only ever sees two non-null
                    // values.
                    while (enumerator.MoveNext())
                    {
                        U pick;
                        // The null test short-circuits, so a null pick never reaches Compare.
                        if ((pick = oPred(enumerator.Current)) != null && comparer.Compare(pick, min) < 0)
                        {
                            min = pick;
                        }
                    }

                    return min;
                }
            }

            // Only result types that cannot be null reach this path, so every pick counts,
            // including values such as 0.
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                if (enumerator.MoveNext() == false)
                {
                    THelperInfoEstatus.NoElements();
                }

                min = oPred(enumerator.Current);
                while (enumerator.MoveNext())
                {
                    U pick = oPred(enumerator.Current);
                    // Equal values keep the earlier element, because only a strictly smaller
                    // result replaces min.
                    if (comparer.Compare(pick, min) < 0)
                    {
                        min = pick;
                    }
                }

                return min;
            }
        }

        /// <summary>
        /// Turns each non-null element into text with ToString, converts it through
        /// THelperConvert.TToDoubleOrDefault and keeps the smallest result. If every element is
        /// null, min never changes and NaN is returned.
        /// </summary>
        public static double TMinAnyNumberOrDefault(this IEnumerable<object> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                // The message names Int32 through typeof(int), even though the elements are
                // objects.
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(int).Name + "'.");
            }

            // Stays NaN until a non-null element is converted.
            double min = double.NaN;
            using (IEnumerator<object> enumerator = oData.GetEnumerator())
            {
                if (enumerator.MoveNext() == false)
                {
                    THelperInfoEstatus.NoElements();
                }

                // A null first element leaves min as NaN, and the loop below still reads every
                // later element.
                if (enumerator.Current != null)
                {
                    min = THelperConvert.TToDoubleOrDefault(enumerator.Current.ToString());
                }

                // Example: null, "8", "5" leaves min NaN after the first element. The IsNaN(min)
                // test then takes 8, and pick < min takes 5.
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current != null)
                    {
                        double pick = THelperConvert.TToDoubleOrDefault(enumerator.Current.ToString());
                        // A NaN result from conversion never compares below min, so it cannot
                        // lower a numeric minimum.
                        if (pick < min || double.IsNaN(min))
                        {
                            min = pick;
                        }
                    }
                }
            }

            return min;
        }

        /// <summary>
        /// Works like the single-argument overload, but only non-null elements for which oPred
        /// returns true are converted. NaN is returned when none pass.
        /// </summary>
        public static double TMinAnyNumberOrDefault(this IEnumerable<object> oData, Func<object, bool> oPred)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(int).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(int).Name + "'.");
            }

            // Remains NaN until an accepted element is converted. If the first element is
            // rejected, min is NaN until a later accepted value replaces it.
            double min = double.NaN;
            using (IEnumerator<object> enumerator = oData.GetEnumerator())
            {
                if (enumerator.MoveNext() == false)
                {
                    THelperInfoEstatus.NoElements();
                }

                if (enumerator.Current != null)
                {
                    if (oPred(enumerator.Current) == true)
                    {
                        min = THelperConvert.TToDoubleOrDefault(enumerator.Current.ToString());
                    }
                }

                while (enumerator.MoveNext())
                {
                    // The null test comes first, here and for the first element above, so oPred is
                    // never called with a null element.
                    if (enumerator.Current != null && oPred(enumerator.Current) == true)
                    {
                        double pick = THelperConvert.TToDoubleOrDefault(enumerator.Current.ToString());
                        if (pick < min || double.IsNaN(min))
                        {
                            min = pick;
                        }
                    }
                }
            }

            return min;
        }
    }
}
