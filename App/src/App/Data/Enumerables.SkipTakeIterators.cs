/*
 * Lazily walks a source sequence, either skipping a fixed number of items and then returning those
 * that pass a predicate, returning at most a count of items, or returning at most a count of items
 * that pass a predicate. Each class is both the sequence and its own enumerator. GetEnumerator
 * hands out the object itself or a fresh copy, moving the public Source, Count and Filter values
 * into private fields. MoveNext is a state machine over an int state: state 0 runs argument checks
 * and opens the source enumerator, and later calls resume the scan. ReleaseEnumerator and Dispose
 * close the source enumerator when the scan ends or fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace App.Data
{
    internal static partial class Enumerables
    {
        private sealed partial class SkipFilterIterator<T> : IEnumerable<T>, IEnumerable, IEnumerator<T>, IDisposable, IEnumerator
        {
            /// <summary>
            /// Resumes a skip-then-filter scan; the checks and the skip happen only on the first
            /// call, not when the iterator is built.
            /// </summary>
            bool IEnumerator.MoveNext()
            {
                try
                {
                    // State is read once so every branch below tests the same snapshot.
                    int currentState = this.state;
                    if (currentState != 0)
                    {
                        // Any nonzero state other than the resume state ends the call at once with
                        // a fixed result and does not touch the source.
                        if (currentState != PayloadReader.ReadInt(8146))
                        {
                            return PayloadReader.ReadInt(8150) != 0;
                        }
                        // On resume the state is moved on before scanning, and the skip is not
                        // repeated.
                        this.state = PayloadReader.ReadInt(8182);
                    }
                    else
                    {
                        // The state changes before the checks, so a later call does not run setup
                        // a second time.
                        this.state = PayloadReader.ReadInt(8154);
                        if (TextChecks.IsNull(this.source))
                        {
                            ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
                        }
                        // A count of zero is passed to ResultFactory.CreateException here, before
                        // the source is enumerated.
                        if (this.count == 0)
                        {
                            ResultFactory.CreateException(StringResources.ReadString(31067));
                        }
                        if (TextChecks.IsNull(this.predicate))
                        {
                            ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
                        }
                        // The source enumerator is opened only after the checks, so no enumerator
                        // is left open if a check is reached.
                        this.enumerator = this.source.GetEnumerator();
                        this.state = PayloadReader.ReadInt(8158);
                        // The skip counter starts from a stored value and grows by a stored step
                        // until it reaches count; each pass consumes one source item without
                        // testing it.
                        int i = PayloadReader.ReadInt(8162);
                        while (i < this.count)
                        {
                            // If the source runs out during the skip, the enumerator is released
                            // before returning, so nothing stays open for a sequence that yields
                            // no items.
                            if (!this.enumerator.MoveNext())
                            {
                                bool result = PayloadReader.ReadInt(8166) != 0;
                                this.ReleaseEnumerator();
                                return result;
                            }
                            i += PayloadReader.ReadInt(8170);
                        }
                    }
                    // Scans the remaining items, stopping at the first that passes the predicate.
                    // The next call continues from the following item.
                    while (this.enumerator.MoveNext())
                    {
                        // The predicate is called once per scanned item, and Current is read again
                        // only for a match.
                        if (this.predicate(this.enumerator.Current))
                        {
                            this.current = this.enumerator.Current;
                            this.state = PayloadReader.ReadInt(8174);
                            return PayloadReader.ReadInt(8178) != 0;
                        }
                    }
                    // When the source is exhausted the enumerator is disposed and the field
                    // cleared, so a later Dispose does not dispose it again.
                    this.ReleaseEnumerator();
                    this.enumerator = null;
                    return PayloadReader.ReadInt(8186) != 0;
                }
                catch
                {
                    ((IDisposable)this).Dispose();
                    // Any exception from the source or the predicate first disposes this iterator,
                    // which closes the source enumerator, and is then rethrown unchanged.
                    throw;
                }
            }

            /// <summary>
            /// Sets the final state before disposing, so a repeated MoveNext or Dispose sees a
            /// finished iterator. Callers on the normal path null the field afterwards.
            /// </summary>
            private void ReleaseEnumerator()
            {
                this.state = PayloadReader.ReadInt(8190);
                if (this.enumerator != null)
                {
                    this.enumerator.Dispose();
                }
            }

            /// <summary>
            /// Holds the last item that passed; before the first successful MoveNext it is
            /// default(T).
            /// </summary>
            T IEnumerator<T>.Current
            {
                [DebuggerHidden]
                get
                {
                    return this.current;
                }
            }

            /// <summary>
            /// Rewinding is not supported; call GetEnumerator again to start over.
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
                    return this.current;
                }
            }

            /// <summary>
            /// Returns this object only if it is still in its initial state and on the thread that
            /// created it. Otherwise it builds a new instance, so concurrent or repeated
            /// enumerations keep separate state.
            /// </summary>
            [DebuggerHidden]
            IEnumerator<T> IEnumerable<T>.GetEnumerator()
            {
                SkipFilterIterator<T> result;
                if (this.state == PayloadReader.ReadInt(8194) && this.initialThreadId == Thread.CurrentThread.ManagedThreadId)
                {
                    this.state = PayloadReader.ReadInt(8198);
                    result = this;
                }
                else
                {
                    result = new SkipFilterIterator<T>(PayloadReader.ReadInt(8202));
                }
                // The public values are copied into private fields on each call, so changing
                // Source, Count or Filter later affects only enumerations started after the
                // change.
                result.source = this.Source;
                result.count = this.Count;
                result.predicate = this.Filter;
                return result;
            }

            [DebuggerHidden]
            IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return ((IEnumerable<T>)this).GetEnumerator();
            }
        }

        /// <summary>
        /// Returns items from the source until count items have been produced or the source ends.
        /// It follows the same state and ownership rules as the skip-and-filter iterator.
        /// </summary>
        private sealed class TakeIterator<T> : IEnumerable<T>, IEnumerable, IEnumerator<T>, IDisposable, IEnumerator
        {
            [DebuggerHidden]
            public TakeIterator(int state)
            {
                // The creating thread is recorded so GetEnumerator can tell whether this instance
                // may be reused.
                this.state = state;
                this.initialThreadId = Thread.CurrentThread.ManagedThreadId;
            }

            /// <summary>
            /// Releases the source enumerator only when the state shows one may be open; any other
            /// state is left untouched.
            /// </summary>
            [DebuggerHidden]
            void IDisposable.Dispose()
            {
                int currentState = this.state;
                if (currentState == PayloadReader.ReadInt(8206) || currentState == PayloadReader.ReadInt(8210))
                {
                    // The release is placed in a finally block, the usual .NET shape for cleanup
                    // that must not be cut short.
                    try
                    {
                    }
                    finally
                    {
                        this.ReleaseEnumerator();
                    }
                }
            }

            bool IEnumerator.MoveNext()
            {
                try
                {
                    int currentState = this.state;
                    if (currentState != 0)
                    {
                        if (currentState != PayloadReader.ReadInt(8214))
                        {
                            return PayloadReader.ReadInt(8218) != 0;
                        }
                        this.state = PayloadReader.ReadInt(8242);
                        // The produced-item index advances only when resuming after a yield.
                        this.index += PayloadReader.ReadInt(8246);
                    }
                    else
                    {
                        this.state = PayloadReader.ReadInt(8222);
                        if (TextChecks.IsNull(this.source))
                        {
                            ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
                        }
                        if (this.count == 0)
                        {
                            ResultFactory.CreateException(StringResources.ReadString(31067));
                        }
                        this.enumerator = this.source.GetEnumerator();
                        this.state = PayloadReader.ReadInt(8226);
                        this.index = PayloadReader.ReadInt(8230);
                    }
                    // The index test comes before source.MoveNext. Once count is reached, the
                    // source is not advanced and no extra item is pulled from it.
                    if (this.index < this.count && this.enumerator.MoveNext())
                    {
                        this.current = this.enumerator.Current;
                        this.state = PayloadReader.ReadInt(8234);
                        return PayloadReader.ReadInt(8238) != 0;
                    }
                    // Reached both when count is used up and when the source ends; either way the
                    // source enumerator is closed at once.
                    this.ReleaseEnumerator();
                    this.enumerator = null;
                    return PayloadReader.ReadInt(8250) != 0;
                }
                catch
                {
                    ((IDisposable)this).Dispose();
                    throw;
                }
            }

            private void ReleaseEnumerator()
            {
                this.state = PayloadReader.ReadInt(8254);
                if (this.enumerator != null)
                {
                    this.enumerator.Dispose();
                }
            }

            T IEnumerator<T>.Current
            {
                [DebuggerHidden]
                get
                {
                    return this.current;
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
                    return this.current;
                }
            }

            [DebuggerHidden]
            IEnumerator<T> IEnumerable<T>.GetEnumerator()
            {
                TakeIterator<T> result;
                // The same reuse rule applies: the object is reused only in its initial state and
                // on the creating thread.
                if (this.state == PayloadReader.ReadInt(8258) && this.initialThreadId == Thread.CurrentThread.ManagedThreadId)
                {
                    this.state = PayloadReader.ReadInt(8262);
                    result = this;
                }
                else
                {
                    result = new TakeIterator<T>(PayloadReader.ReadInt(8266));
                }
                // There is no predicate here, so only the source and count are copied.
                result.source = this.Source;
                result.count = this.Count;
                return result;
            }

            [DebuggerHidden]
            IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return ((IEnumerable<T>)this).GetEnumerator();
            }

            private int state;

            private T current;

            private int initialThreadId;

            private IEnumerable<T> source;

            /// <summary>
            /// Public input that GetEnumerator copies into the private source field; MoveNext reads
            /// only the private copy.
            /// </summary>
            public IEnumerable<T> Source;

            private int count;

            /// <summary>
            /// Public input copied into count by GetEnumerator; MoveNext compares index against the
            /// copy.
            /// </summary>
            public int Count;

            private IEnumerator<T> enumerator;

            /// <summary>
            /// Counts yielded items across calls. It is set during setup and advanced on each
            /// resume.
            /// </summary>
            private int index;
        }

        /// <summary>
        /// Returns source items that pass a predicate, stopping after count matches or at the end
        /// of the source.
        /// </summary>
        private sealed class FilterTakeIterator<T> : IEnumerable<T>, IEnumerable, IEnumerator<T>, IDisposable, IEnumerator
        {
            [DebuggerHidden]
            public FilterTakeIterator(int state)
            {
                this.state = state;
                this.initialThreadId = Thread.CurrentThread.ManagedThreadId;
            }

            [DebuggerHidden]
            void IDisposable.Dispose()
            {
                int currentState = this.state;
                if (currentState == PayloadReader.ReadInt(8270) || currentState == PayloadReader.ReadInt(8274))
                {
                    try
                    {
                    }
                    finally
                    {
                        this.ReleaseEnumerator();
                    }
                }
            }

            bool IEnumerator.MoveNext()
            {
                try
                {
                    int currentState = this.state;
                    if (currentState != 0)
                    {
                        if (currentState != PayloadReader.ReadInt(8278))
                        {
                            return PayloadReader.ReadInt(8282) != 0;
                        }
                        this.state = PayloadReader.ReadInt(8306);
                        // The index moves only after a match was yielded. Count therefore limits
                        // the number of matches returned, not the number of source items scanned.
                        this.index += PayloadReader.ReadInt(8310);
                    }
                    else
                    {
                        this.state = PayloadReader.ReadInt(8286);
                        if (TextChecks.IsNull(this.source))
                        {
                            ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
                        }
                        if (this.count == 0)
                        {
                            ResultFactory.CreateException(StringResources.ReadString(31067));
                        }
                        // The predicate is checked during setup as well, because it is called for
                        // every scanned item.
                        if (TextChecks.IsNull(this.predicate))
                        {
                            ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
                        }
                        this.enumerator = this.source.GetEnumerator();
                        this.state = PayloadReader.ReadInt(8290);
                        this.index = PayloadReader.ReadInt(8294);
                    }
                    // Items that fail the predicate are skipped inside this loop without changing
                    // index. A long run of non-matches is consumed in one call.
                    while (this.index < this.count && this.enumerator.MoveNext())
                    {
                        if (this.predicate(this.enumerator.Current))
                        {
                            this.current = this.enumerator.Current;
                            this.state = PayloadReader.ReadInt(8298);
                            return PayloadReader.ReadInt(8302) != 0;
                        }
                    }
                    // Runs when count matches have been returned or the source ends; the
                    // enumerator is disposed and cleared.
                    this.ReleaseEnumerator();
                    this.enumerator = null;
                    return PayloadReader.ReadInt(8314) != 0;
                }
                catch
                {
                    ((IDisposable)this).Dispose();
                    throw;
                }
            }

            private void ReleaseEnumerator()
            {
                this.state = PayloadReader.ReadInt(8318);
                if (this.enumerator != null)
                {
                    this.enumerator.Dispose();
                }
            }

            T IEnumerator<T>.Current
            {
                [DebuggerHidden]
                get
                {
                    return this.current;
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
                    return this.current;
                }
            }

            [DebuggerHidden]
            IEnumerator<T> IEnumerable<T>.GetEnumerator()
            {
                FilterTakeIterator<T> result;
                if (this.state == PayloadReader.ReadInt(8322) && this.initialThreadId == Thread.CurrentThread.ManagedThreadId)
                {
                    this.state = PayloadReader.ReadInt(8326);
                    result = this;
                }
                else
                {
                    result = new FilterTakeIterator<T>(PayloadReader.ReadInt(8330));
                }
                result.source = this.Source;
                result.count = this.Count;
                // Filter is copied along with Source and Count, so each enumeration keeps the
                // predicate it started with.
                result.predicate = this.Filter;
                return result;
            }

            [DebuggerHidden]
            IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return ((IEnumerable<T>)this).GetEnumerator();
            }

            private int state;

            private T current;

            private int initialThreadId;

            private IEnumerable<T> source;

            public IEnumerable<T> Source;

            private int count;

            public int Count;

            private Func<T, bool> predicate;

            /// <summary>
            /// Public predicate input; GetEnumerator copies it into predicate, which MoveNext
            /// calls.
            /// </summary>
            public Func<T, bool> Filter;

            private IEnumerator<T> enumerator;

            /// <summary>
            /// Number of matches yielded so far, compared with count before each further source
            /// read.
            /// </summary>
            private int index;
        }
    }
}
