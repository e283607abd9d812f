/*
 * Runs a fixed sample print through THelperApp.ImprimirRPT on a background task and reports the
 * outcome in a TInfo_Anonymous_DTO. The task body writes its result into the inherited _oResp
 * field and then returns that field. An exception becomes an internal-server-error response
 * carrying the fiscal printer's message, and the exception text goes only to the trace.
 */
using TfhkaNet;
using System;
using System.Text;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using Newtonsoft.Json;
using GarnoVio;

namespace GarnoVio.Project.BLL
{
    public class TTestV3_BLL : TBase_GarnoVioProject
    {
        public TTestV3_BLL() : base() { }
		public TTestV3_BLL(string sKey) : base (sKey) { }        
		public TTestV3_BLL (string sKey, string sLang) : base (sKey,sLang) { }

		public Task<TInfo_Anonymous_DTO> GetSync()
        {
            // The task is created cold and started here with Start, so callers get a task that is
            // already running; an unstarted task would never finish when awaited.
            Task <TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO> (() => 
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    THelperApp.ImprimirRPT(
                        Encoding.UTF8.GetBytes ("DEMO HOTEL, SAMPLE BAY"),  //NOMBRE_NEGOCIO
                        Encoding.UTF8.GetBytes ("CALLE EJEMPLO 1 ESQ. PRINCIPAL, CENTRO,"),  //DIRRECION_NEGOCIO
                        Encoding.UTF8.GetBytes ("000-000-0000"),  //TELEFONO
                        Encoding.UTF8.GetBytes ("DEMO HOTEL, SAMPLE BAY"),  //NOMBRE_NEGOCIO -> Linea 1
                        Encoding.UTF8.GetBytes ("RNC"),  //RNC
                        Encoding.UTF8.GetBytes ("000-00000"),  //RNC -> Linea 1
                        Encoding.UTF8.GetBytes ("DEMO HOTEL, SAMPLE BAY"),  //TEXTO_EXTRA
                        Encoding.UTF8.GetBytes ("Colilla "),  //TEXTO_EXTRA
                        Encoding.UTF8.GetBytes ("MANY-4095"));  //HASH
                }
                catch (Exception oEx)
                {
                    // The response gets TFHKAFiscalPrinterRT.sFiscalMessage rather than
                    // oEx.Message.
                    _oResp.InternalServerError_EN (TFHKAFiscalPrinterRT.sFiscalMessage);
                    OnTraza ("TX - Respuesta Exception: " + oEx.Message);
                }
                finally
                {
                    OnTraza ("FIN Metodo");
                }
                return _oResp;
            });
            oTask.Start();
            return oTask;

		}

        ~TTestV3_BLL() { }
    }
}
