/*
 * Provides averages, maximums, minimums and sums over float, double, decimal and their nullable
 * forms, plus int and long for max, min and sum, as thin wrappers over the OrDefault extension
 * methods from GarnoVio.Package.LINQ. Each aggregate comes in four shapes: a params array, an
 * extension on a first value that joins it to the array with TConcat and TToArray and re-calls the
 * array shape, an extension on a Func that is passed along with the values, and a
 * first-value-plus-Func form that joins the values and then calls the Func shape. The AnyNumber
 * methods take loose objects and return double, and TRuleD3 takes a percentage of a value. TMath
 * holds no fields, so calls share no state.
 */
#region Third party
using System;
using GarnoVio.Package.LINQ;
#endregion

namespace GarnoVio.Package {
    #region TMath
    /// <summary>
    /// Static holder for the numeric helpers; every public member is static, many are extension
    /// methods, and each group repeats one pattern per numeric type, so a change to one overload
    /// usually has to be mirrored in its siblings.
    /// </summary>
    public static class TMath {
        #region General
        #region Average
        #region Local methods
        /// <summary>
        /// Array shape of the average: the aggregate is computed by TAvgOrDefault on the array as
        /// given. With no arguments nNums is an empty array; an explicit null reaches TAvgOrDefault
        /// as a null array, and what either case returns is decided there.
        /// </summary>
        public static float TAvg(params float[] nNums) {
            return nNums.TAvgOrDefault();
        }

        /// <summary>
        /// Nullable variant keeps the nullable return type, so a null result from TAvgOrDefault
        /// passes through unchanged instead of being forced to a number.
        /// </summary>
        public static float? TAvg(params float?[] nNums) {
            return nNums.TAvgOrDefault();
        }

        /// <summary>
        /// Decimal variant; decimal arithmetic keeps base-10 digits exact, unlike the float and
        /// double variants.
        /// </summary>
        public static decimal TAvg(params decimal[] nNums) {
            return nNums.TAvgOrDefault();
        }

        public static decimal? TAvg(params decimal?[] nNums) {
            return nNums.TAvgOrDefault();
        }

        public static double TAvg(params double[] nNums) {
            return nNums.TAvgOrDefault();
        }

        public static double? TAvg(params double?[] nNums) {
            return nNums.TAvgOrDefault();
        }
        #endregion

        #region Extensions methods
        /// <summary>
        /// Extension form, so 2f.TAvg(4f, 6f) works: the receiver is joined to nNums with TConcat,
        /// materialized with TToArray, and the resulting float[] is passed in normal form to the
        /// params-array overload above, so this method does not call itself. A plain static call
        /// such as TMath.TAvg(1f, 2f) also binds here, because between two overloads applicable
        /// only in expanded params form the one with more declared parameters wins; the average is
        /// the same either way.
        /// </summary>
        public static float TAvg(this float nNum, params float[] nNums) {
            return TAvg(nNums.TConcat<float>(nNum).TToArray<float>());
        }

        /// <summary>
        /// Here TConcat's type argument is inferred as float? from nNums and nNum, so a null
        /// receiver is joined like any other element and handed to the nullable array overload.
        /// </summary>
        public static float? TAvg(this float? nNum, params float?[] nNums) {
            return TAvg(nNums.TConcat(nNum).TToArray<float?>());
        }

        /// <summary>
        /// Same join-then-reaggregate path as the float extension, for decimal; for example
        /// 10m.TAvg(20m, 30m) passes an array holding 10, 20 and 30, whose mean is 20.
        /// </summary>
        public static decimal TAvg(this decimal nNum, params decimal[] nNums) {
            return TAvg(nNums.TConcat<decimal>(nNum).TToArray<decimal>());
        }

        public static decimal? TAvg(this decimal? nNum, params decimal?[] nNums) {
            return TAvg(nNums.TConcat(nNum).TToArray<decimal?>());
        }

        /// <summary>
        /// Double extension; the joined array binds to the params double[] overload, not back to
        /// this method, since an array cannot convert to a lone double receiver.
        /// </summary>
        public static double TAvg(this double nNum, params double[] nNums) {
            return TAvg(nNums.TConcat<double>(nNum).TToArray<double>());
        }

        public static double? TAvg(this double? nNum, params double?[] nNums) {
            return TAvg(nNums.TConcat(nNum).TToArray<double?>());
        }
        #endregion
        #endregion

