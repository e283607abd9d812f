using GarnoVio.Spooler.DTO;
using TfhkaNet.IF;

namespace GarnoVio.Spooler.PA
{
    /// <summary>
    /// TheFactory fiscal printer for Panamá; TPublic picks it by maker and country. It works through
    /// the SDK handle THelperTF.ImpTF and accepts work only for this country (ValidarPais).
    /// </summary>
    public class TheFactory : TBase_TheFactory
    {
        public TheFactory(string sPais) : base(sPais) { PaisInterno = TPais.Panamá; }
        public TheFactory(string sPais, TConf oConfig) : base(sPais, oConfig) { PaisInterno = TPais.Panamá; }
        public TheFactory(string sPais, TConf oConfig, SAFACT oFact) : base(sPais, oConfig, oFact) { PaisInterno = TPais.Panamá; }

        protected override TfhkaBase Imp => THelperTF.ImpTF;

        protected override void NewImp() => THelperTF.ImpTF = new TfhkaNet.IF.PA.Tfhka();
    }
}
