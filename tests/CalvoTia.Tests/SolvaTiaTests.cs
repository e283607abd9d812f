using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Project;
using Microsoft.AspNetCore.TestHost;
using Newtonsoft.Json.Linq;
using OpenIsoBanesco;
using Xunit;

namespace CalvoTia.Tests
{
    /// <summary>
    /// api/solvatia through the real Startup, with the pin pad stand-in on a pseudo-terminal named in
    /// MerchantPOS.settings.json and a local listener in place of the IP lookup and the payment host.
    /// </summary>
    [Collection(ServiceFolder.Name)]
    public class SolvaTiaTests
    {
        /// <summary>MerchantPOS reads its settings once per process, so the file is written before any call.</summary>
        static SolvaTiaTests()
        {
            string pinPad = Path.Combine(Path.GetTempPath(), "garnovio-pinpad-" + Environment.ProcessId);
            PinPadStandIn.PinPad.Iniciar(pinPad);
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(pinPad);
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "MerchantPOS.settings.json"),
                new JObject { ["ModeloPinPad"] = "Vx820", ["PuertoUnix"] = pinPad }.ToString());
        }

        /// <summary>Answers the IP lookup (GET) and the payment host (POST, DELETE) on a free local port.</summary>
        private sealed class Host : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public string Method, Body;

            public Host(string answer)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                listener.Prefixes.Add(url);
                listener.Start();
                _ = Task.Run(async () =>
                {
                    while (listener.IsListening)
                    {
                        var context = await listener.GetContextAsync();
                        string reply = "{\"query\":\"127.0.0.1\"}";
                        if (context.Request.HttpMethod != "GET")
                        {
                            (Method, Body, reply) = (context.Request.HttpMethod, new StreamReader(context.Request.InputStream).ReadToEnd(), answer);
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(reply);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                });
                Environment.SetEnvironmentVariable("GARNOVIO_IPLOOKUP_URL", url + "ip");
                File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "ConfigSolvaTia.json"), new JObject { ["url"] = (url + "pay").TEncrypt() }.ToString());
            }

            public void Dispose() => listener.Stop();
        }

        private static HttpClient Client(TestServer server)
        {
            ServiceFolder.Exec("SimplitPOS.s3db", "create table if not exists TConexDB_DTO(Id integer primary key autoincrement not null, Server varchar, DB varchar, User varchar, Pass varchar, isSQLServer integer, FechaReg bigint)");
            ServiceFolder.Exec("SimplitPOS.s3db", "insert into TConexDB_DTO(Server, DB, User, Pass, isSQLServer) values (?, ?, ?, ?, 1)", "127.0.0.1", "ERP", "sa", "x");
            Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Configuracion"));
            var client = server.CreateClient();
            string key = "127.0.0.1#ERP#sa#x#L1#".TEncrypt();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "bc " + Convert.ToBase64String(Encoding.UTF8.GetBytes(key + ":x")));
            return client;
        }

        private static StringContent Json(JObject body) => new StringContent(body.ToString(), Encoding.UTF8, "application/json");

        [Fact]
        public async Task Transact_SendsTheCardReadToTheHostAndKeepsItsApproval()
        {
            using (var host = new Host("{\"success\":true,\"responsecode\":\"00\",\"approval\":\"A1B2C3\",\"authid\":\"123456\",\"amount\":\"25.00\",\"voucher\":\"V-77\"}"))
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                string lot = "L" + Guid.NewGuid().ToString("N");
                var body = new JObject { ["publicKey"] = "PUB", ["privateKey"] = "PRIV", ["identify"] = "V12345678", ["amount"] = 25.00m, ["type"] = 3, ["stationId"] = "01", ["lot"] = lot };

                await client.PostAsync("/api/solvatia/Transact", Json(body));

                Assert.Equal("POST", host.Method);
                Assert.Contains("<cedula>V12345678</cedula>", host.Body);
                var iso = new Iso8583();
                iso.Unpack(Convert.FromHexString(host.Body.Substring(host.Body.IndexOf("<datablock>") + "<datablock>".Length)), 0);
                Assert.Equal("4111111111111111", iso[2]);
                Assert.Equal("130000", iso[3]);
                Assert.Equal("000000002500", iso[4]);
                Assert.Equal("000000001", iso[41]);

                var merchant = Assert.Single(lot.TGetMerchantBySale().Obj);
                Assert.Equal((int)TFunctionSolvatia.SolvaTia, merchant.Type);
                Assert.Equal("V-77", merchant.Voucher);
                Assert.Equal("A1B2C3", JObject.Parse(merchant.JsonMerchant)["respopnseIP"].Value<string>("approval"));
            }
        }

        [Fact]
        public async Task Annullment_AsksTheHostToCancelAndKeepsTheCancellation()
        {
            using (var host = new Host("{\"success\":true,\"approval\":\"A1B2C3\",\"voucher\":\"V-78\"}"))
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                string lot = "L" + Guid.NewGuid().ToString("N");
                var body = new JObject { ["publicKey"] = "PUB", ["privateKey"] = "PRIV", ["identify"] = "V12345678", ["idIP"] = "IP-9", ["datablock"] = "0200AB", ["stationId"] = "01", ["lot"] = lot, ["isOffline"] = true };

                await client.PostAsync("/api/solvatia/Annullment", Json(body));

                Assert.Equal("DELETE", host.Method);
                Assert.Contains("<NumIdentIPI>IP-9</NumIdentIPI><datablock>0200AB", host.Body);
                var merchant = Assert.Single(lot.TGetMerchantBySale().Obj);
                Assert.Equal((int)TFunctionSolvatia.Cancellation, merchant.Type);
                Assert.Equal("V-78", merchant.Voucher);

                var missing = await client.PostAsync("/api/solvatia/Annullment", Json(new JObject { ["publicKey"] = "PUB", ["privateKey"] = "PRIV", ["identify"] = "V1", ["idIP"] = "IP-9" }));
                Assert.Equal(HttpStatusCode.InternalServerError, missing.StatusCode);
            }
        }

        [Fact]
        public async Task Type_ListsTheNineAccountTypesTheLibraryTakes()
        {
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                var types = JArray.Parse(await client.GetStringAsync("/api/solvatia/type"));
                Assert.Equal(Enumerable.Range(0, 9), types.Select(t => t.Value<int>("value")));
            }
        }
    }
}
