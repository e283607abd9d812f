/*
 * Serves offline data for a given day through GET actions and syncs users through one POST action,
 * with every action following the same pattern. Each action resets the response object _oResp,
 * opens a data-access object keyed by the caller's auth key in a using block so it is disposed,
 * and awaits one call whose result replaces _oResp. Exceptions are written into _oResp as a server
 * error instead of propagating, and the action then returns through R_Resp().
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.Project.BLL {
    public partial class TOffline_Controller : TBaseGeneric_Controller {
        #region Get
        /// <summary>
        /// The route segment binds to a DateTime, and formatting it as yyyy-MM-dd drops any time of
        /// day before the value reaches the business layer.
        /// </summary>
        [HttpGet("GetExistXDepoOffline/{cierreDia}")]
        public async Task<IActionResult> GetExistXDepoOffline(DateTime cierreDia) {
            // Resetting first means that if the awaited call throws, the error is recorded on this
            // fresh object and not on an earlier value.
            _oResp = new TInfo_Anonymous_DTO();
            try {
                using (TOffline_BLL _o = new TOffline_BLL(this.GetAuthKey())) {
                    _oResp = await _o.GetExistXDepoOffline(cierreDia.ToString("yyyy-MM-dd"));

                }
            } catch (Exception _Ex) {
                // Only the exception message is kept, and the stack trace is dropped.
                _oResp.InternalServerError_EN(_Ex.Message);
            }
            return R_Resp();
        }
        [HttpGet("GetLotOffline/{fecha}")]
        public async Task<IActionResult> GetLotOffline(DateTime fecha) {
            _oResp = new TInfo_Anonymous_DTO();
            try {
                using (TOffline_BLL _o = new TOffline_BLL(GetAuthKey())) {
                    _oResp = await _o.GetLotOffline(fecha.ToString("yyyy-MM-dd"));

                }
            } catch (Exception _Ex) {
                _oResp.InternalServerError_EN(_Ex.Message);
            }
            return R_Resp();
        }
        [HttpGet("GetTaxOffline/{fecha}")]
        public async Task<IActionResult> GetTaxOffline(DateTime fecha) {
            _oResp = new TInfo_Anonymous_DTO();
            try {
                using (TOffline_BLL _o = new TOffline_BLL(GetAuthKey())) {
                    _oResp = await _o.GetTaxOffline(fecha.ToString("yyyy-MM-dd"));

                }
            } catch (Exception _Ex) {
                _oResp.InternalServerError_EN(_Ex.Message);
            }
            return R_Resp();
        }
        [HttpGet("GetSerialOffline/{fecha}")]
        public async Task<IActionResult> GetSerialOffline(DateTime fecha) {
            _oResp = new TInfo_Anonymous_DTO();
            try {
                using (TOffline_BLL _o = new TOffline_BLL(GetAuthKey())) {
                    _oResp = await _o.GetSerialOffline(fecha.ToString("yyyy-MM-dd"));

                }
            } catch (Exception _Ex) {
                _oResp.InternalServerError_EN(_Ex.Message);
            }
            return R_Resp();
        }

        /// <summary>
        /// Uses the same date handling as the other GET actions.
        /// </summary>
        [HttpGet("GetFormula/{fecha}")]
        public async Task<IActionResult> GetFormula(DateTime fecha) {
            _oResp = new TInfo_Anonymous_DTO();
            try {
                using (TOffline_BLL _o = new TOffline_BLL(GetAuthKey())) {
                    _oResp = await _o.GetFormula(fecha.ToString("yyyy-MM-dd"));

                }
            } catch (Exception _Ex) {
                _oResp.InternalServerError_EN(_Ex.Message);
            }
            return R_Resp();
        }
        #endregion
        #region Post
        /// <summary>
        /// sData comes from the route and goes unparsed to UserDAL rather than TOffline_BLL.
        /// </summary>
        [HttpPost("PostUserSync/{sData}")]
        public async Task<IActionResult> PostUserSync(string sData) {
            _oResp = new TInfo_Anonymous_DTO();
            try {
                using (UserDAL _o = new UserDAL(GetAuthKey())) {
                    _oResp = await _o.PostUserSync(sData);

                }
            } catch (Exception _Ex) {
                _oResp.InternalServerError_EN(_Ex.Message);
            }
            return R_Resp();
        }
        #endregion
        
    }
}
