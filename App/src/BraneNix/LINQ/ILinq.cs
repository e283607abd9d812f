/*
 * Defines a LINQ-style query chain as interfaces. Each operator returns another TILinq, so calls
 * compose. OrderBy returns IOrderedLinq, so ThenBy can only follow an ordering. Grouping yields
 * TILinqGroup items that carry a Key and are themselves queryable.
 */
using System;

namespace BraneNix.LINQ
{
    public interface IOrderedLinq<T>: TILinq<T>{
        IOrderedLinq<T> ThenBy<TKey>(Func<T, TKey> keyoSelect);
        IOrderedLinq<T> ThenByDescending<TKey>(Func<T, TKey> keyoSelect);
    }

    public interface TILinq {
        /// <summary>
        /// Lets an untyped sequence enter the typed chain.
        /// </summary>
        TILinq<T> Cast<T>();
    }
    public interface TILinqGroup<TKey, T>: TILinq<T>, TILinq
    {
        TKey Key { get; }
    }
    public interface TILinq<T>: TILinq
    {
        TILinq<T> Where(Func<T, bool> oPred);

        TILinq<TResult> Select<TResult>(Func<T, TResult> oSelect);
        /// <summary>
        /// The collection selector must return TILinq, not IEnumerable, so only sequences of this
        /// interface can be flattened.
        /// </summary>
        TILinq<TResult> SelectMany<ToSelect, TResult>(Func<T, TILinq<ToSelect>> oSelect, Func<T, ToSelect, TResult> resultoSelect);

        TILinq<TResult> Join<TInner, TKey, TResult>(TILinq<TInner> inner, Func<T, TKey> outerKeyoSelect, Func<TInner, TKey> innerKeyoSelect, Func<T, TInner, TResult> resultoSelect);

        /// <summary>
        /// Each outer item is passed with all of its matching inner items as one TILinq.
        /// </summary>
        TILinq<TResult> GroupJoin<TInner, TKey, TResult>(
            TILinq<TInner> inner, Func<T, TKey> outerKeyoSelect, Func<TInner, TKey> innerKeyoSelect,
            Func<T, TILinq<TInner>, TResult>
            resultoSelect
            );

        IOrderedLinq<T> OrderBy<TKey>(Func<T, TKey> keyoSelect);
        IOrderedLinq<T> OrderByDescending<TKey>(Func<T, TKey> keyoSelect);
        TILinq<TILinqGroup<TKey, T>> GroupBy<TKey>(Func<T, TKey> keyoSelect);
        /// <summary>
        /// The element selector decides what each group stores in place of the source items.
        /// </summary>
        TILinq<TILinqGroup<TKey, TElement>> GroupBy<TKey, TElement>(Func<T, TKey> keyoSelect, Func<T, TElement> elementoSelect);
    }
}
