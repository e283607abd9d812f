/*
 * An abstract ASP.NET Core controller base that turns the package's status-carrying result
 * wrappers into HTTP responses, reads a request key from HttpContext.Items, and keeps a
 * per-request trace. Each result helper reads a status code, either from the wrapper's Info or
 * from the wrapper itself, and sends Data with 200 on success. On failure it pairs that code with
 * one of several error-body shapes: Info as a whole, TAuxErrMess_DTO, TAuxErrMess2_DTO,
 * TMessage_DTO or a sale-specific DTO. Tracing runs in order: InicializarTraza or OnTraza creates
 * the trace, OnTraza appends to it, and SaveT writes it to a SQLite table. The public _oResp field
 * carries status and data for the parameterless anonymous response.
 */
using System;
using System.Data;
using Microsoft.AspNetCore.Mvc;
using System.Net.Http;
using System.Net;
using System.ComponentModel.DataAnnotations;
using System.Data.Common;
using System.Net.Http.Headers;
using GarnoVio.Package;
using Microsoft.AspNetCore.Http;
using System.Data.SqlClient;
using System.Management;
using static System.String;
using QRCoder;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;

namespace GarnoVio.SimplitPOS.Util
{
    /// <summary>
    /// BaseGeneric_Controller heredado de la Clase Controller de Asp.Net
    /// </summary>
    public abstract class BaseGeneric_Controller : Controller
    {
        /// <summary>
        /// Trace for the current controller instance; it stays null until InicializarTraza or
        /// OnTraza creates it, and SaveT writes whatever it then holds.
        /// </summary>
        private TTraza_DTO _oTraza;
        /// <summary>
        /// Response holder for anonymous endpoints: subclasses fill its StatusCode and Data, and
        /// the parameterless TReturnHttpAnonymous sends them unchanged.
        /// </summary>
        public TInfo_Anonymous_DTO _oResp = new TInfo_Anonymous_DTO();

        protected BaseGeneric_Controller() : base() { }
        public TTraza_DTO Traza
        {
            get { return _oTraza; }
            set { _oTraza = value; }
        }
        /// <summary>
        /// Reads the key stored in HttpContext.Items under HEADER_KEY.
        /// </summary>
        protected string GetAuthKey()
        {
            string sId = "";
            // Every failure inside the try becomes ERR_704: a missing item makes ToString throw on
            // null, and the ERR_701 thrown for an empty value is itself caught and replaced, so
            // callers never see ERR_701.
            try
            {
                sId = HttpContext.Items[ConstSisSis.HEADER_KEY].ToString();
                if (THelperValidate.TIsNullOrEmpty(sId))
                    throw new Exception(ConstSisSisSP.ERR_701);
            }
            catch (Exception)
            {
                throw new Exception(ConstSisSisSP.ERR_704);
            }
            return sId;
        }

