/*
 * Accepts a POST at api/Report/stimulsoft, reads the whole request body as UTF-8 JSON and
 * deserializes it into a Stimulsoft command. Only commands whose Database equals
 * TReport_Stimulsoft.Server are passed to the MSSQL adapter, whose output becomes the response
 * data. The inherited _oResp carries either that data or the exception message, and
 * TReturnHttpAnonymous turns it into the HTTP result.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace GarnoVio.Project.BLL
{
    [BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    [Route("api/Report")]
    public class TReportTest_Controller : TBaseGeneric_Controller
    {
        public TReportTest_Controller()
        {
        }

        [HttpPost]
        [FormatFilter]
        [Route("stimulsoft")]
        public async Task<IActionResult> GeTReport()
        {
            // Set before the try block, so both the success path and the catch write into the same
            // new response.
            _oResp = new Package.DTO.TInfo_Anonymous_DTO();

            try
            {
                using (StreamReader oReader = new StreamReader(Request.Body, Encoding.UTF8))
                {
                    String sJson = await oReader.ReadToEndAsync();
                    Project.Stimulsoft.CommandJson oJson = Package.THelperJson.TDeserializeObjectOrDefault<Project.Stimulsoft.CommandJson>(sJson);

                    // Any other Database value leaves Data unset, and the response is still
                    // returned without an error.
                    if (oJson.Database == Project.TReport_Stimulsoft.Server)
                    {
                        _oResp.Data = Project.Stimulsoft.MSSQLAdapter.Process(oJson);
                    }
                }
            }
            catch(Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }
    }
}
