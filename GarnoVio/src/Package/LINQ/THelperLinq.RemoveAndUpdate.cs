using System;
using System.Linq;
using System.Collections.Generic;

namespace GarnoVio.Package.LINQ
{
    public static partial class THelperLinq
    {
        /// <summary>
        /// Recorre los elementos que no cumplan con una condicion.
        /// </summary>
        public static void TForEachIfNot<T>(this IEnumerable<T> source, Func<T, bool> match, Action<T> actionTrue = null, Action<T> actionFalse = null)
        {
            // match is negated before the call, so actionTrue runs for items that do not satisfy
            // match, and actionFalse for items that do.
            THelperLinq.TForEachIf<T>(source, (x) => !match(x), actionTrue, actionFalse);
        }

        /// <summary>
        /// Remueve todos los elementos que cumplan con una condicion.
        /// </summary>
        public static void TForRemoveNot<T>(this IList<T> source, Func<T, bool> match) {
            source?.ToList().TForEachIfNot(match, (item) =>
            {
                // Null items are left in the list.
                if (item != null)
                    source.Remove(item);
            });
        }

        /// <summary>
        /// Remueve todos los elementos que cumplan con una condicion.
        /// </summary>
        public static void TRemoveItemNot<T>(this IEnumerable<T> source, Func<T, bool> match)
        {
            // Items for which match returns false are the ones removed.
            THelperLinq.TRemoveItem(source, (x) => !match(x));
        }

        /// <summary>
        /// Remueve todos los elementos que cumplan con una condicion.
        /// </summary>
        public static void TRemoveNotAll<T>(this IEnumerable<T> source, Func<T, bool> match)
        {
            THelperLinq.TRemoveAll(source, (x) => !match(x));
        }

        /// <summary>
        /// Acutualzia todos los elementos que cumplan con una condicion.
        /// </summary>
        public static void TUpdateAllItemNot<T>(this IEnumerable<T> source, Func<T, bool> match, Action<T> action)
        {
            // The action runs on every item for which match returns false.
            THelperLinq.TUpdateAllItem(source, (x) => !match(x), action);
        }

        /// <summary>
        /// Acutualzia items que cumplan con una condicion.
        /// </summary>
        public static void TUpdateItemNot<T>(this IEnumerable<T> source, Func<T, bool> match, Action<T> action)
        {
            // The action runs only on the first item for which match returns false.
            THelperLinq.TUpdateItem(source, (x) => !match(x), action);
        }

        /// <summary>
        /// Get elements by the IEqualityComparer and get the number of item repeated
        /// </summary>
        /// <returns>Items repeated</returns>
        public static IEnumerable<KeyValuePair<TKey, int>> TGroupBy<T, TKey>(this IEnumerable<T> source
            , Func<T, TKey> keySelector
            , IEqualityComparer<TKey> comparer = null)
        {
            // Look up key in the index.
            Dictionary<TKey, int> dicIndex;
            List<TKey> lstKey;
            List<int> lstNumber;

            // A null comparer falls back to the default equality for TKey, so the private overload
            // can call the comparer without null checks.
            source.TGroupBy(keySelector, comparer ?? EqualityComparer<TKey>.Default, out dicIndex, out lstKey, out lstNumber);

            // Pairs come out in order of each key's first appearance, each with its total count.
            // For keys A, A, B, A the result is (A, 3), (B, 1).
            for (int i = 0; i < lstKey.Count; i++)
                yield return
                    new KeyValuePair<TKey, int>(lstKey[i]
                        , lstNumber[i]);
        }

        // Separete the variables
        private static void TGroupBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector, IEqualityComparer<TKey> comparer
            , out Dictionary<TKey, int> dicIndex, out List<TKey> lstKey, out List<int> lstNumber)
        {
            // Look up key in the index.
            dicIndex = new Dictionary<TKey, int>(comparer);
            lstKey = new List<TKey>();
            lstNumber = new List<int>();

            // Start pretty sure there is no duplicates.
            bool none = true;

            // Cache look last key.
            TKey lastKey = default(TKey);

            // Set Hash. Length of items.
            int index = ~dicIndex.Count;

            // Iterate through all items.
            foreach (var item in source)
            {
                var key = keySelector(item);

                // If not the first.
                if (!none)
                {
                    // If the same key as last one, 
                    if (comparer.GetHashCode(lastKey) == comparer.GetHashCode(key) && comparer.Equals(lastKey, key))
                    {
                        // index still holds the slot of the previous key, because both branches
                        // below set it. A run of equal keys is counted without a dictionary
                        // lookup.
                        lstNumber[index]++;

                        continue;
                    }
                }

                // We know there are duplicates. If key is found,
                if (dicIndex.TryGetValue(key, out index))
                {
                    // Then increment count by the element.
                    lstNumber[index]++;
                }

                // Its not fount
                else
                {
                    // Add a new count of 1.
                    dicIndex[key] = lstKey.Count;
                    // This keeps index pointing at the new key's slot, so the fast path above can
                    // increment it on the next item.
                    index = lstKey.Count;
                    lstKey.Add(key);
                    lstNumber.Add(1);
                }

                lastKey = key;
                // The fast path only applies once lastKey holds a real key. Before the first item
                // it is default(TKey), which could equal a real key.
                none = false;
            }
        }

        public static IEnumerable<T> TSkipTake<T>(this IEnumerable<T> list, int skip, int take)
        {
            // take counts from after the skipped items. The upper bound is skip + take, not take.
            return list.TSkipAndTakeEnumeratorAux((x) => x < skip, (x) => x >= skip + take);
        }

        public static IEnumerable<T> TSkip<T>(this IEnumerable<T> list, int skip)
        {
            return list.TSkipAndTakeEnumeratorAux((x) => x < skip, null);
        }

