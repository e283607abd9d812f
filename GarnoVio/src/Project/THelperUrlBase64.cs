using System;
using System.Text;

namespace GarnoVio.Project
{
    /// <summary>
    /// Value of the Basic authorization header of the calls to the notification API.
    /// </summary>
    public static class THelperUrlBase64
    {
        /// <summary>Base64 of "user:password" (the credentials of HTTP Basic authentication).</summary>
        public static string SetAuthorizationWS(string sUser, string sPassword)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes($"{sUser}:{sPassword}"));
        }
    }
}
