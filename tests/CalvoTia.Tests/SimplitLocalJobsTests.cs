using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.Model;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CalvoTia.Tests
{
    /// <summary>Jobs of the SimplitPOS, PelvavexPOS and PerSimplitPos controllers that keep their data in the local SQLite files.</summary>
    [Collection(ServiceFolder.Name)]
    public class SimplitLocalJobsTests
    {
        private static StringContent Json(string json) => new StringContent(json, Encoding.UTF8, "application/json");

        [Fact]
        public async Task PrinterConfig_StoresTheSpoolerConfigAndReadsItBack()
        {
            SimplitErpJobsTests.ConfigureServer(SimplitErpJobsTests.Pipe);
            // This job reads the connection string from the '|' form of the key (field 5); its card list comes from the ERP.
            var key = global::GarnoVio.Package.THelper_Encrypt_Compress.TEncrypt("a|b|c|d|e|Data Source=" + SimplitErpJobsTests.Pipe + ";Initial Catalog=POSDB;User ID=sa;Password=x");
            using (var server = StartTests.NewServer())
            using (var client = SimplitErpJobsTests.Client(server, key))
            {
                var posted = await client.PostAsync("/api/ConfigPeripheral",
                    Json("{\"Pais\":\"VE\",\"Fabricante\":3,\"Puerto\":\"/dev/ttyS3\",\"iPag\":{\"liPag\":[{\"Active\":false},{\"Active\":true}]}}"));
                Assert.Equal(HttpStatusCode.OK, posted.StatusCode);

                                var config = JObject.Parse(await client.GetStringAsync("/api/ConfigPeripheral"));
                Assert.Equal("/dev/ttyS3", config.Value<string>("puerto"));
                Assert.Equal(3, config.Value<int>("fabricante"));
                // The card list is the ERP's (none here), not the one posted.
                Assert.Empty(config["iPag"]["liPag"]);

                var noPort = await client.PostAsync("/api/ConfigPeripheral", Json("{\"Pais\":\"VE\",\"iPag\":{\"liPag\":[]}}"));
                Assert.Equal(HttpStatusCode.InternalServerError, noPort.StatusCode);
                Assert.Equal(180, JObject.Parse(await noPort.Content.ReadAsStringAsync()).Value<int>("error"));
            }
        }

        [Fact]
        public async Task CommandQueue_ListsTheCommandATabletQueued()
        {
            ServiceFolder.Prepare();
            // The table is made by the first ticket the POS queues itself (CommandDAL.PrintCommandValidateQueue).
            new TDBMSQLite().CreateTable<TblCommandQueue>(TFuncSP._sBDCommands);
            var numero = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);

            using (var server = StartTests.NewServer())
            using (var client = SimplitErpJobsTests.Client(server, SimplitErpJobsTests.Key))
            {
                var posted = await client.PostAsync("/api/Command/PostCommandQueue",
                    Json("{\"NumeroD\":\"" + numero + "\",\"SalesType\":\"FAC\",\"CommandId\":7,\"Format\":\"COCINA\",\"PrinterName\":\"P1\"}"));
                Assert.Equal(HttpStatusCode.NoContent, posted.StatusCode);

                var queue = JArray.Parse(await client.GetStringAsync("/api/Command/Queue"));
                var queued = queue.Single(c => c.Value<string>("numeroD") == numero);
                Assert.Equal(7, queued.Value<int>("commandId"));
                Assert.Equal("COCINA", queued.Value<string>("format"));
            }
        }
    }
}
