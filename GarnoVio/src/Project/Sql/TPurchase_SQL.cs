/*
 * Returns one ctOrders row. The value is the count of all headers in the TPurchasePool series,
 * plus the count of status-1 headers with spSendPos and spCloset_temporal both 0 whose series
 * belongs to another object code. Each series comes from a scalar subquery, which uses only the
 * first matching TSeries row. For example, 3 and 2 matches give 5. TPurchase_SQL is partial, and
 * its insert statements are declared separately.
 */
namespace GarnoVio.Project.Sql
{
    public partial class TPurchase_SQL
    {
        public TPurchase_SQL()
        {

        }

        public static string GetPurchaseOrderById
        {
            get
            {
                return @"
                        Select ifnull(( Select Count(H.Series) from TPurchaseOrderHeader H
                        where H.Series = (Select Series from TSeries where ObjectCode = 'TPurchasePool') )
                        +
                        ( Select Count(H.Series) from TPurchaseOrderHeader H
                        where H.spSendPos = 0 and H.spCloset_temporal = 0 and H.status = 1
                        and H.Series = (Select Series from TSeries where ObjectCode NOT IN ('TPurchasePool','TPurchaseOrdPick')) ) ,0) ctOrders;";
            }
        }
    }
}
