/*
 * Extension method that wraps any sequence in a TGenericListDataReader, building each one under a
 * shared static lock.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace GarnoVio.Package.UTIL
{
    public static class THelperGenericListDataReader
    {
        private static readonly object myLock = new object();
        public static TGenericListDataReader<T> TGetDataReader<T>(this IEnumerable<T> oList)
        {
            lock (myLock)
                return new TGenericListDataReader<T>(oList);
        }
    }
}
