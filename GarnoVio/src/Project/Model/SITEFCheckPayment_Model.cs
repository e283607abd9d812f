/*
 * Holds the fields for a payment check: user credentials, branch and stall, amount, phone numbers,
 * reference and transaction date.
 */
namespace GarnoVio.Project.Model
{
    public class SITEFCheckPayment_Model
    {
        public string username { get; set; }
        public string token { get; set; }
        public int idBranch { get; set; }
        public string codeStall { get; set; }
        public decimal amount { get; set; }
        /// <summary>
        /// Both phone numbers are stored as long, so a leading zero cannot be kept, and the date
        /// stays as text.
        /// </summary>
        public long telefonoDebito { get; set; }
        public long destinationMobileNumber { get; set; }
        public string paymentReference { get; set; }
        public string trxDate { get; set; }
    }
}