        /// <summary>
        /// LIST
        /// </summary>
        protected virtual IActionResult ReturnHttp<T, U>(TListGeneric_DTO<T, U> obj)
            where T : TInfoEstatus_DTO, new()
            where U : class, new()
        {
            // The check compares integer values, so only 200 counts as success and sends Data
            // alone; any other code sends the whole Info object as the body, e.g. Info.StatusCode
            // 404 gives a 404 whose JSON is Info itself.
            if ((int)obj.Info.StatusCode == (int)HttpStatusCode.OK)
                return Ok(obj.Data);
            else
                return StatusCode((int)obj.Info.StatusCode, obj.Info);
        }
        protected virtual IActionResult ReturnHttp<T, U>(TClassGeneric_DTO<T, U> obj)
            where T : TInfoEstatus_DTO, new()
            where U : class, new()
        {
            if ((int)obj.Info.StatusCode == (int)HttpStatusCode.OK)
                return Ok(obj.Data);
            else
                return StatusCode((int)obj.Info.StatusCode, obj.Info);
        }
        /// <summary>
        /// 200 sends Data, 404 builds its body from the wrapper's own Error and Mensaje, 304 sends
        /// an empty 304 because that status carries no body, and every other code sends Info's
        /// Error and Mensaje.
        /// </summary>
        protected virtual IActionResult ReturnHttpI<T, U>(TClassGeneric_DTO<T, U> obj)
            where T : TInfoEstatus_DTO, new()
            where U : class, new()
        {
            switch ((int)obj.Info.StatusCode)
            {
                case (int)HttpStatusCode.OK:
                    return Ok(obj.Data);
                case (int)HttpStatusCode.NotFound:
                    return NotFound(new TAuxErrMess_DTO(obj.Error, obj.Mensaje));
                case (int)HttpStatusCode.NotModified:
                    return new StatusCodeResult(304);
                default:
                    return StatusCode((int)obj.Info.StatusCode, new TAuxErrMess_DTO(obj.Info.Error, obj.Info.Mensaje));
            }
        }
        /// <summary>
        /// Same mapping as the single-object version but with no 304 branch, so a 304 here falls to
        /// the default and gets an error body.
        /// </summary>
        protected virtual IActionResult ReturnHttpI<T, U>(TListGeneric_DTO<T, U> obj)
            where T : TInfoEstatus_DTO, new()
            where U : class, new()
        {
            switch ((int)obj.Info.StatusCode)
            {
                case (int)HttpStatusCode.OK:
                    return Ok(obj.Data);
                case (int)HttpStatusCode.NotFound:
                    return NotFound(new TAuxErrMess_DTO(obj.Error, obj.Mensaje));
                default:
                    return StatusCode((int)obj.Info.StatusCode, new TAuxErrMess_DTO(obj.Info.Error, obj.Info.Mensaje));
            }
        }
        /// <summary>
        /// U is constrained to DataSet, so on success the whole DataSet is serialized as the body.
        /// </summary>
        protected virtual IActionResult ReturnHttpDataSet<T, U>(TClassGeneric_DTO<T, U> obj)
            where T : TInfoEstatus_DTO, new()
            where U : DataSet, new()
        {
            if ((int)obj.Info.StatusCode == (int)HttpStatusCode.OK)
                return Ok(obj.Data);
            else
                return StatusCode((int)obj.Info.StatusCode, obj.Info);
        }
        /// <summary>
        /// Success sends the fixed SIS_MSG_EXITO text rather than any data; failure sends the
        /// status object unchanged.
        /// </summary>
        protected virtual IActionResult ReturnHttp(TInfoEstatus_DTO obj)
        {
            if ((int)obj.StatusCode == (int)HttpStatusCode.OK)
                return Ok(ConstSisSisSP.SIS_MSG_EXITO);
            else
                return StatusCode((int)obj.StatusCode, obj);
        }


        protected virtual IActionResult TReturnHttp<T, U>(TClassGeneric_DTO<T, U> obj)
            where T : TInfoEstatus_DTO, new()
            where U : class, new()
        {
            if ((int)obj.Info.StatusCode == (int)HttpStatusCode.OK)
                return Ok(obj.Data);
            else
                return StatusCode((int)obj.Info.StatusCode, obj.Info);
        }

        /// <summary>
        /// Unlike TReturnHttp, the error body is a TAuxErrMess_DTO built from the wrapper's own
        /// Error and Mensaje, not from Info.
        /// </summary>
        protected virtual IActionResult TReturnHttpV3<T, U>(TClassGeneric_DTO<T, U> obj)
            where T : TInfoEstatus_DTO, new()
            where U : class, new()
        {
            if ((int)obj.Info.StatusCode == (int)HttpStatusCode.OK)
                return Ok(obj.Data);
            else
                return StatusCode((int)obj.Info.StatusCode, new TAuxErrMess_DTO(obj.Error, obj.Mensaje));
        }

