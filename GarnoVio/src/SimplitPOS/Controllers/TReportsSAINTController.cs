/*
 * Exposes two report-format endpoints, and each reads a per-request key through GetAuthKey.
 * ValidateFormat checks the body, then gives its App, FormatName, Ext and Crypt values to a
 * TReportsSAINT_BLL built with that key. UpdateFormat passes the key to InitDBDAL.UpdateNewFormat.
 * Every exception in either action becomes a fatal internal server error with a fixed message, and
 * both actions return through TReturnHttp.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.BLL;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.PelvavexPOS.Model;

namespace GarnoVio.SimplitPOS.Controllers
{
    [BasicAuthorize("")]
    [Route("api/ReportsSAINT")]
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    public class TReportsSAINTController : BaseGeneric_Controller
    {
        public TReportsSAINTController() { }

        #region ValidateFormat
        /// <summary>
        /// Valida formato que regresa SAINT.
        /// </summary>
        [Route("ValidateFormat"), HttpPost]
        public async Task<IActionResult> ValidateFormat([FromBody]TValidateFormat obj)
        {
            TInfoEstatus_DTO oTInfo = new TInfoEstatus_DTO();

            try
            {
                #region Datos Requeridos
                // Runs before the key is read, so a null body is dealt with ahead of any BLL work.
                // If this throws, the catch below reports a fatal error. The error text is built
                // from the layer, controller, action and body.
                THelperValidate.TIsNullEx(obj, THelperErrorController.TErrorPropiedades("CLTR", "TReportSAINT", "ValidateFormat", obj));
                #endregion

                // The key goes into a variable named as a connection string and becomes the BLL
                // constructor argument.
                string sConnLS = GetAuthKey();

                using (TReportsSAINT_BLL BLL = new TReportsSAINT_BLL(sConnLS))
                {
                    oTInfo = await BLL.ValidateFormat(obj.App, obj.FormatName, obj.Ext, obj.Crypt);
                }
            }
            catch (Exception ex)
            {
                // The exception detail is dropped, so the client sees only the fixed message with
                // a fatal error type.
                oTInfo.InternalServerError("Error Interno del Servidor", TTypeError.Fatal, "");
            }

            return TReturnHttp(oTInfo);
        }

        #endregion

        #region Actualiza formatos
        /// <summary>
        /// Formato global nuevo.
        /// </summary>
        /// <returns>
        /// true/false.
        /// </returns>
        /// <remarks>
        /// Permite se global 
        /// </remarks>
        [Route("UpdateFormat"), HttpGet]
        public async Task<IActionResult> UpdateFormat()
        {
            TInfoEstatus_DTO oTInfo = new TInfoEstatus_DTO();

            try
            {
                using (InitDBDAL DAL = new InitDBDAL())
                {
                    // The call's result is not read, so unless an exception occurs the response
                    // carries the freshly constructed status object.
                    DAL.UpdateNewFormat(GetAuthKey());
                }

            }
            catch (Exception ex)
            {
                oTInfo.InternalServerError("Error Interno del Servidor", TTypeError.Fatal, "");
            }

            return TReturnHttp(oTInfo);
        }
        #endregion

        #region Destructor
        /// <summary>
        /// The finalizer body is empty, so it adds no cleanup beyond what the using blocks already
        /// dispose.
        /// </summary>
        ~TReportsSAINTController()
        {
        }

        #endregion
    }
}
