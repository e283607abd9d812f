/*
 * Sends a title, body and icon as a topic notification through a JSON web-service client with
 * bearer authorization. The static method builds an anonymous request, posts it, and when the call
 * reports success reads the reply into an anonymous shape; any exception is caught and dropped.
 */
using System;
using GarnoVio.Package;
using GarnoVio.Package.Api;

namespace GarnoVio.SimplitPOS.Util
{
    public class HistoricalNotificationDAL
    {
        public HistoricalNotificationDAL()
        {
        }

        /// <summary>
        /// Arguments default to empty strings and pass into the data object unchanged; nothing is
        /// returned to the caller.
        /// </summary>
        public async static void PostHistoricalNotification(string oTittle = "", string oBody = "", string oIcon = "")
        {
            var oInvokeWS = new TInvokeWS_45();
            try
            {
                try
                {
                    var request = new
                    {
                        data = new
                        {
                            tittle = oTittle,
                            body = oBody,
                            icon = oIcon
                        },
                        topic = "<topic>"
                    };

                    // Template whose property names and types tell the anonymous deserializer what
                    // shape to read the reply into.
                    var response = new
                    {
                        multicast_id = "",
                        success = "",
                        failure = "",
                        canonical_ids = "",
                        results = new[] { new { message_id = "" } }
                    };

                    oInvokeWS.ContentType = GarnoVioContentType.JSON;
                    // The endpoint comes from the GARNOVIO_NOTIFICATION_URL environment variable,
                    // falling back to a fixed address when it is unset.
                    oInvokeWS.Url = Environment.GetEnvironmentVariable("GARNOVIO_NOTIFICATION_URL") ?? "http://notifications.example:2133/notification/topic/com.GarnoVio.NOTIFICATION.digital";
                    oInvokeWS.TimeOut = 30000;
                    oInvokeWS.TypeAuthorizationWS = TypeAuthorizationWS.BEARER;
                    oInvokeWS.AuthorizationWS = "<bearer-token>";
                    oInvokeWS.StrRequest = THelperJson.TSerializeObjectOrDefault(request, "<default>");
                    oInvokeWS.TypeRequestDataWS = TypeRequestDataWS.MULTIDATA;
                    oInvokeWS.TypeResponseDataWS = TypeResponseDataWS.JSON;
                    oInvokeWS.Post();
                    if (oInvokeWS.IsOK)
                    {
                        var result = THelperJson.TDeserializeObjectAnonymousOrDefault(oInvokeWS.StrResponse, response);
                    }
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                // Runs whether the post succeeded, failed or threw, releasing the client.
                oInvokeWS?.Dispose();
                oInvokeWS = null;
            }
        }
    }
}
