using Microsoft.AspNetCore.Http;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Headers of the request being served, for the DAL code that runs under it (SalesDAL.Printing reads
    /// the caller's "HostName"). The request is reached through ASP.NET Core's HttpContextAccessor,
    /// which holds it only when the host registers it (services.AddHttpContextAccessor()).
    /// </summary>
    public static class HttpService
    {
        private static readonly IHttpContextAccessor oAccessor = new HttpContextAccessor();

        /// <summary>Value of the header, "" when there is no request or no such header.</summary>
        public static string GetHeader(string sName)
        {
            var oContext = oAccessor.HttpContext;
            if (oContext == null || !oContext.Request.Headers.TryGetValue(sName, out var sValue))
                return "";
            return sValue.ToString();
        }
    }
}
