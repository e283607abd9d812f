/*
 * Adds LINQ-style extension methods on IEnumerable<T> to the partial THelperLinq class. The async
 * wrappers start the matching synchronous for-each, remove and update helpers on a new Task and
 * return without handing the Task back. The counters read a collection's Count where they can and
 * otherwise walk the enumerator. The quantifiers 'at least', 'at most', 'exactly' and 'between'
 * all go through QuantityIterator, which counts only as far as the answer needs. The file also has
 * three Aggregate folds and Average overloads for int, long, float, double and decimal, each plain
 * or nullable, with or without a projection. Most public methods first test their arguments with
 * THelperValidate.TIsNull and report a null through THelperInfoEstatus, and no state is kept
 * between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GarnoVio.Package.LINQ
{
    /// <summary>
    /// Clase builder, que permitira determinar(SOLO) funciones de linq con un metodo de extensión para la
    /// clase IEnumerable<typeparamref name="T"/>
    /// </summary>
    public static partial class THelperLinq
    {
        #region Dara TolistAsync

        /// <summary>
        /// Runs TForEachIfNot over oData on a new Task and returns at once without waiting. The
        /// Task is not returned, so the caller cannot await it, and any exception from oPred or
        /// oActionExec stays on that Task instead of reaching the caller. oData is enumerated on
        /// another thread while the caller goes on, so the underlying collection should not be
        /// changed until that work has finished.
        /// </summary>
        public static void TForEachIfNotAsync<T>(this IEnumerable<T> oData,  Func<T, bool> oPred, Action<T> oActionExec)
        {
            Task t = null;
            // The Task is built cold with its constructor, so nothing runs until Start is called
            // below; the lambda captures the three parameters and uses them when it runs.
            t = new Task(() =>
            {
                TForEachIfNot<T>(oData, oPred,
                    oActionExec);
            });
            // Start schedules the Task on TaskScheduler.Current and returns at once. A Task can be
            // started only once, so each call of this method builds a fresh one.
            t.Start();
        }


        /// <summary>
        /// Same fire-and-forget pattern as the overload above, but oActionElse is also passed
        /// through to TForEachIfNot; which action runs for each element is decided by that helper.
        /// </summary>
        public static void TForEachIfNotAsync<T>(this IEnumerable<T> oData, Func<T, bool> oPred, Action<T> oActionExec, Action<T> oActionElse)
        {
            Task t = null;
            t = new Task(() =>
            {
                TForEachIfNot<T>(oData, oPred,
                    oActionExec, oActionElse);
            });
            t.Start();
        }
        #endregion

        #region Delete TolistAsync

        #region TRemoveItem<T>

        #endregion

        #region TRemoveItemAsync<T>

        /// <summary>
        /// Starts TRemoveItem on a background Task and returns immediately with no handle to it.
        /// The caller cannot tell when the removal has finished or whether it failed, and reading
        /// oData right after this call overlaps with the background work.
        /// </summary>
        public static void TRemoveItemAsync<T>(this IEnumerable<T> oData,
            Func<T, bool> oPred)
        {
            Task t = null;
            t = new Task(() => { TRemoveItem(oData, oPred); });
            t.Start();
        }
        #endregion

        #region TRemoveAll<T>


        #endregion

        #region TRemoveAllAsync<T>

        /// <summary>
        /// Same fire-and-forget wrapper around TRemoveAll. Any exception from oPred or from the
        /// removal stays on the unreturned Task.
        /// </summary>
        public static void TRemoveAllAsync<T>(this IEnumerable<T> oData,
            Func<T, bool> oPred)
        {
            Task t = null;
            t = new Task(() => { TRemoveAll(oData, oPred); });
            t.Start();
        }
        #endregion
        #endregion

        #region Update TolistAsync

        #region TUpdateAllItem<T>

        #endregion

        #region TUpdateAllItemAsync<T>

        /// <summary>
        /// Starts TUpdateAllItem on its own Task. oActionExec runs on a background thread, so
        /// anything it touches must tolerate being used while the caller keeps going.
        /// </summary>
        public static void TUpdateAllItemAsync<T>(this IEnumerable<T> oData,
                Func<T, bool> oPred, Action<T> oActionExec)
        {
            Task t = null;
            t = new Task(() => { TUpdateAllItem(oData, oPred, oActionExec); });
            t.Start();
        }
        #endregion

        #region TUpdateItem<T>
        #endregion

        #region TUpdateItemAsync<T>

        /// <summary>
        /// Fire-and-forget wrapper around TUpdateItem, built and started the same way as the other
        /// async methods in this file.
        /// </summary>
        public static void TUpdateItemAsync<T>(this IEnumerable<T> oData,
            Func<T, bool> oPred, Action<T> oActionExec)
        {
            Task t = null;
            t = new Task(() => { TUpdateItem(oData, oPred, oActionExec); });
            t.Start();
        }

        #endregion
        #endregion

        #region Count Functions

        /// <summary>
        /// Counts elements as a long. A list or array answers through ICollection&lt;T&gt;.Count
        /// and a non-generic ICollection through its own Count, both without enumerating. Any other
        /// sequence is walked once, so for a yield iterator of three items MoveNext runs four times
        /// and the result is 3.
        /// </summary>
        public static long TLongCount<T>(this IEnumerable<T> oData)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));

            long nCount = 0L;

            // checked makes nCount++ throw OverflowException instead of wrapping if a sequence
            // passes long.MaxValue items. The Count shortcuts return int values that widen to long
            // and cannot overflow.
            checked
            {

                // The generic interface is tested first. A type that implements only the
                // non-generic ICollection falls through to the second test.
                if (oData is ICollection<T> collection)
                {
                    return collection.Count;
                }
                else if (oData is ICollection temp)
                {
                    return temp.Count;
                }
                else
                {
                    // The using block disposes the enumerator even if MoveNext throws, so an
                    // iterator's finally blocks still run.
                    using (IEnumerator<T> e = oData.GetEnumerator())
                    {
                        while (e.MoveNext())
                        {
                            nCount++;
                        }
                    }
                }
            }

            // Reached only from the enumeration branch, because both Count branches return
            // earlier.
            return nCount;
        }

        /// <summary>
        /// Counts the items for which oPred returns true, calling oPred once per item in order. No
        /// Count shortcut is taken, because every item has to be tested. The int counter is
        /// checked, so more than int.MaxValue matches throws OverflowException rather than
        /// wrapping, and an empty sequence gives 0.
        /// </summary>
        public static int TCountOrDefaultIf<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));

            int nCount = 0;

            checked
            {
                foreach (var nValue in oData)
                {
                    if (oPred(nValue))
                        nCount++;
                }
            }

            return nCount;
        }

        /// <summary>
        /// Long version of the count above. For values 1 to 5 and n =&gt; n &gt; 2 it calls oPred
        /// five times and returns 3.
        /// </summary>
        public static long TLongCountIf<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));

            long nCount = 0L;

            checked
            {
                foreach (var nValue in oData)
                {
                    if (oPred(nValue))
                        nCount++;
                }
            }

            return nCount;
        }

        /// <summary>
        /// Counts the items for which oPred returns false, the complement of TCountOrDefaultIf over
        /// the same sequence. For 1 to 5 and n =&gt; n &gt; 2 it returns 2. The int counter is
        /// checked, so more than int.MaxValue such items throws OverflowException.
        /// </summary>
        public static int TCountOrDefaultIfNot<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));

            int nCount = 0;

            checked
            {
                foreach (var nValue in oData)
                {
                    if (!oPred(nValue))
                        nCount++;
                }
            }

            return nCount;
        }

        /// <summary>
        /// Long form of the negated count. For a predicate that gives the same answer for an item
        /// each time, this count plus TLongCountIf equals the length of the sequence.
        /// </summary>
        public static long TLongCountIfNot<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));

            long nCount = 0L;

            checked
            {
                foreach (var nValue in oData)
                {
                    if (!oPred(nValue))
                        nCount++;
                }
            }

            return nCount;
        }

        /// <summary>
        /// Convenience overload that passes null as the comparer to the three-argument TCountBy.
        /// </summary>
        public static IEnumerable<KeyValuePair<U, int>> TCountBy<T, U>(this IEnumerable<T> oData, Func<T, U> oSelect)
        {
            return oData.TCountBy(oSelect, null);
        }

        /// <summary>
        /// Tests oData and oSelect here and then hands the work to TCountByV2, passing oComparer
        /// through unchanged.
        /// </summary>
        public static IEnumerable<KeyValuePair<U, int>> TCountBy<T, U>
            (this IEnumerable<T> oData, Func<T, U> oSelect, IEqualityComparer<U> oComparer)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oSelect)) THelperInfoEstatus.ArgumentNull(nameof(oSelect));

            return oData.TCountByV2(oSelect, oComparer);
        }

        #endregion

        #region Quantifiers(Cuantificadores)

        /// <summary>
        /// Metodo que permite evaluar si es una secuencia del lista contiene por lo menos un elemento segun el
        /// parametro limit de entrada
        /// </summary>
        /// <param name="oData">Secuencia de elemento que se va sacar la comparativa</param>
        /// <param name="nCount">Indicador la cantidad de lementos en la secuencia enumerable</param>
        /// <returns>Retorna true, si se encontro la cantidad de elemento o false no lo encuentra</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static bool TLeast<T>(this IEnumerable<T> oData, int nCount)
        {
            // A negative nCount is reported through ArgumentOutOfRange. The limit equals nCount,
            // so counting stops as soon as nCount items are seen: for 10 items and nCount 3 the
            // walk stops at 3 and 3 >= 3 gives true. With nCount 0 the limit is never hit, the
            // whole sequence is walked, and n >= 0 holds for any count.
            if (nCount < 0) THelperInfoEstatus.ArgumentOutOfRange(nameof(nCount));
            return oData.QuantityIterator(nCount, (n) => (n >= nCount));
        }

        /// <summary>
        /// Metodo que permite evaluar si es una secuencia del lista contiene como maximo el numero de elemento igual o menor 
        /// al parametro nCount de entrada
        /// </summary>
        /// <param name="oData">Secuencia de elemento que se va sacar la comparativa</param>
        /// <param name="nCount">Indicador la cantidad de lementos en la secuencia enumerable</param>
        /// <returns>Retorna true, si se encontro la cantidad de elemento o false no lo encuentra</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static bool TMost<T>(this IEnumerable<T> oData, int nCount)
        {
            if (nCount < 0) THelperInfoEstatus.ArgumentOutOfRange(nameof(nCount));
            // The limit is nCount + 1, so the walk stops at the first item past the allowed
            // maximum. For nCount 2 and five items it counts to 3, breaks, and 3 <= 2 gives false;
            // with two items it reaches the end at 2 and returns true.
            return oData.QuantityIterator(nCount + 1, (n) => (n <= nCount));
        }

        /// <summary>
        /// Metodo que permite evaluar si es una secuencia del lista contiene exactamente la lista del parametro
        /// nCount de entrada
        /// </summary>
        /// <param name="oData">Secuencia de elemento que se va sacar la comparativa</param>
        /// <param name="nCount">Indicador la cantidad de lementos en la secuencia enumerable</param>
        /// <returns>Retorna true, si se encontro la cantidad de elemento o false no lo encuentra</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static bool TExactly<T>(this IEnumerable<T> oData, int nCount)
        {
            if (nCount < 0) THelperInfoEstatus.ArgumentOutOfRange(nameof(nCount));
            // Also uses nCount + 1 as the limit, because one extra item is enough to rule out an
            // exact match. With nCount 2, the items a, b end at 2 and give true, while a, b, c
            // stop at 3 and give false. An empty sequence matches only nCount 0.
            return (oData.QuantityIterator(nCount + 1, (n) => (n == nCount)));
        }

        /// <summary>
        /// Metodo que permite evaluar si es una secuencia del lista contiene entre los limite minimo
        /// menor que el numero de elemento igual o la del limite maximo, los parametros nMin,
        /// nMax son para los limites de entrada
        /// </summary>
        /// <param name="oData">Secuencia de elemento que se va sacar la comparativa</param>
        /// <param name="nMin"> Indicador la cantidad de elementos mínimos en la secuencia enumerable</param>
        /// <param name="nMax">Indicador la cantidad de elementos máximos en la secuencia enumerable</param>
        /// <returns>Retorna true, si se encontro la cantidad de elemento o false no lo encuentra</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static bool TCountBetween<T>
            (this IEnumerable<T> oData, int nMin, int nMax)
        {
            // nMin must not be negative and nMax must be at least nMin. With equal bounds this is
            // the same test as TExactly.
            if (nMin < 0) THelperInfoEstatus.ArgumentOutOfRange(nameof(nMin));
            if (nMax < nMin) THelperInfoEstatus.ArgumentOutOfRange(nameof(nMax));
            // Counting stops at nMax + 1, one past the upper bound. For nMin 1 and nMax 3, two
            // items give 2 and true, ten items stop at 4 and give false, and an empty sequence
            // gives 0 and false. The !(n > nMax) part is the same test as n <= nMax.
            return oData.QuantityIterator(nMax + 1, ((n) => nMin <= n && !(n > nMax)));
        }
        
        /// <summary>
        /// Metodo que permite satisface la condicion de la secuencia a la lista con limite y predicado de entrada
        /// </summary>
        /// <param name="oData">Secuencia de elemento que se va sacar la comparativa</param>
        /// <param name="nLimit">Indicador la cantidad de elemento minimo que requiere la lista o secuencia enumerable</param>
        /// <param name="oPred">Predicado que indica la comparativa a dectectar</param>
        /// <returns>Retorna true si encuentra o false no la encuentra</returns>
        /// <exception cref="ArgumentNullException"></exception>
        static bool QuantityIterator<T>(this IEnumerable<T> oData, int nLimit, Func<int, bool> oPred)
        {
            // This helper throws ArgumentNullException directly instead of going through
            // THelperInfoEstatus, so a null oData reaches quantifier callers as that exception.
            if (oData == null) throw new ArgumentNullException(nameof(oData));

            // Any ICollection<T>, such as a List<T> or an array, passes its Count straight to the
            // predicate with no enumeration and no limit. A sequence that implements only the
            // non-generic ICollection is still walked.
            if (oData is ICollection<T> oCollection)
            {
                return oPred(oCollection.Count);
            }

            int nCount = 0;

            using (IEnumerator<T> oTemp = oData.GetEnumerator())
            {
                while (oTemp.MoveNext())
                {
                    // The pre-increment counts the item before comparing, so the loop stops right
                    // after the nLimit-th item. When the limit is never hit, the loop ends when
                    // MoveNext returns false and nCount holds the full length.
                    if (++nCount == nLimit) break;
                }
            }

            return oPred(nCount);
        }
        #endregion

        #region Aggregate Functions
        /// <summary>
        /// Folds the sequence with no seed: the first item starts the result and oPred combines it
        /// with each later item, left to right. For 1, 2, 3 and (a, b) =&gt; a + b the result goes
        /// 1, 3, 6. A single item is returned without calling oPred.
        /// </summary>
        public static T TAggregate<T>(this IEnumerable<T> oData, Func<T, T, T> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));

            using (IEnumerator<T> e = oData.GetEnumerator())
            {
                if (!e.MoveNext())
                {
                    // An empty sequence has no first item to start from, so the exception returned
                    // by NoElements is thrown here.
                    throw THelperInfoEstatus.NoElements();
                }

                T nResult = e.Current;

                while (e.MoveNext())
                {
                    nResult = oPred(nResult, e.Current);
                }

                return nResult;
            }
        }

        /// <summary>
        /// Seeded fold: oSeed starts the result, so an empty sequence returns oSeed unchanged and
        /// oPred is never called. For seed 10, items 1 and 2, and (acc, x) =&gt; acc + x, the
        /// result goes 11, then 13. oSeed goes through the same null test as oData and oPred.
        /// </summary>
        public static TAccumulate TAggregate<T, TAccumulate>(this IEnumerable<T> oData, TAccumulate oSeed,
            Func<TAccumulate, T, TAccumulate> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));
            if (THelperValidate.TIsNull(oSeed)) THelperInfoEstatus.ArgumentNull(nameof(oSeed));

            TAccumulate oResult = oSeed;

            foreach (var nValue in oData)
            {
                oResult = oPred(oResult, nValue);
            }

            return oResult;
        }

        /// <summary>
        /// Same seeded fold as above, after which oResultSelector is applied once to the final
        /// accumulator. For seed 0, items 1, 2, 3 summed and the selector acc =&gt; acc * 2, the
        /// result is 12. With an empty sequence the selector still runs, on oSeed.
        /// </summary>
        public static TResult TAggregate<T, TAccumulate, TResult>(this IEnumerable<T> oData, TAccumulate oSeed,
            Func<TAccumulate, T, TAccumulate> oPred, Func<TAccumulate, TResult> oResultSelector)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));
            if (THelperValidate.TIsNull(oSeed)) THelperInfoEstatus.ArgumentNull(nameof(oSeed));
            if (THelperValidate.TIsNull(oResultSelector)) THelperInfoEstatus.ArgumentNull(nameof(oResultSelector));

            TAccumulate oResult = oSeed;

            foreach (var nValue in oData)
            {
                oResult = oPred(oResult, nValue);
            }

            return oResultSelector(oResult);
        }
        #endregion

        #region Average Functions(Int32)
        /// <summary>
        /// Averages ints by summing into a long inside checked, so the sum can grow far past
        /// int.MaxValue before an OverflowException is possible. Both operands are cast to double
        /// before dividing, so 1 and 2 give 1.5 rather than the integer 1.
        /// </summary>
        public static double TAvgOrDefault(this IEnumerable<int> oData)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            checked
            {
                using (IEnumerator<int> e = oData.GetEnumerator())
                {
                    if (!e.MoveNext())
                    {
                        THelperInfoEstatus.NoElements();
                    }

                    // The first item is read before the loop so that nSum and nCount start at one
                    // element; the loop then adds the rest.
                    long nSum = e.Current;
                    long nCount = 1L;

                    while (e.MoveNext())
                    {
                        nSum += e.Current;
                        nCount++;
                    }

                    return (double)nSum / (double)nCount;
                }
            }
        }

        /// <summary>
        /// Nullable form: null items are skipped and are not counted. The outer loop passes over
        /// leading nulls, and at the first value the inner loop takes over the same enumerator for
        /// the rest, with the method returning from inside it. For null, 2, null, 4 the sum is 6
        /// over 2 values, giving 3. An empty or all-null sequence ends the outer loop and returns
        /// null.
        /// </summary>
        public static double? TAvgOrDefault(this IEnumerable<int?> oData)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            checked
            {
                using (IEnumerator<int?> e = oData.GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        var nValue = e.Current;
                        if (nValue.HasValue)
                        {
                            long nSum = nValue.GetValueOrDefault();
                            long nCount = 1L;

                            // This inner loop shares the enumerator e with the outer loop, so once
                            // it finishes, the return below exits the method and the outer loop is
                            // never resumed.
                            while (e.MoveNext())
                            {
                                nValue = e.Current;

                                if (nValue.HasValue)
                                {
                                    nSum += nValue.GetValueOrDefault();
                                    nCount++;
                                }
                            }

                            return (double?)((double)nSum / (double)nCount);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Long version: the sum stays a long inside checked, so a total past long.MaxValue, such
        /// as long.MaxValue plus 1, throws OverflowException instead of wrapping to a negative
        /// average.
        /// </summary>
        public static double TAvgOrDefault(this IEnumerable<long> oData)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            checked
            {
                using (IEnumerator<long> e = oData.GetEnumerator())
                {
                    if (!e.MoveNext())
                    {
                        THelperInfoEstatus.NoElements();
                    }

                    long nSum = e.Current;
                    long nCount = 1L;

                    while (e.MoveNext())
                    {
                        nSum += e.Current;
                        nCount++;
                    }

                    return (double)nSum / (double)nCount;
                }
            }
        }

        /// <summary>
        /// Nullable long average using the same skip-null scheme as the int? overload. Only
        /// non-null values add to nSum and nCount, and an empty or all-null sequence returns null.
        /// </summary>
        public static double? TAvgOrDefault(this IEnumerable<long?> oData)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            checked
            {
                using (IEnumerator<long?> e = oData.GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        var nValue = e.Current;
                        if (nValue.HasValue)
                        {
                            long nSum = nValue.GetValueOrDefault();
                            long nCount = 1L;

                            while (e.MoveNext())
                            {
                                nValue = e.Current;

                                if (nValue.HasValue)
                                {
                                    nSum += nValue.GetValueOrDefault();
                                    nCount++;
                                }
                            }

                            return (double?)((double)nSum / (double)nCount);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Float items are summed into a double, which keeps more precision than float across many
        /// additions, and only the final quotient is cast back to float. checked has no effect on
        /// floating-point addition, so a huge total becomes infinity rather than throwing.
        /// </summary>
        public static float TAvgOrDefault(this IEnumerable<float> oData)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            using (IEnumerator<float> e = oData.GetEnumerator())
            {
                if (!e.MoveNext())
                {
                    THelperInfoEstatus.NoElements();
                }

                double nSum = e.Current;
                long nCount = 1L;

                while (e.MoveNext())
                {
                    nSum += e.Current;
                    nCount++;
                }

                return (float)(nSum / nCount);
            }
        }

        /// <summary>
        /// Nullable float average: nulls are skipped, the sum is kept as a double, and the quotient
        /// is narrowed to float? only at the end. The checked block affects only the long nCount
        /// increment. For 1.5f, null, 2.5f the result is 2.
        /// </summary>
        public static float? TAvgOrDefault(this IEnumerable<float?> oData)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            checked
            {
                using (IEnumerator<float?> e = oData.GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        var nValue = e.Current;
                        if (nValue.HasValue)
                        {
                            double nSum = nValue.GetValueOrDefault();
                            long nCount = 1L;

                            while (e.MoveNext())
                            {
                                nValue = e.Current;

                                if (nValue.HasValue)
                                {
                                    nSum += nValue.GetValueOrDefault();
                                    nCount++;
                                }
                            }

                            return (float?)((double)nSum / (double)nCount);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Double average with no checked block, since checked does not change floating-point
        /// arithmetic. A NaN item makes the result NaN.
        /// </summary>
        public static double TAvgOrDefault(this IEnumerable<double> oData)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));

            using (IEnumerator<double> e = oData.GetEnumerator())
            {
                if (!e.MoveNext())
                {
                    THelperInfoEstatus.NoElements();
                }

                double nSum = e.Current;
                long nCount = 1L;

                while (e.MoveNext())
                {
                    nSum += e.Current;
                    nCount++;
                }

                // nCount converts implicitly to double for the division.
                return nSum / nCount;
            }
        }

        /// <summary>
        /// Nullable double average with nulls skipped. nSum / nCount is a double that converts
        /// implicitly to double? on return, and an empty or all-null sequence returns null.
        /// </summary>
        public static double? TAvgOrDefault(this IEnumerable<double?> oData)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            checked
            {
                using (IEnumerator<double?> e = oData.GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        var nValue = e.Current;

                        if (nValue.HasValue)
                        {
                            double nSum = nValue.GetValueOrDefault();
                            long nCount = 1L;

                            while (e.MoveNext())
                            {
                                nValue = e.Current;

                                if (nValue.HasValue)
                                {
                                    nSum += nValue.GetValueOrDefault();
                                    nCount++;
                                }
                            }

                            return nSum / nCount;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Decimal average. Decimal addition throws OverflowException on its own when the total
        /// passes decimal.MaxValue, whether or not a checked block is present.
        /// </summary>
        public static decimal TAvgOrDefault(this IEnumerable<decimal> oData)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            using (IEnumerator<decimal> e = oData.GetEnumerator())
            {
                if (!e.MoveNext())
                {
                    THelperInfoEstatus.NoElements();
                }

                decimal nSum = e.Current;
                long nCount = 1L;

                while (e.MoveNext())
                {
                    nSum += e.Current;
                    nCount++;
                }

                // nCount converts to decimal, so the division keeps decimal precision. For 1.10, 2.20
                // it gives 1.65.
                return nSum / nCount;
            }
        }

        /// <summary>
        /// Nullable decimal average: nulls are skipped, so 1.10, null, 2.20 gives the sum 3.30 over
        /// 2 values, which is 1.65. An empty or all-null sequence gives null.
        /// </summary>
        public static decimal? TAvgOrDefault(this IEnumerable<decimal?> oData)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            checked
            {
                using (IEnumerator<decimal?> e = oData.GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        var nValue = e.Current;
                        if (nValue.HasValue)
                        {
                            decimal nSum = nValue.GetValueOrDefault();
                            long nCount = 1L;

                            while (e.MoveNext())
                            {
                                nValue = e.Current;

                                if (nValue.HasValue)
                                {
                                    nSum += nValue.GetValueOrDefault();
                                    nCount++;
                                }
                            }

                            return nSum / nCount;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Projection form of the int average: oPred is called once per item, in order, and its int
        /// results are summed as a long inside checked. For the strings "a" and "abc" with s =&gt;
        /// s.Length, the sum is 4 over 2 items, giving 2.0.
        /// </summary>
        public static double TAvgOrDefault<T>(this IEnumerable<T> oData, Func<T, int> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));

            checked
            {
                using (IEnumerator<T> e = oData.GetEnumerator())
                {
                    if (!e.MoveNext())
                    {
                        THelperInfoEstatus.NoElements();
                    }

                    long nSum = oPred(e.Current);
                    long nCount = 1L;

                    while (e.MoveNext())
                    {
                        nSum += oPred(e.Current);
                        nCount++;
                    }

                    return (double)nSum / (double)nCount;
                }
            }
        }

        /// <summary>
        /// Nullable int projection: the outer loop skips items whose projection is null, and after
        /// the first value is found the inner loop continues on the same enumerator. If no item
        /// yields a value, the method returns null. oPred is called exactly once for every item.
        /// </summary>
        public static double? TAvgOrDefault<T>(this IEnumerable<T> oData, Func<T, int?> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));

            checked
            {
                using (IEnumerator<T> e = oData.GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        var nValue = oPred(e.Current);
                        if (nValue.HasValue)
                        {
                            // Here nSum is the running sum and nCount the count of non-null projections.
                            // For projections 3, null, 5 the result is 4.
                            long nSum = nValue.GetValueOrDefault();
                            long nCount = 1L;

                            while (e.MoveNext())
                            {
                                nValue = oPred(e.Current);

                                if (nValue.HasValue)
                                {
                                    nSum += nValue.GetValueOrDefault();
                                    nCount++;
                                }
                            }

                            return (double?)((double)nSum / (double)nCount);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Projection average for long values, summed as a long inside checked, so a total past
        /// long.MaxValue throws OverflowException. The quotient is computed in double, so
        /// projections 1 and 2 give 1.5.
        /// </summary>
        public static double TAvgOrDefault<T>(this IEnumerable<T> oData, Func<T, long> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));

            checked
            {
                using (IEnumerator<T> e = oData.GetEnumerator())
                {
                    if (!e.MoveNext())
                    {
                        THelperInfoEstatus.NoElements();
                    }

                    long nSum = oPred(e.Current);
                    long nCount = 1L;

                    while (e.MoveNext())
                    {
                        nSum += oPred(e.Current);
                        nCount++;
                    }

                    return (double)nSum / (double)nCount;
                }
            }
        }

        /// <summary>
        /// Long? projection average: null projections are left out of both the sum and the count,
        /// so projections 10, null, 20 give 15 and all nulls give null.
        /// </summary>
        public static double? TAvgOrDefault<T>(this IEnumerable<T> oData, Func<T, long?> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));

            checked
            {
                using (IEnumerator<T> e = oData.GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        var nValue = oPred(e.Current);
                        if (nValue.HasValue)
                        {
                            long nSum = nValue.GetValueOrDefault();
                            long nCount = 1L;

                            while (e.MoveNext())
                            {
                                nValue = oPred(e.Current);

                                if (nValue.HasValue)
                                {
                                    nSum += nValue.GetValueOrDefault();
                                    nCount++;
                                }
                            }

                            return (double?)((double)nSum / (double)nCount);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Float projection average: the projected floats are summed into a double and the quotient
        /// is cast to float. No checked block is used, since checked does not affect floating-point
        /// math.
        /// </summary>
        public static float TAvgOrDefault<T>(this IEnumerable<T> oData, Func<T, float> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));

            using (IEnumerator<T> e = oData.GetEnumerator())
            {
                if (!e.MoveNext())
                {
                    THelperInfoEstatus.NoElements();
                }

                double nSum = oPred(e.Current);
                long nCount = 1L;

                while (e.MoveNext())
                {
                    nSum += oPred(e.Current);
                    nCount++;
                }

                return (float)(nSum / nCount);
            }
        }

        /// <summary>
        /// Float? projection average: nulls are skipped, the running sum is a double, and the
        /// result is narrowed to float? only at the return.
        /// </summary>
        public static float? TAvgOrDefault<T>(this IEnumerable<T> oData, Func<T, float?> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));

            checked
            {
                using (IEnumerator<T> e = oData.GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        var nValue = oPred(e.Current);
                        if (nValue.HasValue)
                        {
                            double nSum = nValue.GetValueOrDefault();
                            long nCount = 1L;

                            while (e.MoveNext())
                            {
                                nValue = oPred(e.Current);

                                if (nValue.HasValue)
                                {
                                    nSum += nValue.GetValueOrDefault();
                                    nCount++;
                                }
                            }

                            return (float?)(nSum / nCount);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Double projection average: oPred runs once per item, and the sum is divided by the long
        /// count after it converts to double.
        /// </summary>
        public static double TAvgOrDefault<T>(this IEnumerable<T> oData, Func<T, double> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));

            using (IEnumerator<T> e = oData.GetEnumerator())
            {
                if (!e.MoveNext())
                {
                    THelperInfoEstatus.NoElements();
                }

                double nSum = oPred(e.Current);
                long nCount = 1L;

                while (e.MoveNext())
                {
                    nSum += oPred(e.Current);
                    nCount++;
                }

                return nSum / nCount;
            }
        }

        /// <summary>
        /// Double? projection average. An empty sequence and one whose projections are all null
        /// both return null without dividing.
        /// </summary>
        public static double? TAvgOrDefault<T>(this IEnumerable<T> oData, Func<T, double?> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));

            checked
            {
                using (IEnumerator<T> e = oData.GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        var nValue = oPred(e.Current);
                        if (nValue.HasValue)
                        {
                            double nSum = nValue.GetValueOrDefault();
                            long nCount = 1L;

                            while (e.MoveNext())
                            {
                                nValue = oPred(e.Current);
                                if (nValue.HasValue)
                                {
                                    nSum += nValue.GetValueOrDefault();
                                    nCount++;
                                }
                            }

                            return nSum / nCount;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Decimal projection average: the long count converts to decimal for the division, and
        /// decimal addition throws OverflowException on its own if the sum passes decimal.MaxValue.
        /// </summary>
        public static decimal TAvgOrDefault<T>(this IEnumerable<T> oData, Func<T, decimal> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));

            using (IEnumerator<T> e = oData.GetEnumerator())
            {
                if (!e.MoveNext())
                {
                    THelperInfoEstatus.NoElements();
                }

                decimal nSum = oPred(e.Current);
                long nCount = 1L;

                while (e.MoveNext())
                {
                    nSum += oPred(e.Current);
                    nCount++;
                }

                return nSum / nCount;
            }
        }

        /// <summary>
        /// Decimal? projection average, using the same first-value-then-inner-loop scheme as the
        /// other nullable overloads.
        /// </summary>
        public static decimal? TAvgOrDefault<T>(this IEnumerable<T> oData, Func<T, decimal?> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull(nameof(oData));
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull(nameof(oPred));

            checked
            {
                using (IEnumerator<T> e = oData.GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        var nValue = oPred(e.Current);
                        if (nValue.HasValue)
                        {
                            // Only non-null projections add to nSum and nCount. If every projection is
                            // null, the method returns null.
                            decimal nSum = nValue.GetValueOrDefault();
                            long nCount = 1L;

                            while (e.MoveNext())
                            {
                                nValue = oPred(e.Current);
                                if (nValue.HasValue)
                                {
                                    nSum += nValue.GetValueOrDefault();
                                    nCount++;
                                }
                            }

                            return nSum / nCount;
                        }
                    }
                }
            }
            return null;
        }
        #endregion
    }
}
