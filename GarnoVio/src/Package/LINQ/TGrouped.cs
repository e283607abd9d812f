using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GarnoVio.Package.LINQ
{
    // Results of THelperLinq's grouping helpers: the group key, and per kind the group's rows
    // (Values), the number of rows counted (Count) and the total (Sum). Helpers either fill the
    // properties or pass the group to a constructor, which counts the rows that match the count
    // condition (all rows when it is null) and sums over every row, skipping null amounts.

    public class TGrouped<TKey, TValue>
    {
        public TKey Key { get; set; }
        public IEnumerable<TValue> Values { get; set; }
    }

    public class TGroupedCount<TKey>
    {
        public TKey Key { get; set; }
        public int Count { get; set; }
    }

    public class TGroupedDataCount<TKey, TValue>
    {
        public TKey Key { get; set; }
        public IEnumerable<TValue> Values { get; set; }
        public int Count { get; set; }
    }

    internal static class TGroupedRows
    {
        // The row type of a group is not part of the result type, so rows and selectors come in
        // untyped and are invoked through the delegate.
        internal static void CountAndSum(IEnumerable oRows, Delegate oSum, Delegate oCount, Action<object> oAdd, Action oCounted)
        {
            foreach (object oRow in oRows)
            {
                if (oCount == null || (bool)oCount.DynamicInvoke(oRow))
                    oCounted();
                object oValue = oSum.DynamicInvoke(oRow);
                if (oValue != null)
                    oAdd(oValue);
            }
        }
    }

    public class TGroupedSumint<TKey>
    {
        public TKey Key { get; set; }
        public int Sum { get; set; }
    }

    public class TGroupedDataSumint<TKey, TValue>
    {
        public TKey Key { get; set; }
        public IEnumerable<TValue> Values { get; set; }
        public int Sum { get; set; }
    }

    public class TGroupedCountAndSumint<TKey>
    {
        public TKey Key { get; set; }
        public int Sum { get; set; }
        public int Count { get; set; }

        public TGroupedCountAndSumint() { }

        public TGroupedCountAndSumint(TKey oKey, IEnumerable oRows, Delegate oSum, Delegate oCount)
        {
            Key = oKey;
            TGroupedRows.CountAndSum(oRows, oSum, oCount, v => Sum = checked(Sum + (int)v), () => Count++);
        }
    }

    public class TGroupedDataCountAndSumint<TKey, TValue>
    {
        public TKey Key { get; set; }
        public IEnumerable<TValue> Values { get; set; }
        public int Sum { get; set; }
        public int Count { get; set; }

        public TGroupedDataCountAndSumint() { }

        public TGroupedDataCountAndSumint(TKey oKey, IEnumerable<TValue> oValues, Func<TValue, int> oSum, Func<TValue, bool> oCount)
        {
            Key = oKey;
            Values = oValues;
            Sum = oValues.Sum(oSum);
            Count = oCount == null ? oValues.Count() : oValues.Count(oCount);
        }

        public TGroupedDataCountAndSumint(TKey oKey, IEnumerable<TValue> oValues, Func<TValue, int?> oSum, Func<TValue, bool> oCount)
        {
            Key = oKey;
            Values = oValues;
            Sum = oValues.Sum(oSum) ?? 0;
            Count = oCount == null ? oValues.Count() : oValues.Count(oCount);
        }
    }

    public class TGroupedSumlong<TKey>
    {
        public TKey Key { get; set; }
        public long Sum { get; set; }
    }

    public class TGroupedDataSumlong<TKey, TValue>
    {
        public TKey Key { get; set; }
        public IEnumerable<TValue> Values { get; set; }
        public long Sum { get; set; }
    }

    public class TGroupedCountAndSumlong<TKey>
    {
        public TKey Key { get; set; }
        public long Sum { get; set; }
        public int Count { get; set; }

        public TGroupedCountAndSumlong() { }

        public TGroupedCountAndSumlong(TKey oKey, IEnumerable oRows, Delegate oSum, Delegate oCount)
        {
            Key = oKey;
            TGroupedRows.CountAndSum(oRows, oSum, oCount, v => Sum = checked(Sum + (long)v), () => Count++);
        }
    }

    public class TGroupedDataCountAndSumlong<TKey, TValue>
    {
        public TKey Key { get; set; }
        public IEnumerable<TValue> Values { get; set; }
        public long Sum { get; set; }
        public int Count { get; set; }

        public TGroupedDataCountAndSumlong() { }

        public TGroupedDataCountAndSumlong(TKey oKey, IEnumerable<TValue> oValues, Func<TValue, long> oSum, Func<TValue, bool> oCount)
        {
            Key = oKey;
            Values = oValues;
            Sum = oValues.Sum(oSum);
            Count = oCount == null ? oValues.Count() : oValues.Count(oCount);
        }

        public TGroupedDataCountAndSumlong(TKey oKey, IEnumerable<TValue> oValues, Func<TValue, long?> oSum, Func<TValue, bool> oCount)
        {
            Key = oKey;
            Values = oValues;
            Sum = oValues.Sum(oSum) ?? 0;
            Count = oCount == null ? oValues.Count() : oValues.Count(oCount);
        }
    }

    public class TGroupedSumfloat<TKey>
    {
        public TKey Key { get; set; }
        public float Sum { get; set; }
    }

    public class TGroupedDataSumfloat<TKey, TValue>
    {
        public TKey Key { get; set; }
        public IEnumerable<TValue> Values { get; set; }
        public float Sum { get; set; }
    }

    public class TGroupedCountAndSumfloat<TKey>
    {
        public TKey Key { get; set; }
        public float Sum { get; set; }
        public int Count { get; set; }

        public TGroupedCountAndSumfloat() { }

        public TGroupedCountAndSumfloat(TKey oKey, IEnumerable oRows, Delegate oSum, Delegate oCount)
        {
            Key = oKey;
            TGroupedRows.CountAndSum(oRows, oSum, oCount, v => Sum = Sum + (float)v, () => Count++);
        }
    }

    public class TGroupedDataCountAndSumfloat<TKey, TValue>
    {
        public TKey Key { get; set; }
        public IEnumerable<TValue> Values { get; set; }
        public float Sum { get; set; }
        public int Count { get; set; }

        public TGroupedDataCountAndSumfloat() { }

        public TGroupedDataCountAndSumfloat(TKey oKey, IEnumerable<TValue> oValues, Func<TValue, float> oSum, Func<TValue, bool> oCount)
        {
            Key = oKey;
            Values = oValues;
            Sum = oValues.Sum(oSum);
            Count = oCount == null ? oValues.Count() : oValues.Count(oCount);
        }

        public TGroupedDataCountAndSumfloat(TKey oKey, IEnumerable<TValue> oValues, Func<TValue, float?> oSum, Func<TValue, bool> oCount)
        {
            Key = oKey;
            Values = oValues;
            Sum = oValues.Sum(oSum) ?? 0;
            Count = oCount == null ? oValues.Count() : oValues.Count(oCount);
        }
    }

    public class TGroupedSumdouble<TKey>
    {
        public TKey Key { get; set; }
        public double Sum { get; set; }
    }

    public class TGroupedDataSumdouble<TKey, TValue>
    {
        public TKey Key { get; set; }
        public IEnumerable<TValue> Values { get; set; }
        public double Sum { get; set; }
    }

    public class TGroupedCountAndSumdouble<TKey>
    {
        public TKey Key { get; set; }
        public double Sum { get; set; }
        public int Count { get; set; }

        public TGroupedCountAndSumdouble() { }

        public TGroupedCountAndSumdouble(TKey oKey, IEnumerable oRows, Delegate oSum, Delegate oCount)
        {
            Key = oKey;
            TGroupedRows.CountAndSum(oRows, oSum, oCount, v => Sum = Sum + (double)v, () => Count++);
        }
    }

    public class TGroupedDataCountAndSumdouble<TKey, TValue>
    {
        public TKey Key { get; set; }
        public IEnumerable<TValue> Values { get; set; }
        public double Sum { get; set; }
        public int Count { get; set; }

        public TGroupedDataCountAndSumdouble() { }

        public TGroupedDataCountAndSumdouble(TKey oKey, IEnumerable<TValue> oValues, Func<TValue, double> oSum, Func<TValue, bool> oCount)
        {
            Key = oKey;
            Values = oValues;
            Sum = oValues.Sum(oSum);
            Count = oCount == null ? oValues.Count() : oValues.Count(oCount);
        }

        public TGroupedDataCountAndSumdouble(TKey oKey, IEnumerable<TValue> oValues, Func<TValue, double?> oSum, Func<TValue, bool> oCount)
        {
            Key = oKey;
            Values = oValues;
            Sum = oValues.Sum(oSum) ?? 0;
            Count = oCount == null ? oValues.Count() : oValues.Count(oCount);
        }
    }

    public class TGroupedSumdecimal<TKey>
    {
        public TKey Key { get; set; }
        public decimal Sum { get; set; }

        public TGroupedSumdecimal() { }

        public TGroupedSumdecimal(TKey oKey, IEnumerable oRows, Delegate oSum)
        {
            Key = oKey;
            TGroupedRows.CountAndSum(oRows, oSum, null, v => Sum = Sum + (decimal)v, () => { });
        }
    }

    public class TGroupedDataSumdecimal<TKey, TValue>
    {
        public TKey Key { get; set; }
        public IEnumerable<TValue> Values { get; set; }
        public decimal Sum { get; set; }
    }

    public class TGroupedCountAndSumdecimal<TKey>
    {
        public TKey Key { get; set; }
        public decimal Sum { get; set; }
        public int Count { get; set; }

        public TGroupedCountAndSumdecimal() { }

        public TGroupedCountAndSumdecimal(TKey oKey, int nCount, decimal? nSum)
        {
            Key = oKey;
            Count = nCount;
            Sum = nSum ?? 0;
        }
    }

    public class TGroupedDataCountAndSumdecimal<TKey, TValue>
    {
        public TKey Key { get; set; }
        public IEnumerable<TValue> Values { get; set; }
        public decimal Sum { get; set; }
        public int Count { get; set; }

        public TGroupedDataCountAndSumdecimal() { }

        public TGroupedDataCountAndSumdecimal(TKey oKey, int nCount, decimal? nSum, IEnumerable<TValue> oValues)
        {
            Key = oKey;
            Count = nCount;
            Sum = nSum ?? 0;
            Values = oValues;
        }
    }
}
