namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>SQL of the spooler's local SQLite queue of documents to print.</summary>
    public static class SalesQuerySqlite
    {
        public static string GetQueueSales => @"SELECT bOffice, idDoc, docType, dateReg, client, amount, status FROM TblDocQueue ORDER BY dateReg";
    }
}
