using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace App.Data
{
    /// <summary>
    /// The other halves of three iterators whose first halves are in Enumerables.ForEachIterators.cs and
    /// Enumerables.SkipTakeIterators.cs: their fields and constructors, SkipFilterIterator's Dispose and
    /// SelectIterator's enumeration.
    /// </summary>
    internal static partial class Enumerables
    {
        private sealed partial class ForEachIterator<TSource>
        {
            private int state;
            private TSource current;
            private int initialThreadId;
            private IEnumerable<TSource> source;
            public IEnumerable<TSource> Source;
            private Action<TSource> itemAction;
            public Action<TSource> ItemAction;
            private IEnumerator<TSource> enumerator;

            [DebuggerHidden]
            public ForEachIterator(int state)
            {
                this.state = state;
                initialThreadId = Thread.CurrentThread.ManagedThreadId;
            }
        }

        private sealed partial class SkipFilterIterator<T>
        {
            private int state;
            private T current;
            private int initialThreadId;
            private IEnumerable<T> source;
            public IEnumerable<T> Source;
            private int count;
            public int Count;
            private Func<T, bool> predicate;
            public Func<T, bool> Filter;
            private IEnumerator<T> enumerator;

            [DebuggerHidden]
            public SkipFilterIterator(int state)
            {
                this.state = state;
                initialThreadId = Thread.CurrentThread.ManagedThreadId;
            }

            /// <summary>
            /// Releases the source enumerator if one is open; a second call does nothing.
            /// </summary>
            [DebuggerHidden]
            void IDisposable.Dispose()
            {
                if (enumerator != null)
                {
                    ReleaseEnumerator();
                    enumerator = null;
                }
            }
        }

        /// <summary>
        /// Yields Selector applied to each item of Source, opening Source on the first MoveNext.
        /// Each GetEnumerator call gets its own iterator, so two loops never share a position.
        /// </summary>
        private sealed partial class SelectIterator<TSource, TResult>
        {
            private bool finished;

            bool IEnumerator.MoveNext()
            {
                try
                {
                    if (enumerator == null)
                    {
                        if (finished) return false;
                        if (TextChecks.IsNull(source)) throw ResultFactory.CreateArgumentNullException(nameof(source));
                        if (TextChecks.IsNull(selector)) throw ResultFactory.CreateArgumentNullException(nameof(selector));
                        enumerator = source.GetEnumerator();
                    }
                    if (enumerator.MoveNext())
                    {
                        current = selector(enumerator.Current);
                        return true;
                    }
                    ReleaseEnumerator();
                    return false;
                }
                catch
                {
                    ((IDisposable)this).Dispose();
                    throw;
                }
            }

            private void ReleaseEnumerator()
            {
                finished = true;
                if (enumerator != null)
                {
                    enumerator.Dispose();
                    enumerator = null;
                }
            }

            TResult IEnumerator<TResult>.Current
            {
                [DebuggerHidden]
                get { return current; }
            }

            object IEnumerator.Current
            {
                [DebuggerHidden]
                get { return current; }
            }

            [DebuggerHidden]
            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }

            [DebuggerHidden]
            IEnumerator<TResult> IEnumerable<TResult>.GetEnumerator()
            {
                SelectIterator<TSource, TResult> iterator = new SelectIterator<TSource, TResult>(state);
                iterator.source = Source;
                iterator.selector = Selector;
                return iterator;
            }

            [DebuggerHidden]
            IEnumerator IEnumerable.GetEnumerator()
            {
                return ((IEnumerable<TResult>)this).GetEnumerator();
            }
        }
    }
}