        #region Average with lambda valid
        #region Local methods
        /// <summary>
        /// Extension on the delegate, so a Func can be written first as in f.TAvg(1f, 2f); the
        /// function maps each value type to itself and is handed to TAvgOrDefault together with the
        /// values, which applies it there.
        /// </summary>
        public static float TAvg(this Func<float, float> oPred, params float[] nNums) {
            return nNums.TAvgOrDefault<float>(oPred);
        }

        /// <summary>
        /// Nullable form: both the Func and the result use float?, so a null produced by the
        /// function or by TAvgOrDefault is not converted to zero here.
        /// </summary>
        public static float? TAvg(this Func<float?, float?> oPred, params float?[] nNums) {
            return nNums.TAvgOrDefault<float?>(oPred);
        }

        public static decimal TAvg(this Func<decimal, decimal> oPred, params decimal[] nNums) {
            return nNums.TAvgOrDefault<decimal>(oPred);
        }

        public static decimal? TAvg(this Func<decimal?, decimal?> oPred, params decimal?[] nNums) {
            return nNums.TAvgOrDefault<decimal?>(oPred);
        }

        public static double TAvg(this Func<double, double> oPred, params double[] nNums) {
            return nNums.TAvgOrDefault<double>(oPred);
        }

        public static double? TAvg(this Func<double?, double?> oPred, params double?[] nNums) {
            return nNums.TAvgOrDefault<double?>(oPred);
        }
        #endregion

        #region Extensions methods
        /// <summary>
        /// Value-plus-Func extension: the receiver is joined to nNums exactly as in the plain
        /// extensions, then the Func overload above receives oPred with the joined array, so oPred
        /// sees the receiver as one of the values.
        /// </summary>
        public static float TAvg(this float nNum, Func<float, float> oPred, params float[] nNums) {
            return TAvg(oPred, nNums.TConcat<float>(nNum).TToArray<float>());
        }

        public static float? TAvg(this float? nNum, Func<float?, float?> oPred, params float?[] nNums) {
            return TAvg(oPred, nNums.TConcat(nNum).TToArray<float?>());
        }

        public static decimal TAvg(this decimal nNum, Func<decimal, decimal> oPred, params decimal[] nNums) {
            return TAvg(oPred, nNums.TConcat<decimal>(nNum).TToArray<decimal>());
        }

        /// <summary>
        /// Nullable decimal variant of the same path; TConcat's type argument is inferred as
        /// decimal? here.
        /// </summary>
        public static decimal? TAvg(this decimal? nNum, Func<decimal?, decimal?> oPred, params decimal?[] nNums) {
            return TAvg(oPred, nNums.TConcat(nNum).TToArray<decimal?>());
        }

        public static double TAvg(this double nNum, Func<double, double> oPred, params double[] nNums) {
            return TAvg(oPred, nNums.TConcat<double>(nNum).TToArray<double>());
        }

        public static double? TAvg(this double? nNum, Func<double?, double?> oPred, params double?[] nNums) {
            return TAvg(oPred, nNums.TConcat(nNum).TToArray<double?>());
        }
        #endregion
        #endregion

        #region AnyNumber
        #region AnyNumber Average
        /// <summary>
        /// Accepts values of mixed runtime types as objects; reading them as numbers and averaging
        /// happen in TAvgAnyNumberOrDefault, and the result is always double whatever types were
        /// passed in.
        /// </summary>
        public static double TAvgAnyNumber(params object[] nNums) {
            return nNums.TAvgAnyNumberOrDefault();
        }

        /// <summary>
        /// Predicate form of the mixed-type average: oPred takes each object and returns bool,
        /// unlike the typed overloads whose Func maps a value to a value, and it is passed with the
        /// array to TAvgAnyNumberOrDefault.
        /// </summary>
        public static double TAvgAnyNumber(this Func<object, bool> oPred, params object[] nNums) {
            return nNums.TAvgAnyNumberOrDefault(oPred);
        }
        #endregion

