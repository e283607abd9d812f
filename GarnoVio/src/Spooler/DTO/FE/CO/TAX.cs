/*
 * Plain data holder for one tax entry of a document, identified by document type, number, tax code
 * and branch, with three amounts.
 */
namespace GarnoVio.Spooler.DTO.FE.CO
{
    public class TAX
    {
        public string TipoFac { get; set; }
        public string NumeroD { get; set; }
        public string CodTaxs { get; set; }
        public decimal Monto { get; set; }
        public decimal MtoTax { get; set; }
        public decimal TGravable { get; set; }
        public string CodSucu { get; set; }
        public int EsReten { get; set; }
    }
}
