/*
 * Extension methods that group a sequence by a key and wrap each group in a typed result object.
 * Each result object receives the group's key, its rows, a per-row numeric selector and, for the
 * count-and-sum forms, an optional row predicate. Each method checks its arguments, compiles the
 * key expression once, and hands the work to LINQ GroupBy with a result selector. The overloads
 * differ only in the selector's numeric type (double, float, int, long or decimal, each plain or
 * nullable) and in whether the result type also carries the source element type T.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using TfhkaNet.IF;

namespace GarnoVio.Package.LINQ
{
    public static partial class THelperLinq
    {
        /// <summary>
        /// Groups by the key that oRowSelect yields and builds one
        /// TGroupedCountAndSumdouble&lt;U&gt; per distinct key. oPredCount defaults to null and is
        /// passed to the constructor as given, so any handling of a missing count predicate belongs
        /// to that type.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumdouble<U>> TGroupCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, double> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            // The argument checks run in a fixed order (source, key expression, sum selector), and
            // each one passes its own resource message to THelperInfoEstatus.ArgumentNull.
            if (THelperValidate.TIsNull(oData)) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            // Compile runs once per call, when the method is invoked. GroupBy is deferred, so
            // grouping and constructor calls happen only when the result is enumerated, and again
            // on each new enumeration. Groups come out in the order their keys first appear, and
            // each group's rows keep source order. For example, rows (A,2), (B,5), (A,3) keyed by
            // letter give two results: A with rows [(A,2), (A,3)] and B with [(B,5)]. An empty
            // source yields no results and no constructor calls.
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedCountAndSumdouble<U>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// Same as the double overload, but it takes a double? selector. C# picks this overload
        /// when the lambda returns double?. Both overloads produce the same
        /// TGroupedCountAndSumdouble&lt;U&gt; type, so callers see one result shape either way.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumdouble<U>> TGroupCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, double?> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            // The nullable selector is passed through untouched, so the result type's constructor
            // decides how null values count toward the sum.
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedCountAndSumdouble<U>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// The Data variant returns TGroupedDataCountAndSumdouble&lt;U, T&gt;, which is typed on
        /// both the key and the source element. The grouping itself is the same as in
        /// TGroupCountAndSum.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumdouble<U, T>> TGroupDataCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, double> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            // Each group's key, its rows, the sum selector and the count predicate go to the
            // constructor in that order, once per distinct key.
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedDataCountAndSumdouble<U, T>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// Nullable double form of the Data variant. It shares its result type with the plain
        /// double Data overload above.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumdouble<U, T>> TGroupDataCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, double?> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedDataCountAndSumdouble<U, T>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// Float counterpart of the double overloads. Its result type is
        /// TGroupedCountAndSumfloat&lt;U&gt;, so any sum that type computes comes from float
        /// values.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumfloat<U>> TGroupCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, float> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedCountAndSumfloat<U>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// A float? selector resolves here. It shares TGroupedCountAndSumfloat&lt;U&gt; with the
        /// plain float overload.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumfloat<U>> TGroupCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, float?> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedCountAndSumfloat<U>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// Float form of the Data variant. The result carries both U and T.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumfloat<U, T>> TGroupDataCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, float> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedDataCountAndSumfloat<U, T>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// Nullable float form of the Data variant. Grouping, ordering and deferral follow the
        /// double overload traced above.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumfloat<U, T>> TGroupDataCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, float?> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedDataCountAndSumfloat<U, T>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// Int counterpart. The selector yields int values, and the result is
        /// TGroupedCountAndSumint&lt;U&gt;.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumint<U>> TGroupCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, int> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedCountAndSumint<U>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// An int? selector resolves here and produces the same TGroupedCountAndSumint&lt;U&gt; as
        /// the plain int form.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumint<U>> TGroupCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, int?> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedCountAndSumint<U>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// Int form of the Data variant, typed on both the key U and the element T.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumint<U, T>> TGroupDataCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, int> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedDataCountAndSumint<U, T>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// Nullable int form of the Data variant.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumint<U, T>> TGroupDataCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, int?> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedDataCountAndSumint<U, T>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// Long counterpart. The result is TGroupedCountAndSumlong&lt;U&gt;.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumlong<U>> TGroupCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, long> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedCountAndSumlong<U>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// A long? selector resolves here. It shares TGroupedCountAndSumlong&lt;U&gt; with the
        /// plain long overload.
        /// </summary>
        public static IEnumerable<TGroupedCountAndSumlong<U>> TGroupCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, long?> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedCountAndSumlong<U>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// Long form of the Data variant.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumlong<U, T>> TGroupDataCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, long> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedDataCountAndSumlong<U, T>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// Nullable long form of the Data variant, the last of the count-and-sum overloads.
        /// </summary>
        public static IEnumerable<TGroupedDataCountAndSumlong<U, T>> TGroupDataCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, long?> oPredSum, Func<T, bool> oPredCount = null)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPredSum == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Sum_Null); }
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedDataCountAndSumlong<U, T>(oRow, oRows, oPredSum, oPredCount));
        }
        /// <summary>
        /// A sum-only grouping for decimal values. It has no count predicate, and each group
        /// becomes a TGroupedSumdecimal&lt;U&gt; built from the key, the rows and oPred.
        /// </summary>
        public static IEnumerable<TGroupedSumdecimal<U>> TGroupSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, decimal> oPred)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }

            // The selector here is named oPred, so its check uses the general Global_ObjectNull
            // message instead of Global_Sum_Null.
            if (oPred == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_ObjectNull); }
            // Three arguments go to the constructor, one per distinct key, with the same deferred,
            // first-appearance ordering as the other overloads.
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedSumdecimal<U>(oRow, oRows, oPred));
        }
        /// <summary>
        /// A decimal? selector resolves here. It returns the same TGroupedSumdecimal&lt;U&gt; as
        /// the plain decimal form.
        /// </summary>
        public static IEnumerable<TGroupedSumdecimal<U>> TGroupSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, decimal?> oPred)//GroupBy
        {
            if (THelperValidate.TIsNull(oData)) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.sGlobalParameterNull); }
            if (oRowSelect == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_Id_Null); }
            if (oPred == null) { Exception e = THelperInfoEstatus.ArgumentNull(CTResource.Global_ObjectNull); }
            // As with the other nullable overloads, any null selector values reach
            // TGroupedSumdecimal<U> untouched.
            return oData.GroupBy(oRowSelect.Compile(), (U oRow, IEnumerable<T> oRows) => new TGroupedSumdecimal<U>(oRow, oRows, oPred));
        }
    }
}