        /// <summary>
        /// There is no branch for 200: a 304 has ERR_100 and its message written into obj, which is
        /// then sent whole, while any other code, 200 included, gets a TAuxErrMess2_DTO body. The
        /// caller's obj keeps the overwritten fields afterwards.
        /// </summary>
        protected virtual IActionResult TReturnHttp(TInfoEstatus_DTO obj)
        {
            if ((int)obj.StatusCode == (int)HttpStatusCode.NotModified)
            {
                obj.Error = ConstSisSisSP.ERR_100;
                obj.Mensaje = ConstSisSisSP.ERR_100_MESS;
                return StatusCode((int)obj.StatusCode, obj);
            }
            else
                return StatusCode((int)obj.StatusCode, new TAuxErrMess2_DTO(obj.Error, obj.Mensaje));
        }
        /// <summary>
        /// Sends the code as given with a TAuxErrMess2_DTO body, whatever that code is.
        /// </summary>
        protected virtual IActionResult TReturnHttpV2(TInfoEstatus_DTO obj)
        {
            return StatusCode((int)obj.StatusCode, new TAuxErrMess2_DTO(obj.Error, obj.Mensaje));
        }
        /// <summary>
        /// 409 Conflict uses the TAuxErrMess2_DTO shape and every other non-200 code uses
        /// TAuxErrMess_DTO, both filled from Info.
        /// </summary>
        protected virtual IActionResult TReturnHttpI<T, U>(TClassGeneric_DTO<T, U> obj)
            where T : TInfoEstatus_DTO, new()
            where U : class, new()
        {
            switch ((int)obj.Info.StatusCode)
            {
                case (int)HttpStatusCode.OK:
                    return Ok(obj.Data);
                case (int)HttpStatusCode.Conflict:
                    return StatusCode((int)obj.Info.StatusCode, new TAuxErrMess2_DTO(obj.Info.Error, obj.Info.Mensaje));
                default:
                    return StatusCode((int)obj.Info.StatusCode, new TAuxErrMess_DTO(obj.Info.Error, obj.Info.Mensaje));
            }
        }
        /// <summary>
        /// Adds a 302 branch that sends Data with the 302 code, so the client gets the payload
        /// along with the redirect status; no Location header is set here.
        /// </summary>
        protected virtual IActionResult TReturnHttpISale<T, U>(TClassGeneric_DTO<T, U> obj)
            where T : TInfoEstatus_DTO, new()
            where U : class, new()
        {
            switch ((int)obj.Info.StatusCode)
            {
                case (int)HttpStatusCode.OK:
                    return Ok(obj.Data);
                case (int)HttpStatusCode.Redirect:
                    return StatusCode((int)HttpStatusCode.Redirect, obj.Data);
                case (int)HttpStatusCode.Conflict:
                    return StatusCode((int)obj.Info.StatusCode, new TAuxErrMess2_DTO(obj.Info.Error, obj.Info.Mensaje));
                default:
                    return StatusCode((int)obj.Info.StatusCode, new TAuxErrMess_DTO(obj.Info.Error, obj.Info.Mensaje));
            }
        }
        /// <summary>
        /// A Mensaje equal to "" is replaced in obj.Info with ERR_100_UP_MESS before the body is
        /// built, while a null Mensaje is left as it is. For example, a 409 with an empty Mensaje
        /// returns TAuxErrMess2_DTO(Error, ERR_100_UP_MESS).
        /// </summary>
        protected virtual IActionResult TReturnHttpI<T, U>(TListGeneric_DTO<T, U> obj)
            where T : TInfoEstatus_DTO, new()
            where U : class, new()
        {
            switch ((int)obj.Info.StatusCode)
            {
                case (int)HttpStatusCode.OK:
                    return Ok(obj.Data);
                case (int)HttpStatusCode.Conflict:
                    if (obj.Info.Mensaje == "")
                        obj.Info.Mensaje = ConstSisSisSP.ERR_100_UP_MESS;
                    return StatusCode((int)obj.Info.StatusCode, new TAuxErrMess2_DTO(obj.Info.Error, obj.Info.Mensaje));
                default:
                    if (obj.Info.Mensaje == "")
                        obj.Info.Mensaje = ConstSisSisSP.ERR_100_UP_MESS;
                    return StatusCode((int)obj.Info.StatusCode, new TAuxErrMess_DTO(obj.Info.Error, obj.Info.Mensaje));
            }
        }

