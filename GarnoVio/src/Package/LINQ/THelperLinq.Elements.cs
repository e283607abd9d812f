using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace GarnoVio.Package.LINQ
{
    public static partial class THelperLinq
    {

        #region Private

        #region First

        /// <summary>
        /// Returns the first element for which oPred is false, or default(T) if every element
        /// satisfies it or the sequence is empty.
        /// </summary>
        public static T TFindIfNot<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull("oData");
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull("oPred");
            foreach (var oRs in oData)
                if (!oPred(oRs)) return oRs;

            return default(T);
        }
        public static T TFirstOrDefault<T>(this IEnumerable<T> oData)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull("oData");

            // Lists with zero or one element are answered by Count and index. Longer lists fall
            // through to the enumerator, which still yields the element at index 0.
            if (oData is IList<T>)
            {
                IList<T> l = (IList<T>)oData;
                switch (l.Count)
                {
                    case 0: return default(T);
                    case 1: return l[0];
                    default: break;
                }
            }

            using (IEnumerator<T> e = oData.GetEnumerator())
            {
                return !e.MoveNext() ? default(T) : e.Current;
            }
        }

        /// <summary>
        /// Stops at the first match, so later elements are never passed to oPred.
        /// </summary>
        public static T TFirstOrDefaultIf<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull("oData");
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull("oPred");

            foreach (var o in oData)
                if (oPred(o))
                    return o;

            return default(T);
        }

        public static T TFirstOrDefaultIfNot<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull("oData");
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull("oPred");

            foreach (var o in oData)
                if (!oPred(o))
                    return o;

            return default(T);
        }

        #endregion

        #region Last

        public static T TLastOrDefault<T>(this IEnumerable<T> oData)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull("oData");

            T oReturn = default(T);

            // For lists the last element is read by index in one step. Other sequences are walked
            // to the end, keeping the last value seen.
            IList<T> l = oData as IList<T>;
            if (l != null)
            {
                if (l.Count == 0) return oReturn;
                var len = l.Count;
                if (len > 0) return l[len - 1];
            }

            using (IEnumerator<T> e = oData.GetEnumerator())
            {
                if (!e.MoveNext()) return oReturn;
                oReturn = e.Current;
                while (e.MoveNext()) oReturn = e.Current;
            }

            return oReturn;
        }

        /// <summary>
        /// The whole sequence is always enumerated, because a later match replaces an earlier one.
        /// Example: {1,4,6} with x =&gt; x % 2 == 0 returns 6.
        /// </summary>
        public static T TLastOrDefault<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull("oData");
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull("oPred");


            T oReturn = default(T);
            // With no match, the result stays default(T), which for reference types is null, the
            // same value a matching null element would give.
            foreach (T element in oData)
            {
                if (oPred(element))
                    oReturn = element;
            }

            return oReturn;
        }

        #endregion

        #region Single

        public static T TSingleOrDefault<T>(this IEnumerable<T> oData)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull("oData");

            // Lists are decided by Count alone. Zero or more than one element returns default(T),
            // so callers cannot tell an empty list from an ambiguous one.
            if (oData is IList<T>)
            {
                IList<T> l = (IList<T>)oData;
                switch (l.Count)
                {
                    case 0: return default(T);
                    case 1: return l[0];
                    default: break;
                }
            }
            else
            {
                // At most two elements are read. A second element means the sequence is not
                // single, and the code falls through to default(T).
                using (IEnumerator<T> e = oData.GetEnumerator())
                {
                    if (!e.MoveNext()) return default(T);
                    T oReturn = e.Current;
                    if (!e.MoveNext()) return oReturn;
                }
            }

            return default(T);
        }
        public static T TSingleOrDefaultIf<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull("oData");
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull("oPred");

            using (IEnumerator<T> e = oData.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    T o = e.Current;
                    // After the first match, the rest of the sequence is scanned. A second match
                    // makes the result default(T), so "none" and "more than one" return the same
                    // value.
                    if (oPred(o))
                    {
                        while (e.MoveNext())
                            if (oPred(e.Current))
                                return default(T);

                        return o;
                    }
                }
            }

            return default(T);
        }
        public static T TSingleOrDefaultIfNot<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull("oData");
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull("oPred");

            using (IEnumerator<T> e = oData.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    T o = e.Current;
                    // Same rule as TSingleOrDefaultIf with the predicate negated. The only
                    // non-matching element is returned, and two or more give default(T).
                    if (!oPred(o))
                    {
                        while (e.MoveNext())
                            if (!oPred(e.Current))
                                return default(T);

                        return o;
                    }
                }
            }

            return default(T);
        }

        #endregion


        #region Empty

        /// <summary>
        /// Devuelve la secuencia especificada si no está vacía; de lo contrario, devolverá una secuencia única que contiene un
        /// valor predeterminado.
        /// </summary>
        /// <typeparam name="T">Tipo de los elementos de <paramref name="oData"/>.</typeparam>
        /// <param name="oData">La secuencia para la que se devolverá un valor predeterminado si está vacía.</param>
        /// <returns><paramref name="oData"/> si no está vacía, de lo contrario, una secuencia que contiene <c>default(T)</c>.</returns>
        public static IEnumerable<T> TDefaultIfEmpty<T>(this IEnumerable<T> oData)
        {
            return oData.TDefaultIfEmpty(default(T));
        }

        /// <summary>
        /// Devuelve la secuencia especificada si no está vacía; de lo contrario, devolverá una secuencia única que contiene un
        /// valor predeterminado.
        /// </summary>
        /// <typeparam name="T">Tipo de los elementos de <paramref name="oData"/>.</typeparam>
        /// <param name="oData">La secuencia para la que se devolverá un valor predeterminado si está vacía.</param>
        /// <param name="oDefaultValue">El valor a devolver si <paramref name="oData"/> está vacía.</param>
        /// <returns>La secuencia especificada si no está vacía, de lo contrario, una secuencia que contiene el valor predeterminado.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="oData"/> es null.</exception>
        public static IEnumerable<T> TDefaultIfEmpty<T>(this IEnumerable<T> oData, T oDefaultValue)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull("oData");

            // The null check runs at call time, but enumeration of oData starts only when the
            // result is iterated.
            return _IteratorDefaultIfEmpty(oData, oDefaultValue);
        }

        /// <summary>
        /// Implementación real de <see cref="TDefaultIfEmpty{T}(IEnumerable{T},T)"/>. Como es un método iterador, se ejecuta diferido.
        /// </summary>
        private static IEnumerable<T> _IteratorDefaultIfEmpty<T>(IEnumerable<T> oData, T oDefaultValue)
        {
            // The flag lets the default value be emitted only after the source ends without
            // producing anything. Example: {} with 5 gives {5}, and {3} gives {3}.
            bool bIsEmpty = true;
            foreach (T oValue in oData)
            {
                bIsEmpty = false;
                yield return oValue;
            }

            if (bIsEmpty)
                yield return oDefaultValue;
        }

        /// <summary>
        /// Devuelve una secuencia vacía del mismo tipo de elementos que <paramref name="oData"/>.
        /// </summary>
        /// <typeparam name="T">Tipo de los elementos de <paramref name="oData"/>.</typeparam>
        /// <param name="oData">Secuencia de la que se toma el tipo de elementos.</param>
        /// <returns>Una secuencia sin elementos.</returns>
        public static IEnumerable<T> TEmpty<T>(this IEnumerable<T> oData)
        {
            // The receiver is used only to infer T. Its contents are never read.
            yield break;
        }

        #endregion

        #region Range

        /// <summary>
        /// Genera una secuencia de valores de enumeración integrales consecutivos.
        /// </summary>
        /// <param name="nStart">Valor del primer entero de la secuencia.</param>
        /// <param name="nCount">Número de elementos secuenciales que se generará.</param>
        /// <returns>
        /// Una secuencia IEnumerable⟨int⟩ que contiene un intervalo de números enteros.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="nCount"/> es menor que 0.-o - <paramref name="nStart"/> + <paramref name="nCount"/> - 1 es mayor que
        /// <see cref="Int32.MaxValue"/>
        /// </exception>
        public static IEnumerable<int> TRange(int nStart, int nCount)
        {
            if (nCount < 0) if (THelperValidate.TIsNull(nCount)) THelperInfoEstatus.ArgumentOutOfRange("nCount");
            // The sum is taken in long so that nStart + nCount cannot wrap around before the
            // comparison. Example: nStart = int.MaxValue, nCount = 2 gives int.MaxValue + 1 >
            // int.MaxValue.
            if (((long)nStart + nCount) - 1 > int.MaxValue) if (THelperValidate.TIsNull(nCount)) THelperInfoEstatus.ArgumentOutOfRange("nCount");

            return _RangeIterator(nStart, nCount);
        }

        /// <summary>
        /// Implementación real de <see cref="TRange(int,int)"/>. Como es un método iterador, se ejecuta diferido.
        /// </summary>
        private static IEnumerable<int> _RangeIterator(int nStart, int nCount)
        {
            // Produces nCount values starting at nStart. Example: (3, 4) gives 3, 4, 5, 6, and a
            // count of 0 gives an empty sequence.
            for (int i = 0; i < nCount; i++)
                yield return nStart + i;
        }


        #endregion

        #region Repeat

        /// <summary>
        /// Genera una secuencia que contiene un valor repetido.
        /// </summary>
        /// <param name="oElement">El valor que debe repetirse.</param>
        /// <param name="nCount">El número de veces que se repite el valor.</param>
        /// <returns>Una secuencia IEnumerable⟨T⟩ que contiene un valor repetido.</returns>
        public static IEnumerable<T> TRepeat<T>(T oElement, int nCount)
        {
            if (nCount < 0) if (THelperValidate.TIsNull(nCount)) THelperInfoEstatus.ArgumentNull("nCount");

            return _RepeatIterator(oElement, nCount);
        }

        /// <summary>
        /// Implementación real de <see cref="TRepeat{T}(T,int)"/>. Como es un método iterador, se ejecuta diferido.
        /// </summary>
        private static IEnumerable<T> _RepeatIterator<T>(T oElement, int nCount)
        {
            // The same instance is returned every time, so for a reference type all items share
            // one object.
            for (int i = 0; i < nCount; i++)
                yield return oElement;
        }

        #endregion


        #region GroupBy

        /// <summary>
        /// Agrupa los elementos de una secuencia según una función selectora de claves especificada y compara las claves mediante
        /// un comparador específico.
        /// </summary>
        /// <typeparam name="ToData">Tipo de los elementos de <paramref name="oData"/>.</typeparam>
        /// <typeparam name="TKey">Tipo de la clave devuelta por <paramref name="oKeySelector"/>.</typeparam>
        /// <typeparam name="TElement">Tipo de los elementos de secuencia de destino.</typeparam>
        /// <param name="oData">Secuencia de <see cref="IEnumerable{T}"/> cuyos elementos se va a agrupar.</param>
        /// <param name="oKeySelector">Función para extraer la clave de cada elemento.</param>
        /// <param name="oElementSelector">Función para asignar cada elemento de origen a un elemento en IGrouping⟨TKey, TElement⟩.</param>
        /// <param name="oComparer">Instancia de IEqualityComparer⟨T⟩ que se va a utilizar para comparar claves.</param>
        /// <returns>
        /// secuencia IEnumerable⟨IGrouping⟨TKey, TElement⟩⟩ donde cada elemento representa una proyección sobre una clave y se le asigna cada elemento.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="oData"/> o <paramref name="oKeySelector"/> o <paramref name="oElementSelector"/> is null.
        /// </exception>
        /// <remarks>
        /// <para>
        /// En la secuencia devuelta, un objeto de la implementación de IGrouping⟨TKey, TElement⟩ se devuelve para cada clave
        /// diferente que extrae <paramref name="oKeySelector"/>.
        /// </para>
        /// <para>
        /// Los elementos de un grupo aparecen en el mismo orden en que aparecían en <paramref name="oData"/>.
        /// </para>
        /// </remarks>
        public static IEnumerable<IGrouping<TKey, TElement>> TGroupBy<ToData, TKey, TElement>(
            this IEnumerable<ToData> oData,
            Func<ToData, TKey> oKeySelector,
            Func<ToData, TElement> oElementSelector,
            IEqualityComparer<TKey> oComparer)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull("oData");
            if (THelperValidate.TIsNull(oKeySelector)) THelperInfoEstatus.ArgumentNull("oKeySelector");
            if (THelperValidate.TIsNull(oElementSelector)) THelperInfoEstatus.ArgumentNull("oElementSelector");
            // A null comparer is replaced with the default comparer for TKey before grouping.
            return _GroupByIterator(oData, oKeySelector, oElementSelector, oComparer ?? EqualityComparer<TKey>.Default);
        }

        /// <summary>
        /// Implementación real de <see cref="TGroupBy{ToData,TKey,TElement}"/>. Como es un método iterador, se ejecuta diferido.
        /// </summary>
        private static IEnumerable<IGrouping<TKey, TElement>> _GroupByIterator<T, TKey, TElement>(IEnumerable<T> oData, Func<T, TKey> oKeySelector, Func<T, TElement> oElementSelector, IEqualityComparer<TKey> oComparer)
        {
            // Wrapping GroupBy in an iterator delays both the grouping and the reading of oData
            // until the result is enumerated.
            foreach (var oRs in oData.GroupBy(oKeySelector, oElementSelector, oComparer))
                yield return oRs;
        }

        #endregion


        #region LeftJoin

        //
        // Summary:
        //     Correlaciona los elementos de dos secuencias en función de una clave común y
        //     agrupa los resultados.
        public static IEnumerable<W> TLeftJoin<T, TKey, W>(this IEnumerable<T> oFirst, IEnumerable<T> oSecond, Func<T, TKey> oKeySelect, Func<T, W> oFirstSelector, Func<T, T, W> oBothSelect)
        {
            if (oKeySelect == null) throw new ArgumentNullException("outerKeySelector");

            // A single key selector serves both sides because both sequences share the element
            // type T.
            return oFirst.TLeftJoin(oSecond, oKeySelect, oFirstSelector, oBothSelect, (IEqualityComparer<TKey>)null);
        }

        public static IEnumerable<W> TLeftJoin<T, TKey, W>(this IEnumerable<T> oFirst, IEnumerable<T> oSecond, Func<T, TKey> oKeySelect, Func<T, W> oFirstSelector, Func<T, T, W> oBothSelect, IEqualityComparer<TKey> oComper)
        {
            if (oKeySelect == null) throw new ArgumentNullException("outerKeySelector");
            // The same selector is passed as both the outer and the inner key function.
            return oFirst.TLeftJoin(oSecond, oKeySelect, oKeySelect, oFirstSelector, oBothSelect, oComper);
        }

        
        /// <summary>
        /// Perform left outer join (or exclude join) of two sequences – i.e. result will contain elements of
        /// first (ro outer) seq, joined to second/inner elements by similar keys (core join part), and all
        /// first seq elements whose keys were not found in the second seq.
        /// Core join (same like LINQ’s one) allows user to set a specific join result, but also allows to
        /// set a different, left/outer element result – i.e. result for those first seq elements, whose keys
        /// could not be found in the second seq.
        /// </summary>
        /// <typeparam name="ToFirst">
        /// Type of elements of the first (ro outer) seq.
        /// </typeparam>
        /// <typeparam name="ToSecond">
        /// Type of elements of the second (ro inner) seq.
        /// </typeparam>
        /// <typeparam name="TKey">
        /// Type of key if by which left join is done.
        /// </typeparam>
        /// <typeparam name="W">
        /// Type of left join result, as returned by passed selector functions.
        /// </typeparam>
        /// <param name="oFirst">
        /// The first (ro outer) seq of IEnumerable of ToFirst.
        /// </param>
        /// <param name="oSecond">
        /// The second (ro inner) seq of IEnumerable of ToSecond.
        /// </param>
        /// <param name="oFirstoKeySelect">
        /// Function to select the join key from the ToFirst type element (or from outer seq).
        /// </param>
        /// <param name="oSecondoKeySelect">
        /// Function to select the join key from the ToSecond type element (or from inner seq).
        /// </param>
        /// <param name="oFirstSelector">
        /// Function to project the result for the unmatched element from first (ro outer) seq.
        /// </param>
        /// <param name="oBothSelect">
        /// Function to project the result for the matched elements from first (ro outer) and second seqs.
        /// </param>
        /// <returns>
        /// Enumerable seq of joined elements expressed by W type of element.
        /// </returns>
        public static IEnumerable<W> TLeftJoin<ToFirst, ToSecond, TKey, W>(
            this IEnumerable<ToFirst> oFirst, IEnumerable<ToSecond> oSecond,
            Func<ToFirst, TKey> oFirstoKeySelect, Func<ToSecond, TKey> oSecondoKeySelect, 
            Func<ToFirst, W> oFirstSelector, Func<ToFirst, ToSecond, W> oBothSelect)
        {
            return oFirst.TLeftJoin(oSecond, oFirstoKeySelect, oSecondoKeySelect, 
                oFirstSelector, oBothSelect, null);
        }
        /// <summary>
        /// Perform left outer join (or exclude join) of two sequences – i.e. result will contain elements of
        /// first (ro outer) seq, joined to second/inner elements by similar keys (core join part), and all
        /// first seq elements whose keys were not found in the second seq.
        /// Core join (same like LINQ’s one) allows user to set a specific join result, but also allows to
        /// set a different, left/outer element result – i.e. result for those first seq elements, whose keys
        /// could not be found in the second seq.
        /// </summary>
        /// <typeparam name="ToFirst">
        /// Type of elements of the first (ro outer) seq.
        /// </typeparam>
        /// <typeparam name="ToSecond">
        /// Type of elements of the second (ro inner) seq.
        /// </typeparam>
        /// <typeparam name="TKey">
        /// Type of key if by which left join is done.
        /// </typeparam>
        /// <typeparam name="W">
        /// Type of left join result, as returned by passed selector functions.
        /// </typeparam>
        /// <param name="oFirst">
        /// The first (ro outer) seq of IEnumerable of ToFirst.
        /// </param>
        /// <param name="oSecond">
        /// The second (ro inner) seq of IEnumerable of ToSecond.
        /// </param>
        /// <param name="oFirstoKeySelect">
        /// Function to select the join key from the ToFirst type element (or from outer seq).
        /// </param>
        /// <param name="oSecondoKeySelect">
        /// Function to select the join key from the ToSecond type element (or from inner seq).
        /// </param>
        /// <param name="oFirstSelector">
        /// Function to project the result for the unmatched element from first (ro outer) seq.
        /// </param>
        /// <param name="oBothSelect">
        /// Function to project the result for the matched elements from first (ro outer) and second seqs.
        /// </param>
        /// <returns>
        /// Enumerable seq of joined elements expressed by W type of element.
        /// </returns>
        public static IEnumerable<W> TLeftJoin<ToFirst, ToSecond, TKey, W>(this IEnumerable<ToFirst> oFirst,
            IEnumerable<ToSecond> oSecond, Func<ToFirst, TKey> oFirstoKeySelect,
            Func<ToSecond, TKey> oSecondoKeySelect, Func<ToFirst, W> oFirstSelector,
            Func<ToFirst, ToSecond, W> oBothSelect, IEqualityComparer<TKey> oComper)
        {
            // Each result row is built either by the unmatched projection or by the matched
            // projection, never both. Example: first keys {1,2}, second keys {1,1} gives two
            // matched rows for key 1 and one unmatched row for key 2.
            Func<ToFirst, W> fOri = oFirstSelector;
            Func<ToFirst, ToSecond, W> fOBoth = oBothSelect;

            if (oFirst == null) throw new ArgumentNullException("");
            if (oSecond == null) throw new ArgumentNullException("second");
            if (oFirstoKeySelect == null) throw new ArgumentNullException("outerKeySelector");
            if (oSecondoKeySelect == null) throw new ArgumentNullException("innerKeySelector");
            if (oFirstSelector == null) throw new ArgumentNullException("outerSelector");
            if (oBothSelect == null) throw new ArgumentNullException("innerSelector");

            // GroupJoin keeps the order of oFirst and, inside each group, the order of oSecond. A
            // null oComper makes GroupJoin use the default equality comparer for TKey.
            return from j in oFirst.GroupJoin(oSecond, oFirstoKeySelect, oSecondoKeySelect, 
                    (v1, v2i) => new
                    {
                        v1, left = from v2 in v2i
                            select new
                            {
                                v = v2,
                                found = true
                            }
                    }, oComper)
                from left in j.left.DefaultIfEmpty()
                select ((left == null) ? fOri(j.v1) : fOBoth(j.v1, left.v));
        }



        #endregion


        #region Append / Prepend

        #region IEnumerable

        /// <summary>
        /// Appends the given elements to the end of the sequence.
        /// </summary>
        /// <param name="oData">Source sequence.</param>
        /// <param name="oParams">Elements to append to the sequence.</param>
        /// <returns>Resulting sequence.</returns>
        public static IEnumerable TAppend(this IEnumerable oData, params object[] oParams)
        {
            // The non-generic source is viewed as objects so it can be concatenated with the
            // params array. The extra items follow every source item.
            return oData.TOfType<object>().Concat(oParams);
        }
        /// <summary>
        /// Appends the given elements to the end of the sequence.
        /// </summary>
        /// <typeparam name="T">Type of the source sequence.</typeparam>
        /// <param name="oData">Source sequence.</param>
        /// <param name="oParams">Elements to append to the sequence.</param>
        /// <returns>Resulting sequence.</returns>
        public static IEnumerable<T> TAppend<T>(this IEnumerable<T> oData, params T[] oParams)
        {
            // Concat is deferred, so oData is read only when the result is enumerated.
            return oData.Concat(oParams);
        }

        /// <summary>
        /// Prepends the given elements to the beginning of the sequence.
        /// </summary>
        /// <param name="oData">Source sequence.</param>
        /// <param name="oParams">Elements to prepend to the sequence.</param>
        /// <returns>Resulting sequence.</returns>
        public static IEnumerable TPrepend(this IEnumerable oData, params object[] oParams)
        {
            // The params items come first, in the order given, followed by every source item.
            return oParams.Concat(oData.TOfType<object>());
        }
        #endregion

        #endregion

        #region IndexOf

        #region Original

        /// <summary>
        /// Enumera el objeto en un arreglo en busqueda de un elemento especificado y
        /// devuelve el índice de la primera aparicion en el conjunto completo.
        /// </summary>
        /// <typeparam name="T">Tipo de objeto a evalular.</typeparam>
        /// <param name="oArray">Arreglo a enumerar en busqueda del elemento especificado.</param>
        /// <param name="oValue">Elemento a buscar.</param>
        /// <returns>Regresa un número entero que contiene el índice de la primera aparicion del elemento en el conjunto completo.</returns>
        public static int TLqIndexOf<T>(this T[] oArray, T oValue) where T : class
        {
            if (THelperValidate.TIsNull(oArray)) THelperInfoEstatus.ArgumentNull("oArray");
            if (THelperValidate.TIsNull(oValue)) THelperInfoEstatus.ArgumentNull("oValue");

            // Because T is constrained to class, == compares references here, not overridden
            // Equals. An equal but distinct instance is not found.
            for (int i = 0; i < oArray.Length; i += 1)
                if (oArray[i] == oValue)
                    return i;

            return -1;
        }
        /// <summary>
        /// Enumera la colección en busqueda de un elemento que empate con lo especificado
        /// y de encontrarlo, regresa su indice, de lo contrario regresa -1.
        /// </summary>
        /// <typeparam name="T">Tipo de la colección.</typeparam>
        /// <param name="oData">Objeto en el que se hara la busqueda del elemento.</param>
        /// <param name="oPred">Predicado que empatará el elemento buscado.</param>
        /// <returns>Regresa el indice del elemento encontrado en la colección. -1 si no se tienen elementos o no se encuentra el elemento.</returns>
        public static int TLqIndexOf<T>(this IEnumerable<T> oData, Func<T, bool> oPred)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull("oData");
            if (THelperValidate.TIsNull(oPred)) THelperInfoEstatus.ArgumentNull("oPred");

            // The index counts every element visited, so it matches the position in enumeration
            // order, starting at 0.
            int nIndex = 0;

            // Enumeration stops at the first match. An empty sequence or no match returns -1.
            foreach (var oRs in oData)
            {
                if (oPred(oRs))
                    return nIndex;

                nIndex++;
            }

            return -1;
        }
        /// <summary>
        /// Enumera la colección en busqueda de un elemento que empate con lo especificado
        /// y de encontrarlo, regresa su indice, de lo contrario regresa -1.
        /// </summary>
        /// <typeparam name="T">Tipo de la colección.</typeparam>
        /// <param name="oData">Objeto en el que se hara la busqueda del elemento.</param>
        /// <param name="oItem">Objeto de busqueda y empatado de elementos de la colección.</param>
        /// <returns>Regresa el indice del elemento encontrado en la colección. -1 si no se tienen elementos o no se encuentra el elemento.</returns>
        public static int TLqIndexOf<T>(this IEnumerable<T> oData, T oItem)
        {
            // Matching uses oItem.Equals on each element, so the item's own Equals override
            // decides equality.
            return oData.TLqIndexOf(t => oItem.Equals(t));
        }

        #endregion



        #endregion

        #region Join Textos

        #region String

        /// <summary>
        /// Enumera la lista y arma un string donde los elementos en él están separados por el separador establecido.
        /// </summary>
        /// <typeparam name="T">Objetos de la colección.</typeparam>
        /// <param name="oData">Colección para la cual se devolverá un string con valor separado por el separador.</param>
        /// <param name="sSeparador">Cadena a usar como separador de elementos.</param>
        /// <returns>Regresa la cadena con los elementos de la colección separados por el separador establecido.</returns>
        public static string TLqToString<T>(this IEnumerable<T> oData, string sSeparador)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull("oData");
            if (THelperValidate.TIsNullOrEmpty(sSeparador)) THelperInfoEstatus.ArgumentNull("sSeparador");

            var oSb = new StringBuilder();

            foreach (var oRs in oData)
            {
                // A separator is written only once something has been appended. Example: {1,2,3}
                // with ", " gives "1, 2, 3".
                if (oSb.Length > 0) oSb.Append(sSeparador);
                // StringBuilder.Append(object) uses each element's ToString, and a null element
                // adds nothing.
                oSb.Append(oRs);
            }

            return oSb.ToString();
        }

        /// <summary>
        /// Enumera la lista y arma un string con la concatenación de todos sus elementos.
        /// </summary>
        /// <param name="oData">Colección cuyos elementos se concatenarán.</param>
        /// <returns>
        /// Regresa la cadena con los elementos de la colección concatenados.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="oData"/> es null.
        /// </exception>
        public static string TLqToString<T>(this IEnumerable<T> oData)
        {
            if (THelperValidate.TIsNull(oData)) THelperInfoEstatus.ArgumentNull("oData");

            var oSb = new StringBuilder();
            
            // Elements are concatenated with no separator. Example: {1,2,3} gives "123", and an
            // empty sequence gives an empty string.
            foreach (var oRs in oData)
                oSb.Append(oRs);

            return oSb.ToString();
        }

        #endregion

        #endregion

        #endregion
    }
}
