/*
 * Serves GET api/taxes behind BasicAuthorize. It reads the caller's auth key, passes it to a
 * TaxesBLL, awaits GetTaxes and returns that DTO through TReturnHttpAnonymous. Any exception
 * becomes an internal-server-error response.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using API.BasicAuth.Attributes;

namespace GarnoVio.Project.BLL
{
    [EnableCors("AllowAllHeaders")]
    [Route("api/taxes")]    
    [BasicAuthorize("")] 
    public class TaxesController : TBaseGeneric_Controller
    {
        public TaxesController() { }				    

        [Route("")]       
        [HttpGet]
        public async Task<IActionResult> GetTaxes()
        {
            _oResp = new GarnoVio.Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                // The key is read inside the try, so a failure while getting it also ends as an
                // error response.
                string sAuth =  GetAuthKey();
                // The using block disposes the BLL even when GetTaxes throws.
                using(TaxesBLL oDevolpementBLL = new TaxesBLL(sAuth))
                {
                    _oResp = await oDevolpementBLL.GetTaxes();
                }
            }
            catch(Exception e)
            {
              _oResp.InternalServerError_EN(e.Message);
            }
            
            return TReturnHttpAnonymous(_oResp);
        }
        
        ~TaxesController() { }
    }
}
