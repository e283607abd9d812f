namespace GarnoVio.Package.DTO
{
    public partial class TInfoEstatus_DTO
    {
        /// <summary>Where the request came from: the page whose id the cash box report rows carry (CashBoxDAL.PaymentInstruments).</summary>
        public virtual TProcedence Procedence { get; set; } = new TProcedence();

        public class TProcedence
        {
            public string IdPage { get; set; }
        }
    }
}
