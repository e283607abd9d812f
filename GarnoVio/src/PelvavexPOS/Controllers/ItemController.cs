using System;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using static GarnoVio.SimplitPOS.Model.ItemModel;
using GarnoVio.PelvavexPOS.Util;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.PelvavexPOS.Controllers
{
    /// <summary>
    /// All actions share the basic-auth filter, the CORS policy and the JSON content type declared
    /// on the class.
    /// </summary>
    [Route("api/Item")]
    [BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    [Produces("application/json")]
    public class ItemController : BaseGeneric_Controller
    {
        #region constructor 
        public ItemController() { } 
        #endregion

        #region GetProduct
        /// <summary>
        /// Get detalle del producto basico  pelvavexpos
        /// </summary>
        /// <param name="id" cref="string">Id del producto()</param>
        /// <param name="type" cref="int">tipo de prodducto</param>
        /// <param name="boffice" cref="string">
        /// Unidad Empesarial de Base por defecto
        ///</param>
        /// <returns>Json</returns>Response
        [HttpGet]
        [Route("{id}/type/{type}")]
        /// <response code="400">Parametros inválidos(revisar trazabilidad)</response>             
        public async Task<IActionResult> GetItem(string id,int type, string boffice="00000")
        {
            // Created before the try so the catch always has a DTO to write the exception status
            // into, even when the data call throws before assigning a result.
            var w = new TClassGeneric_DTO<TInfoEstatus_DTO, GetProduct>();
            try
            {
                
                // The DAL is disposed when the call ends, also on exception, so each request opens
                // and releases its own data access.
                using (var item = new ItemDAL())
                {
                    // The auth key is taken from the current request, so results are scoped to the
                    // caller's basic-auth credentials.
                    w = await item.GetItem(GetAuthKey(),id,type,boffice);
                }
            }
            catch (Exception e)
            {
                // Failures are not rethrown; the exception becomes the Info status, and
                // TReturnHttpI turns that status into the HTTP response instead of an unhandled
                // 500.
                w.Info = THelperInfoEstatus.TException(e);
            }
            return TReturnHttpI(w);
        }
        #endregion

        #region GetItemGeneral
        /// <summary>
        /// Get lista de todos los productos 
        /// </summary>
        /// <param name="boffice" cref="string">
        /// Unidad Empesarial de Base por defecto
        ///</param>
        /// <param name="category" cref="string">Categoria del producto para filtro</param>
        /// <param name="name" cref="string">Nombre del producto para filtro</param>
        /// <param name="index" cref="int">Numero de resultado del pagineo</param>
        /// <returns>Json</returns>Response
        [HttpGet]
        [Route("")]
        /// <response code="400">Parametros inválidos(revisar trazabilidad)</response>             
        public async Task<IActionResult> GetItemGeneral(string boffice = "00000", string category="", string name="", int index=50)
        {
            var w = new TListGeneric_DTO<TInfoEstatus_DTO, GetProduct>();
            try
            {

                using (var item = new ItemDAL())
                {
                
                    // This trace message is sent on every list request before the query runs.
                    item.Traza("prueba");

                    // The general list passes an empty id and type 0, so the listing is filtered
                    // only by business unit, category and name. Index defaults to 50 when the
                    // caller omits it.
                    w = await item.GetItemGeneral(GetAuthKey(),"",0,boffice,category,name, index);
                }
            }
            catch (Exception e)
            {
                w.Info = THelperInfoEstatus.TException(e);
            }
            return TReturnHttpI(w);
        }
        #endregion

        #region GetItemV2
        /// <summary>Obtiene el detalle de la billing del producto ultima versión</summary>
        /// <param name="boffice">Código de la UEB</param>
        /// <param name="id">Identificador del producto</param>
        /// <param name="type">Tipo de producto</param>
        /// <param name="client">Identificador de la cuenta del cliente</param>
        /// <param name="sFixed">Permite en un attibute de att_type MENU seleccionar las opcines por defecto</param>
        /// <returns>JSON</returns>
        [Route("Detail/{id}/type/{type}")]
        [HttpGet]
        /// <response code="400">Parametros inválidos(revisar trazabilidad)</response>                 
        public async Task<IActionResult> GetItemDetailV2(string boffice = "00000", string id = "",int type =0, string idstorage="", string client="", int sFixed =0,string offer="", string idConv="")
        {

            var w = new TClassGeneric_DTO<TInfoEstatus_DTO, ItemDetailBilling>();
            try
            {
                using (var item = new ItemDAL())
                {
                    // Every query-string value has a default, so a call with only the route id and
                    // type still reaches the DAL with empty storage, client, offer and conversion
                    // values and sFixed 0.
                    w = await item.GetItemDetailV2(GetAuthKey(), boffice,id,type,idstorage, client, sFixed,offer, idConv);
                }
            }
            catch (Exception e)
            {
                w.Info = THelperInfoEstatus.TException(e);
            }
            return TReturnHttpI(w);
        }
        #endregion

        #region GetItemSale
        /// <summary>
        /// Get lista de todos los productos para ventas
        /// </summary>
        /// <param name="boffice" cref="string">
        /// Unidad Empesarial de Base por defecto
        ///</param>
        /// <param name="category" cref="string">Categoria del producto para filtro</param>
        /// <returns>Json</returns>Response
        [HttpGet]
        [Route("Sale/{category}")]
        /// <response code="400">Parametros inválidos(revisar trazabilidad)</response>             
        public async Task<IActionResult> GetItemSale(string boffice = "00000", string category = "", string idstorage = "")
        {
            var w = new TListGeneric_DTO<TInfoEstatus_DTO, ItemCategory>();
            try
            {

                using (var item = new ItemDAL())
                {

                    // The category comes from the route segment; boffice and idstorage come from
                    // the query string, with boffice falling back to "00000".
                    w = await item.GetItemBilling(GetAuthKey(), boffice, category, idstorage);
                }
            }
            catch (Exception e)
            {
                w.Info = THelperInfoEstatus.TException(e);
            }
            return TReturnHttpI(w);
        }
        #endregion
    }
}
