using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.ActionConstraints;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace CalvoTia.Tests
{
    /// <summary>What the running service routes: one action per verb and route, CORS and the filter on every controller.</summary>
    [Collection(ServiceFolder.Name)]
    public class RoutingTests
    {
        [Fact]
        public void Routes_EachVerbAndTemplateReachesOneAction()
        {
            using (var server = StartTests.NewServer())
            {
                var routes = server.Services.GetRequiredService<IActionDescriptorCollectionProvider>().ActionDescriptors.Items
                    .Where(a => a.AttributeRouteInfo != null)
                    .SelectMany(a => (a.ActionConstraints?.OfType<HttpMethodActionConstraint>().SelectMany(c => c.HttpMethods) ?? new[] { "ANY" })
                        .Select(v => v + " " + Regex.Replace(a.AttributeRouteInfo.Template.ToLowerInvariant(), @"\{[^}]*\}", "{}")))
                    .ToList();

                Assert.Empty(routes.GroupBy(r => r).Where(g => g.Count() > 1).Select(g => g.Key));
                Assert.Contains("PUT api/permisson", routes);
                Assert.Contains("PUT api/permisson/{}", routes);
                Assert.Contains("GET api/drugstore/user/{}", routes);
            }
        }

        [Fact]
        public async Task Controllers_AnswerCorsAndPassTheirFilterWithoutRealm()
        {
            using (var server = StartTests.NewServer())
            using (var client = server.CreateClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Get, "/api/HashLogin?nId=5");
                request.Headers.Add("Origin", "http://front.local");
                request.Headers.TryAddWithoutValidation("Authorization", "bc " + Convert.ToBase64String(Encoding.UTF8.GetBytes("101:x")));
                var response = await client.SendAsync(request);
                Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
                Assert.Equal("*", response.Headers.GetValues("Access-Control-Allow-Origin").Single());

                // [BasicAuthorize] with no realm: the filter runs and refuses a request without the header.
                var storage = await client.GetAsync("/api/Storage");
                Assert.Equal(HttpStatusCode.Unauthorized, storage.StatusCode);

                // The report endpoint runs the command it is sent against the database: it too needs the header.
                var report = await client.PostAsync("/api/Report/stimulsoft", new StringContent("{}", Encoding.UTF8, "application/json"));
                Assert.Equal(HttpStatusCode.Unauthorized, report.StatusCode);
            }
        }
    }
}
