/*
 * Exposes two HTTP endpoints that create or update push-notification records by passing the
 * request to PushNotificationDAL. Each action opens a DAL instance, awaits one call, and turns any
 * exception into a status object through THelperInfoEstatus.TException. Both actions then reply
 * with that object's StatusCode as the HTTP code and its Error and Mensaje as status and message.
 * The reply also echoes the urlEndPoint from the request body.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;

namespace GarnoVio.SimplitPOS.Util
{
    [Route("api/PushNotification")]
    [EnableCors("AllowAllHeaders")]
    public class PushNotificationController : BaseGeneric_Controller
    {
      public PushNotificationController()
      {
      }

      [HttpPost, Route("")]
      public async Task<IActionResult> PostPushNotification([FromBody] PushNotificationModel.PostPushNotification oBody)
      {
        var oData = new TInfoEstatus_DTO();
        try
        {
          // The using block disposes the DAL once the awaited call finishes, and also when it
          // throws.
          using (DAL.PushNotificationDAL oPushNotificationDAL = new DAL.PushNotificationDAL())
          {
            oData = await oPushNotificationDAL.PostPushNotification(oBody);
          }
        }
        catch (Exception ex)
        {
          oData = THelperInfoEstatus.TException(ex);
        }

        return StatusCode((int)oData.StatusCode, new
        {
          status = oData.Error,
          message = oData.Mensaje,
          urlEndpoint = oBody.urlEndPoint
        });

      }

      /// <summary>
      /// The device name and user come from the route path, while the body carries only the
      /// endpoint URL.
      /// </summary>
      [HttpPut, Route("device/{deviceName}/user/{user}")]
      public async Task<IActionResult> PutPushNotification(string deviceName, string user, [FromBody] PushNotificationModel.PutPushNotificationToken oBody)
      {
        var oData = new TInfoEstatus_DTO();
        try
        {
          using (DAL.PushNotificationDAL oPushNotificationDAL = new DAL.PushNotificationDAL())
          {
            oData = await oPushNotificationDAL.PutPushNotification(deviceName, user, oBody);
          }
        }
        catch (Exception ex)
        {
          oData = THelperInfoEstatus.TException(ex);
        }

        return StatusCode((int)oData.StatusCode, new
        {
          status = oData.Error,
          message = oData.Mensaje,
          urlEndpoint = oBody.urlEndPoint
        });
      }
    }
}
