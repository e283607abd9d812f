using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.SimplitPOS.Model;
using Microsoft.AspNetCore.TestHost;
using SQLite;
using Xunit;

namespace CalvoTia.Tests
{
    /// <summary>
    /// The licence stays in force: with no licence server and no ERP database here, the checks behind login and the
    /// licence jobs refuse, for a client whose key and local connection settings are in order.
    /// </summary>
    [Collection(ServiceFolder.Name)]
    public class LicenceTests
    {
        private static HttpClient Client(TestServer server)
        {
            ServiceFolder.Prepare();
            using (var db = new SQLiteConnection(Path.Combine(ServiceFolder.BD, "SimplitPOS.s3db"), false))
            {
                db.CreateTable<TConexDB_DTO>();
                db.DeleteAll<TConexDB_DTO>();
                db.Insert(new TConexDB_DTO { Server = "127.0.0.1,1", User = "sa", Pass = "x" });
            }
            string key = THelper_Encrypt_Compress.TEncrypt("101#ERPDB");
            var client = server.CreateClient();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "bc " + Convert.ToBase64String(Encoding.UTF8.GetBytes(key + ":x")));
            return client;
        }

        private static StringContent Json(string json) => new StringContent(json, Encoding.UTF8, "application/json");

        [Fact]
        public async Task Login_IsRefusedWithoutALicence()
        {
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                // A granted licence answers with the user's data; here the check stops before Get_User.
                var validate = await client.PostAsync("/api/Login/ValidateUser", Json("{\"userId\":\"admin\"}"));
                string body = await validate.Content.ReadAsStringAsync();
                Assert.DoesNotContain("\"data\"", body, StringComparison.OrdinalIgnoreCase);
            }
        }

        [Fact]
        public async Task LicenceVerify_IsRefused()
        {
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                var verify = await client.GetAsync("/api/License/Verify");
                Assert.Equal(HttpStatusCode.InternalServerError, verify.StatusCode);
                Assert.DoesNotContain("licDays", await verify.Content.ReadAsStringAsync());
            }
        }
    }
}
