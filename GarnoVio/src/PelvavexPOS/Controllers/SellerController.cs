/*
 * Serves two JSON GET endpoints under api/Seller, one for a seller list and one for a single
 * seller's detail. Each action creates a new SellerDAL, passes it the key from GetAuthKey plus the
 * request values, and awaits its typed result. TReturnHttpI then turns that result into the
 * response.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.PelvavexPOS.Util;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.PelvavexPOS.Controllers
{
    [Produces("application/json")]
    [Route("api/Seller")]
    [API.BasicAuth.Attributes.BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    public class SellerController : BaseGeneric_Controller
    {
        public SellerController()
        {
        }

        /// <summary>
        /// Método que devuelve la lista de Vendedores
        /// </summary>
        /// <param name="boffice">Oficina</param>
        /// <param name="name">El nombre del vendedor</param>
        /// <param name="index">Indice (50) </param>
        /// <returns></returns>
        [HttpGet]
        [Route("")]
        public async Task<IActionResult> GetSeller(string boffice = "00000", string name = "", int index = 50)
        {
            // Created before the try so the catch has an object to put the error status on when
            // the DAL call throws.
            var v_Return = new TListGeneric_DTO<TInfoEstatus_DTO, GarnoVio.SimplitPOS.Util.GenericInfoModel.GetGenericInfo>();
            try
            {
                // The using block disposes the DAL once the awaited call finishes or throws.
                using (var v_cls_DAL = new SellerDAL())
                {
                    v_Return = await v_cls_DAL.GetSeller(GetAuthKey(), boffice, name, index);
                }
            }
            catch (Exception ex)
            {
                // Only Info is replaced, so the response still goes through TReturnHttpI rather
                // than the exception escaping.
                v_Return.Info = THelperInfoEstatus.TException(ex);
            }
            return TReturnHttpI(v_Return);
        }

        /// <summary>
        /// Método que devuelve detalle de Vendedor por id
        /// </summary>
        /// <param name="id">codigo del vendedor</param>
        /// <param name="boffice">Oficina</param>
        /// <returns></returns>
        [Route("Detail/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetSellersDetail(string id = "", string boffice = "00000")
        {
            var v_Return = new TClassGeneric_DTO<TInfoEstatus_DTO, GarnoVio.SimplitPOS.Model.SellersModel.GetSellersDetail>();
            try
            {
                // Detail follows the same create, await and dispose pattern as the list action.
                using (var v_cls_DAL = new SellerDAL())
                {
                    v_Return = await v_cls_DAL.GetSellersDetail(GetAuthKey(), id, boffice);
                }
            }
            catch (Exception ex)
            {
                v_Return.Info = THelperInfoEstatus.TException(ex);
            }
            return TReturnHttpI(v_Return);
        }
    }
}
