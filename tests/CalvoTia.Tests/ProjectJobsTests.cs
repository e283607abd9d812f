using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.SQLite;
using GarnoVio.PelvavexPOS.Util;
using GarnoVio.Project;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.Util;
using Microsoft.AspNetCore.TestHost;
using Newtonsoft.Json.Linq;
using SQLite;
using Xunit;

namespace CalvoTia.Tests
{
    /// <summary>
    /// The Project controllers through the real Startup. The caller's key is the session key the front end
    /// holds after its licence check: the encrypted '#' list whose second field names the ERP database.
    /// The ERP server comes from the local TConexDB_DTO row; here it is a port that closes every connection,
    /// so SqlClient fails at once (a refused port is retried for the code's 6000 s connection timeout).
    /// </summary>
    [Collection(ServiceFolder.Name)]
    public class ProjectJobsTests
    {
        internal static readonly string Key = "127.0.0.1#POS#sa#00001#L1#".TEncrypt();
        private static readonly int ErpPort = ClosingPort();

        private static int ClosingPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(async () => { while (true) (await listener.AcceptTcpClientAsync()).Close(); });
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        internal static HttpClient Client(TestServer server)
        {
            ServiceFolder.Exec("SimplitPOS.s3db", "create table if not exists TConexDB_DTO(Id integer primary key autoincrement not null, Server varchar, DB varchar, User varchar, Pass varchar, isSQLServer integer, FechaReg bigint)");
            ServiceFolder.Exec("SimplitPOS.s3db", "delete from TConexDB_DTO");
            ServiceFolder.Exec("SimplitPOS.s3db", "insert into TConexDB_DTO(Server, DB, User, Pass, isSQLServer) values (?, ?, ?, ?, 1)", "127.0.0.1," + ErpPort, "POS", "sa", "x");
            TFuncSP.ConexBD = null;
            Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Configuracion"));
            Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Logs"));
            var client = server.CreateClient();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "bc " + Convert.ToBase64String(Encoding.UTF8.GetBytes(Key + ":x")));
            return client;
        }

        private static StringContent Json(object body) => new StringContent(JToken.FromObject(body).ToString(), Encoding.UTF8, "application/json");

        private static async Task<(HttpStatusCode, string)> Send(HttpClient client, HttpMethod verb, string url, HttpContent body = null)
        {
            var response = await client.SendAsync(new HttpRequestMessage(verb, url) { Content = body });
            return (response.StatusCode, await response.Content.ReadAsStringAsync());
        }

        /// <summary>ERP-backed actions answer 500 with the BLL's own text, which names the failed connection.</summary>
        private static async Task AssertErpError(HttpClient client, HttpMethod verb, string url, string expected, HttpContent body = null)
        {
            var (status, text) = await Send(client, verb, url, body);
            Assert.Equal(HttpStatusCode.InternalServerError, status);
            Assert.Contains(expected, text);
        }

        private const string Handshake = "pre-login handshake";

