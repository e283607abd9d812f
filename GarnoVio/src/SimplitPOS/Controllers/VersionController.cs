/*
 * Serves a GET endpoint that reports database connectivity and the application version as JSON. It
 * builds a version data-access object from the request's auth key and optionally checks the
 * connection. The check's status code is mapped to a text message, and the version pair is read.
 * All of this is wrapped in a response object that the base controller helper returns.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Net;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.Package.DTO;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;

namespace GarnoVio.SimplitPOS.Controllers
{
    [BasicAuthorize("")]
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    [Route("api/Version")]
    public class VersionController : BaseGeneric_Controller
    {

        public VersionController() : base()
        {

        }

        [HttpGet]

        [Route("")]
        public async System.Threading.Tasks.Task<IActionResult> Test(bool isOffline = false)
        {
            GarnoVio.SimplitPOS.DAL.VersionDAL _DAL = new VersionDAL(base.GetAuthKey());
            TInfo_Anonymous_DTO _response = new TInfo_Anonymous_DTO();

            string descError = "";
            // Starts at 9999, so an offline request reports statusCode 9999 next to the text "Ok".
            int status_res = 9999;
            try
            {
                TestDAL _TestDAL = new TestDAL();
                if (!isOffline)
                {

                    status_res = _TestDAL.CheckConex();
                    // Only 0, 9999 and 9997 get a message; any other code leaves statusError
                    // empty.
                    if (status_res == 0)
                    {
                        descError = "Succesfull Conexion";
                    }
                    else if (status_res == 9999)
                    {
                        descError = "Error DB Pos";
                    }
                    else if (status_res == 9997)
                    {
                        descError = "Sales table does not exist";
                    }
                }
                else
                {
                    descError = "Ok";//offline
                }

                (long, string) result_query = _DAL.GetVersion();

                // version_code puts "1." in front of the numeric id, so an id of 42 gives "1.42".
                _response.Response(System.Net.HttpStatusCode.OK, new
                {
                    dataerrorMessage = "Ok",
                    dataerrorCode = 0,
                    statusError = descError,
                    statusCode = status_res,
                    version_code = "1." + result_query.Item1,
                    idVersion = result_query.Item1,
                    versionName = result_query.Item2
                });
            }
            catch (Exception)
            {
                // A failure still returns HTTP 200, so callers must read statusCode 9999 in the
                // body; the version fields are left out.
                _response.Response(System.Net.HttpStatusCode.OK, new
                {
                    dataerrorMessage = 0,
                    dataerrorCode = 0,
                    statusError = "Unknown Error.",
                    statusCode = 9999
                });
            }

            return TReturnHttpAnonymous(_response);
        }

    }
}
