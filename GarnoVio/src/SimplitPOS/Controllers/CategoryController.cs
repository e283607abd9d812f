/*
 * Serves two read-only category endpoints: a filtered list and one category's detail. Each action
 * opens a new CategoryDAL, passes it the caller's auth key plus the boffice and filter values, and
 * hands the returned DTO to TReturnHttpI. Exceptions are stored as status info on the DTO, so a
 * response is still sent.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Cors;
using API.BasicAuth.Attributes;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Model.CategoryModel;

namespace GarnoVio.SimplitPOS.Controllers
{
    //Declaracion del controlador
    [EnableCors("AllowAllHeaders")]
    [BasicAuthorize("")]
    [Route("api/Category")]
    [Produces("application/json")]
    public class CategoryController : BaseGeneric_Controller
    {
        public CategoryController()
        {
        }

        /// <summary>
        /// Query values missing from the request fall back to these defaults before reaching the
        /// data layer.
        /// </summary>
        [Route("")]
        [HttpGet]
        public async Task<IActionResult> GetCategory(string boffice = "00000", string name = "")
        {
            //Declaramos lista de Categoria
            TListGeneric_DTO<TInfoEstatus_DTO, Category> oBuilding = new TListGeneric_DTO<TInfoEstatus_DTO, Category>();
            // The DTO is created before the try so the catch block has an object to attach error
            // info to.
            try
            {
                // The using block disposes the data layer even when the query throws.
                using (CategoryDAL _DataBase = new CategoryDAL())
                {
                    oBuilding = await _DataBase.GetCategory(this.GetAuthKey(), boffice, name);
                }
            }
            catch (Exception E)
            {
                oBuilding.Info = THelperInfoEstatus.TException(E, "001007");
            }
            //Respondemos el la peticion HTTP con los datos de salida recolectados
            return TReturnHttpI(oBuilding);
        }

        /// <summary>
        /// The id comes from the route segment, while boffice still comes from the query string.
        /// </summary>
        [Route("Detail/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetIntanceDetail(string boffice = "00000", string id = "")
        {
            TClassGeneric_DTO<TInfoEstatus_DTO, CategoryDetail> oBuilding = new TClassGeneric_DTO<TInfoEstatus_DTO, CategoryDetail>();
            try
            {
                using (CategoryDAL _DataBase = new CategoryDAL())
                {
                    oBuilding = await _DataBase.GetCategoryDetail(this.GetAuthKey(), boffice, id);
                }
            }
            catch (Exception E)
            {
                // This code string differs from the list endpoint's, so the two failure sources
                // can be told apart.
                oBuilding.Info = THelperInfoEstatus.TException(E, "003551");
            }
            //Respondemos el la peticion HTTP con los datos de salida recolectados
            return TReturnHttpI(oBuilding);
        }
    }
}
