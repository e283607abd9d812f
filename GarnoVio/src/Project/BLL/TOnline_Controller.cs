/*
 * Exposes GET lookups under api/Online, each guarded by basic authorization and the
 * AllowAllHeaders CORS policy. Every action follows the same path: it creates an empty
 * TInfo_Anonymous_DTO, reads the auth key from the base controller, opens a TOnline_BLL built with
 * that key inside a using block, and replaces the DTO with the one the awaited BLL call returns.
 * If that work throws, only the exception message is written into the DTO as an internal server
 * error, and the DTO is then turned into the HTTP response by TReturnHttpAnonymous. The first five
 * actions keep the DTO in the inherited _oResp field, while the last two use a local variable and
 * pass it explicitly.
 */
using API.BasicAuth.Attributes;
using API.BasicAuth.Model;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS;


namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// OnlineApi es el nombre del ENDPOINT quedara de la siguiente manera
    /// http://<IP_Address>/api/Online
    /// GET --> Online Select
    /// </summary>
    [EnableCors("AllowAllHeaders")]
    [Route("api/Online")]
    [BasicAuthorize]
    public class TOnline_Controller : TBaseGeneric_Controller
    {

        /// <summary>
        /// Contructor de la clase
        /// </summary>
        public TOnline_Controller() { }

        ~TOnline_Controller() { }

        /// <summary>
        /// Test API Online and documents
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="exactSearch"></param>
        /// <param name="item"></param>
        /// <param name="isFav"></param>
        /// <param name="category"></param>
        /// <param name="hide"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Item/{stationId}")]
        public async System.Threading.Tasks.Task<IActionResult> GetOnline(string stationId, bool exactSearch = false, string item = "", bool isFav = false, int category = 0, bool hide = false)
        {

            try
            {
                // A fresh DTO is needed before the call. If the BLL throws, the assignment below
                // never runs and the catch writes the error into this object; without it, the
                // catch would act on whatever _oResp held from earlier use.
                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                    string gsAuth = GetAuthKey();
                    // The BLL is created per request with the caller's auth key. It is disposed
                    // when the block ends, including when the awaited call throws.
                    using (TOnline_BLL oOnline = new TOnline_BLL(gsAuth))
                    {
                        // stationId comes from the route and the rest come from the query string.
                        // For example, a request to Item/5 alone runs with exactSearch false, item
                        // "", isFav false, category 0 and hide false.
                        _oResp = await oOnline.GetOnline(stationId, exactSearch, item, isFav, category, hide);

                    }
                }
                catch (Exception oError)
                {
                    // Failures from reading the key, building the BLL or the lookup do not reach
                    // the client as exceptions. Only the message text is placed in the response,
                    // flagged as an internal server error.
                    _oResp.InternalServerError_EN(oError.Message);
                }

                // Called without an argument, unlike the actions that pass a local DTO, because
                // the result has been left in _oResp.
                return TReturnHttpAnonymous();

            }
            catch (Exception oError)
            {
                // The outer catch only sees failures outside the inner handler, such as creating
                // the DTO or building the HTTP result, and passes them on to the caller.
                throw oError;
            }
        }

        /// <summary>
        /// Test API Online - Parts
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        [Route("Part/{item}")]
        [HttpGet]
        public async System.Threading.Tasks.Task<IActionResult> GetPart(string item = "")
        {

            try
            {
                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                    string gsAuth = GetAuthKey();
                    using (TOnline_BLL oOnline = new TOnline_BLL(gsAuth))
                    {
                        // item is a segment of the route template, so the "" default in the
                        // signature does not make it optional in the URL.
                        _oResp = await oOnline.GetPartOnline(item);

                    }
                }
                catch (Exception oError)
                {
                    _oResp.InternalServerError_EN(oError.Message);
                }

                return TReturnHttpAnonymous();

            }
            catch (Exception oError)
            {
                throw oError;
            }
        }

        /// <summary>
        /// Test API Online - Lots
        /// </summary>
        /// <param name="item"></param>
        /// <param name="ubic"></param>
        /// <returns></returns>
        [Route("Lot/{item}/{ubic}")]
        [HttpGet]
        public async System.Threading.Tasks.Task<IActionResult> GetLot(string item, string ubic)
        {

            try
            {
                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                    string gsAuth = GetAuthKey();
                    using (TOnline_BLL oOnline = new TOnline_BLL(gsAuth))
                    {
                        // Both item and ubic are required route segments and are passed to the BLL
                        // in that order.
                        _oResp = await oOnline.GetLot(item, ubic);

                    }
                }
                catch (Exception oError)
                {
                    _oResp.InternalServerError_EN(oError.Message);
                }

                return TReturnHttpAnonymous();

            }
            catch (Exception oError)
            {
                throw oError;
            }
        }

        /// <summary>
        /// Test API Online -Serials
        /// </summary>
        /// <param name="item"></param>
        /// <param name="ubic"></param>
        /// <returns></returns>
        [Route("Serial/{item}/{ubic}")]
        [HttpGet]
        public async System.Threading.Tasks.Task<IActionResult> GetSerial(string item, string ubic)
        {

            try
            {
                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                    string gsAuth = GetAuthKey();
                    using (TOnline_BLL oOnline = new TOnline_BLL(gsAuth))
                    {
                        // Same route shape and argument order as GetLot, delegating to the BLL's
                        // GetSerial.
                        _oResp = await oOnline.GetSerial(item, ubic);

                    }
                }
                catch (Exception oError)
                {
                    _oResp.InternalServerError_EN(oError.Message);
                }

                return TReturnHttpAnonymous();

            }
            catch (Exception oError)
            {
                throw oError;
            }
        }

        /// <summary>
        /// Test API Online - Customer
        /// </summary>
        /// <param name="exactSearch"></param>
        /// <param name="customer"></param>
        /// <param name="sellerId"></param>
        /// <returns></returns>
        [Route("Customer")]
        [HttpGet]
        public async System.Threading.Tasks.Task<IActionResult> GetCustomer(bool exactSearch = false, string customer = "", string sellerId = "")
        {

            try
            {

                // The Customer route has no segments, so exactSearch, customer and sellerId are
                // all read from the query string, as in Customer?customer=ab&exactSearch=true.
                // Omitted ones default to false and empty strings.
                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                    string gsAuth = GetAuthKey();
                    using (TOnline_BLL oOnline = new TOnline_BLL(gsAuth))
                    {
                        _oResp = await oOnline.GetCustomer(exactSearch, customer, sellerId);

                    }
                }
                catch (Exception oError)
                {
                    _oResp.InternalServerError_EN(oError.Message);
                }

                return TReturnHttpAnonymous();

            }
            catch (Exception oError)
            {
                throw oError;
            }
        }

        /// <summary>
        /// Dato de la tabla de docs y detalles
        /// </summary>
        /// <param name="docType"></param>
        /// <param name="id"></param>
        /// <param name="originDoc"></param>
        /// <param name="lang"></param>
        /// <returns></returns>
        [Route("DocDetail/DocType/{docType}/Id/{id}/originDoc/{originDoc}")]
        [HttpGet]
        public async System.Threading.Tasks.Task<IActionResult> GetDoc(string docType = "", string id = "000001"
            , string originDoc = "", string lang = "ES")
        {
            try
            {

                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                    string gsAuth = GetAuthKey();
                    using (TOnline_BLL oOnline = new TOnline_BLL(gsAuth))
                    {
                        // docType, id and originDoc are route segments, while lang comes from the
                        // query string and defaults to "ES" when absent. All four go to
                        // GetDocumentDetail in that order.
                        _oResp = await oOnline.GetDocumentDetail(docType, id, originDoc, lang);

                    }
                }
                catch (Exception oError)
                {
                    _oResp.InternalServerError_EN(oError.Message);
                }

                return TReturnHttpAnonymous();

            }
            catch (Exception oError)
            {
                throw oError;
            }
        }


        /// <summary>
        /// Dato de la tabla de Sheets (Documentos de tablet)
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="stationId"></param>        
        /// <param name="lang"></param>
        /// <returns></returns>
        [Route("Sheet/{sheet}/{stationId}")]
        [HttpGet]
        public async System.Threading.Tasks.Task<IActionResult> GetSheetByDoc(string sheet, string stationId, string lang = "ES")
        {
            // This action and GetFormulaOnline keep the result in a local DTO instead of the
            // shared _oResp field and hand it to TReturnHttpAnonymous explicitly.
            TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();

            try
            {
                try
                {
                    string gsAuth = GetAuthKey();
                    using (TOnline_BLL oOnline_BLL = new TOnline_BLL(gsAuth))
                    {
                        // GetAuthKey is called a second time here to feed TFuncSP.GetBoffice. Its
                        // result becomes the first argument, ahead of sheet, stationId and lang,
                        // where lang defaults to "ES" from the query string.
                        oResp = await oOnline_BLL.GetDocBySheet(TFuncSP.GetBoffice(GetAuthKey()), sheet, stationId, lang);

                    }
                }
                catch (Exception oError)
                {
                    oResp.InternalServerError_EN(oError.Message);
                }

                // The overload taking a DTO builds the response from this local object rather than
                // from _oResp.
                return TReturnHttpAnonymous(oResp);

            }
            catch (Exception oError)
            {
                oResp = null;
                throw oError;
            }
        }

        /// <summary>
        /// Fórmula relacionada con una pieza suelta
        /// </summary>
        /// <param name="codItem"></param>
        /// <returns></returns>
        [Route("Formula/{codItem}")]
        [HttpGet]
        public async System.Threading.Tasks.Task<IActionResult> GetFormulaOnline(string codItem)
        {
            TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();

            try
            {
                try
                {
                    string gsAuth = GetAuthKey();
                    using (TOnline_BLL oOnline_BLL = new TOnline_BLL(gsAuth))
                    {
                        // codItem, taken from the route segment, is the only input to the formula
                        // lookup.
                        oResp = await oOnline_BLL.GetFormulaOnline(codItem);
                    }
                }
                catch (Exception oError)
                {
                    // On failure, the locally created DTO is returned carrying the error message,
                    // as in the other actions.
                    oResp.InternalServerError_EN(oError.Message);
                }

                return TReturnHttpAnonymous(oResp);

            }
            catch (Exception oError)
            {
                oResp = null;
                throw oError;
            }
        }

    }
}
