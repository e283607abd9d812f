/*
 * Holds the query that lists every TTotalsHeader row with Status 0, together with its
 * per-payment-type totals.
 */
namespace GarnoVio.Project.Sql
{
    public class CierreDeCajaExpress_SQL
    {
        public CierreDeCajaExpress_SQL()
        {

        }

        public static string GetFactByDate
        {
            get
            {
                // Id comes back as Number and datePrint as "Date", so readers must look these
                // columns up by the aliases.
                return @" Select Id Number, datePrint ""Date"", cashDollar, cashBolivar, totalPoints
                                     ,cardSwipeDollar, bolivarPos,  nroPos, cardHolder, smsSharedDollar 
                                     ,smsSharedBolivar, nroBanc,  payOutDollar, payOutBolivar, exonerationDollar 
                                     ,exonerationBolivar, othersDiscountDollar, othersDiscountBolivar, zelle
                                     ,transferent, smspay, paypal, deposits, lotery, others 
                                     From TTotalsHeader Where Status = 0 ;";
            }
        }
    }
}
