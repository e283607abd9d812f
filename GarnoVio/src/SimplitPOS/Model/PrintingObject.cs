using GarnoVio.Package.DTO;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>What a sale's print carries between the steps of SalesDAL: the sale, the printer's answer and the document number.</summary>
    public class PrintingObject
    {
        public SalesModel.Sales OInfoPrinting_DTO { get; set; }
        public TInfoEstatus_DTO ResPrinting { get; set; }
        public string numeroD { get; set; }
    }
}
