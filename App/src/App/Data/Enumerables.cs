/*
 * Extension helpers that run callbacks against a single value, test values and sequences with
 * predicates, and convert non-generic sequences. The Tap family passes a value to one or more
 * actions, optionally gated by a predicate. The Satisfies family, Exists, All, AllMatch and
 * ContainsMatch evaluate predicates, and the sequence versions stop at the first element that
 * settles the answer. Boolean results and loop bounds come from integers read through
 * PayloadReader and compared against zero, while argument messages are looked up by id in
 * StringResources. CastEach and AsGenericSequence return lazy iterators, so their per-element work
 * happens only when the caller enumerates.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace App.Data
{
    internal static partial class Enumerables
    {
        /// <summary>
        /// Runs the action on the calling thread and catches any exception it raises, then throws
        /// that same exception object to the caller, so no failure is swallowed here.
        /// </summary>
        public static void InvokeOrRethrow(Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Passes the item to one action and returns nothing, so it serves side effects on a value
        /// rather than transforming it; the item and action checks share message ids with the other
        /// overloads.
        /// </summary>
        public static void Tap<T>(this T item, Action<T> action)
        {
            if (TextChecks.IsNull(item))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18901));
            }
            if (TextChecks.IsNull(action))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18908));
            }
            action.Invoke(item);
        }

        public static void Tap<T>(this T item, params Action<T>[] actions)
        {
            if (TextChecks.IsNull(item))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18901));
            }
            if (TextChecks.IsNull(actions))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18908));
            }
            // The start index and the step both come from PayloadReader, so those values decide
            // which actions run. The actions that do run are taken in array order and all receive
            // the same item.
            for (int i = PayloadReader.ReadInt(4922); i < actions.Length; i += PayloadReader.ReadInt(4926))
            {
                actions[i].Invoke(item);
            }
        }

        public static void TapIf<T>(this T item, Func<T, bool> predicate, Action<T> action)
        {
            if (TextChecks.IsNull(item))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18901));
            }
            if (TextChecks.IsNull(predicate))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
            }
            if (TextChecks.IsNull(action))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18908));
            }
            // The predicate is evaluated once, and the action runs only when it returns true;
            // otherwise the method does nothing.
            if (predicate.Invoke(item))
            {
                action.Invoke(item);
            }
        }

        public static void TapIf<T>(this T item, Func<T, bool> predicate, Action<T> action, Action<T> elseAction)
        {
            if (TextChecks.IsNull(item))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18901));
            }
            if (TextChecks.IsNull(predicate))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
            }
            if (TextChecks.IsNull(action))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18908));
            }
            if (TextChecks.IsNull(elseAction))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18942));
            }
            if (predicate.Invoke(item))
            {
                action.Invoke(item);
                // Returning here keeps elseAction from also running, so exactly one of the two
                // callbacks fires per call.
                return;
            }
            elseAction.Invoke(item);
        }

        public static void TapIfNot<T>(this T item, Func<T, bool> predicate, Action<T> action)
        {
            if (TextChecks.IsNull(item))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18901));
            }
            if (TextChecks.IsNull(predicate))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
            }
            if (TextChecks.IsNull(action))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18908));
            }
            // This mirrors TapIf with the test inverted: the action runs only when the predicate
            // returns false.
            if (!predicate.Invoke(item))
            {
                action.Invoke(item);
            }
        }

        public static void TapIfNot<T>(this T item, Func<T, bool> predicate, Action<T> action, Action<T> elseAction)
        {
            if (TextChecks.IsNull(item))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18901));
            }
            if (TextChecks.IsNull(predicate))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
            }
            if (TextChecks.IsNull(action))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18908));
            }
            if (TextChecks.IsNull(elseAction))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18942));
            }
            if (!predicate.Invoke(item))
            {
                action.Invoke(item);
                // This is the same early return as in TapIf with the branches swapped: action runs
                // on false, elseAction on true.
                return;
            }
            elseAction.Invoke(item);
        }

        /// <summary>
        /// Catches every exception the producer throws, including the one from invoking a null
        /// producer, and yields default(T) instead. For example, TryOrDefault(() =&gt;
        /// int.Parse("x")) gives 0, and a reference type gives null. Callers cannot tell a failure
        /// from a producer that returned the default itself.
        /// </summary>
        public static T TryOrDefault<T>(Func<T> producer)
        {
            try
            {
                return producer.Invoke();
            }
            catch
            {
                return default(T);
            }
        }

        public static bool HasItems<T>(this IEnumerable<T> source)
        {
            if (TextChecks.IsNull(source))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
            }
            // Asks only for the first element and disposes the enumerator through using, so a long
            // or endless sequence is touched once rather than counted.
            using (IEnumerator<T> enumerator = source.GetEnumerator())
            {
                return enumerator.MoveNext();
            }
        }

        public static bool Exists<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            if (TextChecks.IsNull(source))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
            }
            if (TextChecks.IsNull(predicate))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
            }
            using (IEnumerator<T> enumerator = source.GetEnumerator())
            {
                // Scans in order and stops at the first element the predicate accepts, so later
                // elements are never tested; an empty source goes straight to the fallback return.
                while (enumerator.MoveNext())
                {
                    T current = enumerator.Current;
                    if (predicate.Invoke(current))
                    {
                        // The hit result is the integer PayloadReader returns for this slot,
                        // turned into a bool by comparing it with zero.
                        return PayloadReader.ReadInt(4930) != 0;
                    }
                }
            }
            return PayloadReader.ReadInt(4934) != 0;
        }

        public static bool All<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            if (TextChecks.IsNull(source))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
            }
            if (TextChecks.IsNull(predicate))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
            }
            using (IEnumerator<T> enumerator = source.GetEnumerator())
            {
                // Stops at the first element the predicate rejects and returns the slot 4938
                // value. If the loop completes, including on an empty sequence, it returns the
                // slot 4942 value.
                while (enumerator.MoveNext())
                {
                    T current = enumerator.Current;
                    if (!predicate.Invoke(current))
                    {
                        return PayloadReader.ReadInt(4938) != 0;
                    }
                }
            }
            return PayloadReader.ReadInt(4942) != 0;
        }

        public static bool AllMatch<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            if (TextChecks.IsNull(source))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
            }
            if (TextChecks.IsNull(predicate))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
            }
            using (IEnumerator<T> enumerator = source.GetEnumerator())
            {
                // Uses the same loop as All but reads its two results from separate PayloadReader
                // slots.
                while (enumerator.MoveNext())
                {
                    T current = enumerator.Current;
                    if (!predicate.Invoke(current))
                    {
                        return PayloadReader.ReadInt(4946) != 0;
                    }
                }
            }
            return PayloadReader.ReadInt(4950) != 0;
        }

        public static bool ContainsMatch<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            if (TextChecks.IsNull(source))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
            }
            if (TextChecks.IsNull(predicate))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
            }
            using (IEnumerator<T> enumerator = source.GetEnumerator())
            {
                // Uses the same early-exit scan as Exists, with its own slots for the hit and
                // fallback results.
                while (enumerator.MoveNext())
                {
                    T current = enumerator.Current;
                    if (predicate.Invoke(current))
                    {
                        return PayloadReader.ReadInt(4954) != 0;
                    }
                }
            }
            return PayloadReader.ReadInt(4958) != 0;
        }

        /// <summary>
        /// This method is not an iterator itself, so its argument check runs at call time while the
        /// casting waits in CastIterator until enumeration.
        /// </summary>
        public static IEnumerable<T> CastEach<T>(this IEnumerable source)
        {
            if (TextChecks.IsNull(source))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
            }
            return CastIterator<T>(source);
        }

        private static IEnumerable<T> CastIterator<T>(IEnumerable source)
        {
            foreach (object item in source)
            {
                // A direct cast: an element that is not a T throws when enumeration reaches it,
                // after the earlier elements have already been yielded.
                yield return (T)item;
            }
        }

        public static IEnumerable<T> AsGenericSequence<T>(this IEnumerable source)
        {
            // When the source already implements IEnumerable<T>, it is returned as is with no
            // wrapping. A null source fails this test and falls through to the check below.
            IEnumerable<T> typed = source as IEnumerable<T>;
            if (typed != null)
            {
                return typed;
            }
            if (TextChecks.IsNull(source))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
            }
            return OfTypeIterator<T>(source);
        }

        private static IEnumerable<T> OfTypeIterator<T>(IEnumerable source)
        {
            foreach (object item in source)
            {
                // Elements that are not a T are skipped rather than failing. A null element is
                // also skipped, because the is test is false for null.
                if (item is T)
                {
                    yield return (T)item;
                }
            }
        }

        public static bool Satisfies<T>(this T source, Func<T, bool> predicate)
        {
            if (TextChecks.IsNull(source))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
            }
            if (TextChecks.IsNull(predicate))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
            }
            // Makes a single predicate call; each branch returns the integer from its own
            // PayloadReader slot compared against zero.
            if (predicate.Invoke(source))
            {
                return PayloadReader.ReadInt(4970) != 0;
            }
            return PayloadReader.ReadInt(4974) != 0;
        }

        public static bool SatisfiesAny<T>(this T source, params Func<T, bool>[] predicates)
        {
            if (TextChecks.IsNull(source))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
            }
            if (TextChecks.IsNull(predicates))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
            }
            // Predicates are tried in array order from a start index and step read from
            // PayloadReader. The first one that accepts the source ends the loop, so later
            // predicates are not called.
            for (int i = PayloadReader.ReadInt(4978); i < predicates.Length; i += PayloadReader.ReadInt(4986))
            {
                if (predicates[i].Invoke(source))
                {
                    return PayloadReader.ReadInt(4982) != 0;
                }
            }
            return PayloadReader.ReadInt(4990) != 0;
        }

        public static bool SatisfiesNot<T>(this T source, Func<T, bool> predicate)
        {
            if (TextChecks.IsNull(source))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
            }
            if (TextChecks.IsNull(predicate))
            {
                ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
            }
            // The branches are inverted relative to Satisfies: the slot 4994 value is returned
            // when the predicate rejects the source.
            if (!predicate.Invoke(source))
            {
                return PayloadReader.ReadInt(4994) != 0;
            }
            return PayloadReader.ReadInt(4998) != 0;
        }
    }
}
