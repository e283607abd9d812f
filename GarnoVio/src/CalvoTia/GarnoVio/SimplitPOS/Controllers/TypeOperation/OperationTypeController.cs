/*
 * Serves two JSON GET endpoints under api/OperationType, guarded by the BasicAuthorize attribute.
 * Each action opens a disposable OperationTypeDAL and reads an auth key through the base
 * controller. It passes that key, the back-office code and a filter value to the DAL, then returns
 * the resulting package through the base class's TReturnHttpI. Any exception becomes the package's
 * Info status, so the package is still returned.
 */
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Cors;
using API.BasicAuth.Attributes;

namespace CalvoTia.GarnoVio.SimplitPOS.Controllers.TypeOperation
{
    [BasicAuthorize]
    [Route("api/OperationType")]
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    public class OperationTypeController : BaseGeneric_Controller
    {
        public OperationTypeController()
        {

        }

        [Route("")]
        [HttpGet()]
        public async Task<IActionResult> GetOperationType(string boffice = "00000", string name = "") 
        {
            using (OperationTypeDAL DAO = new OperationTypeDAL()) 
            {
                // Created before the try so the catch block has an object whose Info it can set.
                var Package = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();

                try
                {
                    var authKey = GetAuthKey();
                    Package = await DAO.GetOperationType(authKey, boffice , name);
                }
                catch (Exception e)
                {

                    Package.Info = THelperInfoEstatus.TException(e);
                }

                return base.TReturnHttpI(Package);
            }
        }

        [Route("Detail/{id}")]
        [HttpGet()]
        public async Task<IActionResult> GetOperationTypeDetail(string boffice = "00000", string id = "")
        {
            using (OperationTypeDAL DAO = new OperationTypeDAL())
            {
                var Package = new TClassGeneric_DTO<TInfoEstatus_DTO, global::GarnoVio.PelvavexPOS.Model.OperationTypeModel.GetOperationType>();

                try
                {
                    var authKey = GetAuthKey();
                    Package = await DAO.GetOperationTypeDetail(authKey, boffice, id);
                }
                catch (Exception e)
                {

                    Package.Info = THelperInfoEstatus.TException(e);
                }

                // The DAL object is disposed only after this response has been built, when the
                // using block exits.
                return base.TReturnHttpI(Package);
            }
        }
    }
}
