/*
 * Exposes the offline sync endpoints of this controller. Every MasterSP_* POST route takes a
 * TMasterSP_Json_Model body and hands it, along with its own method name, to the string overload
 * of TReturn_Process. That overload runs TProcess through the delegate overload of
 * TReturn_Process. TProcess builds a TOffline_BLL for the current user and calls RegisterIO with
 * the body. The CompanySync route goes through the same delegate overload but calls
 * TUser_CompanySync_ALL and returns the joined messages as data.
 */
using System;
using System.Threading.Tasks;

using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;

using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;

namespace GarnoVio.Project.BLL
{
    public partial class TOffline_Controller : TBaseGeneric_Controller
    {

        #region POST

        #region MasterSP
        /// <summary>
        /// AUXs Offline
        /// </summary>
        [HttpPost()]
        [Route("MasterSP_Payment")]
        public async Task<IActionResult> Post_MasterSP_Payment([FromBody]TMasterSP_Json_Model obj)
        {
            // The action name is produced by nameof, so renaming an endpoint method changes the
            // string handed on. Each endpoint below repeats this pattern and differs only in its
            // route and method name.
            return await TReturn_Process(nameof(Post_MasterSP_Payment), obj);

        }
        [HttpPost()]
        [Route("MasterSP_Seller")]
        public async Task<IActionResult> Post_MasterSP_Seller([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_Seller), obj);

        }
        [HttpPost()]
        [Route("MasterSP_OperationType")]
        public async Task<IActionResult> Post_MasterSP_OperationType([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_OperationType), obj);

        }
        [HttpPost()]
        [Route("MasterSP_Category")]
        public async Task<IActionResult> Post_MasterSP_Category([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_Category), obj);

        }
        [HttpPost()]
        [Route("MasterSP_Server")]
        public async Task<IActionResult> Post_MasterSP_Server([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_Server), obj);

        }
        [HttpPost()]
        [Route("MasterSP_Offer")]
        public async Task<IActionResult> Post_MasterSP_Offer([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_Offer), obj);

        }
        [HttpPost()]
        [Route("MasterSP_Iteoffer")]
        public async Task<IActionResult> Post_MasterSP_Iteoffer([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_Iteoffer), obj);

        }
        [HttpPost()]
        [Route("MasterSP_Clieoffer")]
        public async Task<IActionResult> Post_MasterSP_Clieoffer([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_Clieoffer), obj);

        }
        [HttpPost()]
        [Route("MasterSP_Agreement")]
        public async Task<IActionResult> Post_MasterSP_Agreement([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_Agreement), obj);

        }
        [HttpPost()]
        [Route("MasterSP_Iteagreement")]
        public async Task<IActionResult> Post_MasterSP_Iteagreement([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_Iteagreement), obj);

        }
        [HttpPost()]
        [Route("MasterSP_Client")]
        public async Task<IActionResult> Post_MasterSP_Client([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_Client), obj);

        }
        [HttpPost()]
        [Route("MasterSP_Item")]
        public async Task<IActionResult> Post_MasterSP_Item([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_Item), obj);

        }
        [HttpPost()]
        [Route("MasterSP_CodBar")]
        public async Task<IActionResult> Post_MasterSP_CodBar([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_CodBar), obj);

        }
        [HttpPost()]
        [Route("MasterSP_Part")]
        public async Task<IActionResult> Post_MasterSP_Part([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_Part), obj);

        }
        [HttpPost()]
        [Route("MasterSP_Exist")]
        public async Task<IActionResult> Post_MasterSP_Exist([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_Exist), obj);

        }
        [HttpPost()]
        [Route("MasterSP_Lot")]
        public async Task<IActionResult> Post_MasterSP_Lot([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_Lot), obj);

        }
        [HttpPost()]
        [Route("MasterSP_Tax")]
        public async Task<IActionResult> Post_MasterSP_Tax([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_Tax), obj);

        }
        [HttpPost()]
        [Route("MasterSP_Serial")]
        public async Task<IActionResult> Post_MasterSP_Serial([FromBody]TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(nameof(Post_MasterSP_Serial), obj);

        }
        #endregion

        /// <summary>
        /// Business Company
        /// </summary>
        [HttpGet()]
        [Route("CompanySync")]
        public async Task<IActionResult> PostCompanySync(string module = "ALL", string lang = "ES")
        {
            // Despite the Post prefix in its name, the HttpGet attribute makes this a GET route.
            // When the query string omits them, module defaults to ALL and lang defaults to ES.
            return await TReturn_Process(async () =>
            {
                // The module value is first passed through GetParseArrayToJoin, and its result
                // goes to TUser_CompanySync_ALL. The lang value is given to the BLL constructor,
                // whereas TProcess passes an empty string in that position.
                var mInfo_DTO = await new TOffline_BLL(
                            CurrentUserInfo, lang
                ).TUser_CompanySync_ALL(
                    TUtilStatic.GetParseArrayToJoin(module)
                );

                // The response body carries the messages of the returned DTO, merged by
                // TJoinMessages, under the key data.
                return mInfo_DTO.TReturn_Anonymous(
                    new { data = mInfo_DTO.TJoinMessages() });
            });
        }
        #endregion

        #region TReturn_Process
        /// <summary>
        /// Wraps TProcess in a lambda and passes it to the delegate overload of TReturn_Process.
        /// This gives every MasterSP route the same execution path as CompanySync.
        /// </summary>
        private async Task<IActionResult> TReturn_Process(string action_method, TMasterSP_Json_Model obj)
        {
            return await TReturn_Process(async () => await TProcess(action_method, obj));
        }

        #region TProcess
        private async Task<IActionResult> TProcess(string action_method, TMasterSP_Json_Model objModel)
        {
            DateTime tIniAudit = DateTime.Now;
            // The whole request body goes to RegisterIO unchanged. The BLL instance is created per
            // request from CurrentUserInfo, with an empty string as its second argument.
            TInfo_Anonymous_DTO mInfo_DTO = await new TOffline_BLL(CurrentUserInfo, ""
                ).RegisterIO(objModel);
            // The payload given to TReturn_Anonymous is an empty anonymous object. The status
            // argument comes from StatusCode with Successful_Process and LIC_TFHKA and does not
            // depend on what RegisterIO returned. Anything else the client sees comes from
            // TReturn_Anonymous applied to that DTO.
            return this.TReturnHttpAnonymous(
               mInfo_DTO.TReturn_Anonymous(
               new { }), TUtilStatic.StatusCode(TInfo_Constant.StatusInfoProcess.Successful_Process, TErrorCode.LIC_TFHKA).ReturnValue);
        }

        #endregion
        #endregion

        ~TOffline_Controller()
        {
        }
    }
}
