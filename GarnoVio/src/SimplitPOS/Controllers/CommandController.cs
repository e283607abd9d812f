/*
 * Exposes the command (order) endpoints of the point-of-sale API under api/Command and hands every
 * request to CommandDAL. Each action follows the same pattern: reset the shared _oResp response
 * object, open a CommandDAL scoped to the caller's auth key inside a using block, store what the
 * DAL returns, and on any exception mark _oResp as an internal server error with a localized
 * message chosen by lang. The DAL instance lives only for one call, so no data-access state is
 * shared between actions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.Project.BLL;
using Microsoft.AspNetCore.Cors;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.DAL;
using API.BasicAuth.Attributes;
using SQLite;
using GarnoVio.Package.DTO;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// The CORS policy, JSON output, base route and BasicAuthorize filter apply to every action
    /// below, so each endpoint requires basic authentication.
    /// </summary>
    [EnableCors("AllowAllHeaders")]
    [Produces("application/json")]
    [Route("api/Command")]
    [BasicAuthorize]
    public class CommandController : TBaseGeneric_Controller
    {
        public CommandController()
        {

        }
        /// <summary>
        /// Creates a command from the posted CommandModel; the DAL's result object replaces _oResp,
        /// and a failure reports the localized "error in create" text.
        /// </summary>
        [Route("")]
        [HttpPost]
        public async Task<IActionResult> PostCommand([FromBody]CommandModel obody, string lang = "ES")
        {
            // _oResp is reset before the try so the catch block always has an object to mark, even
            // if the CommandDAL constructor throws before anything is assigned.
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                // GetAuthKey scopes the DAL to the caller, and the using block disposes it before
                // the response is built.
                using (CommandDAL bll = new CommandDAL(GetAuthKey()))
                {
                    _oResp = await bll.PostCommand(obody, lang);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message, Message.ErrorInCreate(lang));
            }

            return TReturnHttpAnonymous(_oResp);
        }

        /// <summary>
        /// Adds detail lines to command id; passing false to PostCommandDetail is the only
        /// difference from the Category/{id} action.
        /// </summary>
        [Route("Item/{id}")]
        [HttpPut]
        public async Task<IActionResult> PostCommandDetail(int id, [FromBody]List<CommandDetItem> obody, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (CommandDAL bll = new CommandDAL(GetAuthKey()))
                {
                    _oResp = await bll.PostCommandDetail(id, obody, false, lang);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message, Message.ErrorInCreate(lang));
            }

            return TReturnHttpAnonymous(_oResp);
        }

        /// <summary>
        /// Same DAL call as Item/{id} but with the flag set to true, so both routes share one code
        /// path.
        /// </summary>
        [Route("Category/{id}")]
        [HttpPut]
        public async Task<IActionResult> PostCommandDetailCat(int id, [FromBody]List<CommandDetItem> obody, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (CommandDAL bll = new CommandDAL(GetAuthKey()))
                {
                    _oResp = await bll.PostCommandDetail(id, obody, true, lang);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message, Message.ErrorInCreate(lang));
            }

            return TReturnHttpAnonymous(_oResp);
        }


        /// <summary>
        /// Lists commands; lang is used only for the error text, which here is the generic
        /// ErrorMessage rather than ErrorInCreate.
        /// </summary>
        [Route("")]
        [HttpGet]
        public async Task<IActionResult> GetCommand(string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (CommandDAL bll = new CommandDAL(GetAuthKey()))
                {
                    _oResp = await bll.GetCommand();
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message, Message.ErrorMessage(lang));
            }

            return  TReturnHttpAnonymous(_oResp);
        }

        /// <summary>
        /// Shares the GetCommand name with the list action; the Detail/{id} route and the id
        /// parameter keep the two apart.
        /// </summary>
        [Route("Detail/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetCommand(int id, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (CommandDAL bll = new CommandDAL(GetAuthKey()))
                {
                    _oResp = await bll.GetCommandDetail(id);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message, Message.ErrorMessage(lang));
            }

            return TReturnHttpAnonymous(_oResp);
        }


        /// <summary>
        /// All filters come from the query string and pass to the DAL unchanged; when omitted,
        /// nStatus defaults to 2, the string filters to empty and the ids to 0.
        /// </summary>
        [Route("Digital")]
        [HttpGet]
        public async Task<IActionResult> GetDigitalCommand(DateTime oDate, short nStatus = 2, string sCommands = "", string sCodUser = "", int nIdEnvironment = 0, int nIdTable = 0, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (CommandDAL bll = new CommandDAL(GetAuthKey()))
                {
                    _oResp = await bll.GetDigitalCommand(oDate, nStatus, sCommands, sCodUser, nIdEnvironment, nIdTable);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message, Message.ErrorMessage(lang));
            }

            return TReturnHttpAnonymous(_oResp);
        }

        /// <summary>
        /// Updates command detail history from the request body; lang only selects the error text.
        /// </summary>
        [HttpPut]
        [Route("DigitalDetail")]
        public async Task<IActionResult> UpdateCommandDetHist([FromBody]PutCommandDetailHist obody, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (CommandDAL bll = new CommandDAL(GetAuthKey()))
                {
                    _oResp = await bll.UpdateCommandDetHist(obody);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message, Message.ErrorInCreate(lang));
            }

            return TReturnHttpAnonymous(_oResp);
        }


        /// <summary>
        /// The DAL queue call here is synchronous, and the response is built by the parameterless
        /// TReturnHttpAnonymous overload instead of receiving _oResp.
        /// </summary>
        [Route("Queue")]
        [HttpGet]
        public async Task<IActionResult> GetCommandQueue(int id, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (CommandDAL bll = new CommandDAL(GetAuthKey()))
                {
                    _oResp = bll.GetCommandListQueue(lang);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message, Message.ErrorMessage(lang));
            }

            return TReturnHttpAnonymous();
        }

        /// <summary>
        /// Asks the DAL to print the queued command list for the caller's key, passing lang
        /// through.
        /// </summary>
        [HttpPost]
        [Route("PrintCommandListQueue")]
        public async Task<IActionResult> PrintCommandListQueue(string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (CommandDAL bll = new CommandDAL(GetAuthKey()))
                {
                    _oResp = bll.PrintCommandListQueue(lang);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message, Message.ErrorMessage(lang));
            }

            return TReturnHttpAnonymous();
        }

        /// <summary>
        /// Queues the posted TblCommandQueue row through the synchronous PostQueueCommand.
        /// </summary>
        [HttpPost]
        [Route("PostCommandQueue")]
        public async Task<IActionResult> PostCommandQueue([FromBody]TblCommandQueue obody, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (CommandDAL bll = new CommandDAL(GetAuthKey()))
                {
                    _oResp = bll.PostQueueCommand(obody, lang);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message, Message.ErrorMessage(lang));
            }

            return TReturnHttpAnonymous();
        }

        /// <summary>
        /// Takes no lang parameter, so ErrorInCreate is called with its own default language.
        /// </summary>
        [Route("RePrintCommand")]
        [HttpPost]
        public async Task<IActionResult> RePrintCommand([FromBody]CommandRePrintModel obj)
        {

            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (CommandDAL bll = new CommandDAL(GetAuthKey()))
                {
                    _oResp =await bll.RePrint(obj);
                }
            }

            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message, Message.ErrorInCreate());
            }

             return TReturnHttpAnonymous(_oResp);

        }
    }
}
