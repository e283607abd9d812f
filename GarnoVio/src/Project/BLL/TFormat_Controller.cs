/*
 * ASP.NET Core controller for the api/Format routes, with read, update, create and offline-read
 * handlers. Each handler builds a TFormat_BLL from GetAuthKey(), awaits one call on it, and
 * disposes it. Any exception becomes an internal-server-error response instead of escaping. The
 * GET handlers store the result in the inherited _oResp field and return it with parameterless
 * TReturnHttpAnonymous(). PUT and POST use a local response and pass it in.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using API.BasicAuth.Attributes;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.BLL
{
  [EnableCors("AllowAllHeaders")]
  [Route("api/Format")]
  [BasicAuthorize("")]
  public class TFormat_Controller : TBaseGeneric_Controller
  {
    //Constructor de la clase.
    public TFormat_Controller()
    {
    }

    [HttpGet]
    [Route("")]
    public async Task<IActionResult> GetFormat(String lang = "ES")
    {
      // Reset before the try so the catch always has an object to mark, even if building the BLL
      // throws.
      _oResp = new TInfo_Anonymous_DTO();

      try
      {
        // The using block disposes the BLL even when the awaited call throws.
        using (TFormat_BLL oBLL = new TFormat_BLL(GetAuthKey()))
        {
          _oResp = await oBLL.GetFormat(lang);
        }
      }
      catch (Exception Excep)
      {
        _oResp.InternalServerError_EN(Excep.Message);
      }

      return TReturnHttpAnonymous();
    }

    [HttpPut]
    [Route("")]
    public async Task<IActionResult> PutFormat([FromBody] TReport_Model oBody, String lang = "ES")
    {
      var oResp = new TInfo_Anonymous_DTO();

      try
      {
        using (TFormat_BLL oBLL = new TFormat_BLL(GetAuthKey()))
        {
          oResp = await oBLL.PutFormat(oBody, lang);
        }
      }
      catch (Exception Excep)
      {
        oResp.InternalServerError_EN(Excep.Message);
        // Copies the exception's Data dictionary into the response alongside the message.
        oResp.Data = Excep.Data;
      }

      return TReturnHttpAnonymous(oResp);
    }

    [HttpGet]
    [Route("Offline/{dateTran}")]
    public async Task<IActionResult> GetFormatOffline(DateTime dateTran)
    {
      _oResp = new TInfo_Anonymous_DTO();

      try
      {
        using (TFormat_BLL oBLL = new TFormat_BLL(GetAuthKey()))
        {
          // The "s" format gives yyyy-MM-ddTHH:mm:ss with no offset, so the time zone is dropped.
          _oResp = await oBLL.GetFormatOffline(dateTran.ToString("s"));
        }
      }
      catch (Exception Excep)
      {
        _oResp.InternalServerError_EN(Excep.Message);
      }

      return TReturnHttpAnonymous();
    }

    [HttpPost]
    [Route("")]
    public async Task<IActionResult> PostFormat([FromBody] TReport_Model oBody, String lang = "ES")
    {
      var oResp = new TInfo_Anonymous_DTO();

      try
      {
        using (TFormat_BLL oBLL = new TFormat_BLL(GetAuthKey()))
        {
          oResp = await oBLL.PostFormat(oBody, lang);
        }
      }
      catch (Exception Excep)
      {
        oResp.InternalServerError_EN(Excep.Message);
        oResp.Data = Excep.Data;
      }

      return TReturnHttpAnonymous(oResp);
    }

    //Destructor de la clase.
    ~TFormat_Controller()
    {
    }
  }
}