        #region Rule three
        /// <summary>
        /// Returns nPorc percent of nNum as a double, accepting any object for both operands by
        /// converting them through their text form.
        /// </summary>
        public static double TRuleD3(this object nNum, object nPorc) {
            // Both start at zero so the method returns 0 when nNum is null, without reading nPorc
            // at all.
            double dbRes = 0;
            double dbNum = 0;

            if (nNum != null) {
                // ToString on a non-integer number follows the current culture's decimal
                // separator, so the text that TToDoubleOrDefault receives depends on the thread
                // culture; 0 is passed as its default argument.
                dbRes = nNum.ToString().TToDoubleOrDefault(0);
                // A null percentage makes the factor 0, so the product on the next step becomes 0
                // rather than failing.
                dbNum = nPorc == null ? 0 : nPorc.ToString().TToDoubleOrDefault(0);
                // Multiplication runs before the division and all in double, so nothing is
                // truncated: nNum 200 and nPorc 15 give 200 * 15 / 100 = 30, and 7 with 3 gives
                // 0.21.
                dbRes = dbRes * dbNum / 100;
            }
            return dbRes;
        }
        #endregion
        #endregion
        #endregion

        #region Max
        #region Max
        #region Local methods
        /// <summary>
        /// Array shape of the maximum; unlike the average, max, min and sum also cover int and
        /// long. TMaxOrDefault on the array as given computes the result, so an empty or null array
        /// gets whatever that method returns.
        /// </summary>
        public static int TMax(params int[] nNums) {
            return nNums.TMaxOrDefault();
        }

        /// <summary>
        /// Nullable int keeps an int? return, so a null coming back from TMaxOrDefault is not
        /// turned into a number here.
        /// </summary>
        public static int? TMax(params int?[] nNums) {
            return nNums.TMaxOrDefault();
        }

        public static long TMax(params long[] nNums) {
            return nNums.TMaxOrDefault();
        }

        public static long? TMax(params long?[] nNums) {
            return nNums.TMaxOrDefault();
        }

        public static float TMax(params float[] nNums) {
            return nNums.TMaxOrDefault();
        }

        public static float? TMax(params float?[] nNums) {
            return nNums.TMaxOrDefault();
        }

        public static decimal TMax(params decimal[] nNums) {
            return nNums.TMaxOrDefault();
        }

        public static decimal? TMax(params decimal?[] nNums) {
            return nNums.TMaxOrDefault();
        }

        public static double TMax(params double[] nNums) {
            return nNums.TMaxOrDefault();
        }

        public static double? TMax(params double?[] nNums) {
            return nNums.TMaxOrDefault();
        }
        #endregion

        #region Extensions methods
        /// <summary>
        /// Extension form for int: the receiver and nNums are joined with TConcat and TToArray, and
        /// the int[] binds in normal form to the params-array TMax above; for example 3.TMax(9, 4)
        /// examines 3, 9 and 4 and gives 9.
        /// </summary>
        public static int TMax(this int nNum, params int[] nNums) {
            return TMax(nNums.TConcat<int>(nNum).TToArray<int>());
        }

        /// <summary>
        /// Nullable int form; unlike the average group the type argument int? is written
        /// explicitly, which fixes the element type of the joined array.
        /// </summary>
        public static int? TMax(this int? nNum, params int?[] nNums) {
            return TMax(nNums.TConcat<int?>(nNum).TToArray<int?>());
        }

        public static long TMax(this long nNum, params long[] nNums) {
            return TMax(nNums.TConcat<long>(nNum).TToArray<long>());
        }

        public static long? TMax(this long? nNum, params long?[] nNums) {
            return TMax(nNums.TConcat<long?>(nNum).TToArray<long?>());
        }

        public static float TMax(this float nNum, params float[] nNums) {
            return TMax(nNums.TConcat<float>(nNum).TToArray<float>());
        }

        public static float? TMax(this float? nNum, params float?[] nNums) {
            return TMax(nNums.TConcat<float?>(nNum).TToArray<float?>());
        }

        public static decimal TMax(this decimal nNum, params decimal[] nNums) {
            return TMax(nNums.TConcat<decimal>(nNum).TToArray<decimal>());
        }

        public static decimal? TMax(this decimal? nNum, params decimal?[] nNums) {
            return TMax(nNums.TConcat<decimal?>(nNum).TToArray<decimal?>());
        }

        public static double TMax(this double nNum, params double[] nNums) {
            return TMax(nNums.TConcat<double>(nNum).TToArray<double>());
        }

