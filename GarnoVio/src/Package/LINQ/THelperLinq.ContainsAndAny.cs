using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
namespace GarnoVio.Package.LINQ
{
    public static partial class THelperLinq
    {
        /// <summary>
        /// Iterates the Reverse from a data and get the content with reverse order.
        /// </summary>
        /// <typeparam name="T">Arbitrary choosen Type.</typeparam>
        /// <param name="oData">Data with data where select the reverse.</param>
        /// <returns>A IEnumerable that get the reverse order from the input data.</returns>
        public static IEnumerable<T> TReverse<T>(this IEnumerable<T> oData)
        {
            // The source is walked once by Count and then again by each ElementAt call, so it must
            // give the same items in the same order on every pass. Nothing runs until the result
            // is enumerated.
            for(int li = oData.Count() - 1; li >= 0; li--) {
                yield return oData.ElementAt(li);
            } // End it For to read the data in reverse order.
        } // End Method TReverse


        private static IEnumerable<TResultS> _CombineIt<TF, TS, TResultS>(IEnumerable<TF> oFirst, IEnumerable<TS> oSecond, Func<TF, TS, TResultS> oFunc)
        {
            var lc = oFirst.GetEnumerator();
            var ld = oSecond.GetEnumerator();
            // The first sequence is advanced before the second, so output stops at the shorter
            // one. For 3 and 5 items this gives 3 results. When the first is longer, one extra
            // item of it is pulled before the loop ends.
            while(lc.MoveNext() && ld.MoveNext())
                yield return oFunc(lc.Current, ld.Current);
        }

