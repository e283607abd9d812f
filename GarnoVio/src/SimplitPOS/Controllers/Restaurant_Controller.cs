/*
 * Exposes restaurant operations (dining environments, tables and their states, orders, transfers,
 * merges, account cuts, settings and users) as HTTP endpoints. Every action runs the same steps.
 * It resets the inherited _oResp field to a fresh TInfo_Anonymous_DTO, opens a Restaurant_BLL with
 * the caller's auth key, awaits one BLL method and stores its result in _oResp. Any exception is
 * recorded on _oResp with InternalServerError_EN. The action then returns TReturnHttpAnonymous,
 * which turns _oResp into the HTTP result. The actions hold no logic of their own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.Package.DTO;
using GarnoVio.Package;
using GarnoVio.Project.Model;
using GarnoVio.Project.BLL;



using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using static GarnoVio.Project.Model.Restaurant_DTO;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// These class-level attributes apply to every action below. Each route is prefixed with
    /// api/Restaurant, the AllowAllHeaders CORS policy and the BasicAuthorize filter run on every
    /// request, and responses are declared as JSON.
    /// </summary>
    [Route("api/Restaurant")]
    [EnableCors("AllowAllHeaders")]
    [Produces("application/json")]
    [BasicAuthorize("")]
    public class Restaurant_Controller : BaseGeneric_Controller
    {
        /// <summary>
        /// Nothing is injected here, so each action creates and disposes its own Restaurant_BLL
        /// instead of sharing one.
        /// </summary>
        public Restaurant_Controller() { }

        /// <summary>The owner of the request: the caller's auth key.</summary>
        private string GetUserOwner() { return GetAuthKey(); }

        #region Environments

        /// <summary>
        /// Id comes from the route segment, and all is bound from the query string because it is
        /// not in the template. For example, GET api/Restaurant/Environment/3?all=true passes Id=3
        /// and all=true to the BLL.
        /// </summary>
        [HttpGet]
        [Route("Environment/{Id}")]
        public async Task<IActionResult> GetEnvironments(int Id = 0, bool all = false)
        {
            try
            {
                // _oResp is replaced before the BLL is built. If the BLL constructor or call
                // throws before the assignment below, the catch block still has a fresh response
                // object to mark as an error.
                this._oResp = new TInfo_Anonymous_DTO();
                // The using block keeps the BLL alive until the awaited call has finished, then
                // disposes it. Only the result stored in _oResp outlives it.
                using( Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.GetEnvironment(Id, all);

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            // TReturnHttpAnonymous reads whatever _oResp holds at this point. That is either the
            // BLL's result or the error-marked DTO carrying ex.Message.
            return this.TReturnHttpAnonymous();
        }        
        /// <summary>
        /// The Environments object is deserialized from the JSON body and handed to the BLL
        /// unchanged.
        /// </summary>
        [HttpPost]
        [Route("Environment")]
        public async Task<IActionResult> PostEnvironment([FromBody] Environments oEnvironment)
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.PostEnvironment( oEnvironment);

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }        
        /// <summary>
        /// The id from the URL and the body object are passed separately, so the BLL receives both
        /// even if the body has its own id.
        /// </summary>
        [HttpPut]
        [Route("Environment/{id}")]
        public async Task<IActionResult> PutEnvironment(int id, [FromBody] Environments oEnvironment)
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.PutEnvironment(id, oEnvironment);

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }

        #endregion

        #region Tables
        /// <summary>
        /// This action takes no parameters. Which tables come back is decided entirely by the BLL,
        /// which knows only the caller's auth key.
        /// </summary>
        [HttpGet]
        [Route("Tables")]
        public async Task<IActionResult> GetTables()
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.GetTables();

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }

        /// <summary>
        /// The whole list from the body goes to the BLL in one call, so one request updates many
        /// tables. Only the auth key is used to construct the BLL.
        /// </summary>
        [HttpPut]
        [Route("Tables")]
        public async Task<IActionResult> PutTables([FromBody]List<RestTable> listTable)
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.PutTables(listTable);

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }                       
        #endregion

        #region Settings
        /// <summary>
        /// This reads the general restaurant settings and is the GET counterpart of
        /// PostSettingsGeneral on the same route.
        /// </summary>
        [HttpGet]
        [Route("Settings/General")]
        public async Task<IActionResult> GetSettingsGeneral()
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.GetSettingsGeneral();

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }
        /// <summary>
        /// The posted RestGeneralSettings body is forwarded as is, and the verb alone separates
        /// this action from GetSettingsGeneral.
        /// </summary>
        [HttpPost]
        [Route("Settings/General")]
        public async Task<IActionResult> PostSettingsGeneral([FromBody] RestGeneralSettings obj)
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.PostSettingsGeneral(obj);

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }

        /// <summary>
        /// This reads the politics settings and pairs with PostSettingsPolitics on the same route.
        /// </summary>
        [HttpGet]
        [Route("Settings/Politics")]
        public async Task<IActionResult> GetSettingsPolitics()
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.GetSettingsPolitics();

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }
        /// <summary>
        /// The RestPoliticsSettings body is forwarded unchanged to the BLL.
        /// </summary>
        [HttpPost]
        [Route("Settings/Politics")]
        public async Task<IActionResult> PostSettingsPolitics([FromBody] RestPoliticsSettings obj)
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.PostSettingsPolitics(obj);

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }
        #endregion

        #region Users

        /// <summary>
        /// This returns the restaurant users through the BLL. There are no filter parameters.
        /// </summary>
        [HttpGet]
        [Route("Users")]
        public async Task<IActionResult> GetRestUsers()
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.GetRestUsers();

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }
        #endregion
        #region TableState

        /// <summary>
        /// oDate and nId are bound from the query string, and nId defaults to 0 when it is omitted.
        /// For example, ?oDate=2020-01-01 gives nId=0.
        /// </summary>
        [HttpGet]
        [Route("Tables/Status")]
        public async Task<IActionResult> GetTablesStatus(DateTime oDate, long nId = 0)
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.GetTablesStatus(oDate, nId);

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }

        /// <summary>
        /// sCodTable is a string route segment, so table codes are not limited to numbers. The POST
        /// action on Table/Command/ shares this prefix but is told apart by verb.
        /// </summary>
        [HttpGet]
        [Route("Table/Command/{sCodTable}")]
        public async Task<IActionResult> GetTableCommand(string sCodTable)
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.GetTableCommand(sCodTable);

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }

        /// <summary>
        /// This takes the same table code as GetTableCommand but calls GetTableCommandV2. The two
        /// differ only in the BLL method they reach.
        /// </summary>
        [HttpGet]
        [Route("Table/CommandV2/{sCodTable}")]
        public async Task<IActionResult> GetTableCommandV2(string sCodTable)
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.GetTableCommandV2(sCodTable);

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }

        /// <summary>
        /// id comes from the route, the new state from the body, and lang from the query string,
        /// defaulting to "ES" when absent. The BLL receives them in the order id, state, lang.
        /// </summary>
        [HttpPut]
        [Route("Table/State/{id}")]
        public async Task<IActionResult> PutTableState([FromBody] PutTableState tableState, int id, string lang = "ES")
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.PutTableState(id, tableState, lang);

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }

        /// <summary>
        /// includeTax is false unless the query supplies it. The auth key reaches the BLL twice,
        /// once through the constructor and once as the owner argument from GetUserOwner.
        /// </summary>
        [HttpGet]
        [Route("Table/AccountCut/{idTable}")]
        public async Task<IActionResult> GetAcountCut(string idTable, bool includeTax = false)
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.GetAccountCut(idTable, includeTax, this.GetUserOwner());

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }
        /// <summary>
        /// This follows the same argument pattern as PutTableState: the route id, the merge details
        /// from the body, and lang defaulting to "ES".
        /// </summary>
        [HttpPut]
        [Route("Table/Merge/{id}")]
        public async Task<IActionResult> PutTableMerge([FromBody] PutTableMerge tableMerge, int id, string lang = "ES")
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.PutTableMerge(id, tableMerge, lang);

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }

        /// <summary>
        /// This takes no parameters and returns the sales view of tables as built by
        /// GetSalesTables.
        /// </summary>
        [HttpGet]
        [Route("Tables/Sales")]
        public async Task<IActionResult> GetSalesTables()
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.GetSalesTables();

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }

        /// <summary>
        /// tableId is an int route segment. Besides it, the BLL is given the caller's auth key as
        /// owner to build the table's order.
        /// </summary>
        [HttpGet]
        [Route("Table/Order/{tableId}")]
        public async Task<IActionResult> GetTable(int tableId)
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.GetOrderTable(tableId, this.GetUserOwner());

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }

        /// <summary>
        /// This route has no id. The source and target of the transfer travel only in the
        /// PostTranferTable body, and lang defaults to "ES".
        /// </summary>
        [HttpPost]
        [Route("Table/Transfer")]
        public async Task<IActionResult> TransferTable([FromBody] PostTranferTable transferTable, string lang = "ES")
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.PostTransferTable(transferTable, lang);

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }

        /// <summary>
        /// The command content comes only from the body, with lang defaulting to "ES". This POST
        /// shares the Table/Command prefix with the GET actions.
        /// </summary>
        [HttpPost]
        [Route("Table/Command/")]
        public async Task<IActionResult> PostTableCommand([FromBody] PostTableCommand oPostTableCommand, string lang = "ES")
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.PostTableCommand(oPostTableCommand, lang);

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }

        /// <summary>
        /// The PosTableTemp body and lang, which defaults to "ES", are forwarded to PostTableTemp.
        /// </summary>
        [HttpPost]
        [Route("Table/Temp")]
        public async Task<IActionResult> PostTableTemp([FromBody] PosTableTemp oPosTableTemp, string lang = "ES")
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.PostTableTemp(oPosTableTemp, lang);

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }

        /// <summary>
        /// Id must bind as an int from the second segment. The detail comes from GetTableDetail,
        /// which receives no owner argument.
        /// </summary>
        [HttpGet]
        [Route("Table/{Id}")]
        public async Task<IActionResult> GetTableById( int Id)
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.GetTableDetail(Id);

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }

        /// <summary>
        /// Like GetTablesStatus this filters by date, but it takes no id. It passes the caller's
        /// auth key as owner to GetTableStatus instead.
        /// </summary>
        [HttpGet]
        [Route("TableState")]
        public async Task<IActionResult> GetTableStatusByDate(DateTime oDate)
        {
            try
            {
                this._oResp = new TInfo_Anonymous_DTO();
                using (Restaurant_BLL oBll = new Restaurant_BLL(this.GetAuthKey()))
                    _oResp = await oBll.GetTableStatus(oDate, this.GetUserOwner());

            }
            catch (Exception ex) { this._oResp.InternalServerError_EN(ex.Message); }

            return this.TReturnHttpAnonymous();
        }

        #endregion
    }
}