        [Fact]
        public async Task Station_KeepsTheLocalStationItsColumnsAndCorrelative()
        {
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                var (posted, _) = await Send(client, HttpMethod.Post, "/api/stationV2/localstation", Json(new { stationId = "07", corrValue = 41, corrLen = 6 }));
                Assert.Equal(HttpStatusCode.OK, posted);

                var station = JObject.Parse((await Send(client, HttpMethod.Get, "/api/stationV2/localstation")).Item2);
                Assert.Equal("07", station.Value<string>("stationId"));
                Assert.Equal(41, station.Value<int>("corrValue"));

                var (_, corre) = await Send(client, HttpMethod.Get, "/api/stationV2/Corre/07");
                Assert.Equal("07000041", JObject.Parse(corre).Value<string>("corrCorrelativo_formatiado"));
                Assert.Equal(HttpStatusCode.NotFound, (await Send(client, HttpMethod.Get, "/api/stationV2/Corre/99")).Item1);

                var (put, _) = await Send(client, HttpMethod.Put, "/api/stationV2/localstation?stationId=07", Json(new { key = "corrPref1", value = "A" }));
                Assert.Equal(HttpStatusCode.OK, put);
                Assert.Equal("A", JObject.Parse((await Send(client, HttpMethod.Get, "/api/stationV2/localstation")).Item2).Value<string>("corrPref1"));

                // The version goes to the ERP's STATION table.
                await AssertErpError(client, HttpMethod.Post, "/api/stationV2/version", "", Json(new { stationId = "07", version = "2.1" }));
            }
        }

        [Fact]
        public async Task StationResources_KeepsAnOfflineResetInSQLite()
        {
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                string station = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
                var (status, _) = await Send(client, HttpMethod.Get, "/api/StationResources?stationId=" + station + "&isOffline=true&isReset=true");
                Assert.Equal(HttpStatusCode.OK, status);

                using (var db = new SQLiteConnection(TStationResourcesSqlite._DBGarnoVioStationResources))
                    Assert.Equal(1, db.ExecuteScalar<int>("select count(*) from SystemResources where stationId = ? and Reset = 0", station));

                await AssertErpError(client, HttpMethod.Post, "/api/StationResources", "isSync", Json(new { stationId = station }));
            }
        }

        [Fact]
        public async Task Generic_PrintKeepsTheMerchantRecordOfTheSale()
        {
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                string sale = "V" + Guid.NewGuid().ToString("N");
                var merchant = new { Key = sale, Voucher = "VOU-1", Type = 3, JsonMerchant = "{\"approval\":\"A1\"}" };
                var body = new { method = "print", json = THelper_Encrypt_Compress.TEncrypt_Compress(JToken.FromObject(merchant).ToString()) };

                var (status, _) = await Send(client, HttpMethod.Post, "/api/TGeneric", Json(body));

                Assert.Equal(HttpStatusCode.OK, status);
                var kept = Assert.Single(sale.TGetMerchantBySale().Obj);
                Assert.Equal("VOU-1", kept.Voucher);
                Assert.Equal(HttpStatusCode.InternalServerError, (await Send(client, HttpMethod.Post, "/api/TGeneric", Json(new { method = "print" }))).Item1);
            }
        }

        [Fact]
        public async Task ItemDelete_OfflineKeepsTheDeletionOnlineGoesToTheErp()
        {
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                string sale = "U" + Guid.NewGuid().ToString("N");
                var body = new { uniqueSpId = sale, typeDoc = "FAC", stationId = "01", userId = "ana", isOffline = true, listItem = new[] { new { itemId = "P-1", quantity = 2, price = 10.5m } } };

                var (status, _) = await Send(client, HttpMethod.Post, "/api/ItemDelete", Json(body));

                Assert.Equal(HttpStatusCode.OK, status);
                using (var db = new SQLiteConnection(TItemDeleteSqlite._DBGarnoVioItemDelete))
                    Assert.Contains("\"itemId\":\"P-1\"", db.ExecuteScalar<string>("select Json from TItemDelete_Model where Key = ?", sale).TDecrypting());

                await AssertErpError(client, HttpMethod.Post, "/api/ItemDelete", Handshake, Json(new { uniqueSpId = sale, typeDoc = "FAC", stationId = "01", userId = "ana", listItem = body.listItem }));
                await AssertErpError(client, HttpMethod.Post, "/api/ItemDelete", "UniqueSpId", Json(new { typeDoc = "FAC" }));
            }
        }

        [Fact]
        public async Task Offline_MasterDataDownloadUploadAndLogin_AnswerTheErpError()
        {
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                await AssertErpError(client, HttpMethod.Get, "/api/Offline/GetItemOffline", "GetItemOffline: " + "A connection was successfully established");
                await AssertErpError(client, HttpMethod.Get, "/api/Offline/GetClientOffline", "GetClientOffline: ");
                await AssertErpError(client, HttpMethod.Post, "/api/Offline/PostCustomerSync/001", "PostMasterSync_V3: ", Json(new { json = "[]" }));
                await AssertErpError(client, HttpMethod.Post, "/api/Offline/Insertar_Offline", Handshake, Json(new { }));
                await AssertErpError(client, HttpMethod.Post, "/api/Offline/login", "PostLogin: ",
                    new FormUrlEncodedContent(new[] { KeyValuePair("user", "ana"), KeyValuePair("password", "x") }));
            }
        }

        [Fact]
        public async Task Scales_KeepTheirSettingsAndOpenTheConfiguredPort()
        {
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                var config = new { codBal = "B1", parity = "Even", stopBit = "One", baudRate = 2400, port = "/dev/ttyNOSCALE", dataBit = 7, sendCommand = "W/r" };
                Assert.Equal(HttpStatusCode.OK, (await Send(client, HttpMethod.Post, "/api/ConfigScales", Json(config))).Item1);
                var current = JObject.Parse((await Send(client, HttpMethod.Get, "/api/ConfigScales")).Item2)["currentConfig"];
                Assert.Equal("B1", current.Value<string>("codBal"));
                Assert.Equal("W\r", current.Value<string>("sendCommand"));
                var noCommand = new { codBal = "B2", parity = "Even", stopBit = "One", baudRate = 2400, port = "/dev/ttyNOSCALE", dataBit = 7, sendCommand = (string)null };
                Assert.Equal(HttpStatusCode.OK, (await Send(client, HttpMethod.Post, "/api/ConfigScales", Json(noCommand))).Item1);
                Assert.Equal("B2", JObject.Parse((await Send(client, HttpMethod.Get, "/api/ConfigScales")).Item2)["currentConfig"].Value<string>("codBal"));
                await AssertErpError(client, HttpMethod.Post, "/api/ConfigScales", "Balance model is null or empty", Json(new { port = "x" }));

                var assets = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "assets")).FullName;
                File.Delete(Path.Combine(assets, "ScaleConfig.json"));
                await AssertErpError(client, HttpMethod.Get, "/api/Scales/Weight", "the scale configuration is not found");
                File.WriteAllText(Path.Combine(assets, "ScaleConfig.json"), "{\"Port\":\"/dev/ttyNOSCALE\",\"BaudRate\":2400,\"DataBit\":8,\"StopBit\":\"One\",\"Parity\":\"None\",\"SendCommand\":\"W\"}");
                await AssertErpError(client, HttpMethod.Get, "/api/Scales/Weight", "the scale port is disconnected");
            }
        }

        [Fact]
        public async Task ErpJobs_ConfigCashClosePaymentsAndLookups_AnswerTheirBllError()
        {
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                await AssertErpError(client, HttpMethod.Get, "/api/ConfigCorrelative", "Error ejecutando el comando en la base de datos.");
                await AssertErpError(client, HttpMethod.Post, "/api/CloseExpress/Online", "Cadena de conexion invalida: A connection was successfully established", Json(new { seller = "1" }));
                await AssertErpError(client, HttpMethod.Post, "/api/Offline/PublishMasterSP", "dt_GetMasterPublish: A connection", Json(new { }));
                await AssertErpError(client, HttpMethod.Post, "/api/Zelle", "unique id sp is null or empty", Json(new { amount = 5 }));
                await AssertErpError(client, HttpMethod.Get, "/api/Sitef/Bank", "Error en los datos del pago SiTef.");
                await AssertErpError(client, HttpMethod.Get, "/api/SalesBook/SalesBook/DateStart/2024-01-01/DateEnd/2024-01-31", "Cadena de conexion invalida");
                Assert.Equal(HttpStatusCode.NotFound, (await Send(client, HttpMethod.Get, "/api/Format")).Item1);
                Assert.Equal(HttpStatusCode.NotFound, (await Send(client, HttpMethod.Get, "/api/NotificationTG/Users")).Item1);
            }
        }

        [Fact]
        public async Task U4FCSaveFact_KeepsThePrintersAnswerInTheFileItReads()
        {
            var list = Path.Combine(AppContext.BaseDirectory, "U4FC.json");
            File.WriteAllText(list, "{\"fac\":[\"101\",\"101\"],\"dev\":[]}");
            using (var port = new PrinterPort())
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                SpoolerTests.SetPrinter(0, "VE", port.Path);
                var answer = Task.Run(() => { port.Written("NF0000010100000101"); port.Answer("F;0000101"); });
                try
                {
                    var body = await (await client.GetAsync("/api/U4FC/SaveFact")).Content.ReadAsStringAsync();
                    await answer;
                    Assert.DoesNotContain("no respondio", body);
                    Assert.DoesNotContain("No se puede obtener el archivo", body);
                    Assert.Contains("F;0000101", File.ReadAllText(Path.Combine(AppContext.BaseDirectory + "SQLiteG_", "NF0000010100000101.txt")));

                    // A file that lists only the invoices.
                    File.WriteAllText(list, "{\"fac\":[\"102\",\"102\"]}");
                    answer = Task.Run(() => { port.Written("NF0000010200000102"); port.Answer("F;0000102"); });
                    body = await (await client.GetAsync("/api/U4FC/SaveFact")).Content.ReadAsStringAsync();
                    await answer;
                    Assert.DoesNotContain("Error interno", body);
                    Assert.Contains("F;0000102", File.ReadAllText(Path.Combine(AppContext.BaseDirectory + "SQLiteG_", "NF0000010200000102.txt")));
                }
                finally
                {
                    File.Delete(list);
                }
            }
        }

        [Fact]
        public async Task NotificationGoalsAndFingerprintReader_AnswerWithoutErpOrDevice()
        {
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                var goals = JArray.Parse((await Send(client, HttpMethod.Get, "/api/NotificationTG/TypeGoals")).Item2);
                Assert.Equal(Enumerable.Range(1, 6), goals.Select(g => g.Value<int>("id")));
                Assert.Equal("Meta por vendedor", goals[4].Value<string>("name"));

                await AssertErpError(client, HttpMethod.Get, "/api/FingerprintCap/Validate", "No hay conexión con el lector de huellas");
            }
        }

        [Fact]
        public async Task ContingencyLoadBoffice_SavesAFileAndReportsASaleNotTaken()
        {
            // A branch sales file is made with ExpirationDate = now + 12 h.
            string File(DateTime expiration, params string[] sales) => THelper_Encrypt_Compress.TEncrypt_Compress(THelperJson.TSerializeObjectOrDefault(
                new global::GarnoVio.Project.Model.TSync_File_Model { Function = "GetSales", Id = 1, ExpirationDate = expiration, Json = sales.ToList() }));
            var traces = new TDBMSQLite();
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                traces.CreateTable<global::GarnoVio.Project.Model.TTraceIF_Model>(THelperApp._DBGarnoVioSaleTrace, false);
                Assert.Equal(1, traces.Insert(THelperApp._DBGarnoVioSaleTrace, new global::GarnoVio.Project.Model.TTraceIF_Model { UniqueSpId = "old", DateE = DateTime.Now.AddDays(-40) }, false));
                var (status, text) = await Send(client, HttpMethod.Post, "/api/Contingency/Load/Boffice",
                    Json(new { codUser = "ana", stationId = "07", fileName = "json-new.json", json = File(DateTime.Now.AddHours(12)) }));
                Assert.Equal(HttpStatusCode.OK, status);
                Assert.Contains("json-new.json", text);
                // A sale of the file that the ERP does not take is not reported as saved.
                await AssertErpError(client, HttpMethod.Post, "/api/Contingency/Load/Boffice", "No se pudieron procesar todas las ventas",
                    Json(new { codUser = "ana", stationId = "07", fileName = "json-sale.json",
                        json = File(DateTime.Now.AddHours(12), JToken.FromObject(new { url = "", json = JToken.FromObject(new { uniqueSpId = "S1", numberD = "101" }).ToString() }).ToString()) }));
            }
            // Taking a sale purges the traces older than 30 days.
            Assert.DoesNotContain(traces.GetList<global::GarnoVio.Project.Model.TTraceIF_Model>(THelperApp._DBGarnoVioSaleTrace, false), t => t.UniqueSpId == "old");
        }

        [Fact]
        public async Task Zinli_AnOfflinePaymentOfASaleWithACodeKeepsItsNewAmount()
        {
            string sale = "N" + Guid.NewGuid().ToString("N");
            var code = new global::GarnoVio.Project.Model.Zinli_DTO.TZinliPost_Model { code = "T123456", uniqueSpId = sale, amount = 5m };
            Assert.Equal(0, new global::GarnoVio.Project.Model.Zinli_Sqlite.TZinli_Model(THelperJson.TSerializeObjectOrDefault(code).TEncrypt(), 6, sale, 5m).TInsertCodeZinli().nRes);
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                var (status, text) = await Send(client, HttpMethod.Post, "/api/Zinli/ZinliPost", Json(new { uniqueSpId = sale, amount = 9.5m, isOffline = true }));
                Assert.Equal(HttpStatusCode.OK, status);
                Assert.Contains("T123456", text);
            }
            Assert.Equal(9.5m, TSqliteZinli.TGetCodeZinli(sale).oCode.Amount);
        }

        private static System.Collections.Generic.KeyValuePair<string, string> KeyValuePair(string k, string v) => new System.Collections.Generic.KeyValuePair<string, string>(k, v);
    }
}
