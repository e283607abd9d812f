/*
 * Two lazy extension filters over a sequence: one yields the items the predicate accepts, the
 * other the items it rejects, both in source order.
 */
using System.Collections.Generic;
using System.Collections;

namespace GarnoVio.Package.LINQ
{
    static public partial class THelperLinq
    {
        /// <summary>
        /// As an iterator, this reads the source and calls the predicate only when the result is
        /// enumerated, and again on each pass.
        /// </summary>
        static public IEnumerable<TObjType> TApplyFuncDelIf<TObjType>(this IEnumerable<TObjType> lpobjLista, TLQDelFunc<TObjType> lpobjFuncIf)
        {
            foreach (TObjType objItem in lpobjLista)
            {
                if (lpobjFuncIf(objItem))
                {
                    yield return objItem;
                }
            }
        }

        static public IEnumerable<TObjType> TApplyFuncDelIfNot<TObjType>(this IEnumerable<TObjType> lpobjLista, TLQDelFunc<TObjType> lpobjFuncIf)
        {
            foreach (TObjType objItem in lpobjLista)
            {
                // The test is negated, so with a consistent predicate each item appears in exactly
                // one of the two methods' results.
                if (!lpobjFuncIf(objItem))
                {
                    yield return objItem;
                }
            }
        }
    }
}