        /// <summary>
        /// The H variants read StatusCode, Error and Mensaje from the wrapper itself, so Info's
        /// values play no part in the response.
        /// </summary>
        protected virtual IActionResult TReturnHttpH<T, U>(TListGeneric_DTO<T, U> obj)
            where T : TInfoEstatus_DTO, new()
            where U : class, new()
        {
            if ((int)obj.StatusCode == (int)HttpStatusCode.OK)
                return Ok(obj.Data);
            else
                return StatusCode((int)obj.StatusCode, new TAuxErrMess_DTO(obj.Error, obj.Mensaje));
        }

        protected virtual IActionResult TReturnHttpH<T, U>(TClassGeneric_DTO<T, U> obj)
            where T : TInfoEstatus_DTO, new()
            where U : class, new()
        {
            if ((int)obj.StatusCode == (int)HttpStatusCode.OK)
                return Ok(obj.Data);
            else
                return StatusCode((int)obj.StatusCode, new TAuxErrMess_DTO(obj.Error, obj.Mensaje));
        }

        /// <summary>
        /// Takes the code and the error text from Info, and sends a TAuxErrMess_DTO for any code
        /// other than 200.
        /// </summary>
        protected virtual IActionResult TReturnHttpHI<T, U>(TClassGeneric_DTO<T, U> obj)
            where T : TInfoEstatus_DTO, new()
            where U : class, new()
        {

            if ((int)obj.Info.StatusCode == (int)HttpStatusCode.OK)
                return Ok(obj.Data);
            else
                return StatusCode((int)obj.Info.StatusCode, new TAuxErrMess_DTO(obj.Info.Error, obj.Info.Mensaje));
        }

        /// <summary>
        /// TCreated, TGenericResp and ReturnHttpI send the object's code as given, 200 included,
        /// always with a TAuxErrMess_DTO body.
        /// </summary>
        protected virtual IActionResult TCreated(TInfoEstatus_DTO obj)
        {
            return StatusCode((int)obj.StatusCode, new TAuxErrMess_DTO(obj.Error, obj.Mensaje));
        }

        /// <summary>
        /// Adds obj.Cadena as a third field of the body.
        /// </summary>
        protected virtual IActionResult TCreatedDwPath(TInfoEstatus_DTO obj)
        {
            return StatusCode((int)obj.StatusCode, new TAuxErrMessDwPath_DTO(obj.Error, obj.Mensaje, obj.Cadena));
        }
        protected virtual IActionResult TGenericResp(TInfoEstatus_DTO obj)
        {
            return StatusCode((int)obj.StatusCode, new TAuxErrMess_DTO(obj.Error, obj.Mensaje));
        }

        protected virtual IActionResult ReturnHttpI(TInfoEstatus_DTO obj)
        {
            return StatusCode((int)obj.StatusCode, new TAuxErrMess_DTO(obj.Error, obj.Mensaje));
        }
        protected virtual IActionResult TReturnHttp<T, U>(TListGeneric_DTO<T, U> obj)
            where T : TInfoEstatus_DTO, new()
            where U : class, new()
        {
            if ((int)obj.Info.StatusCode == (int)HttpStatusCode.OK)
                return Ok(obj.Data);
            else
                return StatusCode((int)obj.Info.StatusCode, obj.Info);
        }

