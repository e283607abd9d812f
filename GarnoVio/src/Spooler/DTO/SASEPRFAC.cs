/*
 * Holds one serial-number row tied to an invoice line. It is a plain set of get and set properties
 * over private fields, with no validation, an empty constructor and an empty finalizer, so unset
 * strings stay null and the numbers stay 0.
 */
namespace GarnoVio.Spooler.DTO
{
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
        /// <summary>
        /// NroSerial and Serial are separate fields, as are CodItem and CodProd, so filling one of
        /// a pair leaves the other unset.
        /// </summary>
        public string NroSerial { get => cNroSerial; set => cNroSerial = value; }
        public string CodItem { get => cCodItem; set => cCodItem = value; }
        public string CodUbic { get => cCodUbic; set => cCodUbic = value; }
        // Serial-row columns the sales DALs (SalesDAL.DirectPrint/.OfflinePrint) fill.
        private string _codProd; public string CodProd { get => _codProd; set => _codProd = value; }
        private string _codSucu; public string CodSucu { get => _codSucu; set => _codSucu = value; }
        private int _nroUnico; public int NroUnico { get => _nroUnico; set => _nroUnico = value; }
        private string _serial; public string Serial { get => _serial; set => _serial = value; }
        private string _tipodoc; public string Tipodoc { get => _tipodoc; set => _tipodoc = value; }

        ~SASEPRFAC()
        {
        }
    }
}
