/*
 * Plain data holder for checking a payment, carrying credentials, branch and stall, amount, sender
 * and recipient phones, reference and transaction date.
 */
namespace GarnoVio.Project.Model
{
    public class CheckPayment_Model
    {
        public string username { get; set; }
        public string password { get; set; }
        public int idBranch { get; set; }
        public string codeStall { get; set; }
        public decimal amount { get; set; }
        public string recPhone { get; set; }
        public string sendPhone { get; set; }
        public string reference { get; set; }
        /// <summary>
        /// Kept as a string, so no date format is checked here.
        /// </summary>
        public string tranDate { get; set; }
        public string uniqueSpId { get; set; }
    }
}