        public static double? TMax(this double? nNum, params double?[] nNums) {
            return TMax(nNums.TConcat<double?>(nNum).TToArray<double?>());
        }
        #endregion
        #endregion

        #region Max with lambda valid
        #region Local methods
        /// <summary>
        /// Func extension for the int maximum; oPred maps int to int and is forwarded with the
        /// array to TMaxOrDefault, which decides how it is applied before the maximum is taken.
        /// </summary>
        public static int TMax(this Func<int, int> oPred, params int[] nNums) {
            return nNums.TMaxOrDefault<int>(oPred);
        }

        public static int? TMax(this Func<int?, int?> oPred, params int?[] nNums) {
            return nNums.TMaxOrDefault<int?>(oPred);
        }

        public static long TMax(this Func<long, long> oPred, params long[] nNums) {
            return nNums.TMaxOrDefault<long>(oPred);
        }

        public static long? TMax(this Func<long?, long?> oPred, params long?[] nNums) {
            return nNums.TMaxOrDefault<long?>(oPred);
        }

        public static float TMax(this Func<float, float> oPred, params float[] nNums) {
            return nNums.TMaxOrDefault<float>(oPred);
        }

        public static float? TMax(this Func<float?, float?> oPred, params float?[] nNums) {
            return nNums.TMaxOrDefault<float?>(oPred);
        }

        public static decimal TMax(this Func<decimal, decimal> oPred, params decimal[] nNums) {
            return nNums.TMaxOrDefault<decimal>(oPred);
        }

        public static decimal? TMax(this Func<decimal?, decimal?> oPred, params decimal?[] nNums) {
            return nNums.TMaxOrDefault<decimal?>(oPred);
        }

        public static double TMax(this Func<double, double> oPred, params double[] nNums) {
            return nNums.TMaxOrDefault<double>(oPred);
        }

        public static double? TMax(this Func<double?, double?> oPred, params double?[] nNums) {
            return nNums.TMaxOrDefault<double?>(oPred);
        }
        #endregion

        #region Extensions methods
        /// <summary>
        /// Value-plus-Func form: joins the receiver into the array, then calls the Func overload
        /// above so oPred is applied to the receiver along with the other values.
        /// </summary>
        public static int TMax(this int nNum, Func<int, int> oPred, params int[] nNums) {
            return TMax(oPred, nNums.TConcat<int>(nNum).TToArray<int>());
        }

        public static int? TMax(this int? nNum, Func<int?, int?> oPred, params int?[] nNums) {
            return TMax(oPred, nNums.TConcat<int?>(nNum).TToArray<int?>());
        }

        public static long TMax(this long nNum, Func<long, long> oPred, params long[] nNums) {
            return TMax(oPred, nNums.TConcat<long>(nNum).TToArray<long>());
        }

        public static long? TMax(this long? nNum, Func<long?, long?> oPred, params long?[] nNums) {
            return TMax(oPred, nNums.TConcat<long?>(nNum).TToArray<long?>());
        }

        public static float TMax(this float nNum, Func<float, float> oPred, params float[] nNums) {
            return TMax(oPred, nNums.TConcat<float>(nNum).TToArray<float>());
        }

        public static float? TMax(this float? nNum, Func<float?, float?> oPred, params float?[] nNums) {
            return TMax(oPred, nNums.TConcat<float?>(nNum).TToArray<float?>());
        }

        public static decimal TMax(this decimal nNum, Func<decimal, decimal> oPred, params decimal[] nNums) {
            return TMax(oPred, nNums.TConcat<decimal>(nNum).TToArray<decimal>());
        }

        public static decimal? TMax(this decimal? nNum, Func<decimal?, decimal?> oPred, params decimal?[] nNums) {
            return TMax(oPred, nNums.TConcat<decimal?>(nNum).TToArray<decimal?>());
        }

        public static double TMax(this double nNum, Func<double, double> oPred, params double[] nNums) {
            return TMax(oPred, nNums.TConcat<double>(nNum).TToArray<double>());
        }

        public static double? TMax(this double? nNum, Func<double?, double?> oPred, params double?[] nNums) {
            return TMax(oPred, nNums.TConcat<double?>(nNum).TToArray<double?>());
        }
        #endregion
        #endregion

