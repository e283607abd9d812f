using System.Data;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Members of the express cash close that its pieces use under other names: the query call
    /// and its status (Get_DataSet, IsOK, Mensaje of the first piece), the station's fiscal
    /// printer serial and the error codes of the answers.
    /// </summary>
    public partial class TCierreDeCajaExpress_BLL
    {
        /// <summary>Error codes of the closing answers; the printer answers ErrorCero/NoError when it printed.</summary>
        private static class TError
        {
            public const int ErrorCero = 0;
        }

        private static class Enumeracion
        {
            public static class TError
            {
                public const int NoError = 0;
                public const int Catch = 500;
                public const int OnPrintNoFiscal = 510;
                public const int OnSaveInEndpoint_DrFiscal = 520;
            }
        }

        /// <summary>Serial of this station's fiscal printer (setting "FiscalPrinterSerial"): sales
        /// printed on another device are counted as tickets.</summary>
        private string BIp { get { return THelperApp.GetAppsetting("FiscalPrinterSerial"); } }

        private DataSet TBD(string sCnx, string sSql, bool bIsValidarPrimeraTabla, bool bIsUsarPlantilla)
        {
            return Get_DataSet(sCnx, sSql, bIsValidarPrimeraTabla, bIsUsarPlantilla);
        }

        private bool TIsDataOK()
        {
            return IsOK();
        }

        private string TGetError()
        {
            return string.IsNullOrEmpty(MensajeDev) ? Mensaje() : Mensaje() + ": " + MensajeDev;
        }
    }
}
