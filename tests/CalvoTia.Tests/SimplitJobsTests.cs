using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.TestHost;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CalvoTia.Tests
{
    /// <summary>SQLite-backed jobs of the SimplitPOS controllers, through the real Startup.</summary>
    [Collection(ServiceFolder.Name)]
    public class SimplitJobsTests
    {
        private static HttpClient Client(TestServer server)
        {
            var client = server.CreateClient();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "bc " + Convert.ToBase64String(Encoding.UTF8.GetBytes("101:x")));
            return client;
        }

        private static StringContent Json(string json) => new StringContent(json, Encoding.UTF8, "application/json");

        [Fact]
        public async Task HashLogin_StoresATokenAndReadsItBack()
        {
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                var user = "ana" + Guid.NewGuid().ToString("N");
                var body = "{\"connection\":\"Data Source=127.0.0.1\",\"station\":\"01\",\"codsucu\":\"00001\",\"lic\":\"L1\",\"user\":\"" + user + "\"}";

                var posted = await client.PostAsync("/api/HashLogin", Json(body));
                Assert.Equal(HttpStatusCode.OK, posted.StatusCode);
                var token = JObject.Parse(await posted.Content.ReadAsStringAsync());
                long id = token.Value<long>("id");
                Assert.NotEqual(0, id);
                Assert.False(string.IsNullOrEmpty(token.Value<string>("hash")));

                var read = JObject.Parse(await client.GetStringAsync("/api/HashLogin?nId=" + id));
                Assert.Equal(user, read.Value<string>("user"));
                Assert.Equal(token.Value<string>("hash"), read.Value<string>("hash"));

                var missing = await client.GetAsync("/api/HashLogin?nId=5");
                Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);

                var noConnection = await client.PostAsync("/api/HashLogin", Json("{\"station\":\"01\",\"user\":\"x\"}"));
                Assert.NotEqual(HttpStatusCode.OK, noConnection.StatusCode);
            }
        }

        [Fact]
        public async Task ConfigDB_RefusesAConnectionWithoutServer()
        {
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                var response = await client.PostAsync("/api/ConfigDB", Json("{\"User\":\"sa\",\"Pass\":\"x\"}"));
                Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
                Assert.Equal("Servidor de Base de Datos Requerido", JObject.Parse(await response.Content.ReadAsStringAsync()).Value<string>("mensaje"));
            }
        }
    }
}
