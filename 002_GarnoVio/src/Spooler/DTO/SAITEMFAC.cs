namespace GarnoVio.Spooler.DTO
{
    /// <summary>
    /// Each public property wraps one private field. Newtonsoft.Json and SQLite-net see only the
    /// property names, so keys follow NroLote, PuestoI, PriceO and TotalItem, not cLote or
    /// nMtoTotal.
    /// </summary>
    public class SAITEMFAC
    {
        private string cTipoFac;
        private string cNumerod;
        private string cCodItem;
        private string cDescrip1;
        private string cDescrip2;
        private string cDescrip3;
        private string cRefere;
        private string cLote;
        private string cPuesto;
        private decimal nCantidad;
        private decimal nPrecio;
        private decimal nDescto;
        private decimal nPrecioO;
        private decimal nMtoTotal;
        private decimal nMtoTax;
        private string cCodTaxs;
        private int nTipoIVA;
        private int nEsServ;
        private int nEsExento;
        private int nDEsSeri;
        private int nNroLinea;
        private decimal nexisten;

        /// <summary>
        /// Lets serializers and SQLite-net create an instance and then set properties one by one;
        /// strings left unset stay null and numbers stay zero.
        /// </summary>
        public SAITEMFAC()
        {
        }

        public string TipoFac { get => cTipoFac; set => cTipoFac = value; }
        public string Numerod { get => cNumerod; set => cNumerod = value; }
        public string CodItem { get => cCodItem; set => cCodItem = value; }
        public string Descrip1 { get => cDescrip1; set => cDescrip1 = value; }
        public string Descrip2 { get => cDescrip2; set => cDescrip2 = value; }
        public string Descrip3 { get => cDescrip3; set => cDescrip3 = value; }
        public string Refere { get => cRefere; set => cRefere = value; }
        /// <summary>
        /// Renaming a property changes the key it is read and written under.
        /// </summary>
        public string NroLote { get => cLote; set => cLote = value; }
        public string PuestoI { get => cPuesto; set => cPuesto = value; }
        public decimal Cantidad { get => nCantidad; set => nCantidad = value; }
        public decimal Precio { get => nPrecio; set => nPrecio = value; }
        public decimal Descto { get => nDescto; set => nDescto = value; }
        public decimal PriceO { get => nPrecioO; set => nPrecioO = value; }
        public decimal TotalItem { get => nMtoTotal; set => nMtoTotal = value; }
        public decimal MtoTax { get => nMtoTax; set => nMtoTax = value; }
        public string CodTaxs { get => cCodTaxs; set => cCodTaxs = value; }
        public int TipoIVA { get => nTipoIVA; set => nTipoIVA = value; }
        public int EsServ { get => nEsServ; set => nEsServ = value; }
        public int EsExento { get => nEsExento; set => nEsExento = value; }
        public int DEsSeri { get => nDEsSeri; set => nDEsSeri = value; }
        public int NroLinea { get => nNroLinea; set => nNroLinea = value; }
        /// <summary>
        /// The lower-case name is written as is, so the serialized key is existen.
        /// </summary>
        public decimal existen { get => nexisten; set => nexisten = value; }

        ~SAITEMFAC()
        {
        }
    }
}