        public static IEnumerable<T> TTake<T>(this IEnumerable<T> list, int take)
        {
            return list.TSkipAndTakeEnumeratorAux(null, (x) => x >= take);
        }

        public static int TGetIndex<T>(this IEnumerable<T> list, int take)
        {
            var localIndex = 0;

            if (list.TAny())
            {
                foreach (var item in list)
                {
                    // The result is the smaller of the item count and take. With 5 items and take
                    // 3 it returns 3. With 2 items it returns 2.
                    if (localIndex >= take)
                        break;

                    localIndex++;
                }
            }

            return localIndex;
        }

        private static IEnumerable<T> TSkipAndTakeEnumeratorAux<T>(this IEnumerable<T> items, Predicate<int> skip, Predicate<int> take)
        {
            var localIndex = 0;

            if (items.TAny())
            {
                foreach (var item in items)
                {
                    // Null items are never yielded, but they still advance localIndex, so they use
                    // up skip and take positions.
                    if (item != null)
                    {
                        // Not skip item and not take the item.
                        if ((skip == null || !skip(localIndex)) && (take == null || !take(localIndex)))
                            yield return item;
                    }

                    // The take test runs on every position, null items included, so enumeration
                    // stops at index skip + take without reading further. With skip 2 and take 3,
                    // positions 2, 3 and 4 are yielded and the loop breaks at 5.
                    if (take != null && take(localIndex))
                        break;

                    localIndex++;
                }
            }
        }

        /// <summary>
        /// An empty sequence gives null rather than an empty list, so callers must check for null.
        /// </summary>
        public static List<T> TToList<T>(this IEnumerable<T> source) {
            if (source != null && source.Any())
                return (from item in source select item).ToList();

            return null;
        }

        /// <summary>
        /// A null source gives null. An empty source gives an empty list.
        /// </summary>
        public static IList<T> TToListNull<T>(this IEnumerable<T> source) {
            if (source != null && source.Any())
                source = (from item in source select item);

            return source?.ToList() ?? null;
        }

        /// <summary>
        /// Recorre los elementos y ejecuta una accion segun cumplan o no con una condicion.
        /// </summary>
        public static void TForEachIf<T>(this IEnumerable<T> source, Func<T, bool> match, Action<T> actionTrue = null, Action<T> actionFalse = null)
        {
            if (source != null) {
                using (var enumerator = source.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        if (match(enumerator.Current))
                            actionTrue?.Invoke(enumerator.Current);
                        else
                            actionFalse?.Invoke(enumerator.Current);
                    }
                }
            }
        }

        /// <summary>
        /// Recorre los elementos y ejecuta una accion segun cumplan o no con una condicion.
        /// </summary>
        public static void TForEachIf<T>(this IEnumerable<T> source, Func<T, bool> match, Action<T> actionTrue = null, Action actionFalse = null)
        {
            if (source != null) {
                using (var enumerator = source.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        if (match(enumerator.Current))
                            actionTrue?.Invoke(enumerator.Current);
                        else
                            actionFalse?.Invoke();
                    }
                }
            }
        }

        /// <summary>
        /// Remueve todos los elementos que cumplan con una condicion.
        /// </summary>
        public static void TRemoveItem<T>(this IList<T> source, Func<T, bool> match)
        {
            // The typed default(Action<T>) selects the overload whose false action takes the item.
            // A plain null would match both overloads.
            source?.ToList().TForEachIf(match, (item) => source.Remove(item), default(Action<T>));
        }

        /// <summary>
        /// Remueve todos los elementos que cumplan con una condicion.
        /// </summary>
        public static void TRemoveItem<T>(this IEnumerable<T> source, Func<T, bool> match)
        {
            source?.ToList().TForEachIf(match, (item) => ((IList<T>)source).Remove(item), default(Action<T>));
        }

        /// <summary>
        /// Remueve todos los elementos que cumplan con una condicion.
        /// </summary>
        public static void TRemoveAll<T>(this IEnumerable<T> source, Func<T, bool> match)
        {
            source?.TRemoveAll(out _, match);
        }

        /// <summary>
        /// Remueve todos los elementos que cumplan con una condicion.
        /// </summary>
        public static IEnumerable<T> TRemoveAll<T>(this IEnumerable<T> source, out int count, Func<T, bool> match)
        {
            // The matches are copied into a separate list first, so items can be removed from
            // source without enumerating it at the same time. source must be castable to IList<T>.
            var matchList = source.TWhereIf(match)?.TToListNull();

            // count is 0 when source is null or nothing matches.
            count = matchList?.Count ?? 0;

            matchList?.TForEachIf((x) => true, (item) => ((IList<T>)source).Remove(item), default(Action<T>));

            return matchList;
        }

        /// <summary>
        /// Acutualzia todos los elementos que cumplan con una condicion y los actualiza.
        /// </summary>
        public static void TUpdateAllItem<T>(this IEnumerable<T> source, Func<T, bool> match, Action<T> action)
        {
            System.Collections.Generic.IEnumerable<T> items = source.TWhereIf(match);

            if (items != null)
                foreach (var item in items)
                    action(item);
        }

        /// <summary>
        /// Acutualzia items que cumplan con una condicion y los actualiza.
        /// </summary>
        public static void TUpdateItem<T>(this IEnumerable<T> source, Func<T, bool> match, Action<T> action)
        {
            var index = -1;

            // Only the first matching item gets the action. With a null source the comparison is
            // false and the loop never runs. Count and ElementAt walk the sequence again on each
            // step when source is not a list.
            while (++index < source?.Count())
            {
                if (match(source.ElementAt(index)))
                {
                    action(source.ElementAt(index));

                    break;
                }
            }
        }
    }
}
