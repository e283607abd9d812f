namespace GarnoVio.Spooler.DTO
{
    /// <summary>
    /// One payment line of an invoice, carried in SAFACT.IPAVTA. Amounts are not checked against
    /// the header totals.
    /// </summary>
    public class SAIPAVTA
    {
        private int _nroPag;
        private string _codPago;
        /// <summary>
        /// DescripPag and CodTaxs start as empty strings, so they can be omitted safely, while
        /// CodPago stays null until assigned.
        /// </summary>
        private string _descripPag = "";
        private decimal _monto;
        private string _codTaxs = "";
        private bool _isCash;

        public SAIPAVTA()
        {
        }

        public int NroPag
        {
            get { return _nroPag; }
            set { _nroPag = value; }
        }
        public string CodPago
        {
            get { return _codPago; }
            set { _codPago = value; }
        }

        /// <summary>
        /// Opcional
        /// </summary>
        public string DescripPag
        {
            get { return _descripPag; }
            set { _descripPag = value; }
        }
        public decimal Monto
        {
            get { return _monto; }
            set { _monto = value; }
        }

        /// <summary>
        /// Opcional
        /// </summary>
        public string CodTaxs
        {
            get { return _codTaxs; }
            set { _codTaxs = value; }
        }

        /// <summary>
        /// The lowercase name is used as is, so Newtonsoft.Json writes and expects the key "isCash"
        /// by default.
        /// </summary>
        public bool isCash
        {
            get { return _isCash; }
            set { _isCash = value; }
        }
        ~SAIPAVTA()
        {
        }
    }
}
