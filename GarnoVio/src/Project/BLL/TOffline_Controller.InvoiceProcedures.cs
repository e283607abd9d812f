/*
 * Exposes POST actions on the partial TOffline_Controller, each passing the request body to a
 * fixed, named procedure and returning what comes back, with no other logic. Every action takes
 * the same path: the posted TMasterSP_Json_Model is bound as Entity, Json is awaited with a
 * procedure name and that entity, and its result is awaited again through SimplitPOS, whose return
 * value becomes the response. The actions keep no state and do not depend on one another, so any
 * order among the invoice, detail, correlative and payment calls is left to the caller and the
 * procedures. Two names come from AppSettings.StoreProcedures; the rest are string literals.
 */
using System;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using GarnoVio.Project.Model;
using API.BasicAuth.Attributes;
using System.Net.Http;
using Microsoft.AspNetCore.Hosting;
using System.Threading.Tasks;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using System.Security.Principal;
using static GarnoVio.Project.BLL.TOffline_Controller;
using QRCoder;
using System.Drawing.Imaging;

namespace GarnoVio.Project.BLL
{
    // API
    public partial class TOffline_Controller : TBaseGeneric_Controller
    {

        #region Llenar grid
        /// <summary>
        /// Only POST requests reach these actions, so Entity always comes from the request rather
        /// than from query defaults; every action below has the same attribute pair and the same
        /// shape.
        /// </summary>
        [Route("LlenarGrid_Offline")]
        [HttpPost]
        public async Task<IActionResult> LlenarGrid_Offline(TMasterSP_Json_Model Entity)
        {
            // The procedure name is read from configuration, so changing AppSettings changes which
            // procedure this route reaches without editing code.
            return await SimplitPOS(await Json(AppSettings.StoreProcedures.CargarGrid, Entity));
        }
        #endregion

        #region Add/Editar
        [Route("Insertar_Offline")]
        [HttpPost]
        public async Task<IActionResult> Insertar_Offline(TMasterSP_Json_Model Entity)
        {
            // Like the grid route, the target comes from the Insertar setting, so inserts and
            // edits share whatever single procedure is configured there.
            return await SimplitPOS(await Json(AppSettings.StoreProcedures.Insertar, Entity));
        }
        #endregion

        #region invoice json
        [Route("TblFacturas_Insertar_Offline")]
        [HttpPost]
        public async Task<IActionResult> TblFacturas_Insertar_Offline(TMasterSP_Json_Model Entity)
        {
            // This name is a literal, so renaming the procedure means editing this string, unlike
            // the two configured names above.
            return await SimplitPOS(await Json("Tblfacturas_InsertarPublico2022", Entity));
        }
        #endregion

        #region Set json devolucion
        [Route("TblFacturas_InsertarDevolucionPublico")]
        [HttpPost]
        public async Task<IActionResult> TblFacturas_InsertarDevolucionPublico(TMasterSP_Json_Model Entity)
        {
            return await SimplitPOS(await Json("Tblfacturas_InsertarDevolucionPublico", Entity));
        }
        #endregion

        #region Get Correlative
        [Route("Get_Correlative_Offline")]
        [HttpPost]
        public async Task<IActionResult> Get_Correlative_Offline(TMasterSP_Json_Model Entity)
        {
            return await SimplitPOS(await Json("TblCorrelative_SistemaFacturacionObtener", Entity));
        }
        #endregion

        #region Insert correlative
        [Route("Insert_Correlative2022_Offline")]
        [HttpPost]
        public async Task<IActionResult> Insert_Correlative2022_Offline(TMasterSP_Json_Model Entity)
        {
            return await SimplitPOS(await Json("TblCorrelative_SistemaFacturacionInsertar", Entity));
        }
        #endregion

        #region Insert invoice correlative
        [Route("Insert_Correlative_Invoice_ComprobanteTicketId_Offline")]
        [HttpPost]
        public async Task<IActionResult> Insert_Correlative_Invoice_ComprobanteTicketId_Offline(TMasterSP_Json_Model Entity)
        {
            // The route and method say Insert, but the name passed is the ticket-id update
            // procedure, so the result is whatever that procedure returns.
            return await SimplitPOS(await Json("Update_invoice_correlative_invoicefiscal_comprobanteticketId", Entity));
        }
        #endregion

