namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Taxpayer data of a queued fiscal document (TBL_InvoicesToSend), kept as JSON in the print
    /// retry queue (TblDocQueue.cTaxpayerInfo) and read back for a free-format reprint.
    /// </summary>
    public class InfoTaxpayer
    {
        public string Code { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
    }
}
