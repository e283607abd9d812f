/*
 * Extension methods that hand a sequence's items through lazily while running caller actions on
 * them as a side effect. Each is an iterator, so nothing runs, not even the argument checks, until
 * enumeration starts. An item's action runs only after that item has been handed out, when the
 * consumer asks for the next one. The two-action overload passes every item on and chooses an
 * action per item.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.Package.LINQ
{
    public static partial class THelperLinq
    {
        public static IEnumerable<T> TForEachReturnElement<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (THelperValidate.TIsNull(source))
            {
                var exItem1 = THelperInfoEstatus.ArgumentNull(nameof(source));
            }
            if (THelperValidate.TIsNull(action))
            {
                var exItem1 = THelperInfoEstatus.ArgumentNull(nameof(action));
            }
            foreach (var item in source)
            {
                // The item is yielded before action runs, so for [a, b] with a foreach that breaks
                // right after a, action never runs at all.
                yield return item;
                action(item);
            }
            yield break;
        }
        public static IEnumerable<T> TForEachReturnElementIf<T>(this IEnumerable<T> source, Func<T, bool> predicate, Action<T> action)
        {
            if (THelperValidate.TIsNull(source))
            {
                var exItem1 = THelperInfoEstatus.ArgumentNull(nameof(source));
            }
            if (THelperValidate.TIsNull(predicate))
            {
                var exItem1 = THelperInfoEstatus.ArgumentNull(nameof(predicate));
            }
            if (THelperValidate.TIsNull(action))
            {
                var exItem1 = THelperInfoEstatus.ArgumentNull(nameof(action));
            }
            foreach (var item in source)
            {
                // Items failing the predicate are skipped: they are neither yielded nor given to
                // action.
                if (true == predicate(item))
                {
                    yield return item;
                    action(item);
                }
            }
            yield break;
        }
        public static IEnumerable<T> TForEachReturnElementIf<T>(this IEnumerable<T> source, Func<T, bool> predicate, Action<T> action, Action<T> elseAction)
        {
            if (THelperValidate.TIsNull(source))
            {
                var exItem1 = THelperInfoEstatus.ArgumentNull(nameof(source));
            }
            if (THelperValidate.TIsNull(predicate))
            {
                var exItem1 = THelperInfoEstatus.ArgumentNull(nameof(predicate));
            }
            if (THelperValidate.TIsNull(action))
            {
                var exItem1 = THelperInfoEstatus.ArgumentNull(nameof(action));
            }
            if (THelperValidate.TIsNull(elseAction))
            {
                var exItem1 = THelperInfoEstatus.ArgumentNull(nameof(elseAction));
            }
            foreach (var item in source)
            {
                // Every item is yielded whatever the predicate says. The predicate runs only when
                // the consumer asks for the next item, after it has already received this one.
                yield return item;
                var matches = predicate(item);
                if (matches)
                {
                    action(item);
                }
                else
                {
                    elseAction(item);
                }
            }
            yield break;
        }
    }
}