        #region AnyNumber
        #region AnyNumber Max
        /// <summary>
        /// Mixed-type maximum over objects, returned as double regardless of whether the inputs
        /// were int, long, decimal or another numeric type.
        /// </summary>
        public static double TMaxAnyNumber(params object[] nNums) {
            return nNums.TMaxAnyNumberOrDefault();
        }

        /// <summary>
        /// Predicate overload: oPred receives each raw object and returns bool, and it goes with
        /// the values to TMaxAnyNumberOrDefault.
        /// </summary>
        public static double TMaxAnyNumber(this Func<object, bool> oPred, params object[] nNums) {
            return nNums.TMaxAnyNumberOrDefault(oPred);
        }
        #endregion
        #endregion
        #endregion

        #region Min
        #region Min
        #region Local methods
        /// <summary>
        /// Array shape of the minimum; TMinOrDefault computes it from the array as given, including
        /// what an empty or null array yields.
        /// </summary>
        public static int TMin(params int[] nNums) {
            return nNums.TMinOrDefault();
        }

        /// <summary>
        /// Nullable int form; the int? return lets a null result from TMinOrDefault reach the
        /// caller.
        /// </summary>
        public static int? TMin(params int?[] nNums) {
            return nNums.TMinOrDefault();
        }

        public static long TMin(params long[] nNums) {
            return nNums.TMinOrDefault();
        }

        public static long? TMin(params long?[] nNums) {
            return nNums.TMinOrDefault();
        }

        public static float TMin(params float[] nNums) {
            return nNums.TMinOrDefault();
        }

        public static float? TMin(params float?[] nNums) {
            return nNums.TMinOrDefault();
        }

        public static decimal TMin(params decimal[] nNums) {
            return nNums.TMinOrDefault();
        }

        public static decimal? TMin(params decimal?[] nNums) {
            return nNums.TMinOrDefault();
        }

        public static double TMin(params double[] nNums) {
            return nNums.TMinOrDefault();
        }

        public static double? TMin(params double?[] nNums) {
            return nNums.TMinOrDefault();
        }
        #endregion

        #region Extensions methods
        /// <summary>
        /// Extension for int: joins the receiver to nNums through TConcat and TToArray and re-calls
        /// the array overload, so 8.TMin(5, 12) examines 8, 5 and 12 and gives 5.
        /// </summary>
        public static int TMin(this int nNum, params int[] nNums) {
            return TMin(nNums.TConcat<int>(nNum).TToArray<int>());
        }

        public static int? TMin(this int? nNum, params int?[] nNums) {
            return TMin(nNums.TConcat<int?>(nNum).TToArray<int?>());
        }

        public static long TMin(this long nNum, params long[] nNums) {
            return TMin(nNums.TConcat<long>(nNum).TToArray<long>());
        }

        public static long? TMin(this long? nNum, params long?[] nNums) {
            return TMin(nNums.TConcat<long?>(nNum).TToArray<long?>());
        }

        public static float TMin(this float nNum, params float[] nNums) {
            return TMin(nNums.TConcat<float>(nNum).TToArray<float>());
        }

        public static float? TMin(this float? nNum, params float?[] nNums) {
            return TMin(nNums.TConcat<float?>(nNum).TToArray<float?>());
        }

        /// <summary>
        /// Decimal extension; same join path, with the decimal[] binding to the params decimal[]
        /// overload rather than recursing.
        /// </summary>
        public static decimal TMin(this decimal nNum, params decimal[] nNums) {
            return TMin(nNums.TConcat<decimal>(nNum).TToArray<decimal>());
        }

        public static decimal? TMin(this decimal? nNum, params decimal?[] nNums) {
            return TMin(nNums.TConcat<decimal?>(nNum).TToArray<decimal?>());
        }

        public static double TMin(this double nNum, params double[] nNums) {
            return TMin(nNums.TConcat<double>(nNum).TToArray<double>());
        }

        public static double? TMin(this double? nNum, params double?[] nNums) {
            return TMin(nNums.TConcat<double?>(nNum).TToArray<double?>());
        }
        #endregion
        #endregion

        #region Min with lambda valid
        #region Local methods
        /// <summary>
        /// Func extension for the int minimum: oPred is handed to TMinOrDefault together with the
        /// values.
        /// </summary>
        public static int TMin(this Func<int, int> oPred, params int[] nNums) {
            return nNums.TMinOrDefault<int>(oPred);
        }

