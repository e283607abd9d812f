using System;
using GarnoVio.Package;
using GarnoVio.Package.DTO;

namespace GarnoVio.Spooler.FE.CO
{
    /// <summary>
    /// Colombian demography (country, departments, cities, municipalities; see cDemografia/cEntidad in
    /// Spooler/DTO/FE/CO/TCedula.cs) for the ERP database, set up when Colombian e-invoicing is switched
    /// on (ConfigSpDAL.PostConfigSP). The demographic data it would load is not in this code, so
    /// CO_Demografia changes nothing and answers NotFound.
    /// </summary>
    public class TDemografia : IDisposable
    {
        public TInfoEstatus_DTO CO_Demografia(string sBD)
        {
            TInfoEstatus_DTO oRes = new TInfoEstatus_DTO();
            oRes.NotFound("Demografia de Colombia no disponible", TTypeError.RegistrosNotFound, sBD);
            return oRes;
        }

        public void Dispose()
        {
        }
    }
}
