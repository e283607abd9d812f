namespace GarnoVio.Spooler.DTO
{
    /// <summary>
    /// TipoFac, NumeroD and NroLinea point at an invoice line; nothing here checks that the line
    /// exists or that CodItem matches it.
    /// </summary>
    public class SASEPRFAC
    {
        private string cTipoFac;
        private string cNumeroD;
        private int nNroLinea;
        private string cNroSerial;
        private string cCodItem;
        private string cCodUbic;

        public SASEPRFAC()
        {
        }

        public string TipoFac { get => cTipoFac; set => cTipoFac = value; }
        public string NumeroD { get => cNumeroD; set => cNumeroD = value; }
        public int NroLinea { get => nNroLinea; set => nNroLinea = value; }
        public string NroSerial { get => cNroSerial; set => cNroSerial = value; }
        public string CodItem { get => cCodItem; set => cCodItem = value; }
        public string CodUbic { get => cCodUbic; set => cCodUbic = value; }

        ~SASEPRFAC()
        {
        }
    }
}
