using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace CalvoTia.Tests
{
    /// <summary>An action behind the service's filter, as the service's controllers declare it.</summary>
    [BasicAuthorize("pos")]
    [Route("api/auth-probe")]
    public class AuthProbeController : Controller
    {
        [HttpGet]
        public IActionResult Get() => Ok(HttpContext.Items["clientId"]);
    }

    [Collection(ServiceFolder.Name)]
    public class BasicAuthorizeTests
    {
        private static TestServer NewServer()
        {
            ServiceFolder.Prepare();
            return new TestServer(new WebHostBuilder().UseStartup<Startup>()
                .ConfigureServices(s => s.AddMvc().AddApplicationPart(typeof(AuthProbeController).Assembly)));
        }

        private static string Bc(string idAndSecret) => "bc " + Convert.ToBase64String(Encoding.UTF8.GetBytes(idAndSecret));

        [Fact]
        public async Task Filter_AcceptsBcHeaderAndRefusesTheRest()
        {
            using (var server = NewServer())
            using (var client = server.CreateClient())
            {
                var ok = new HttpRequestMessage(HttpMethod.Get, "/api/auth-probe");
                ok.Headers.TryAddWithoutValidation("Authorization", Bc("101:x"));
                var accepted = await client.SendAsync(ok);
                Assert.Equal(HttpStatusCode.OK, accepted.StatusCode);
                Assert.Equal("101", await accepted.Content.ReadAsStringAsync());

                var missing = await client.GetAsync("/api/auth-probe");
                Assert.Equal(HttpStatusCode.Unauthorized, missing.StatusCode);
                Assert.Equal("Basic realm=pos", string.Join(",", missing.Headers.WwwAuthenticate));

                var basic = new HttpRequestMessage(HttpMethod.Get, "/api/auth-probe");
                basic.Headers.TryAddWithoutValidation("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("101:x")));
                Assert.Equal(HttpStatusCode.Unauthorized, (await client.SendAsync(basic)).StatusCode);

                var noClient = new HttpRequestMessage(HttpMethod.Get, "/api/auth-probe");
                noClient.Headers.TryAddWithoutValidation("Authorization", Bc(":x"));
                Assert.Equal(HttpStatusCode.Unauthorized, (await client.SendAsync(noClient)).StatusCode);
            }
        }

        [Theory]
        [InlineData("GET", "/api/Spooler/GetImpPend")]
        [InlineData("GET", "/api/fenvalix/open?sCom=COM9")]
        [InlineData("POST", "/api/ConfigDB")]
        public async Task ServiceControllers_RefuseACallWithoutTheBcHeader(string method, string url)
        {
            using (var server = NewServer())
            using (var client = server.CreateClient())
            {
                var request = new HttpRequestMessage(new HttpMethod(method), url) { Content = new StringContent("{}", Encoding.UTF8, "application/json") };
                Assert.Equal(HttpStatusCode.Unauthorized, (await client.SendAsync(request)).StatusCode);
            }
        }
    }
}
