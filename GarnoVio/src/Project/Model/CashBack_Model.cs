/*
 * Plain data holder for a cashback request, carrying credentials, branch and stall, recipient
 * phone, bank code, amount and identifiers, with no behavior.
 */
namespace GarnoVio.Project.Model
{
    public class CashBack_Model
    {
        public string username { get; set; }
        public int idBranch { get; set; }
        public string codeStall { get; set; }
        public string recPhoneNumber { get; set; }
        public string bankCode { get; set; }
        public string uniqueSpId { get; set; }
        public string password { get; set; }
        /// <summary>
        /// Decimal keeps currency amounts exact in their fractional digits.
        /// </summary>
        public decimal amount { get; set; }
        public string id3 { get; set; }       
        public string stationId { get; set; }

    }
}
