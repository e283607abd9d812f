/*
 * Provides a SQL template that returns the newest row, by descending id column, whose date column
 * equals today's server date; callers replace the #...# placeholders first.
 */
namespace GarnoVio.SimplitPOS.DAL
{
    public static class TPrinterFiscalQuery
    {
        public static string GetRePrintDoc
        {
            get
            {
                string sQuery = "select top(1) * from #tableDte# where 1 = 1 and #fecha_emision# = convert(date, getdate())";
                sQuery += " ";
                sQuery += "order by #idenTable# desc";
                return sQuery;
            }
        }
    }
}
