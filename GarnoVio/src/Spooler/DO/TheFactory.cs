using GarnoVio.Spooler.DTO;
using TfhkaNet.IF;

namespace GarnoVio.Spooler.DO
{
    /// <summary>
    /// TheFactory fiscal printer for RepublicaDominicana; TPublic picks it by maker and country. It works through
    /// the SDK handle THelperTF.ImpTF and accepts work only for this country (ValidarPais).
    /// </summary>
    public class TheFactory : TBase_TheFactory
    {
        public TheFactory(string sPais) : base(sPais) { PaisInterno = TPais.RepublicaDominicana; }
        public TheFactory(string sPais, TConf oConfig) : base(sPais, oConfig) { PaisInterno = TPais.RepublicaDominicana; }
        public TheFactory(string sPais, TConf oConfig, SAFACT oFact) : base(sPais, oConfig, oFact) { PaisInterno = TPais.RepublicaDominicana; }

        protected override TfhkaBase Imp => THelperTF.ImpTF;

        protected override void NewImp() => THelperTF.ImpTF = new TfhkaNet.IF.DO.Tfhka();
    }
}
