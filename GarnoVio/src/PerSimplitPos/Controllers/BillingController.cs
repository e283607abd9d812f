/*
 * Exposes a PUT endpoint at api/Billing/{Key} that takes an invoice body, hands it to BillingDAL
 * for storage and follow-up, and returns the resulting status through TCreated. Any thrown
 * exception becomes a status object instead of escaping.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.Spooler.DTO;

namespace GarnoVio.PerSimplitPos.Controllers
{
    [EnableCors("AllowAllHeaders")]
    [Route("api/Billing")]
    [Produces("application/json")]
    public class BillingController : BaseGeneric_Controller
    {
        public BillingController()
        {
        }

        [HttpPut, Route("{Key}")]
        public async Task<IActionResult> PostClient(string Key, [FromBody] SAFACT oBody)
        {
            TInfoEstatus_DTO oInfo = new TInfoEstatus_DTO();
            try
            {
                // The using block disposes the DAL after the awaited save finishes, including when
                // it throws.
                using (BillingDAL oDAL = new BillingDAL())
                    oInfo = await oDAL.PostBilling(Key, oBody);
            }
            catch (Exception ex)
            {
                oInfo = THelperInfoEstatus.TException(ex, nameof(PostClient));
            }
            return TCreated(oInfo);
        }

        ~BillingController()
        {
        }
    }
}