        /// <summary>
        /// Success returns an empty 200; failure sends only the message text inside a TMessage_DTO.
        /// </summary>
        protected virtual IActionResult TReturnHttpMessage(TInfoEstatus_DTO obj)
        {
            if ((int)obj.StatusCode == (int)HttpStatusCode.OK)
                return Ok();
            else
                return StatusCode((int)obj.StatusCode, new TMessage_DTO(obj.Mensaje));
        }
        /// <summary>
        /// Success returns Mensaje itself as the body, and failure wraps it in a TMessage_DTO.
        /// </summary>
        protected virtual IActionResult TReturnHttpMessageV2(TInfoEstatus_DTO obj)
        {
            if ((int)obj.StatusCode == (int)HttpStatusCode.OK)
                return Ok(obj.Mensaje);
            else
                return StatusCode((int)obj.StatusCode, new TMessage_DTO(obj.Mensaje));
        }

        /// <summary>
        /// Always answers 500 with only the exception's Message, so the stack trace and any inner
        /// exceptions are not sent.
        /// </summary>
        protected virtual IActionResult TInternalServerError(Exception ex)
        {
            return StatusCode((int)HttpStatusCode.InternalServerError, new TMessage_DTO(ex.Message));
        }

        /// <summary>
        /// Replaces any existing trace, so earlier entries are lost unless SaveT ran first.
        /// </summary>
        protected void InicializarTraza()
        {
            Traza = new TTraza_DTO();
        }
        protected void InicializarTraza(string sMetodo)
        {
            Traza = new TTraza_DTO(sMetodo);
        }
        /// <summary>
        /// Creates a trace on first use, so messages can be added without an earlier
        /// InicializarTraza call.
        /// </summary>
        protected void OnTraza(string sMensaje)
        {
            if (Traza == null)
                Traza = new TTraza_DTO();
            Traza.OnTraza(sMensaje);
        }
        /// <summary>
        /// Writes to the default SQLite database TFuncSP.BDSQLITE.
        /// </summary>
        protected void SaveT()
        {
            this.SaveT(TFuncSP.BDSQLITE);
        }
        /// <summary>
        /// The table is created or checked first, and the insert runs only when the helper reports
        /// Error 0. The catch discards every exception thrown inside the try, so saving the trace
        /// never fails the request.
        /// </summary>
        protected void SaveT(String sBD)
        {
            TIDBMSQLite _oDBMSQLite = new TDBMSQLite();
            try
            {
                _oDBMSQLite.CreateTable<TTraza_DTO>(sBD, true, ExtBDSqlite.Traza);

                if (_oDBMSQLite.Error == 0)
                {
                    _oDBMSQLite.Insert<TTraza_DTO>(sBD, Traza, false, ExtBDSqlite.Default);
                }
            }
            catch { }
            finally { _oDBMSQLite = null; }
        }

        /// <summary>
        /// ANONYMOUS
        /// </summary>
        protected virtual IActionResult TReturnHttpAnonymous()
        {
            // Depends on the shared _oResp, so its StatusCode and Data must be set before this is
            // called.
            return StatusCode((int)_oResp.StatusCode, _oResp.Data);
        }

        protected virtual IActionResult TReturnHttpAnonymous(TInfo_Anonymous_DTO obj)
        {
            return StatusCode((int)obj.StatusCode, obj.Data);
        }
        /// <summary>
        /// The code passed in is sent instead of obj.StatusCode.
        /// </summary>
        protected virtual IActionResult TReturnHttpAnonymous(int nStatusCode, TInfo_Anonymous_DTO obj)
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
        protected virtual void ClearLicenseSqlite()
        {
            TIDBMSQLite _oDBMSQLite = new TDBMSQLite();
            try
            {
                string sql = "delete FROM License";
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds a sale-specific body from Error, Mensaje, MensajeDev, Cadena and Aux, sent with
        /// the object's own code.
        /// </summary>
        protected virtual IActionResult TGenericSale(TInfoEstatus_DTO obj)
        {
            return StatusCode((int)obj.StatusCode, new TAuxErrMessMessDevCodeSaleAux_DTO(obj.Error, obj.Mensaje, obj.MensajeDev, obj.Cadena, obj.Aux));
        }


    }
}
