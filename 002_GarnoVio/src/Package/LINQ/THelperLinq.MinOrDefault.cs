using System;
using System.Collections.Generic;

namespace GarnoVio.Package.LINQ
{
    public static partial class THelperLinq
    {
        /// <summary>
        /// Returns the smallest non-null value picked by oPred, or null when oData is empty or
        /// every picked value is null. Example: picks {null, 7, null, 3} give 3.
        /// </summary>
        public static long? TMinOrDefault<T>(this IEnumerable<T> oData, Func<T, long?> oPred)
        {
            // A null source or selector is reported through THelperInfoEstatus before any
            // enumeration starts.
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(T).Name + "'.");
            }

            if (THelperValidate.TIsNull(oPred) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.IdenticalGroupMustMatch + "Delegado clasificador '" + typeof(T).Name + "'.");
            }

            // Stays null until the first non-null pick, so an all-null input falls through and
            // returns null.
            long? nullable = null;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                // The empty body is intended: the loop only advances past leading nulls and leaves
                // the first non-null pick in nullable.
                while (enumerator.MoveNext() && (nullable = oPred(enumerator.Current)) == null)
                {
                }

                if (nullable == null)
                {
                    return null;
                }

                // The running minimum is kept as a plain long, so later comparisons do not go
                // through nullable lifting.
                var num = nullable.GetValueOrDefault();

                while (enumerator.MoveNext())
                {
                    long? num2 = oPred(enumerator.Current);
                    long valueOrDefault = num2.GetValueOrDefault();

                    // The comparison with default skips null picks; GetValueOrDefault turns them
                    // into 0, and without this check a null would count as a zero and could win.
                    if (num2 != default && valueOrDefault < num)
                    {
                        num = valueOrDefault;
                        // nullable is updated together with num, so the value returned is the same
                        // minimum the loop compared against.
                        nullable = num2;
                    }
                }
            }

            return nullable;
        }

        /// <summary>
        /// The non-nullable float minimum. An empty source is reported through NoElements, and NaN
        /// wins over every number.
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

            // Starts as NaN; the first element always replaces it before any comparison.
            float num = float.NaN;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                if (enumerator.MoveNext() == false)
                {
                    THelperInfoEstatus.NoElements();
                }

                num = oPred(enumerator.Current);

                while (enumerator.MoveNext())
                {
                    float num2 = oPred(enumerator.Current);
                    
                    // Any comparison with NaN is false, so a NaN pick never takes this branch and
                    // falls to the check below.
                    if (num2 < num)
                    {
                        num = num2;
                        continue;
                    }

                    // Returns as soon as a NaN is seen, so picks {2, NaN, 1} give NaN, not 1. A
                    // NaN first element also stays the result, because no later number compares
                    // below it.
                    if (float.IsNaN(num2) == true)
                    {
                        return num2;
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// The float? minimum. Null picks are skipped and an all-null or empty source gives null. A
        /// non-null NaN ends the scan and is returned.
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

            float? num = null;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                // Skips leading nulls. num holds the first non-null pick, or null if the source
                // runs out.
                while (enumerator.MoveNext() && (num = oPred(enumerator.Current)) == null)
                {
                }

                if (num == null)
                {
                    return null;
                }

                var num2 = num.GetValueOrDefault();
                while (enumerator.MoveNext())
                {
                    float? num3 = oPred(enumerator.Current);

                    // Null picks are ignored entirely; they neither lower the minimum nor count as
                    // NaN.
                    if (num3 != null)
                    {
                        var num4 = num3.GetValueOrDefault();
                        if (num4 < num2)
                        {
                            num2 = num4;
                            num = num3;
                            continue;
                        }

                        // A NaN pick that is not null returns at once, so {3, NaN, 1} gives NaN.
                        if (float.IsNaN(num4) == true)
                        {
                            return num3;
                        }
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// Same rules as the float overload: an empty source goes to NoElements, and any NaN, first
        /// or later, becomes the result.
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

            double num = Double.NaN;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                if (enumerator.MoveNext() == false)
                {
                    THelperInfoEstatus.NoElements();
                }

                num = oPred(enumerator.Current);

                while (enumerator.MoveNext())
                {
                    double num2 = oPred(enumerator.Current);
                    if (num2 < num)
                    {
                        num = num2;
                        continue;
                    }

                    // NaN fails every less-than test, so it is detected separately and returned
                    // without reading the rest.
                    if (Double.IsNaN(num2) == true)
                    {
                        return num2;
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// The double? minimum. Nulls are skipped, an all-null or empty source gives null, and the
        /// first non-null NaN is returned at once.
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

            Double? num = null;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                // The empty body is intended. It stops on the first non-null pick or at the end of
                // the source.
                while (enumerator.MoveNext() && (num = oPred(enumerator.Current)) == null)
                {
                }

                if (num == null)
                {
                    return null;
                }

                var num2 = num.GetValueOrDefault();
                while (enumerator.MoveNext())
                {
                    Double? num3 = oPred(enumerator.Current);

                    // Nulls are not compared, so {null, 5, null} gives 5.
                    if (num3 != null)
                    {
                        var num4 = num3.GetValueOrDefault();
                        if (num4 < num2)
                        {
                            num2 = num4;
                            num = num3;
                            continue;
                        }
                        
                        if (Double.IsNaN(num4) == true)
                        {
                            return num3;
                        }
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// The decimal minimum. decimal has no NaN, so a plain less-than is enough. An empty source
        /// is reported through NoElements.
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

            // The initial zero is never returned for a non-empty source, because the first element
            // replaces it.
            decimal num = default;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                if (enumerator.MoveNext() == false)
                {
                    THelperInfoEstatus.NoElements();
                }

                num = oPred(enumerator.Current);

                while (enumerator.MoveNext())
                {
                    decimal num2 = oPred(enumerator.Current);
                    if (num2 < num)
                    {
                        num = num2;
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// The decimal? minimum. Nulls are skipped; an empty or all-null source gives null.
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

            decimal? nullable = null;
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                while (enumerator.MoveNext() && (nullable = oPred(enumerator.Current)) == null)
                {
                }

                if (nullable == null)
                {
                    return null;
                }

                var num = nullable.GetValueOrDefault();
                while (enumerator.MoveNext())
                {
                    decimal? num2 = oPred(enumerator.Current);
                    var valueOrDefault = num2.GetValueOrDefault();

                    // The check against default drops null picks, which GetValueOrDefault would
                    // otherwise read as 0m and let win over positive values.
                    if (num2 != default && valueOrDefault < num)
                    {
                        num = valueOrDefault;
                        nullable = num2;
                    }
                }
            }
                
            return nullable;
        }
        
        /// <summary>
        /// Generic minimum using Comparer&lt;U&gt;.Default. For a U that can be null, nulls are
        /// skipped and an empty or all-null source returns null. For a non-nullable value type, an
        /// empty source goes to NoElements.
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
            U val = default(U);
            // default(U) equals null only when U is a reference or nullable type; that choice
            // picks the null-skipping path.
            if (val == null)
            {
                using (IEnumerator<T> enumerator = oData.GetEnumerator())
                {
                    // Advances past null picks. If the source ends first, val is still null and is
                    // returned.
                    do
                    {
                        if (enumerator.MoveNext() == false)
                        {
                            return val;
                        }

                    } while ((val = oPred(enumerator.Current)) == null);

                    while (enumerator.MoveNext())
                    {
                        U val2;
                        // The null test comes before Compare, so null picks never become the
                        // minimum.
                        if ((val2 = oPred(enumerator.Current)) != null && comparer.Compare(val2, val) < 0)
                        {
                            val = val2;
                        }
                    }

                    return val;
                }
            }

            // Value-type path. Every pick is compared, because none of them can be null.
            using (IEnumerator<T> enumerator = oData.GetEnumerator())
            {
                if (enumerator.MoveNext() == false)
                {
                    THelperInfoEstatus.NoElements();
                }

                val = oPred(enumerator.Current);
                while (enumerator.MoveNext())
                {
                    U val3 = oPred(enumerator.Current);
                    // Equal values keep the earlier element, because only a strictly smaller
                    // result replaces val.
                    if (comparer.Compare(val3, val) < 0)
                    {
                        val = val3;
                    }
                }

                return val;
            }
        }

        /// <summary>
        /// Minimum over mixed objects, each read through ToString and
        /// THelperConvert.TToDoubleOrDefault. Example: {"4", 2.5, 9} gives 2.5.
        /// </summary>
        public static double TMinAnyNumberOrDefault(this IEnumerable<object> oData)
        {
            if (THelperValidate.TIsNull(oData) == true)
            {
                THelperInfoEstatus.ArgumentNull(THelperLinqDescriptionAxiliar.SourceEmpty + " oData '" + typeof(int).Name + "'.");
            }

            // Stays NaN until a non-null element is converted.
            double num = double.NaN;
            using (IEnumerator<object> enumerator = oData.GetEnumerator())
            {
                if (enumerator.MoveNext() == false)
                {
                    THelperInfoEstatus.NoElements();
                }

                // A null first element leaves num as NaN, and the loop below still reads every
                // later element.
                if (enumerator.Current != null)
                {
                    num = THelperConvert.TToDoubleOrDefault(enumerator.Current.ToString());
                }

                while (enumerator.MoveNext())
                {
                    // Null elements after the first are skipped instead of being converted.
                    if (enumerator.Current != null)
                    {
                        double num2 = THelperConvert.TToDoubleOrDefault(enumerator.Current.ToString());
                        // A NaN result from conversion never compares below num, so it cannot
                        // lower a numeric minimum.
                        if (num2 < num || double.IsNaN(num))
                        {
                            num = num2;
                        }
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// Like the overload above, but only elements for which oPred returns true are converted
        /// and compared.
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
            // rejected, num is NaN until a later accepted value replaces it.
            double num = double.NaN;
            using (IEnumerator<object> enumerator = oData.GetEnumerator())
            {
                if (enumerator.MoveNext() == false)
                {
                    THelperInfoEstatus.NoElements();
                }

                if (enumerator.Current != null)
                {
                    // oPred is called only on non-null elements, so it never receives null.
                    if (oPred(enumerator.Current) == true)
                    {
                        num = THelperConvert.TToDoubleOrDefault(enumerator.Current.ToString());
                    }
                }

                while (enumerator.MoveNext())
                {
                    if (enumerator.Current != null && oPred(enumerator.Current) == true)
                    {
                        double num2 = THelperConvert.TToDoubleOrDefault(enumerator.Current.ToString());
                        if (num2 < num || double.IsNaN(num))
                        {
                            num = num2;
                        }
                    }
                }
            }

            return num;
        }
    }
}
