/*
 * Gives API controllers shared helpers: reading the caller key from HttpContext.Items, building
 * 400-style error payloads, turning a TInfo_Anonymous_DTO or plain object into a status-code
 * result, reading the request language and keeping a per-action trace. The parameterless
 * TReturnHttpAnonymous reads the _oResp field, so a derived action has to fill that field before
 * calling it.
 */
using Microsoft.AspNetCore.Mvc;
using System;

using GarnoVio;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using Newtonsoft.Json;
using System.Net;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Base for controllers that take the caller's key from HttpContext.Items["clientId"], which the
    /// BasicAuthorize filter fills before the action runs.
    /// </summary>
    public abstract class TBaseGeneric_Controller : Controller
    {
        /// <summary>
        /// Each controller instance starts with an empty DTO here.
        /// </summary>
        public TInfo_Anonymous_DTO _oResp = new TInfo_Anonymous_DTO();

        protected TBaseGeneric_Controller()
        {

        }



        string sKey = "";
        public string Key
        {
            get { return sKey; }
            set { sKey = value; }
        }

        /// <summary>
        /// Returns the key without storing it. A missing item makes ToString throw on null, and an
        /// empty one fails validation. Both surface as a plain Exception "Credenciales incorrectas"
        /// with no inner exception, so the caller never sees which case happened.
        /// </summary>
        protected string GetAuthKey()
        {
            string sKeys = "";

            try
            {
                sKeys = this.HttpContext.Items["clientId"].ToString();

                if (THelperValidate.TIsNullOrEmpty(sKeys))
                    throw new Exception("Credenciales incorrectas");
            }
            catch (Exception )
            {
                throw new Exception("Credenciales incorrectas");
            }

            return sKeys;
        }

        /// <summary>
        /// Same check as GetAuthKey, but the result goes into Key. The assignment runs before
        /// validation, so an empty value is left in Key when it throws. A missing item throws
        /// first, and Key keeps its prior value.
        /// </summary>
        protected void AuthKey()
        {
            try
            {

                Key = this.HttpContext.Items["clientId"].ToString();

                if (THelperValidate.TIsNullOrEmpty(Key))
                    throw new Exception("Credenciales incorrectas");
            }
            catch (Exception)
            {
                throw new Exception("Credenciales incorrectas");
            }
        }



        /// <summary>
        /// Returns only the status DTO, tagged Alerta; with the defaults that is error 1, the
        /// default message and 400.
        /// </summary>
        protected virtual TInfoEstatus_DTO TInfo_ModelStateInvalid(int nError = 1, string sMensaje = "El modelo del objeto no es valido", System.Net.HttpStatusCode oStatusCode = System.Net.HttpStatusCode.BadRequest)
        {
            return new TInfoEstatus_DTO(nError, sMensaje, oStatusCode, TTypeError.Alerta, "");
        }

        /// <summary>
        /// Tags the status Warning, not Alerta. The local _oResp shadows the field, so the
        /// controller's own _oResp is left unchanged.
        /// </summary>
        protected virtual TInfo_Anonymous_DTO TModelStateInvalid(int nError = 1, string sMensaje = "El modelo del objeto no es valido", System.Net.HttpStatusCode oStatusCode = System.Net.HttpStatusCode.BadRequest)
        {
            TInfo_Anonymous_DTO _oResp = new TInfo_Anonymous_DTO(oStatusCode, new Object());
            _oResp.Data = new TInfoEstatus_DTO(nError, sMensaje, oStatusCode, TTypeError.Warning, "");
            return _oResp;
        }


        protected virtual IActionResult TReturnHttpAnonymous()
        {
            return StatusCode((int)this._oResp.StatusCode, _oResp.Data);
        }

        protected virtual IActionResult TReturnHttpAnonymous(TInfo_Anonymous_DTO obj)
        {
            return StatusCode((int)obj.StatusCode, obj.Data);
        }

        /// <summary>
        /// The status comes from nStatusCode, not obj.StatusCode: passing 200 with an obj holding
        /// 400 sends 200.
        /// </summary>
        protected virtual IActionResult TReturnHttpAnonymous(int nStatusCode,  TInfo_Anonymous_DTO obj)
        {          
            return StatusCode(nStatusCode, obj.Data);
        }


        protected virtual IActionResult TReturnHttpAnonymous(int nStatusCode, Object oData)
        {
            return StatusCode(nStatusCode, oData);
        }

        protected virtual IActionResult TReturnHttpAnonymous(HttpStatusCode oStatusCode, Object oData)
        {
            return StatusCode((int)oStatusCode, oData);
        }

        /// <summary>Language of the request: query "lang", "ES" when absent (as the actions' lang = "ES").</summary>
        protected string GetLang()
        {
            string sLang = Request?.Query["lang"];
            return string.IsNullOrEmpty(sLang) ? "ES" : sLang;
        }

        /// <summary>Trace of the running action: OnTraza starts it under the action's name, OnMsgBox adds an error to it and to the error log.</summary>
        public TTraza_DTO Traza { get; set; }

        /// <summary>
        /// CallerMemberName fills sMetodo, so an action named Post calling OnTraza() gets a trace
        /// labelled "Post". Each call replaces the previous trace.
        /// </summary>
        protected void OnTraza([System.Runtime.CompilerServices.CallerMemberName] string sMetodo = "")
        {
            Traza = new TTraza_DTO(sMetodo);
        }

        protected void OnMsgBox(string sMensaje)
        {
            if (Traza == null)
                Traza = new TTraza_DTO();
            Traza.OnTraza(sMensaje);
            GarnoVio.Package.UTIL.THelperLog.LogWrite("Error - ", sMensaje, true, true);
        }
    }

}
