using System;
using System.Collections.Generic;
using System.Linq;

namespace App.Data
{
    /// <summary>
    /// Splits a list into groups of groupSize items, in order; the last group may be shorter. A
    /// filter, when given, drops the items it rejects first.
    /// </summary>
    internal class PagedFilter<T> where T : class
    {
        public IEnumerable<Repository<T>> Group(List<T> items, int groupSize, Func<T, bool> filter)
        {
            if (groupSize <= 0) throw new ArgumentOutOfRangeException(nameof(groupSize));
            List<T> kept = filter == null ? items : items.Where(filter).ToList();
            for (int i = 0; i < kept.Count; i += groupSize)
            {
                yield return new Repository<T> { Items = kept.GetRange(i, Math.Min(groupSize, kept.Count - i)) };
            }
        }
    }
}
