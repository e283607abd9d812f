/*
 * Serves create, update, list and detail endpoints under api/ConfigLabel by handing each request
 * to a fresh ConfigLabelDAL together with the caller's key from GetAuthKey. Every action disposes
 * the DAL through using and catches any exception, converting it with
 * THelperInfoEstatus.TException instead of letting it escape. POST and PUT answer through
 * TCreated, the GETs through ReturnHttpI.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using API.BasicAuth.Attributes;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
  [BasicAuthorize("")]
  [EnableCors("AllowAllHeaders")]
  [Route("api/ConfigLabel")]
  [Produces("application/json")]
  public class ConfigLabelController : BaseGeneric_Controller
  {
    public ConfigLabelController()
    {
    }

    [Route("")]
    [HttpPost]
    public async Task<IActionResult> PostConfigLabel([FromBody] ConfigLabelModel.PostConfigLabel oBody)
    {
      TInfoEstatus_DTO _oInfo = new TInfoEstatus_DTO();
      try{
        using (ConfigLabelDAL _dal = new ConfigLabelDAL())
          _oInfo = await _dal.PostConfigLabel(GetAuthKey(), oBody);
      }catch (Exception _e){
        // The exception status is still passed to TCreated, so the caller receives the error
        // information in the normal response body.
        _oInfo = THelperInfoEstatus.TException(_e);
      }


      return this.TCreated(_oInfo);
    }

	[Route("")]
    [HttpPut]
    public async Task<IActionResult> PutConfigLabel([FromBody] ConfigLabelModel.PutConfigLabel oBody)
    {
      TInfoEstatus_DTO _oInfo = new TInfoEstatus_DTO();
      try{
        using (ConfigLabelDAL _dal = new ConfigLabelDAL())
          _oInfo = await _dal.PutConfigLabel(GetAuthKey(), oBody);
      }catch (Exception _e){
        _oInfo = THelperInfoEstatus.TException(_e);
      }

      // PUT answers through TCreated exactly like POST, not through a separate update result.
      return this.TCreated(_oInfo);
    }

    [Route("")]
    [HttpGet]
    public async Task<IActionResult> GetConfigLabel(string boffice = "00000", string name= "")
    {
        TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo> oResult = new TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>();
        try
        {
            using (ConfigLabelDAL _dal = new ConfigLabelDAL())
                oResult = await _dal.GetConfigLabel(GetAuthKey(), boffice, name);
        }
        catch (Exception _e)
        {
            // A throw means the DAL assignment never happened, so oResult is still the empty
            // object built above and only its Info is replaced.
            oResult.Info = THelperInfoEstatus.TException(_e);
        }
        return ReturnHttpI(oResult);
    }

    /// <summary>
    /// The id comes from the route segment, while boffice still comes from the query and defaults
    /// to "00000".
    /// </summary>
    [HttpGet]
    [Route("Detail/{id}")]
    public async Task<IActionResult> GetConfigLabelDetail(string boffice = "00000", int id = 0)
    {
        TClassGeneric_DTO<TInfoEstatus_DTO, ConfigLabelModel.GetConfigLabelDetail> oResult = new TClassGeneric_DTO<TInfoEstatus_DTO, ConfigLabelModel.GetConfigLabelDetail>();
        try
        {
            using (ConfigLabelDAL _dal = new ConfigLabelDAL())
                oResult = await _dal.GetConfigLabelDetail(GetAuthKey(), boffice, id);
        }
        catch (Exception _e)
        {
            oResult.Info = THelperInfoEstatus.TException(_e);
        }
        return ReturnHttpI(oResult);
    }                
  }
}