        public static int? TMin(this Func<int?, int?> oPred, params int?[] nNums) {
            return nNums.TMinOrDefault<int?>(oPred);
        }

        public static long TMin(this Func<long, long> oPred, params long[] nNums) {
            return nNums.TMinOrDefault<long>(oPred);
        }

        public static long? TMin(this Func<long?, long?> oPred, params long?[] nNums) {
            return nNums.TMinOrDefault<long?>(oPred);
        }

        public static float TMin(this Func<float, float> oPred, params float[] nNums) {
            return nNums.TMinOrDefault<float>(oPred);
        }

        public static float? TMin(this Func<float?, float?> oPred, params float?[] nNums) {
            return nNums.TMinOrDefault<float?>(oPred);
        }

        public static decimal TMin(this Func<decimal, decimal> oPred, params decimal[] nNums) {
            return nNums.TMinOrDefault<decimal>(oPred);
        }

        public static decimal? TMin(this Func<decimal?, decimal?> oPred, params decimal?[] nNums) {
            return nNums.TMinOrDefault<decimal?>(oPred);
        }

        public static double TMin(this Func<double, double> oPred, params double[] nNums) {
            return nNums.TMinOrDefault<double>(oPred);
        }

        public static double? TMin(this Func<double?, double?> oPred, params double?[] nNums) {
            return nNums.TMinOrDefault<double?>(oPred);
        }
        #endregion

        #region Extensions methods
        /// <summary>
        /// Value-plus-Func form: the joined array, which includes the receiver, goes to the Func
        /// overload above, so oPred sees the receiver too.
        /// </summary>
        public static int TMin(this int nNum, Func<int, int> oPred, params int[] nNums) {
            return TMin(oPred, nNums.TConcat<int>(nNum).TToArray<int>());
        }

        public static int? TMin(this int? nNum, Func<int?, int?> oPred, params int?[] nNums) {
            return TMin(oPred, nNums.TConcat<int?>(nNum).TToArray<int?>());
        }

        public static long TMin(this long nNum, Func<long, long> oPred, params long[] nNums) {
            return TMin(oPred, nNums.TConcat<long>(nNum).TToArray<long>());
        }

        public static long? TMin(this long? nNum, Func<long?, long?> oPred, params long?[] nNums) {
            return TMin(oPred, nNums.TConcat<long?>(nNum).TToArray<long?>());
        }

        public static float TMin(this float nNum, Func<float, float> oPred, params float[] nNums) {
            return TMin(oPred, nNums.TConcat<float>(nNum).TToArray<float>());
        }

        public static float? TMin(this float? nNum, Func<float?, float?> oPred, params float?[] nNums) {
            return TMin(oPred, nNums.TConcat<float?>(nNum).TToArray<float?>());
        }

        public static decimal TMin(this decimal nNum, Func<decimal, decimal> oPred, params decimal[] nNums) {
            return TMin(oPred, nNums.TConcat<decimal>(nNum).TToArray<decimal>());
        }

        public static decimal? TMin(this decimal? nNum, Func<decimal?, decimal?> oPred, params decimal?[] nNums) {
            return TMin(oPred, nNums.TConcat<decimal?>(nNum).TToArray<decimal?>());
        }

        public static double TMin(this double nNum, Func<double, double> oPred, params double[] nNums) {
            return TMin(oPred, nNums.TConcat<double>(nNum).TToArray<double>());
        }

        public static double? TMin(this double? nNum, Func<double?, double?> oPred, params double?[] nNums) {
            return TMin(oPred, nNums.TConcat<double?>(nNum).TToArray<double?>());
        }
        #endregion
        #endregion

        #region AnyNumber
        #region AnyNumber Min
        /// <summary>
        /// Mixed-type minimum over objects; the result is always double.
        /// </summary>
        public static double TMinAnyNumber(params object[] nNums) {
            return nNums.TMinAnyNumberOrDefault();
        }

        /// <summary>
        /// Predicate overload: oPred takes an object and returns bool, and TMinAnyNumberOrDefault
        /// receives it with the values.
        /// </summary>
        public static double TMinAnyNumber(this Func<object, bool> oPred, params object[] nNums) {
            return nNums.TMinAnyNumberOrDefault(oPred);
        }
        #endregion
        #endregion
        #endregion

