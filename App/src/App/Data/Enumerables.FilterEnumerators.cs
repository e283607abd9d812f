/*
 * Three lazy filters over a source sequence, each written as a class that is both the sequence and
 * its own enumerator: the first yields items a predicate accepts, the second yields items it
 * rejects, and the counted one yields rejected items from a bounded run of examined items. The
 * caller sets the public Source, Predicate and, for the counted filter, Count fields, and
 * GetEnumerator copies them into private fields. The first MoveNext checks the arguments and opens
 * the source enumerator. Each later call resumes from the saved state and pulls items until one
 * passes, storing it in current. Reaching the end of the source, or an exception escaping
 * MoveNext, disposes the source enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace App.Data
{
    static partial class Enumerables
    {
        /// <summary>
        /// Yields the items the predicate rejects, but stops once index reaches count, so count
        /// limits how many source items are examined, not how many are yielded.
        /// </summary>
        private sealed class CountedRejectEnumerator<TSource> : IEnumerable<TSource>, IEnumerable, IEnumerator<TSource>, IDisposable, IEnumerator
        {
            /// <summary>
            /// Position in the state machine; 0 means arguments not yet checked, and the other
            /// values come from PayloadReader and are compared only by equality.
            /// </summary>
            private int state;
            private TSource current;
            /// <summary>
            /// Lets GetEnumerator hand out this same object only on the thread that created it.
            /// </summary>
            private int initialThreadId;
            /// <summary>
            /// Private copies read by MoveNext; they are filled from the public fields of the same
            /// name at GetEnumerator time, so changing the public fields later does not affect an
            /// enumeration already started.
            /// </summary>
            private IEnumerable<TSource> source;
            public IEnumerable<TSource> Source;
            private int count;
            public int Count;
            private Func<TSource, bool> predicate;
            public Func<TSource, bool> Predicate;
            private IEnumerator<TSource> enumerator;
            /// <summary>
            /// Advanced on both the skip path and the resume path by the same PayloadReader step,
            /// so it moves once per source item examined.
            /// </summary>
            private int index;

            [System.Diagnostics.DebuggerHidden]
            public CountedRejectEnumerator(int state)
            {
                // The creator chooses the starting state; GetEnumerator below passes a
                // PayloadReader value here when it has to build a fresh instance.
                this.state = state;
                initialThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            }

            [System.Diagnostics.DebuggerHidden]
            void IDisposable.Dispose()
            {
                int currentState = state;
                // Releases the source enumerator only in the two listed states; in any other state
                // Dispose does nothing.
                if (currentState == PayloadReader.ReadInt(8334) || currentState == PayloadReader.ReadInt(8338))
                {
                    ReleaseEnumerator();
                }
            }

            bool IEnumerator.MoveNext()
            {
                // Stays false when an exception leaves the try block, which tells the finally
                // clause to dispose.
                bool handled = false;
                bool result;
                try
                {
                    int currentState = state;
                    // First call: arguments are checked here rather than when the sequence is
                    // built, so a null source or predicate surfaces on the first MoveNext.
                    if (currentState == 0)
                    {
                        state = PayloadReader.ReadInt(8350);
                        if (TextChecks.IsNull(source))
                        {
                            throw ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
                        }
                        // A count of zero is not thrown, as in the other counted iterators: the loop
                        // below examines no item and the sequence is empty.
                        if (count == 0)
                        {
                            ResultFactory.CreateException(StringResources.ReadString(31067));
                        }
                        if (TextChecks.IsNull(predicate))
                        {
                            throw ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
                        }
                        // The source is opened only after all checks pass, so a failed check
                        // leaves no enumerator to dispose.
                        enumerator = source.GetEnumerator();
                        state = PayloadReader.ReadInt(8354);
                        index = PayloadReader.ReadInt(8358);
                    }
                    else if (currentState == PayloadReader.ReadInt(8342))
                    {
                        // Resuming after a yield: the yielded item counts as examined, so index
                        // advances before the loop fetches the next item.
                        state = PayloadReader.ReadInt(8370);
                        index += PayloadReader.ReadInt(8374);
                    }
                    else
                    {
                        // Any other state, such as after the source has run out, returns a fixed
                        // PayloadReader result without touching the source.
                        result = PayloadReader.ReadInt(8346) != 0;
                        handled = true;
                        return result;
                    }
                    // index is tested before enumerator.MoveNext, so once the bound is reached no
                    // further item is pulled from the source.
                    while (index < count && enumerator.MoveNext())
                    {
                        // The item is yielded when the predicate returns false; the state is saved
                        // so the next call takes the resume branch.
                        if (!predicate(enumerator.Current))
                        {
                            current = enumerator.Current;
                            state = PayloadReader.ReadInt(8362);
                            result = PayloadReader.ReadInt(8366) != 0;
                            handled = true;
                            return result;
                        }
                        index += PayloadReader.ReadInt(8374);
                    }
                    // Ends the enumeration; nulling the field afterwards keeps a later Dispose
                    // from reaching the disposed source enumerator.
                    ReleaseEnumerator();
                    enumerator = null;
                    result = PayloadReader.ReadInt(8378) != 0;
                    handled = true;
                    return result;
                }
                finally
                {
                    // Runs only on an exception from the source or the predicate, so the source
                    // enumerator is released before the exception reaches the caller.
                    if (!handled)
                    {
                        ((IDisposable)this).Dispose();
                    }
                }
            }
            
            private void ReleaseEnumerator()
            {
                // The state is changed before disposing, so the enumerator is not treated as still
                // running afterwards.
                state = PayloadReader.ReadInt(8382);
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            
            TSource IEnumerator<TSource>.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    // Holds the last yielded item; before the first successful MoveNext it is the
                    // default of TSource.
                    return current;
                }
            }
            
            [System.Diagnostics.DebuggerHidden]
            void IEnumerator.Reset()
            {
                // Restarting needs a new GetEnumerator call, which copies the public fields again.
                throw new NotSupportedException();
            }
            
            object IEnumerator.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return current;
                }
            }
            
            [System.Diagnostics.DebuggerHidden]
            IEnumerator<TSource> IEnumerable<TSource>.GetEnumerator()
            {
                CountedRejectEnumerator<TSource> iterator = null;
                // Reuses this object only when it is in the PayloadReader state checked here and
                // the caller is on the creating thread; otherwise a fresh instance is built so
                // concurrent or repeated enumerations keep separate state.
                if (state == PayloadReader.ReadInt(8386))
                {
                    if (initialThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId)
                    {
                        state = PayloadReader.ReadInt(8390);
                        iterator = this;
                    }
                }
                if (iterator == null)
                {
                    iterator = new Enumerables.CountedRejectEnumerator<TSource>(PayloadReader.ReadInt(8394));
                }
                // Copies into the chosen instance, whether reused or new, so both paths see the
                // same source, count and predicate.
                iterator.source = Source;
                iterator.count = Count;
                iterator.predicate = Predicate;
                return iterator;
            }
            
            [System.Diagnostics.DebuggerHidden]
            IEnumerator IEnumerable.GetEnumerator()
            {
                // The non-generic path shares the generic one, so both get the same reuse rules.
                return ((IEnumerable<TSource>)this).GetEnumerator();
            }
        }
        
        /// <summary>
        /// Yields the items the predicate accepts, in source order, with no bound on how many are
        /// examined.
        /// </summary>
        private sealed class WhereEnumerator<TSource> : IEnumerable<TSource>, IEnumerable, IEnumerator<TSource>, IDisposable, IEnumerator
        {
            private int state;
            private TSource current;
            private int initialThreadId;
            private IEnumerable<TSource> source;
            public IEnumerable<TSource> Source;
            private Func<TSource, bool> predicate;
            public Func<TSource, bool> Predicate;
            /// <summary>
            /// Non-null only between the first MoveNext and the end of the source or a release.
            /// </summary>
            private IEnumerator<TSource> enumerator;

            [System.Diagnostics.DebuggerHidden]
            public WhereEnumerator(int state)
            {
                this.state = state;
                initialThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            }

            [System.Diagnostics.DebuggerHidden]
            void IDisposable.Dispose()
            {
                int currentState = state;
                if (currentState == PayloadReader.ReadInt(8398) || currentState == PayloadReader.ReadInt(8402))
                {
                    ReleaseEnumerator();
                }
            }

            bool IEnumerator.MoveNext()
            {
                bool handled = false;
                bool result;
                try
                {
                    int currentState = state;
                    if (currentState == 0)
                    {
                        state = PayloadReader.ReadInt(8414);
                        // The source is checked before the predicate, so when both are null the
                        // exception names the source.
                        if (TextChecks.IsNull(source))
                        {
                            throw ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
                        }
                        if (TextChecks.IsNull(predicate))
                        {
                            throw ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
                        }
                        enumerator = source.GetEnumerator();
                        state = PayloadReader.ReadInt(8418);
                    }
                    else if (currentState == PayloadReader.ReadInt(8406))
                    {
                        // Resuming after a yield needs no bookkeeping beyond the state change,
                        // because the loop simply pulls the next source item.
                        state = PayloadReader.ReadInt(8430);
                    }
                    else
                    {
                        result = PayloadReader.ReadInt(8410) != 0;
                        handled = true;
                        return result;
                    }
                    // For example, source 1, 2, 3, 4 with a predicate testing for even numbers:
                    // the first call skips 1 and yields 2, the second skips 3 and yields 4, the
                    // third finds the source empty and ends.
                    while (enumerator.MoveNext())
                    {
                        TSource item = enumerator.Current;
                        if (predicate(item))
                        {
                            current = item;
                            state = PayloadReader.ReadInt(8422);
                            result = PayloadReader.ReadInt(8426) != 0;
                            handled = true;
                            return result;
                        }
                    }
                    // Same shutdown as the counted filter: release, then null the field so a later
                    // Dispose finds nothing to dispose.
                    ReleaseEnumerator();
                    enumerator = null;
                    result = PayloadReader.ReadInt(8434) != 0;
                    handled = true;
                    return result;
                }
                finally
                {
                    // On an exception from the predicate or the source, Dispose runs before the
                    // exception propagates.
                    if (!handled)
                    {
                        ((IDisposable)this).Dispose();
                    }
                }
            }
            
            private void ReleaseEnumerator()
            {
                state = PayloadReader.ReadInt(8438);
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            
            TSource IEnumerator<TSource>.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return current;
                }
            }
            
            [System.Diagnostics.DebuggerHidden]
            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }
            
            object IEnumerator.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return current;
                }
            }
            
            [System.Diagnostics.DebuggerHidden]
            IEnumerator<TSource> IEnumerable<TSource>.GetEnumerator()
            {
                WhereEnumerator<TSource> iterator = null;
                // Same reuse rule as the counted filter, with this class's own PayloadReader
                // states.
                if (state == PayloadReader.ReadInt(8442))
                {
                    if (initialThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId)
                    {
                        state = PayloadReader.ReadInt(8446);
                        iterator = this;
                    }
                }
                if (iterator == null)
                {
                    iterator = new Enumerables.WhereEnumerator<TSource>(PayloadReader.ReadInt(8450));
                }
                // No count is copied here, since this filter examines the whole source.
                iterator.source = Source;
                iterator.predicate = Predicate;
                return iterator;
            }
            
            [System.Diagnostics.DebuggerHidden]
            IEnumerator IEnumerable.GetEnumerator()
            {
                return ((IEnumerable<TSource>)this).GetEnumerator();
            }
        }

        /// <summary>
        /// The opposite of the Where filter: yields the items the predicate rejects, again over the
        /// whole source with no count.
        /// </summary>
        private sealed class RejectEnumerator<TSource> : IEnumerable<TSource>, IEnumerable, IEnumerator<TSource>, IDisposable, IEnumerator
        {
            private int state;
            private TSource current;
            private int initialThreadId;
            private IEnumerable<TSource> source;
            public IEnumerable<TSource> Source;
            private Func<TSource, bool> predicate;
            public Func<TSource, bool> Predicate;
            private IEnumerator<TSource> enumerator;

            [System.Diagnostics.DebuggerHidden]
            public RejectEnumerator(int state)
            {
                this.state = state;
                initialThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            }

            [System.Diagnostics.DebuggerHidden]
            void IDisposable.Dispose()
            {
                int currentState = state;
                if (currentState == PayloadReader.ReadInt(8454) || currentState == PayloadReader.ReadInt(8458))
                {
                    ReleaseEnumerator();
                }
            }

            bool IEnumerator.MoveNext()
            {
                bool handled = false;
                bool result;
                try
                {
                    int currentState = state;
                    if (currentState == 0)
                    {
                        state = PayloadReader.ReadInt(8470);
                        if (TextChecks.IsNull(source))
                        {
                            throw ResultFactory.CreateArgumentNullException(StringResources.ReadString(18965));
                        }
                        if (TextChecks.IsNull(predicate))
                        {
                            throw ResultFactory.CreateArgumentNullException(StringResources.ReadString(18931));
                        }
                        enumerator = source.GetEnumerator();
                        state = PayloadReader.ReadInt(8474);
                    }
                    else if (currentState == PayloadReader.ReadInt(8462))
                    {
                        state = PayloadReader.ReadInt(8486);
                    }
                    else
                    {
                        result = PayloadReader.ReadInt(8466) != 0;
                        handled = true;
                        return result;
                    }
                    while (enumerator.MoveNext())
                    {
                        TSource item = enumerator.Current;
                        // Only the test is negated compared with the Where filter; for source 1,
                        // 2, 3, 4 and an even-number test it yields 1 and then 3.
                        if (!predicate(item))
                        {
                            current = item;
                            state = PayloadReader.ReadInt(8478);
                            result = PayloadReader.ReadInt(8482) != 0;
                            handled = true;
                            return result;
                        }
                    }
                    // Runs only when the source is exhausted, never after a yield, so the source
                    // enumerator stays open between calls.
                    ReleaseEnumerator();
                    enumerator = null;
                    result = PayloadReader.ReadInt(8490) != 0;
                    handled = true;
                    return result;
                }
                finally
                {
                    // Dispose releases the enumerator only when the state is one of the two values
                    // listed there.
                    if (!handled)
                    {
                        ((IDisposable)this).Dispose();
                    }
                }
            }
            
            private void ReleaseEnumerator()
            {
                // Each of the three classes uses its own state values here, so they are not
                // interchangeable between classes.
                state = PayloadReader.ReadInt(8494);
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            
            TSource IEnumerator<TSource>.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return current;
                }
            }
            
            [System.Diagnostics.DebuggerHidden]
            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }
            
            object IEnumerator.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return current;
                }
            }
            
            [System.Diagnostics.DebuggerHidden]
            IEnumerator<TSource> IEnumerable<TSource>.GetEnumerator()
            {
                RejectEnumerator<TSource> iterator = null;
                if (state == PayloadReader.ReadInt(8498))
                {
                    if (initialThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId)
                    {
                        state = PayloadReader.ReadInt(8502);
                        iterator = this;
                    }
                }
                if (iterator == null)
                {
                    // Built with a PayloadReader start state; a reused instance instead takes the
                    // state set just above.
                    iterator = new Enumerables.RejectEnumerator<TSource>(PayloadReader.ReadInt(8506));
                }
                iterator.source = Source;
                iterator.predicate = Predicate;
                return iterator;
            }
            
            [System.Diagnostics.DebuggerHidden]
            IEnumerator IEnumerable.GetEnumerator()
            {
                // Used by foreach over the non-generic IEnumerable, with the same thread and state
                // checks.
                return ((IEnumerable<TSource>)this).GetEnumerator();
            }
        }
    }
}
