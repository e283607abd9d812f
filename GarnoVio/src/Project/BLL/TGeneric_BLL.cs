/*
 * Handles a POST to api/TGeneric and also makes outgoing JSON calls to other services. The
 * controller builds a TGeneric_BLL and awaits its TPost, which checks the payload and decrypts it.
 * When the method name is PRINT, TPost stores the merchant it carries. Save_GarnoVioSale_SQLite
 * replaces the shared _oResp field, so for PRINT calls the response returned is the one the save
 * built. InvokeInternalApi is separate: it sends a GET, POST or PUT with Basic credentials and
 * returns the code, message, body and HTTP status as a tuple.
 */
using System;
using System.Data.SqlClient;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using API.BasicAuth.Attributes;

using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

using Newtonsoft.Json;

using GarnoVio.Package;
using GarnoVio.Package.Api;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.BLL
{
    public class TGeneric_BLL : TBase_GarnoVioProject
    {
        public TGeneric_BLL() { }

        public TGeneric_BLL(string sKey)
            : base(sKey)
        {
        }

        public TGeneric_BLL(string sKey, string sLang) : base(sKey, sLang)
        {
        }

        /// <summary>
        /// iOK and sError change only when the call fails or throws, so callers should judge
        /// success by isOK, not by iOK.
        /// </summary>
        public (int iOK, string sError, string sResultJson, HttpStatusCode e, bool isOK) InvokeInternalApi(string sKey, string sUrl, TGeneric_Model oJson, string sType)
        {
            int iCodeResult = (int)eHttpCodeExtend.eInternalServerError;
            string sMessageResult = "";
            string strJsonResult = "";
            HttpStatusCode iHttpCodeResult = HttpStatusCode.InternalServerError;

            TInvokeWS_45 oWS = new TInvokeWS_45();
            try
            {
                oWS.ContentType = GarnoVioContentType.application_json;
                oWS.Url = sUrl;
                oWS.TypeAuthorizationWS = TypeAuthorizationWS.Basic;
                // The credential is sKey as the user and "X" as the password, Base64-encoded; for
                // sKey "abc" the encoded text is "abc:X".
                oWS.AuthorizationWS = Convert.ToBase64String(Encoding.UTF8.GetBytes(sKey + ":X"));
                oWS.TypeRequestDataWS = TypeRequestDataWS.asjson;
                oWS.TypeResponseDataWS = TypeResponseDataWS.asjson;
                oWS.ServerCertificateCustomValidation = true;

                // Only post and put carry a body; get sends no request text.
                if (sType == "post" || sType == "put")
                {
                    oWS.StrRequest = THelperJson.TSerializeObjectOrDefault(oJson);
                }

                switch (sType)
                {
                    case "get": oWS.Get(); break;
                    case "post": oWS.Post(); break;
                    case "put": oWS.Put(); break;
                }

                iHttpCodeResult = oWS.HttpCode;
                strJsonResult = oWS.StrResponse;

                // The wrapper's error code and message replace the defaults only on failure.
                if (!oWS.IsOK)
                {
                    SetResult(oWS.Error, oWS.Mensaje, ref iCodeResult, ref sMessageResult);
                }
            }
            catch (Exception ex)
            {
                SetResult((int)eHttpCodeExtend.eInternalServerError, ex.Message, ref iCodeResult, ref sMessageResult);
            }
            finally
            {
                oWS.Dispose();
                oWS = null;
            }

            // isOK is true only for 200 or 201, so a 204 reply counts as not OK.
            return (iCodeResult, sMessageResult, strJsonResult, iHttpCodeResult, iHttpCodeResult == HttpStatusCode.OK || iHttpCodeResult == HttpStatusCode.Created);
        }

        public Task<TInfo_Anonymous_DTO> TPost(TGeneric_Model oJson)
        {
            // The task is created cold and only runs once Start is called below.
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                    // The checks form an else-if chain, so only the first problem found is
                    // recorded.
                    if (THelperValidate.TIsNull(oJson))
                    {
                        _oResp.InternalServerError_EN((int)eError.eInvalidData, "json");
                    }
                    else if (THelperValidate.TIsNullOrEmpty(oJson.method))
                    {
                        _oResp.InternalServerError(eError.eInvalidData);
                    }
                    else if (THelperValidate.TIsNullOrEmpty(oJson.json))
                    {
                        _oResp.InternalServerError_EN((int)eError.eInvalidData, "json");
                    }

                    // Decryption and saving run only if no check marked the response as an error.
                    if (_oResp.IsOK)
                    {
                        try
                        {
                            // Decryption runs first, before the method name is read and before the
                            // save reads the payload.
                            oJson.OnDecrypt();

                            // Upper-casing lets "print" and "Print" match; any other method leaves
                            // the response unchanged.
                            string sMethod = oJson.method.ToUpper();

                            if (sMethod == "PRINT")
                            {
                                Save_GarnoVioSale_SQLite(oJson);
                            }
                        }
                        catch (Exception ex)
                        {
                            _oResp.InternalServerError_EN("TPost - " + ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("TPost - " + ex.Message);
                }

                return _oResp;
            });

            oTask.Start();
            return oTask;
        }

        public void ImpTraza(String sMensaje)
        {
        }

        ~TGeneric_BLL() { }

        public void Save_GarnoVioSale_SQLite(TGeneric_Model oJson)
        {
            // This replaces the response held by the caller, so TPost returns this object.
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                // The response starts as OK so the finally block can tell whether any later step
                // recorded an error.
                _oResp.OK();

                TMerchant_Model oModel = oJson.GetObject<TMerchant_Model>();

                if (THelperValidate.TIsNull(oModel))
                {
                    _oResp.InternalServerError_EN((int)eError.eInvalidData, "oJson.GetObject<TMerchant_Model>()");
                }
                else
                {
                    // A failed insert is the response's error.
                    var (code, message) = THelperApp.TInsertMerchant(oModel);
                    // A return code of 0 means the insert succeeded; any other value is passed
                    // through with its message.
                    if (code != 0)
                        _oResp.InternalServerError_EN(code, message);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN((int)eError.eExceptionController, ex.Message);
            }
            finally
            {
                // The success message is set only when no error was recorded.
                if (_oResp.IsOK)
                {
                    _oResp.OK_EN("");
                }
            }
        }

        /// <summary>
        /// Writes both outputs together so the code and message always come from the same failure.
        /// </summary>
        private static void SetResult(int iCode, string sMessage, ref int iCodeResult, ref string sMessageResult)
        {
            iCodeResult = iCode;
            sMessageResult = sMessage;
        }
    }

    /// <summary>
    /// All requests need Basic authorization and are subject to the AllowAllHeaders CORS policy.
    /// </summary>
    [BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    [Route("api/TGeneric")]
    public class TGeneric_Controller : TBaseGeneric_Controller
    {
        public TGeneric_Controller() { }

        [HttpPost]
        [Route("")]
        public async Task<IActionResult> TPost([FromBody] Model.TGeneric_Model oJson)
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                // The using block disposes the BLL only after the awaited task has finished.
                using (var _oBLL = new TGeneric_BLL())
                {
                    _oResp = await _oBLL.TPost(oJson);
                }
            }
            catch (Exception ex)
            {
                // If the task throws, the response created at the start of this method carries the
                // error instead.
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous(_oResp);
        }

        ~TGeneric_Controller() { }
    }
}
