using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace GarnoVio.Package.LINQ
{
    /// <summary>
    /// 6_4.97_Helpers_LINQ
    /// </summary>
    public static partial class THelperLinq
    {
        #region Agrupaciones
        #region TGroupedSum
        /// <summary>
        /// Totals a long amount per key. The per-group sum throws OverflowException if it passes
        /// long.MaxValue.
        /// </summary>
        public static IEnumerable<TGroupedSumlong<TKey>> TGroupedSum<T, TKey>(
            this IEnumerable<T> list, 
            Func<T, TKey> keySelector, 
            Func<T, long> sumSelector)
        {
            // Deferred: nothing is grouped until the result is enumerated, and each enumeration
            // groups the source again. Groups come out in the order their key first appears, for
            // example keys A, B, A give A then B. A null source throws ArgumentNullException when
            // the method is called.
            return list.
                GroupBy(keySelector, (key, values) => new TGroupedSumlong<TKey>
                {
                    Key = key, 
                    Sum = values.Sum(sumSelector)
                });
        }
        public static IEnumerable<TGroupedSumlong<TKey>> TGroupedSum<T, TKey>(
            this IEnumerable<T> list, 
            Func<T, TKey> keySelector, 
            Func<T, long?> sumSelector)
        {
            // Null amounts are skipped by the nullable Sum, so a group whose amounts are all null
            // totals 0, the same as an empty group. A sum that passes long.MaxValue throws
            // OverflowException instead of wrapping.
            return list.
                GroupBy(keySelector, (key, values) => new TGroupedSumlong<TKey>
                {
                    Key = key,
                    Sum = values.Sum(sumSelector).GetValueOrDefault()
                });
        }
        #endregion
        #region TGroupedDataSum
        public static IEnumerable<TGroupedDataSumlong<TKey, T>> TGroupedDataSum<T, TKey>(
            this IEnumerable<T> list, 
            Func<T, TKey> keySelector, 
            Func<T, long> sumSelector)
        {
            // Like TGroupedSum, but each result also carries the group's own items.
            return list.
                GroupBy(keySelector, (key, values) => {
                    // Values is the buffered group, so summing it here does not enumerate the
                    // source again. It keeps the items in source order.
                    return new TGroupedDataSumlong<TKey, T>
                    {
                        Key = key,
                        Values = values,
                        Sum = values.Sum(sumSelector)
                    };
                });
        }
        public static IEnumerable<TGroupedDataSumlong<TKey, T>> TGroupedDataSum<T, TKey>(
            this IEnumerable<T> list, 
            Func<T, TKey> keySelector, 
            Func<T, long?> sumSelector)
        {
            // A null amount is skipped in Sum but its item still appears in Values.
            return list.
                GroupBy(keySelector, (key, values) =>
                {
                    return new TGroupedDataSumlong<TKey, T>
                    {
                        Key = key,
                        Values = values,
                        Sum = values.Sum(sumSelector).GetValueOrDefault()
                    };
                });
        }
        #endregion
        #region TGroupedCount
        public static IEnumerable<TGroupedCount<TKey>> TGroupedCount<T, TKey>(
            this IEnumerable<T> list, 
            Func<T, TKey> keySelector, 
            Func<T, bool> predicate = null)
        {
            // With a predicate, a key whose items all fail it still yields a group, with Count 0.
            // It is not dropped.
            return list.
                GroupBy(keySelector, (key, values) =>
                {
                    // With a predicate the count covers only matching items. For example, 3 items
                    // in a group with 2 matching give Count 2.
                    return new TGroupedCount<TKey>
                    {
                        Key = key,
                        Count = (predicate != null) ? values.Count(predicate) : values.Count()
                    };
                });
        }
        #endregion
        #region TGroupedDataCount
        public static IEnumerable<TGroupedDataCount<TKey, T>> TGroupedDataCount<T, TKey>(
            this IEnumerable<T> list, 
            Func<T, TKey> keySelector, 
            Func<T, bool> predicate = null)
        {
            // Values always holds every item of the group, while Count may cover only the items
            // that match the predicate.
            return list.
                GroupBy(keySelector, (key, values) =>
                {
                    return new TGroupedDataCount<TKey, T>
                    {
                        Key = key,
                        Values = values,
                        Count = (predicate != null) ? values.Count(predicate) : values.Count()
                    };
                });
        }
        #endregion
        #endregion
        #region GroupBy
        /// <summary>
        /// Crea un <see cref="IEnumerable{TGrouped}"/> en base a la lista enviada con sus valores agrupados de forma Key y Values
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="U"></typeparam>
        /// <param name="list"><see cref="List{T}"/></param>
        /// <param name="keySelector"><see cref="Func{T, U}"/></param>
        /// <returns><see cref="IEnumerable{TGrouped}"/></returns>
        public static IEnumerable<TGrouped<U, T>> TGroupedList<T, U>(this List<T> list, Func<T, U> keySelector)
        {
            // Groups are built from the list as it stands when the result is enumerated, so later
            // changes to the list show up.
            return list.
                GroupBy(keySelector, (key, values) => new TGrouped<U, T>
                {
                    Key = key,
                    Values = values
                });
        }
        #endregion
        #region Count
        /// <summary>
        /// Optiene un valor entero con la cantidad de filas de una <see cref="DataTable"/>.
        /// </summary>
        /// <param name="table"><see cref="DataTable"/> a tomar.</param>
        /// <returns><see cref="int"/> con el total.</returns>
        public static int TCountOrDefault(this DataTable table) { return (!THelperValidate.TIsNull(table)) ? table.Rows.Count : 0; }
        /// <summary>
        /// Optiene un valor entero con la cantidad de filas de un <see cref="IEnumerable{T}"/>.
        /// </summary>
        /// <typeparam name="T">Cualquer objeto o tipo.</typeparam>
        /// <param name="list">Lista de tipo <see cref="IEnumerable{T}"/>.</param>
        /// <returns><see cref="int"/> con el valor.</returns>
        public static int TCountOrDefault<T>(this IEnumerable<T> list) { return (!THelperValidate.TIsNull(list)) ? list.Count() : 0; }
        #endregion
        #region ToList
        /// <summary>
        /// Crea una nueva lista sin modificar su referencia (Cambio solo de valores).
        /// </summary>
        /// <typeparam name="T">Cualquier tipo de dato.</typeparam>
        /// <typeparam name="U">Tipo de la llave.</typeparam>
        /// <param name="list"><see cref="IEnumerable{T}"/> Enumerable a convertir.</param>
        /// <returns><see cref="List{T}"/> Valores en las lista.</returns>
        public static List<U> TToListKeys<T, U>(this IEnumerable<IGrouping<U, T>> list) { return list.Select(group => group.Key).ToList(); }
        /// <summary>
        /// A null input yields null here, while TToListKeys throws on null input. Each group is
        /// copied into its own new list.
        /// </summary>
        public static List<List<T>> TToListValues<T, U>(this IEnumerable<IGrouping<U, T>> list) { return (list == null)?null: list.Select(group => group.ToList()).ToList(); }
        #endregion
        #region TWhereIf
        /// <summary>
        /// Filtra si la condición se cumple.
        /// </summary>
        /// <typeparam name="T">Cualquier dato.</typeparam>
        /// <param name="list"><see cref="IEnumerable{T}"/> Enumerable a filtrar.</param>
        /// <param name="predicate"><see cref="Func{T, bool}"/> Filtro a utilizar.</param>
        /// <returns><see cref="IEnumerable{T}"/> Filtrado.</returns>
        public static IEnumerable<T> TWhereIf<T>(this IEnumerable<T> list, Func<T, bool> predicate)
        {
            if (THelperValidate.TIsNull(list)) { THelperInfoEstatus.ArgumentNull(nameof(list)); }
            if (THelperValidate.TIsNull(predicate)) { THelperInfoEstatus.ArgumentNull(nameof(predicate)); }
            // This is an iterator, so none of this body runs until the result is first enumerated.
            foreach (var item in list)
            {
                // Items keep their source order, and the predicate runs once per item as
                // enumeration proceeds.
                if (predicate(item)) { yield return item; continue; }
            }
        }
        /// <summary>
        /// Filtra si la condición no se cumple.
        /// </summary>
        /// <typeparam name="T">Cualquier dato.</typeparam>
        /// <param name="list"><see cref="IEnumerable{T}"/> Enumerable a filtrar.</param>
        /// <param name="predicate"><see cref="Func{T, bool}"/> Filtro a utilizar.</param>
        /// <returns><see cref="IEnumerable{T}"/> Filtrado.</returns>
        public static IEnumerable<T> TWhereIfNot<T>(this IEnumerable<T> list, Func<T, bool> predicate)
        {
            if (THelperValidate.TIsNull(list)) { THelperInfoEstatus.ArgumentNull(nameof(list)); }
            if (THelperValidate.TIsNull(predicate)) { THelperInfoEstatus.ArgumentNull(nameof(predicate)); }
            foreach (var item in list)
            {
                // This is the complement of TWhereIf, so together the two split the source with no
                // overlap.
                if (!predicate(item)) { yield return item; }
            }
        }
        #endregion
    }
}
