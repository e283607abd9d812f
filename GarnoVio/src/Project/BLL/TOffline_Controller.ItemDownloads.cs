/*
 * Exposes six HTTP GET endpoints that pass a date to TOffline_BLL and return what it produces.
 * Each action resets the shared _oResp field to a new TInfo_Anonymous_DTO, opens a TOffline_BLL
 * with the key from GetAuthKey, awaits one BLL method with the date turned into a string, then
 * calls DefaultReturn. Exceptions are caught and their message is recorded on _oResp through
 * InternalServerError_EN.
 */
using System;

using System.Threading.Tasks;
using API.BasicAuth;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Cors;
using GarnoVio.Package.DTO;
using API.BasicAuth.Attributes;

namespace GarnoVio.Project.BLL
{
    public partial class TOffline_Controller : TBaseGeneric_Controller
    {

        [Route("GetItemOffline")]
        [HttpGet]
        public async Task<IActionResult> GetItemOffline(DateTime somedate)
        {

            // Resetting the field first means a failure in the constructor or the awaited call is
            // recorded on a fresh DTO, not on whatever the field held before.
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                // The using block disposes the BLL as soon as the await finishes or throws.
                using (var oTOffline_BLL = new TOffline_BLL(GetAuthKey()))
                {
                    // DateTime.ToString() without a format uses the current culture, so the text
                    // the BLL receives depends on server culture settings. If the query omits
                    // somedate, binding leaves DateTime.MinValue.
                    _oResp = await oTOffline_BLL.GetItemOffline(somedate.ToString());
                }
            }
            catch (Exception ex)
            {
                // When the await throws, the assignment above never completes, so the message
                // lands on the DTO created at the start.
                _oResp.InternalServerError_EN(ex.Message);
            }

            return DefaultReturn();
        }

        [Route("GetCodBarOffline")]
        [HttpGet]
        public async Task<IActionResult> GetCodBarOffline(DateTime somedate)
        {

            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                using (var oTOffline_BLL = new TOffline_BLL(GetAuthKey()))
                {
                    // Follows the same reset, call and catch sequence as GetItemOffline, only
                    // calling the barcode-named BLL method.
                    _oResp = await oTOffline_BLL.GetCodBarOffline(somedate.ToString());
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return DefaultReturn();
        }


        [Route("GetPartOffline")]
        [HttpGet]
        public async Task<IActionResult> GetPartOffline(DateTime somedate)
        {

            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                using (var oTOffline_BLL = new TOffline_BLL(GetAuthKey()))
                {
                    _oResp = await oTOffline_BLL.GetPartOffline(somedate.ToString());
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return DefaultReturn();
        }


        [Route("GetClientOffline")]
        [HttpGet]
        public async Task<IActionResult> GetClientOffline(DateTime somedate, string fe_from, string fe_to)
        {

            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                using (var oTOffline_BLL = new TOffline_BLL(GetAuthKey()))
                {
                    // fe_from and fe_to are forwarded exactly as bound, which is null when absent
                    // from the query.
                    _oResp = await oTOffline_BLL.GetClientOffline(somedate.ToString(), fe_from, fe_to);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return DefaultReturn();
        }




        [Route("GetOfflineLight")]
        [HttpGet]

        public async Task<IActionResult> GetOfflineLight(DateTime somedate)
        {

            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                using (var oTOffline_BLL = new TOffline_BLL(GetAuthKey()))
                {
                    // Same pattern again; only the BLL method differs.
                    _oResp = await oTOffline_BLL.GetOfflineLight(somedate.ToString());
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }


            return DefaultReturn();

        }



        [Route("GetOfflineMedium")]
        [HttpGet]

        public async Task<IActionResult> GetOfflineMedium(DateTime somedate)
        {

            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                using (var oTOffline_BLL = new TOffline_BLL(GetAuthKey()))
                {
                    // Identical flow to GetOfflineLight apart from the BLL method called.
                    _oResp = await oTOffline_BLL.GetOfflineMedium(somedate.ToString());
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }


            return DefaultReturn();

        }
    }
}
