/*
 * Filters sequences lazily: one yields non-matching items until a set number of matches, the other
 * keeps a sliding window of the final items.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace GarnoVio.Package.LINQ
{
   public static partial class THelperLinq
    {
        #region EXTRAS

        /// <summary>
        /// Matches are skipped and counted down; at zero enumeration stops, so for 1..6, count 2
        /// and an even test it yields only 1 and 3.
        /// </summary>
        public  static IEnumerable<T> TSkip<T>
            (
             this IEnumerable<T> THlpTValue, 
             int THlpNValue, 
             Func<T, bool> THlpTFun
             )
        {
            // These checks run only when enumeration begins.
            if (THelperValidate.TIsNull(THlpTValue))
                throw THelperInfoEstatus.ArgumentNull (nameof(THlpTValue));

            if (THlpNValue == 0) 
                throw  THelperInfoEstatus.ArgumentNull (nameof(THlpNValue));

            if (THelperValidate.TIsNull(THlpTFun))
                throw THelperInfoEstatus.ArgumentNull (nameof(THlpTFun));

            foreach (var v in THlpTValue)
            {
              if(!THlpTFun(v))
                yield return v;

             else  
                --THlpNValue;

             if (THlpNValue == 0)
                    break;

            }

                
        }

        public static IEnumerable<T> TTakeLast<T>(this IEnumerable<T> THlpTValue, int THlpNValue)
        {
            if (THlpNValue <= 0) 
                yield break;
         
             // Oldest items are dequeued once N are held, so 1..5 with N 2 leaves 4 and 5.
             var THlpQueue = new Queue<T>(THlpNValue);

            foreach (var THlpItem in THlpTValue)
            { 
                if (THlpQueue.Count == THlpNValue)
                    THlpQueue.Dequeue();

                THlpQueue.Enqueue(THlpItem);
            }

            foreach (var v in THlpQueue)
                yield return v;
           
        }

        #endregion
    } 
}
