/*
 * Lazy iterators that run a caller's action on each item as it is pulled from a source sequence,
 * either on every item, only on items a filter accepts, or only on items it rejects; a projecting
 * iterator with a selector follows the same pattern. Each class is both the sequence and its own
 * enumerator. GetEnumerator copies the public Source, ItemAction and Filter fields into private
 * fields, and MoveNext then runs a small state machine held in the state field. Nothing runs until
 * MoveNext is called, so the action runs again each time the result is enumerated, and items the
 * consumer never reaches are never acted on. The inner enumerator is opened on the first MoveNext
 * and disposed when the source runs out, when an exception escapes MoveNext, or through Dispose if
 * the current state is one of the two values it checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Xml.XPath;
namespace App.Data
{
    internal static partial class Enumerables
    {
        private sealed partial class ForEachIterator<TSource> : IEnumerable<TSource>, IEnumerable, IEnumerator<TSource>, IDisposable, IEnumerator
        {
            /// <summary>
            /// Disposes the inner enumerator only if the state equals one of two values read from
            /// PayloadReader; in any other state, including before the first MoveNext or after the
            /// source has run out, this call does nothing.
            /// </summary>
            [DebuggerHidden]
            void IDisposable.Dispose()
            {
                int currentState = state;
                if (currentState == PayloadReader.ReadInt(7778) || currentState == PayloadReader.ReadInt(7782))
                {
                    // The cleanup sits in the finally of an empty try block, so DisposeEnumerator
                    // runs as one unit.
                    try
                    {
                    }
                    finally
                    {
                        DisposeEnumerator();
                    }
                }
            }

            /// <summary>
            /// The state machine. State 0 is the first call, which opens the source. One other
            /// value resumes iteration. Any other value returns a result read from PayloadReader
            /// without touching the source or running the action.
            /// </summary>
            bool IEnumerator.MoveNext()
            {
                bool finished = false;
                bool result;
                // If anything in the try throws, such as the source's MoveNext or the item action,
                // finished stays false and the finally disposes this iterator, so the inner
                // enumerator is not left open.
                try
                {
                    int currentState = state;
                    if (currentState != 0)
                    {
                        if (currentState != PayloadReader.ReadInt(7786))
                        {
                            result = PayloadReader.ReadInt(7790) != 0;
                            finished = true;
                            return result;
                        }
                        // Resuming after a yielded item: the state is changed before the inner
                        // enumerator is advanced again.
                        state = PayloadReader.ReadInt(7810);
                    }
                    else
                    {
                        // On the first call the state moves off 0 before the null checks and
                        // GetEnumerator. A nested or repeated call therefore cannot reach this
                        // branch and open the source a second time.
                        state = PayloadReader.ReadInt(7794);
                        // The checks on source and itemAction happen here, at the first MoveNext,
                        // not when the iterator is built, so nothing about them shows until
                        // enumeration starts.
                        if (TextChecks.IsNull(source))
                        {
                            ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
                        }
                        if (TextChecks.IsNull(itemAction))
                        {
                            ResultFactory.CreateArgumentNullException(StringResources.ReadString(18908));
                        }
                        enumerator = source.GetEnumerator();
                        state = PayloadReader.ReadInt(7798);
                    }
                    // Only one source item is taken per call; the method returns after the first
                    // item so the rest of the source stays unread until the next call.
                    if (enumerator.MoveNext())
                    {
                        TSource item = enumerator.Current;
                        // The action runs before the item is stored and returned. If it throws,
                        // the item is never exposed as Current and the finally disposes the
                        // iterator.
                        itemAction(item);
                        current = item;
                        state = PayloadReader.ReadInt(7802);
                        result = PayloadReader.ReadInt(7806) != 0;
                        finished = true;
                        return result;
                    }
                    // The source has no more items, so the inner enumerator is disposed at once
                    // rather than waiting for the caller's Dispose. Nulling it afterwards makes
                    // any later DisposeEnumerator skip the Dispose call.
                    DisposeEnumerator();
                    enumerator = null;
                    result = PayloadReader.ReadInt(7814) != 0;
                    finished = true;
                }
                finally
                {
                    if (!finished)
                    {
                        ((IDisposable)this).Dispose();
                    }
                }
                return result;
            }

            /// <summary>
            /// The state is overwritten before the inner Dispose call, so it has already changed
            /// even if that call throws. The null check covers disposal before the source was
            /// opened.
            /// </summary>
            private void DisposeEnumerator()
            {
                state = PayloadReader.ReadInt(7818);
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }

            /// <summary>
            /// Holds the item last passed to the action; before the first successful MoveNext it is
            /// default(TSource).
            /// </summary>
            TSource IEnumerator<TSource>.Current
            {
                [DebuggerHidden]
                get
                {
                    return current;
                }
            }

            /// <summary>
            /// The iterator cannot be rewound; a new pass needs a fresh GetEnumerator call.
            /// </summary>
            [DebuggerHidden]
            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }

            object IEnumerator.Current
            {
                [DebuggerHidden]
                get
                {
                    return current;
                }
            }

            /// <summary>
            /// Returns this same object only when its state equals the value read here and the
            /// caller is on the thread that built it. Otherwise a new iterator is built, so two
            /// passes never share state or the inner enumerator.
            /// </summary>
            [DebuggerHidden]
            IEnumerator<TSource> IEnumerable<TSource>.GetEnumerator()
            {
                Enumerables.ForEachIterator<TSource> iterator;
                if (state == PayloadReader.ReadInt(7822) && initialThreadId == Thread.CurrentThread.ManagedThreadId)
                {
                    state = PayloadReader.ReadInt(7826);
                    iterator = this;
                }
                else
                {
                    iterator = new Enumerables.ForEachIterator<TSource>(PayloadReader.ReadInt(7830));
                }
                // The public fields act as inputs. Their values are copied at this point, so
                // assigning Source or ItemAction later does not change an enumeration already
                // handed out.
                iterator.source = Source;
                iterator.itemAction = ItemAction;
                return iterator;
            }

            /// <summary>
            /// The non-generic form returns the same enumerator as the generic one.
            /// </summary>
            [DebuggerHidden]
            IEnumerator IEnumerable.GetEnumerator()
            {
                return ((IEnumerable<TSource>)this).GetEnumerator();
            }
        }

        /// <summary>
        /// Same state machine as ForEachIterator, but an item reaches the action and the caller
        /// only when Filter returns true for it.
        /// </summary>
        private sealed class WhereForEachIterator<TSource> : IEnumerable<TSource>, IEnumerable, IEnumerator<TSource>, IDisposable, IEnumerator
        {
            /// <summary>
            /// Drives MoveNext; 0 means the source has not been opened yet.
            /// </summary>
            private int state;
            private TSource current;

            /// <summary>
            /// Recorded in the constructor; GetEnumerator hands out this same instance only on this
            /// thread.
            /// </summary>
            private int initialThreadId;

            private IEnumerable<TSource> source;

            /// <summary>
            /// Public inputs set by the builder. GetEnumerator copies them into the private fields
            /// that MoveNext reads.
            /// </summary>
            public IEnumerable<TSource> Source;

            private Action<TSource> itemAction;

            public Action<TSource> ItemAction;

            private Func<TSource, bool> filter;

            public Func<TSource, bool> Filter;

            /// <summary>
            /// The source's enumerator, open from the first MoveNext until the source runs out or
            /// DisposeEnumerator runs.
            /// </summary>
            private IEnumerator<TSource> enumerator;

            /// <summary>
            /// The constructor takes the starting state, which GetEnumerator compares against when
            /// deciding whether this instance may be reused.
            /// </summary>
            [DebuggerHidden]

            public WhereForEachIterator(int state)
            {

                this.state = state;

                initialThreadId = Thread.CurrentThread.ManagedThreadId;
            }

            /// <summary>
            /// Disposes the inner enumerator only when the state is one of two values read from
            /// PayloadReader.
            /// </summary>
            [DebuggerHidden]

            void IDisposable.Dispose()
            {
                int currentState = state;
                if (currentState == PayloadReader.ReadInt(7834) || currentState == PayloadReader.ReadInt(7838))
                {
                    try
                    {
                    }
                    finally
                    {
                        DisposeEnumerator();
                    }

                }
            }

            bool IEnumerator.MoveNext()
            {
                bool finished = false;
                bool result;
                try
                {
                    int currentState = state;
                    if (currentState != 0)
                    {
                        if (currentState != PayloadReader.ReadInt(7842))
                        {
                            result = PayloadReader.ReadInt(7846) != 0;
                            finished = true;
                            return result;
                        }
                        state = PayloadReader.ReadInt(7866);
                    }
                    else
                    {
                        // Null checks cover source and itemAction; filter is called directly in
                        // the loop below.
                        state = PayloadReader.ReadInt(7850);
                        if (TextChecks.IsNull(source))
                        {
                            ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
                        }
                        if (TextChecks.IsNull(itemAction))
                        {
                            ResultFactory.CreateArgumentNullException(StringResources.ReadString(18908));
                        }
                        enumerator = source.GetEnumerator();
                        state = PayloadReader.ReadInt(7854);
                    }
                    // Rejected items are skipped inside one call, so a single MoveNext may read
                    // many source items. For example, with source 1, 2, 3, 4 and a filter for even
                    // numbers, the first call reads 1 and 2 and yields 2.
                    while (enumerator.MoveNext())
                    {
                        TSource item = enumerator.Current;
                        if (!filter(item))
                        {
                            continue;
                        }
                        // The action sees only items that passed the filter.
                        itemAction(item);
                        current = item;
                        state = PayloadReader.ReadInt(7858);
                        result = PayloadReader.ReadInt(7862) != 0;
                        finished = true;
                        return result;
                    }
                    // The source ran out with no more accepted items, so the inner enumerator is
                    // released here.
                    DisposeEnumerator();
                    enumerator = null;
                    result = PayloadReader.ReadInt(7870) != 0;
                    finished = true;
                }
                finally
                {
                    if (!finished)
                    {
                        ((IDisposable)this).Dispose();
                    }
                }
                return result;
            }

            private void DisposeEnumerator()
            {
                state = PayloadReader.ReadInt(7874);
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }

            TSource IEnumerator<TSource>.Current
            {
                [DebuggerHidden]
                get
                {
                    return current;
                }
            }

            [DebuggerHidden]
            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }

            object IEnumerator.Current
            {
                [DebuggerHidden]
                get
                {
                    return current;
                }
            }

            [DebuggerHidden]
            IEnumerator<TSource> IEnumerable<TSource>.GetEnumerator()
            {
                Enumerables.WhereForEachIterator<TSource> iterator;
                // Same reuse rule as ForEachIterator: this instance is reused only on its creating
                // thread and from the state checked here.
                if (state == PayloadReader.ReadInt(7878) && initialThreadId == Thread.CurrentThread.ManagedThreadId)
                {
                    state = PayloadReader.ReadInt(7882);
                    iterator = this;
                }
                else
                {
                    iterator = new Enumerables.WhereForEachIterator<TSource>(PayloadReader.ReadInt(7886));
                }
                // The filter is copied along with the source and action, so every enumerator
                // handed out gets the filter set at that moment.
                iterator.source = Source;
                iterator.filter = Filter;
                iterator.itemAction = ItemAction;
                return iterator;
            }

            [DebuggerHidden]
            IEnumerator IEnumerable.GetEnumerator()
            {
                return ((IEnumerable<TSource>)this).GetEnumerator();
            }
        }
        /// <summary>
        /// Mirror of WhereForEachIterator: an item is skipped when Filter returns true, so the
        /// action and the caller see only items the filter rejects.
        /// </summary>
        private sealed class ForEachWhereNotIterator<TSource> : IEnumerable<TSource>, IEnumerable, IEnumerator<TSource>, IDisposable, IEnumerator
        {
            /// <summary>
            /// Drives MoveNext; 0 means the source has not been opened yet.
            /// </summary>
            private int state;
            private TSource current;
            /// <summary>
            /// The thread that built this instance; only this thread may receive the same instance
            /// back from GetEnumerator.
            /// </summary>
            private int initialThreadId;
            private IEnumerable<TSource> source;

            public IEnumerable<TSource> Source;

            private Action<TSource> itemAction;

            public Action<TSource> ItemAction;

            private Func<TSource, bool> filter;

            public Func<TSource, bool> Filter;

            private IEnumerator<TSource> enumerator;

            [DebuggerHidden]
            public ForEachWhereNotIterator(int state)
            {
                this.state = state;
                initialThreadId = Thread.CurrentThread.ManagedThreadId;
            }
            [DebuggerHidden]
            void IDisposable.Dispose()
            {
                int currentState = state;
                if (currentState == PayloadReader.ReadInt(7890) || currentState == PayloadReader.ReadInt(7894))
                {
                    try
                    {
                    }
                    finally
                    {
                        DisposeEnumerator();
                    }
                }
            }
            bool IEnumerator.MoveNext()
            {
                bool finished = false;
                bool result;
                try
                {
                    int currentState = state;
                    if (currentState != 0)
                    {
                        if (currentState != PayloadReader.ReadInt(7898))
                        {
                            result = PayloadReader.ReadInt(7902) != 0;
                            finished = true;
                            return result;
                        }
                        state = PayloadReader.ReadInt(7922);
                    }
                    else
                    {
                        state = PayloadReader.ReadInt(7906);
                        if (TextChecks.IsNull(source))
                        {
                            ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
                        }
                        if (TextChecks.IsNull(itemAction))
                        {
                            ResultFactory.CreateArgumentNullException(StringResources.ReadString(18908));
                        }
                        enumerator = source.GetEnumerator();
                        state = PayloadReader.ReadInt(7910);
                    }
                    // For example, with source 1, 2, 3 and a filter for odd numbers, the first
                    // call skips 1 and yields 2, and the second call skips 3 and returns after
                    // releasing the inner enumerator.
                    while (enumerator.MoveNext())
                    {
                        TSource item = enumerator.Current;
                        if (filter(item))
                        {
                            continue;
                        }
                        // The action sees only items for which Filter returned false.
                        itemAction(item);
                        current = item;
                        state = PayloadReader.ReadInt(7914);
                        result = PayloadReader.ReadInt(7918) != 0;
                        finished = true;
                        return result;
                    }
                    DisposeEnumerator();
                    enumerator = null;
                    result = PayloadReader.ReadInt(7926) != 0;
                    finished = true;
                }
                finally
                {
                    if (!finished)
                    {
                        ((IDisposable)this).Dispose();
                    }
                }
                return result;
            }
            private void DisposeEnumerator()
            {
                state = PayloadReader.ReadInt(7930);
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            TSource IEnumerator<TSource>.Current
            {
                [DebuggerHidden]
                get
                {
                    return current;
                }
            }
            [DebuggerHidden]
            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }
            object IEnumerator.Current
            {
                [DebuggerHidden]
                get
                {
                    return current;
                }
            }
            [DebuggerHidden]
            IEnumerator<TSource> IEnumerable<TSource>.GetEnumerator()
            {
                // A fresh iterator is built unless this one is in its starting state on its
                // creating thread; the copies below then give it the current inputs.
                Enumerables.ForEachWhereNotIterator<TSource> iterator;
                if (state == PayloadReader.ReadInt(7934) && initialThreadId == Thread.CurrentThread.ManagedThreadId)
                {
                    state = PayloadReader.ReadInt(7938);
                    iterator = this;
                }
                else
                {
                    iterator = new Enumerables.ForEachWhereNotIterator<TSource>(PayloadReader.ReadInt(7942));
                }
                iterator.source = Source;
                iterator.filter = Filter;
                iterator.itemAction = ItemAction;
                return iterator;
            }
            [DebuggerHidden]
            IEnumerator IEnumerable.GetEnumerator()
            {
                return ((IEnumerable<TSource>)this).GetEnumerator();
            }
        }
        private sealed partial class SelectIterator<TSource, TResult> : IEnumerable<TResult>, IEnumerable, IEnumerator<TResult>, IDisposable, IEnumerator
        {
            /// <summary>
            /// State, thread and enumerator fields play the same roles as in the iterators above,
            /// but the yielded Current has the result type TResult.
            /// </summary>
            private int state;
            private TResult current;
            private int initialThreadId;
            private IEnumerable<TSource> source;
            public IEnumerable<TSource> Source;
            /// <summary>
            /// Private copy of Selector, from which items of type TResult are produced from source
            /// items.
            /// </summary>
            private Func<TSource, TResult> selector;
            public Func<TSource, TResult> Selector;
            private IEnumerator<TSource> enumerator;
            [DebuggerHidden]
            public SelectIterator(int state)
            {
                this.state = state;
                initialThreadId = Thread.CurrentThread.ManagedThreadId;
            }
            /// <summary>
            /// As in the other iterators, cleanup runs only when the state matches one of two
            /// values read from PayloadReader.
            /// </summary>
            [DebuggerHidden]
            void IDisposable.Dispose()
            {
                int currentState = state;
                if (currentState == PayloadReader.ReadInt(7946) || currentState == PayloadReader.ReadInt(7950))
                {
                    try
                    {
                    }
                    finally
                    {
                        ReleaseEnumerator();
                    }
                }
            }
        }
    }
}
