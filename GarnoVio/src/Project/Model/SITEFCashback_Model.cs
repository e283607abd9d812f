/*
 * Plain data holder for a cashback request that carries a token instead of a password and names
 * its destination three ways.
 */
namespace GarnoVio.Project.Model
{
    public class SITEFCashback_Model
    {
        public string username { get; set; }
        public string token { get; set; }
        public int idBranch { get; set; }
        public string codeStall { get; set; }
        public string destinationId { get; set; }
        public string destinationMobileNumber { get; set; }
        /// <summary>
        /// An int here, unlike the string bankCode in CashBack_Model.
        /// </summary>
        public int destinationBank { get; set; }
        public string invoiceNumber { get; set; }
        public decimal amount { get; set; }

    }
}
