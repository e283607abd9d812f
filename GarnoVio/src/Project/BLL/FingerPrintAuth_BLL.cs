/*
 * Checks a submitted PIN against the fingerprint PIN held in stored configuration and reports
 * whether they match as a boolean in the response. VerificatePIN first validates the request, then
 * loads configuration through ConfigSpDAL using the instance Key, and does both inside a task that
 * is started before it is returned. Results and errors go into the inherited _oResp field, and
 * trace lines mark the start and end of each call.
 */
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using System.Data.SqlClient;
using GarnoVio.Package.DAL;
namespace GarnoVio.Project.BLL
{
    public class FingerPrintAuth_BLL : TBase_GarnoVioProject
    {
        public FingerPrintAuth_BLL()
        {
        }

        public FingerPrintAuth_BLL(string sKey) :base(sKey)
        {
        }

        public FingerPrintAuth_BLL(string sKey, string sLang) : base(sKey, sLang)
        {
        }

        ~FingerPrintAuth_BLL()
        {
        }

        public Task<TInfo_Anonymous_DTO> VerificatePIN(FirngerPritnAuth_DTO obj)
        {
            // The task is created cold and only begins running at oTask.Start, so callers always
            // receive a task that is already running.
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // A fresh response for each call; every failure path below writes into it through
                // InternalServerError_EN.
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza(nameof(obj) + " starting...");
                try

                {
                    // A null request and an empty pin get the same message, and the config lookup
                    // below is skipped as long as that call leaves IsOK false.
                    if (THelperValidate.TIsNull(obj)) _oResp.InternalServerError_EN("Verificar solicitud, campo en null o vèrificar que la instancia estè en el mismo servidor que el POS");
                    else if (THelperValidate.TIsNullOrEmpty(obj.pin))
                    {
                        _oResp.InternalServerError_EN("Verificar solicitud, campo en null o vèrificar que la instancia estè en el mismo servidor que el POS");
                    }
                    if (_oResp.IsOK)
                    {
                        try
                        {
                            using (var dalLocal = new ConfigSpDAL(Key))
                            {
                                (var nRC, var sMsg, var oData) = dalLocal.GetConfigSPV2();
                                if (nRC == TConstant.COD_OK)
                                {
                                    // A mismatch is not an error: with a stored pin of 1234, a
                                    // request pin of 1234 gives Data true and 0000 gives Data
                                    // false, both in an otherwise successful response. String ==
                                    // is exact ordinal equality.
                                    _oResp.Data = oData.configFingerPrint.fingerPin == obj.pin;
                                }
                                else _oResp.InternalServerError_EN(sMsg);
                            }
                        }
                        catch (Exception)
                        {
                            // Failures while reading config or comparing, such as a null
                            // configFingerPrint, land here with a fixed message and no trace,
                            // unlike the outer catch.
                            _oResp.InternalServerError_EN("Ocurriò un error al intentar validar el pin");
                        }
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Ocurriò un error al procesar la peticiòn");
                    OnTraza("Catch:" + ex.Message);
                }
                finally
                {
                    // Runs on every path, so each start trace has a matching end trace.
                    OnTraza(nameof(obj) + " end.");
                }
                return _oResp;

            });
            oTask.Start();
            return oTask;
        }

    }
}