        #region Update invoice correlative
        [Route("Update_Correlative_Invoice_ComprobanteFiscalId_Offline")]
        [HttpPost]
        public async Task<IActionResult> Update_Correlative_Invoice_ComprobanteFiscalId_Offline(TMasterSP_Json_Model Entity)
        {
            // This pairs with the ticket-id action above and differs from it only in the fiscal-id
            // procedure name.
            return await SimplitPOS(await Json("Update_invoice_correlative_invoicefiscal_comprobantefiscalId", Entity));
        }
        #endregion

        #region Update correlativeId
        [Route("Update_CorrelativeId_Offline")]
        [HttpPost]
        public async Task<IActionResult> Update_CorrelativeId_Offline(TMasterSP_Json_Model Entity)
        {
            // Like the payment-method update further down, this sends the whole entity, so the
            // procedure must find the invoice key inside it.
            return await SimplitPOS(await Json("TblFacturas_ActualizarCorrelativoId", Entity));
        }
        #endregion

        #region Insert detail
        [Route("Insert_Detail_Offline")]
        [HttpPost]
        public async Task<IActionResult> Insert_Detail_Offline(TMasterSP_Json_Model Entity)
        {
            return await SimplitPOS(await Json("TblFacturas_DetalleInsertar", Entity));
        }
        #endregion

        #region Update formaspago id
        [Route("Update_FormasPago_Id_Offline")]
        [HttpPost]
        public async Task<IActionResult> Update_FormasPago_Id_Offline(TMasterSP_Json_Model Entity)
        {
            return await SimplitPOS(await Json("TblFacturas_ActualizarFormaPagoId", Entity));
        }
        #endregion

        #region Devolucion Detalle
        [Route("TblFacturasDetallePendienteDevolucion")]
        [HttpPost]
        public async Task<IActionResult> TblFacturasDetallePendienteDevolucion(TMasterSP_Json_Model Entity)
        {
            // The route, method and procedure share one name here, so the endpoint maps directly
            // to the procedure.
            return await SimplitPOS(await Json("TblFacturasDetallePendienteDevolucion", Entity));
        }
        #endregion

        #region Deposite Control
        [Route("TblDepositeControl_Inserta_Offline")]
        [HttpPost]
        public async Task<IActionResult> TblDepositeControl_Inserta_Offline(TMasterSP_Json_Model Entity)
        {
            return await SimplitPOS(await Json("TblDepositeControl_Inserta", Entity));
        }
        #endregion

        #region Facturacion fiscal
        [Route("ejecutar_facturacionfiscal")]
        [HttpPost]
        public async Task<IActionResult> ejecutar_facturacionfiscal(TMasterSP_Json_Model Entity)
        {
            // Despite the route name, this action only passes the entity to the procedure named
            // for pending fiscal invoices to send, and returns its result.
            return await SimplitPOS(await Json("TblFacturas_FacturacionFiscalObtienePendienteEnviar", Entity));
        }
        #endregion

        #region Parametros
        [Route("get_token_events_parameter")]
        [HttpPost]
        public async Task<IActionResult> get_token_events_parameter(TMasterSP_Json_Model Entity)
        {
            // Reads parameters through a procedure named as an insert variant with a getjson
            // suffix, so the response shape is set by that procedure.
            return await SimplitPOS(await Json("tbl_parametrosempresainsertar2_getjson", Entity));
        }
        #endregion

        #region Unificacion
        [Route("ProcesoUnificacionPadre")]
        [HttpPost]
        public async Task<IActionResult> ProcesoUnificacionPadre(TMasterSP_Json_Model Entity)
        {
            // This passes the same CargarGrid setting as LlenarGrid_Offline, so given the same
            // input both routes make identical Json and SimplitPOS calls.
            return await SimplitPOS(await Json(AppSettings.StoreProcedures.CargarGrid, Entity));
        }
        #endregion
    }
}
