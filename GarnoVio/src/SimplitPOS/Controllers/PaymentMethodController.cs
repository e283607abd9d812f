/*
 * Serves two authenticated GET endpoints that read payment methods for a branch: a list filtered
 * by name, and the detail of one method by id. Each action gets the caller's key from the base
 * controller, opens a PaymentMethodDAL for that call, awaits its result DTO, and turns any
 * exception into that DTO's Info status before passing it to TReturnHttpI.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.PelvavexPOS.Model;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    [EnableCors("AllowAllHeaders"), Produces("application/json"), Route("api/PaymentMethod")]
    [BasicAuthorize("model.token")]
    public class PaymentMethodController : BaseGeneric_Controller
    {
        public PaymentMethodController()
        {
        }
        /// <summary>
        /// Requiere permisologia GENERALES, OP-PAGOFORMAS
        /// </summary>
        /// <param name="boffice">Sucursal</param>
        /// <param name="name">Nombre de la forma de pago</param>
        /// <returns>Las formas de pago disponibles</returns>
        [HttpGet, Route("")]
        public async Task<IActionResult> GetPaymentMethod(string boffice = "00000", string name = "")
        {
            // The DTO is created before the try so the catch has an object to attach the error
            // status to when the DAL call throws.
            var oReturn = new TListGeneric_DTO<TInfoEstatus_DTO, PaymentMethodModel.PaymentMethod>();
            var clave = GetAuthKey();

            try
            {
                // The using block disposes the DAL once the awaited call completes or throws.
                using (var oPaymentMethodDAL = new PaymentMethodDAL())
                    oReturn = await oPaymentMethodDAL.GetPaymentMethod(clave, boffice, name);
            }
            catch (Exception ex)
            {
                // Only Info is set, so after a failure the response carries the empty DTO created
                // above plus the exception status.
                oReturn.Info = THelperInfoEstatus.TException(ex);
            }

            return TReturnHttpI(oReturn);
        }

        /// <summary>
        /// Requiere permisologia GENERALES, OP-PAGOFORMAS
        /// </summary>
        /// <param name="boffice">Sucursal</param>
        /// <param name="id">id del metodo de pago</param>
        /// <returns>Detalles del metodo de pago</returns>
        [HttpGet, Route("Detail/{id}")]
        public async Task<IActionResult> GetPaymentMethodDetail(string boffice = "00000", string id = "")
        {
            // The id comes from the Detail/{id} path segment, and boffice falls back to "00000"
            // when the query string omits it.
            var oReturn = new TClassGeneric_DTO<TInfoEstatus_DTO, PaymentMethodModel.GetPaymentMethod>();
            var clave = GetAuthKey();

            try
            {
                using (var oPaymentMethodDAL = new PaymentMethodDAL())
                    oReturn = await oPaymentMethodDAL.GetPaymentMethodDetail(clave, boffice, id);
            }
            catch (Exception ex)
            {
                oReturn.Info = THelperInfoEstatus.TException(ex);
            }

            return TReturnHttpI(oReturn);
        }
    }
}
