/*
 * Checks HTTP Basic credentials on each request before letting it continue down the pipeline.
 * Invoke reads the Authorization header, Base64-decodes the user:password pair and passes both to
 * IsAuthorized, which compares them with values from environment variables. On a match the next
 * delegate runs; otherwise the response gets status 401 and a WWW-Authenticate challenge, with the
 * configured realm added when one is set.
 */
using API.BasicAuth.Model;
using Microsoft.AspNetCore.Http;
using System;
using System.Text;
using System.Threading.Tasks;

namespace API.BasicAuth.Middlewares
{
    public class BasicAuthMiddleware
    {
        private readonly RequestDelegate _next;
        /// <summary>
        /// Realm added to the challenge header; null or whitespace leaves the challenge as plain
        /// "Basic".
        /// </summary>
        private readonly string _realm;

        public BasicAuthMiddleware(

            RequestDelegate next,
            string realm)
        {
            _next = next;
            _realm = realm;
        }

        public async Task Invoke(HttpContext context)
        {
            try
            {
                string authHeader = context.Request.Headers["Authorization"];
                // Only the Basic scheme is decoded; a missing header or any other scheme goes
                // straight to the 401 challenge.
                if (authHeader != null && authHeader.StartsWith("Basic"))
                {
                    //Extract credentials
                    string encodedUsernamePassword = authHeader.Split(' ', StringSplitOptions.RemoveEmptyEntries)[1]?.Trim();
                    string decodedUsernamePassword = Encoding.UTF8.GetString(Convert.FromBase64String(encodedUsernamePassword));
                    // Splitting into at most two parts keeps any later colon in the password, so
                    // "ann:a:b" gives user "ann" and password "a:b".
                    string username = decodedUsernamePassword.Split(':', 2, StringSplitOptions.RemoveEmptyEntries)[0];
                    string password = decodedUsernamePassword.Split(':', 2, StringSplitOptions.RemoveEmptyEntries)[1];

                    if (IsAuthorized(username, password))
                    {
                        await _next.Invoke(context);
                        // Returning here skips the challenge code, so an authorized response is
                        // never turned into a 401.
                        return;
                    }
                }

                // Return authentication type (causes browser to show login dialog)
                context.Response.Headers["WWW-Authenticate"] = "Basic";
                if (!string.IsNullOrWhiteSpace(_realm))
                {
                    // With realm "api" the header ends up as: Basic realm="api".
                    context.Response.Headers["WWW-Authenticate"] += $" realm=\"{_realm}\"";
                }

                // Return unauthorized
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;

                return;
            }
            catch (Exception) { throw; }


        }

        /// <summary>
        /// Función encargada de recibir el usuario y contraseña encriptados
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool IsAuthorized(string username, string password)
        {
            // The user name ignores case but the password is compared exactly; unset, no one is authorized.
            return username.Equals(Environment.GetEnvironmentVariable("GARNOVIO_BASICAUTH_USER"), StringComparison.InvariantCultureIgnoreCase)
                && password.Equals(Environment.GetEnvironmentVariable("GARNOVIO_BASICAUTH_PASSWORD"));



        }


    }
}