        #region Sum
        #region Sum
        #region Local methods
        /// <summary>
        /// Array shape of the sum; TSumOrDefault computes it from the array as given, so results
        /// for an empty or null array and any int overflow behaviour come from there.
        /// </summary>
        public static int TSum(params int[] nNums) {
            return nNums.TSumOrDefault();
        }
        /// <summary>
        /// Nullable form; the int? return preserves a null result from TSumOrDefault.
        /// </summary>
        public static int? TSum(params int?[] nNums) {
            return nNums.TSumOrDefault();
        }

        public static long TSum(params long[] nNums) {
            return nNums.TSumOrDefault();
        }
        public static long? TSum(params long?[] nNums) {
            return nNums.TSumOrDefault();
        }

        public static float TSum(params float[] nNums) {
            return nNums.TSumOrDefault();
        }
        public static float? TSum(params float?[] nNums) {
            return nNums.TSumOrDefault();
        }

        public static decimal TSum(params decimal[] nNums) {
            return nNums.TSumOrDefault();
        }
        public static decimal? TSum(params decimal?[] nNums) {
            return nNums.TSumOrDefault();
        }

        public static double TSum(params double[] nNums) {
            return nNums.TSumOrDefault();
        }
        public static double? TSum(params double?[] nNums) {
            return nNums.TSumOrDefault();
        }
        #endregion

        #region Extensions methods
        /// <summary>
        /// Extension form: 2.TSum(3, 4) joins the receiver to nNums, giving an array of 2, 3 and 4,
        /// which the params-array overload sums to 9.
        /// </summary>
        public static int TSum(this int nNum, params int[] nNums) {
            return TSum(nNums.TConcat<int>(nNum).TToArray<int>());
        }
        /// <summary>
        /// Nullable int extension; a null receiver is joined as an element and its handling is left
        /// to TSumOrDefault.
        /// </summary>
        public static int? TSum(this int? nNum, params int?[] nNums) {
            return TSum(nNums.TConcat<int?>(nNum).TToArray<int?>());
        }

        public static long TSum(this long nNum, params long[] nNums) {
            return TSum(nNums.TConcat<long>(nNum).TToArray<long>());
        }
        public static long? TSum(this long? nNum, params long?[] nNums) {
            return TSum(nNums.TConcat<long?>(nNum).TToArray<long?>());
        }

        /// <summary>
        /// Float extension; float sums round at each step, so the result may differ slightly from
        /// the same sum taken in double.
        /// </summary>
        public static float TSum(this float nNum, params float[] nNums) {
            return TSum(nNums.TConcat<float>(nNum).TToArray<float>());
        }
        public static float? TSum(this float? nNum, params float?[] nNums) {
            return TSum(nNums.TConcat<float?>(nNum).TToArray<float?>());
        }

        public static decimal TSum(this decimal nNum, params decimal[] nNums) {
            return TSum(nNums.TConcat<decimal>(nNum).TToArray<decimal>());
        }
        public static decimal? TSum(this decimal? nNum, params decimal?[] nNums) {
            return TSum(nNums.TConcat<decimal?>(nNum).TToArray<decimal?>());
        }

        public static double TSum(this double nNum, params double[] nNums) {
            return TSum(nNums.TConcat<double>(nNum).TToArray<double>());
        }
        public static double? TSum(this double? nNum, params double?[] nNums) {
            return TSum(nNums.TConcat<double?>(nNum).TToArray<double?>());
        }
        #endregion
        #endregion

        #region Sum with lambda valid
        #region Local methods
        /// <summary>
        /// Func extension for the int sum: oPred maps int to int and is forwarded with the values
        /// to TSumOrDefault.
        /// </summary>
        public static int TSum(this Func<int, int> oPred, params int[] nNums) {
            return nNums.TSumOrDefault<int>(oPred);
        }
        public static int? TSum(this Func<int?, int?> oPred, params int?[] nNums) {
            return nNums.TSumOrDefault<int?>(oPred);
        }


        public static long TSum(this Func<long, long> oPred, params long[] nNums) {
            return nNums.TSumOrDefault<long>(oPred);
        }
        public static long? TSum(this Func<long?, long?> oPred, params long?[] nNums) {
            return nNums.TSumOrDefault<long?>(oPred);
        }