        /// <summary>
        /// Iterates cartesian from two collection and get the result.
        /// </summary>
        /// <typeparam name="T">Data from First Collection.</typeparam>
        /// <typeparam name="U">Data from Second Collection.</typeparam>
        /// <typeparam name="W">Result Data From Select Result.</typeparam>
        /// <param name="oFirst">First Data For compare Lenght or if it exist.</param>
        /// <param name="oSecond">Second Data From Box.</param>
        /// <param name="oResultSelector">Capture data and send to result.</param>
        /// <returns>Result data from select.</returns>
        public static IEnumerable<W> TCartesian<T, U, W>(
                this IEnumerable<T> oFirst, IEnumerable<U> oSecond, Func<T, U,
            W> oResultSelector)
        {
            if(THelperValidate.TIsNull(oFirst)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oFirst);
            }
            if(THelperValidate.TIsNull(oSecond)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oSecond);
            }
            if(THelperValidate.TIsNull(oResultSelector)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oResSel);
            }

            // * Do the Cartesian select.
            return oFirst.SelectMany(c => oSecond, (cA, sA) => oResultSelector(cA, sA));
        } // End Method TCartesian

        /// <summary>
        /// Provides a method to find if a value is in side from a collection.
        /// </summary>
        /// <param name="oData">Data to find if a value is contains.</param>
        /// <param name="oVal">Value from find.</param>
        /// <returns>True if Collection Contains it value or False if Not.</returns>
        public static bool TContains<T>(this IEnumerable<T> oData, T oVal)
        {
            // A collection answers with its own Contains, which may use its own comparer (a
            // HashSet keeps the one it was built with). Then the result can differ from the
            // default-comparer scan below.
            if(oData is ICollection<T> c)
                return c.Contains(oVal);

            return TContains(oData, oVal, null);
        } // End Method TContains

        /// <summary>
        /// Provides a method to find if a value is in side from a collection with a comparer.
        /// </summary>
        /// <param name="oData">Data to find if a value is contains.</param>
        /// <param name="oVal">Value from find.</param>
        /// <param name="oComparer">Comparer For evaluate uf collectino contains the value.</param>
        /// <returns>True if Collection Contains it value or False if Not.</returns>
        public static bool TContains<T>(this IEnumerable<T> oData, T oVal, IEqualityComparer<T>
            oComparer)
        {
            // A null comparer means EqualityComparer<T>.Default, so callers may pass null freely.
            if(oComparer == null)
                oComparer = EqualityComparer<T>.Default;

            if(THelperValidate.TIsNull(oData)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oData);
            }

            // This stops at the first match. An empty sequence gives false.
            foreach(T oBox in oData) {
                if(oComparer.Equals(oBox, oVal))
                    return true;
            } // End foreach oData.

            return false;
        } // End Method TContains

        /// <summary>
        /// Provides a method to find if a value is in side from a collection in any type of data.
        /// <para>If the collection contains the item then return true if don't return false.</para>
        /// </summary>
        /// <param name="oData">IEnumerable from any Type.</param>
        /// <param name="oItem">Item from find inside the IEnumerable.</param>
        /// <returns>True if the collection conatins the item provided.</returns>
        public static bool TContains<T>(this IEnumerable oData, T oItem)
        {
            // This uses static object.Equals, so value types are boxed and two nulls count as
            // equal. It also works on non-generic sequences of mixed types.
            foreach(var oIn in oData)
                if(Equals(oIn, oItem))
                    return true;

            return false;
        }

        public static IEnumerable<T> TContains<T, TColumn>(this IEnumerable<T> oData, Func<T, TColumn> oPred, string sCrit)
        {
            if(THelperValidate.TIsNull(oData)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oData);
            }
            if(THelperValidate.TIsNull(oPred)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oPred);
            }

            // The column value is turned into text and searched with ordinal, case-sensitive
            // Contains. For example, 125 matches the criterion "25".
            return oData.TWhereIf(c => oPred(c).ToString().Contains(sCrit));
        } // End Method TContains


        /// <summary>
        /// Provides a method to iterate and transforms a collection into onother type plus a Index Provides.
        /// </summary>
        /// <param name="oData">Data from to iterate.</param>
        /// <param name="oPred">A func that is defined from TIn -> TOut.</param>
        /// <returns>A iterate enumerable from the predicate defined.</returns>
        public static IEnumerable<U> TSelectU<T, U>(this IEnumerable<T> oData, Func<T, int, U> oPred)
        {
            if(THelperValidate.TIsNull(oData)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oData);
            }
            if(THelperValidate.TIsNull(oPred)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oPred);
            }

            // The overload that takes an index is chosen because the Func carries an int
            // parameter.
            return DoWhere(oData, oPred);
        }

        private static IEnumerable<U> DoWhere<T, U>(this IEnumerable<T> oData, Func<T, U> oPred)
        {
            foreach(T o in oData) {
                yield return oPred(o);
            } // End it for each o from oData.
        }

        private static IEnumerable<U> DoWhere<TSrc, U>(IEnumerable<TSrc> oData, Func<TSrc, int, U> oPred)
        {
            // The index starts at 0. It is raised only after the yield, so the first item gets 0,
            // and an item the caller never pulls never advances it.
            int li = 0;
            foreach(TSrc o in oData) {
                yield return oPred(o, li);
                li++;
            } // End it for each o from oData.
        }

        /// <summary>
        /// Provides a method to make a SelectMany iteration with a Collection of Objects.
        /// <para>So the iterated Type X can transform onother Type Y collection.</para>
        /// </summary>
        /// <typeparam name="U">Input Value.</typeparam>
        /// <typeparam name="T">Data From from a iteration with other type.</typeparam>
        /// <param name="oData">A list of input value data.</param>
        /// <param name="oSelect">The predicate is the onlt condition from a SelectMany request.</param>
        /// <returns>A Enumeration of T is returned from the predicate.</returns>
        public static IEnumerable<T> TSelectMany<U, T>(this IEnumerable<U> oData, Func<U, IEnumerable<T>>
            oSelect)
        {
            // Unlike the other helpers here, these checks throw at once, at call time, because
            // this method is not an iterator. The flattening itself is deferred.
            if(oData == null)
                throw new ArgumentNullException(TResources.COL1_oData);
            if(oSelect == null)
                throw new ArgumentNullException(TResources.COL1_PREDICATE);

            // The position index is ignored, and the result selector returns the inner item
            // unchanged. The output is therefore the plain concatenation of each inner sequence,
            // in source order.
            return SelectMItor(oData, (_, li) => oSelect(_), (_, oItem) => oItem);
        }

        /// <summary>
        /// Provides a method to flatten a collection with a Func that gives a collection for each element.
        /// </summary>
        /// <typeparam name="T">Type From Left Input.</typeparam>
        /// <typeparam name="U">Type From the flattened result.</typeparam>
        /// <param name="oData">Data Left Input.</param>
        /// <param name="oSelect">Predicate in C# it is Func.</param>
        /// <returns>The flattened elements from the Func.</returns>
        private static IEnumerable<U> SelectMItor<T, U>(IEnumerable<T> oData, Func<T, IEnumerable<U>> oSelect)
        {
            foreach(T __ in oData)
                foreach(U __s in oSelect(__))
                    yield return __s;
        }

        private static IEnumerable<W> SelectMItor<T, U, W>(IEnumerable<T> oData, Func<T, int, IEnumerable<U>> oSelect, Func<T, U, W> oResult)
        {
            int li = 0;
            foreach(T __ in oData)
                foreach(U __s in oSelect(__, li++))
                    yield return oResult(__, __s);
        }

        /// <summary>
        /// Provides a method to find if any data exist. For a IEnumerable it is the only check for empty.
        /// <para>The only check for a IEnumerable is for it <c>.Any()</c> Property!!!. But with this property it is possible.</para>
        /// </summary>
        /// <typeparam name="T">The Enumerable Type.</typeparam>
        /// <param name="oData">A IEnumerable data.</param>
        /// <returns>True if it has data or False if it don't have data.</returns>
        public static bool TAny<T>(this IEnumerable<T> oData)
        {
            if(THelperValidate.TIsNull(oData)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oData);
            }

            // Only the first element is pulled, and the using block disposes the enumerator even
            // when MoveNext throws. A null item still counts as present.
            using(IEnumerator<T> cE = oData.GetEnumerator()) {
                return cE.MoveNext();
            }
        }

        /// <summary>
        /// Provider one method to iterate a IEnumerable and give a judgement for antoher Predicate.
        /// <para><i>Provides a better feacture to iterate with Any</i></para>
        /// </summary>
        /// <typeparam name="T">The IEnumerable Type.</typeparam>
        /// <param name="oData">A IEnumerator Enumerable Type.</param>
        public static bool TAnyIf<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            if(THelperValidate.TIsNull(oData)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oData);
            }
            if(THelperValidate.TIsNull(oPred)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oPred);
            }

            // This stops at the first element for which the predicate is true. An empty sequence
            // gives false without calling the predicate.
            foreach(T cE in oData) {
                if(oPred(cE))
                    return true;
            } // End it foeach

            return false;
        }

        /// <summary>
        /// Provider one method to iterate a IEnumerable and give a predicate inside from the IEnumerable.
        /// <para>If one throw the Exception it stop the iteration process.</para>
        /// </summary>
        public static IEnumerable<T> TAnyIfEx<T>(this IEnumerable<T> oData, Func<T, bool> oPred, Func<Exception> ex)
        {
            if(THelperValidate.TIsNull(oData)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oData);
            }
            if(THelperValidate.TIsNull(oPred)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oPred);
            }

            // The whole scan runs at call time, before anything is returned, and the factory is
            // invoked only on the first match. The same sequence is returned afterwards, so the
            // caller enumerates it a second time.
            foreach(T cE in oData) {
                if(oPred(cE))
                    throw ex();
            } // End it foeach

            // An empty sequence, or one with no match, comes back as the same reference, with ex
            // never called.
            return oData;
        }

        /// <summary>
        /// Provider one method to iterate a IEnumerable and give a predicate inside from the IEnumerable.
        /// <para>If one throw the Exception it stop the iteration process.</para>
        /// </summary>
        public static IEnumerable<T> TAnyIfNotEx<T>(this IEnumerable<T> oData, Func<T, bool> oPred, Func<Exception> ex)
        {
            if(THelperValidate.TIsNull(oData)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oData);
            }
            if(THelperValidate.TIsNull(oPred)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oPred);
            }

            foreach(T cE in oData) {
                // This throws at the first element that fails the predicate. Elements after it are
                // not examined.
                if(!oPred(cE))
                    throw ex();
            } // End it foeach

            return oData;
        }

        /// <summary>
        /// Provides a similar method like Any but with all iteration and not excecute till the end.
        /// </summary>
        /// <typeparam name="T">A IEnumerable Type.</typeparam>
        /// <param name="oData">A IEnumerable watched.</param>
        /// <param name="oPred">A predicate that provides a bool for iteration.</param>
        /// <returns>True if all iteration with a True Result is positive.</returns>
        public static bool TAnyIfAll<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            if(THelperValidate.TIsNull(oData)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oData);
            }
            if(THelperValidate.TIsNull(oPred)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oPred);
            }

            // An empty sequence gives true, because no element can fail the predicate.
            foreach(T cE in oData) {
                if(!oPred(cE))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Provider one method to iterate a IEnumerable and give a judgement for antoher Predicate.
        /// <para><i>Provides a better feacture to iterate with Any</i></para>
        /// </summary>
        /// <typeparam name="T">The IEnumerable Type.</typeparam>
        /// <param name="oData">A IEnumerator Enumerable Type.</param>
        public static bool TAnyIfNot<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            if(THelperValidate.TIsNull(oData)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oData);
            }
            if(THelperValidate.TIsNull(oPred)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oPred);
            }

            // This returns true at the first element for which the predicate fails, and false for
            // an empty sequence.
            foreach(T cE in oData) {
                if(!oPred(cE))
                    return true;
            } // End it foeach

            return false;
        }

        /// <summary>
        /// Provides a similar method like Any but with all iteration and not excecute till the end.
        /// </summary>
        /// <typeparam name="T">A IEnumerable Type.</typeparam>
        /// <param name="oData">A IEnumerable watched.</param>
        /// <param name="oPred">A predicate that provides a bool for iteration.</param>
        /// <returns>True if all iteration with a True Result is positive.</returns>
        public static bool TAnyIfAllNot<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            if(THelperValidate.TIsNull(oData)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oData);
            }
            if(THelperValidate.TIsNull(oPred)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oPred);
            }

            // This returns false at the first element for which the predicate holds. An empty
            // sequence gives true, because no element can hold it.
            foreach(T cE in oData) {
                if(oPred(cE))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Provides a method to make a Grouping evaluting all used elements.
        /// <para>Provides a collection of value in <c>int, decimal, <c>from a decimal value, Count of the Elements</c>.</para>
        /// </summary>
        /// <typeparam name="T">Type For Original Type.</typeparam>
        /// <typeparam name="U">Type For Grouping.</typeparam>
        /// <param name="oData">Collection For Make a Grouping with the grouped and for evaluting all used elements.</param>
        /// <param name="oRowSelect">Expression For the Grouping.</param>
        /// <param name="oPredSum">Predicate For the Sum Query to make in the iteration for all elements.</param>
        /// <param name="oPredCount">Predicate For the Count Query to make in the iteration for all elements.</param>
        /// <returns>Return a Enumeration in a custom way.</returns>
        public static IEnumerable<TGroupedCountAndSumdecimal<U>> TGroupCountAndSum<T,
            U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, decimal> oPredSum, Func<T, bool> oPredCount = null)
        {
            // * Rules 1 No Collection.
            if(THelperValidate.TIsNull(oData)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oData);
            }

            // * Rules 2 If is a null the predicate for Grouping And Evaluaring Predicate.
            if(oRowSelect == null) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_ROWSELECT);
            }
            if(oPredSum == null) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_PRED);
            }

            // The key expression is compiled on every call. A null count predicate counts every
            // row in the group, while the sum always covers all rows. For example, rows (A, 2.50),
            // (A, 1.25) and (B, 4.00) give A with count 2 and sum 3.75, and B with count 1 and sum
            // 4.00. Decimal Sum throws OverflowException if a group total passes decimal.MaxValue.
            // Grouping is deferred until the result is enumerated.
            return oData.GroupBy(oRowSelect.Compile(), (c, cII) => new TGroupedCountAndSumdecimal<U>(c, cII.Count(oPredCount ?? (_ => true)), cII.Sum(oPredSum)));
        }

        public static IEnumerable<TGroupedCountAndSumdecimal<U>> TGroupCountAndSum<T,
            U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, decimal?> oPredSum, Func<T, bool> oPredCount = null)
        {
            // * Rules 1 No Collection.
            if(THelperValidate.TIsNull(oData)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oData);
            }

            // * Rules 2 If is a null the predicate for Grouping And Evaluaring Predicate.
            if(oRowSelect == null) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_ROWSELECT);
            }
            if(oPredSum == null) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_PRED);
            }

            // The nullable Sum skips null amounts, and a group whose amounts are all null sums to
            // 0. For example, (A, 2), (A, null) and (A, 3) give count 3 and sum 5, since the count
            // still includes the null row.
            return oData.GroupBy(oRowSelect.Compile(), (c, cII) => new TGroupedCountAndSumdecimal<U>(c, cII.Count(oPredCount ?? (_ => true)), cII.Sum(oPredSum)));
        }

        /// <summary>
        /// Provides a method to make a Grouping evaluting all used elements.
        /// <para>
        /// * Provides a collection of value in <c>int, decimal, <c>from a decimal value, Count of the Elements and the base collection</c>.
        /// </para>
        /// </summary>
        /// <typeparam name="T">The Type of Collection.</typeparam>
        /// <typeparam name="U">The Type For Grouped.</typeparam>
        /// <param name="oData">Collection For Make a Grouping with the grouped and for evaluting all used elements.</param>
        /// <param name="oRowSelect">Expression For the Grouping.</param>
        /// <param name="oPredSum">Predicate For the Sum Query to make in the iteration for all elements.</param>
        /// <param name="oPredCount">Predicate For the Count Query to make in the iteration for all elements.</param>
        /// <returns>Return a Enumeration in a custom way with all T element inside from it.</returns>
        public static IEnumerable<TGroupedDataCountAndSumdecimal<U, T>> TGroupDataCountAndSum<T, U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, decimal> oPredSum, Func<T, bool> oPredCount = null)
        {
            // * Input left in a error.
            if(THelperValidate.TIsNull(oData)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oData);
            }

            // * For null predicates.
            if(oRowSelect == null) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_ROWSELECT);
            }
            if(oPredSum == null) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_PRED);
            }

            // * Make the grouping.
            return oData.GroupBy(oRowSelect.Compile(), (c, cII) => new TGroupedDataCountAndSumdecimal<U, T>(c, cII.Count(oPredCount ?? (_ => true)), cII.Sum(oPredSum), cII));
        }

        public static IEnumerable<TGroupedDataCountAndSumdecimal<U, T>> TGroupDataCountAndSum<T,
            U>(this IEnumerable<T> oData, Expression<Func<T, U>> oRowSelect, Func<T, decimal?> oPredSum, Func<T, bool> oPredCount = null)
        {
            // * Input left in a error.
            if(THelperValidate.TIsNull(oData)) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_oData);
            }

            // * For null predicates.
            if(oRowSelect == null) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_ROWSELECT);
            }
            if(oPredSum == null) {
                Exception e = THelperInfoEstatus.ArgumentNull(TResources.COL1_PRED);
            }

            // * Make the grouping.
            return oData.GroupBy(oRowSelect.Compile(), (c, cII) => new TGroupedDataCountAndSumdecimal<U, T>(c, cII.Count(oPredCount ?? (_ => true)), cII.Sum(oPredSum), cII));
        }
    }
}
