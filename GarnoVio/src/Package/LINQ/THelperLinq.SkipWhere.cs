/*
 * Lazily filters a sequence by position: two methods drop a fixed number of leading items and then
 * keep those the predicate accepts or rejects, and one withholds a trailing count. Each reads the
 * source in a single pass, and nothing runs until the result is enumerated.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.Package.LINQ
{
    public static partial class THelperLinq
    {
        public static IEnumerable<T> TSkipWhere<T>(IEnumerable<T> collection, Func<T, bool> funcWhere, int qtyskip)
        {
            // These are iterator methods, so these checks and the skipping run on the first
            // MoveNext rather than at call time.
            if (THelperValidate.TIsNull(collection)) THelperInfoEstatus.ArgumentNull("collection");
            if (THelperValidate.TIsNull(funcWhere)) THelperInfoEstatus.ArgumentNull("funcWhere");
            using (var collectionDef = collection.GetEnumerator())
            {
                // The first qtyskip items are dropped without testing the predicate. A shorter
                // source yields nothing, and a qtyskip of zero or less skips none.
                for (var skipped = 0; skipped < qtyskip; skipped++)
                {
                    if (!collectionDef.MoveNext()) yield break;
                }
                while (collectionDef.MoveNext())
                {
                    if (funcWhere.Invoke(collectionDef.Current))
                        yield return collectionDef.Current;
                }
            }
        }

        public static IEnumerable<T> TSkipWhereNot<T>(IEnumerable<T> collection, Func<T, bool> funcWhere, int qtyskip)
        {
            if (THelperValidate.TIsNull(collection)) THelperInfoEstatus.ArgumentNull("collection");
            if (THelperValidate.TIsNull(funcWhere)) THelperInfoEstatus.ArgumentNull("funcWhere");
            using (var collectionDef = collection.GetEnumerator())
            {
                for (var skipped = 0; skipped < qtyskip; skipped++)
                {
                    if (!collectionDef.MoveNext()) yield break;
                }
                while (collectionDef.MoveNext())
                {
                    // Mirror of TSkipWhere: this yields the items the predicate rejects.
                    if (!funcWhere.Invoke(collectionDef.Current))
                        yield return collectionDef.Current;
                }
            }
        }

        public static IEnumerable<T> TSkipLast<T>(IEnumerable<T> collection, int qtyskip)
        {
            IEnumerable<T> SkipLastIterator()
            {
                // Buffers the most recent qtyskip items. For example, [1,2,3,4] with 2 yields 1
                // then 2 and leaves 3 and 4 unyielded.
                var pending = new Queue<T>(qtyskip);
                foreach (var item in collection)
                {
                    pending.Enqueue(item);
                    if (pending.Count > qtyskip)
                        yield return pending.Dequeue();
                }
            }

            return SkipLastIterator();
        }
    }
}