        public static float TSum(this Func<float, float> oPred, params float[] nNums) {
            return nNums.TSumOrDefault<float>(oPred);
        }
        public static float? TSum(this Func<float?, float?> oPred, params float?[] nNums) {
            return nNums.TSumOrDefault<float?>(oPred);
        }

        /// <summary>
        /// Decimal Func form; oPred and the result both stay in decimal.
        /// </summary>
        public static decimal TSum(this Func<decimal, decimal> oPred, params decimal[] nNums) {
            return nNums.TSumOrDefault<decimal>(oPred);
        }
        public static decimal? TSum(this Func<decimal?, decimal?> oPred, params decimal?[] nNums) {
            return nNums.TSumOrDefault<decimal?>(oPred);
        }

        /// <summary>
        /// Unlike its siblings this overload has no this modifier, so it cannot be written as
        /// f.TSum(1.0, 2.0) and is reached only through a static call such as TSum(f, 1.0, 2.0), as
        /// the double value-plus-Func extension below does.
        /// </summary>
        public static double TSum(Func<double, double> oPred, params double[] nNums) {
            return nNums.TSumOrDefault<double>(oPred);
        }
        public static double? TSum(this Func<double?, double?> oPred, params double?[] nNums) {
            return nNums.TSumOrDefault<double?>(oPred);
        }
        #endregion

        #region Extensions methods
        /// <summary>
        /// Value-plus-Func form: joins the receiver into the array, then calls the Func overload
        /// above so oPred also covers the receiver.
        /// </summary>
        public static int TSum(this int nNum, Func<int, int> oPred, params int[] nNums) {
            return TSum(oPred, nNums.TConcat<int>(nNum).TToArray<int>());
        }
        public static int? TSum(this int? nNum, Func<int?, int?> oPred, params int?[] nNums) {
            return TSum(oPred, nNums.TConcat<int?>(nNum).TToArray<int?>());
        }

        public static long TSum(this long nNum, Func<long, long> oPred, params long[] nNums) {
            return TSum(oPred, nNums.TConcat<long>(nNum).TToArray<long>());
        }
        public static long? TSum(this long? nNum, Func<long?, long?> oPred, params long?[] nNums) {
            return TSum(oPred, nNums.TConcat<long?>(nNum).TToArray<long?>());
        }

        public static float TSum(this float nNum, Func<float, float> oPred, params float[] nNums) {
            return TSum(oPred, nNums.TConcat<float>(nNum).TToArray<float>());
        }
        public static float? TSum(this float? nNum, Func<float?, float?> oPred, params float?[] nNums) {
            return TSum(oPred, nNums.TConcat<float?>(nNum).TToArray<float?>());
        }

        public static decimal TSum(this decimal nNum, Func<decimal, decimal> oPred, params decimal[] nNums) {
            return TSum(oPred, nNums.TConcat<decimal>(nNum).TToArray<decimal>());
        }
        public static decimal? TSum(this decimal? nNum, Func<decimal?, decimal?> oPred, params decimal?[] nNums) {
            return TSum(oPred, nNums.TConcat<decimal?>(nNum).TToArray<decimal?>());
        }

        /// <summary>
        /// Works although the double Func overload is not an extension, since it is invoked here as
        /// an ordinary static call with oPred first.
        /// </summary>
        public static double TSum(this double nNum, Func<double, double> oPred, params double[] nNums) {
            return TSum(oPred, nNums.TConcat<double>(nNum).TToArray<double>());
        }
        public static double? TSum(this double? nNum, Func<double?, double?> oPred, params double?[] nNums) {
            return TSum(oPred, nNums.TConcat<double?>(nNum).TToArray<double?>());
        }
        #endregion
        #endregion

        #region AnyNumber
        #region AnyNumber Sum
        /// <summary>
        /// Mixed-type sum over objects, returned as double whatever numeric types the inputs were.
        /// </summary>
        public static double TSumAnyNumber(params object[] nNums) {
            return nNums.TSumAnyNumberOrDefault();
        }

        /// <summary>
        /// Predicate overload: oPred maps each object to bool and is passed with the values to
        /// TSumAnyNumberOrDefault.
        /// </summary>
        public static double TSumAnyNumber(this Func<object, bool> oPred, params object[] nNums) {
            return nNums.TSumAnyNumberOrDefault(oPred);
        }
        #endregion
        #endregion
        #endregion
    }
    #endregion
}
