using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS;
using GarnoVio.PerPelvavexPos.Model;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.Spooler.DTO;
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
                    Json("{\"Pais\":\"VE\",\"Fabricante\":3,\"Puerto\":\"/dev/ttyS3\",\"iPag\":{\"liPag\":[{\"CodIP\":\"01\",\"Active\":true}]}}"));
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
            // The DAL opens with the configured connection; on a new service the queue's table is made where it is written.
            SimplitErpJobsTests.ConfigureServer(SimplitErpJobsTests.Pipe);
            new TDBMSQLite().DropTable<TblCommandQueue>(TFuncSP._sBDCommands);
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

        [Fact]
        public async Task Billing_StoresTheInvoiceAndNeedsTheSpoolerConfig()
        {
            var numero = "F" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var invoice = Json("{\"TipoFac\":\"A\",\"NumeroD\":\"" + numero + "\",\"Descrip\":\"Ana\",\"ITEMFAC\":[]}");
            using (var server = StartTests.NewServer())
            using (var client = SimplitErpJobsTests.Client(server, "101"))
            {
                new TDBMSQLite().DropTable<TblConfigSpooler>(TFuncSP._sBD, false);
                var unconfigured = await client.PutAsync("/api/Billing/K1", invoice);
                Assert.Equal(HttpStatusCode.InternalServerError, unconfigured.StatusCode);
                Assert.Contains("Error en Tabla de Base de Datos.", await unconfigured.Content.ReadAsStringAsync());

                await client.PostAsync("/api/ConfigPeripheral", Json("{\"Puerto\":\"/dev/ttyS3\",\"iPag\":{\"liPag\":[]}}"));
                var billed = await client.PutAsync("/api/Billing/K1", invoice);
                Assert.Equal(HttpStatusCode.OK, billed.StatusCode);
            }
            var rows = new TDBMSQLite().GetList<TblBilling>(TFuncSP._sBD, false).Where(b => b.NumeroD == numero).ToList();
            Assert.Equal(2, rows.Count);
            Assert.Equal(new[] { "Ana", "Ana" }, rows.Select(b => b.Descrip));
            Assert.Equal("[]", rows[0].sITEMFAC);
        }

        [Fact]
        public async Task VposConfig_StoresTheTerminalUrlAndReadsItBack()
        {
            using (var server = StartTests.NewServer())
            using (var client = SimplitErpJobsTests.Client(server, "101"))
            {
                var posted = await client.PostAsync("/api/vpos/Config", Json("{\"Url\":\"https://vpos.local:9000\"}"));
                Assert.Equal(HttpStatusCode.OK, posted.StatusCode);
                Assert.Contains("https://vpos.local:9000", await client.GetStringAsync("/api/vpos/Config"));

                var noUrl = await client.PostAsync("/api/vpos/Config", Json("{}"));
                Assert.Equal(HttpStatusCode.InternalServerError, noUrl.StatusCode);
                Assert.Contains("NoIquiereUnaConexionDeUrl", await noUrl.Content.ReadAsStringAsync());
            }
        }

        [Fact]
        public async Task VposSaleAndChange_ATerminalThatSendsNoDataIsNotASuccess()
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            using (var terminal = new HttpListener())
            using (var server = StartTests.NewServer())
            // The terminal answers each call with an empty body; its jobs read the key as ';' fields.
            using (var client = SimplitErpJobsTests.Client(server, global::GarnoVio.Package.THelper_Encrypt_Compress.TEncrypt("cnx;sa;x;BO1")))
            {
                terminal.Prefixes.Add(url);
                terminal.Start();
                _ = Task.Run(async () => { while (terminal.IsListening) (await terminal.GetContextAsync()).Response.Close(); });
                foreach (var route in new[] { "Transact", "Change" })
                {
                    var sale = await client.PostAsync("/api/vpos/" + route, Json("{\"url\":\"" + url + "\",\"identify\":\"V1\",\"lot\":\"L1\",\"amount\":\"10\",\"stationId\":\"01\"}"));
                    Assert.Equal(HttpStatusCode.InternalServerError, sale.StatusCode);
                    Assert.Contains("NoRecibimosDatosdelVPOS", await sale.Content.ReadAsStringAsync());
                }
            }
        }

        [Fact]
        public async Task SaleOffline_AnInvoiceInTheLocalFiscalJournalExists_OthersAreAskedOfTheErp()
        {
            SimplitErpJobsTests.ConfigureServer(SimplitErpJobsTests.Pipe);
            var numero = "F" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var db = new TDBMSQLite();
            db.CreateTable<TblFactFiscalContStatus>(TFuncSP._sBD, false);
            db.Insert(TFuncSP._sBD, new TblFactFiscalContStatus { NumeroD = numero, TipoFac = "A" }, false);

            using (var server = StartTests.NewServer())
            using (var client = SimplitErpJobsTests.Client(server, SimplitErpJobsTests.Key))
            {
                var local = await client.GetAsync("/api/Sale/Offline?numberD=" + numero + "&salesType=A");
                Assert.Equal(HttpStatusCode.Conflict, local.StatusCode);

                var other = await client.GetAsync("/api/Sale/Offline?numberD=" + numero + "&salesType=B");
                Assert.Equal(HttpStatusCode.InternalServerError, other.StatusCode);
                Assert.Contains(SimplitErpJobsTests.PipeError, await other.Content.ReadAsStringAsync());
            }
        }

        [Fact]
        public async Task CheckDocsOffline_KeepsThePendingOfflineSales()
        {
            ServiceFolder.Prepare();
            var db = new TDBMSQLite();
            db.DropTableAndCreateTable<TblDocOffline>(TFuncSP._sBDSpooler, true, ExtBDSqlite.Simplit_Offline);
            db.Insert(TFuncSP._sBDSpooler, new TblDocOffline { NumeroD = "F1", TipoFac = "A", Json = "{}" }, true, ExtBDSqlite.Simplit_Offline);
            db.Insert(TFuncSP._sBDSpooler, new TblDocOffline { NumeroD = "F2", TipoFac = "A", Json = "{}" }, true, ExtBDSqlite.Simplit_Offline);

            using (var server = StartTests.NewServer())
            using (var client = SimplitErpJobsTests.Client(server, "101"))
                Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/api/Sale/CheckDocsOffline")).StatusCode);

            Assert.Equal(2, db.GetList<TblDocOffline>(TFuncSP._sBDSpooler, true, ExtBDSqlite.Simplit_Offline).Count);
        }

        /// <summary>Device jobs: no fiscal printer, pin pad, report DLL or printer service here, so each takes its own error path.</summary>
        [Theory]
        [InlineData("GET", "/api/Spooler/GetImpPend", 200, "[]")]
        [InlineData("POST", "/api/Spooler/PostImpPend", 200, "No hay Facturas Pendientes")]
        [InlineData("GET", "/api/Sitef/Config", 500, "\"error\":7")]
        [InlineData("POST", "/api/Sitef/Transact", 500, "Cannot connect DLL sitef")]
        [InlineData("POST", "/api/FreeForm/PrintDoc", 500, "prnReports.dll")]
        [InlineData("GET", "/api/FreeForm/Printers", 500, "Error al consultar las impresoras almacenadas")]
        [InlineData("POST", "/api/Printer/Print", 500, "System.Drawing.Printing")]
        [InlineData("GET", "/api/Version", 200, "\"statusCode\":9999")]
        [InlineData("POST", "/api/ReportsSAINT/ValidateFormat", 500, "El par\u00e1metro 'App Path' es requerido.")]
        [InlineData("POST", "/api/Spooler/Reprint", 200, "[]", "[{\"idDoc\":\"F1\",\"docType\":\"A\"}]")]
        [InlineData("POST", "/api/Command/RePrintCommand", 500, "No se complet\u00f3 la transacci\u00f3n", "{\"commandId\":7,\"commandIdStation\":\"P1\",\"format\":\"COMANDA\",\"stationId\":\"CAJA1\",\"tranPrintId\":42}")]
        [InlineData("POST", "/api/ImpFormaLibre/PostFL?sServidor=db1&sBDatos=POS&sUsuario=sa&sTipoFact=A&sNumeroD=1", 500, "\"code\":1004")]
        [InlineData("POST", "/api/ImpFormaLibre/PostFL?sServidor=db1&sBDatos=POS&sUsuario=sa&sClave=x&sTipoFact=A&sNumeroD=1&sFormatName=FAC", 500, "\"code\":1001")]
        public async Task DeviceJob_TakesItsOwnErrorPathWithoutTheDevice(string verb, string url, int status, string message, string body = "{}")
        {
            SimplitErpJobsTests.ConfigureServer(SimplitErpJobsTests.Pipe);
            using (var server = StartTests.NewServer())
            using (var client = SimplitErpJobsTests.Client(server, SimplitErpJobsTests.Key))
            {
                var request = new HttpRequestMessage(new HttpMethod(verb), url);
                if (verb != "GET")
                    request.Content = Json(body);
                var response = await client.SendAsync(request);
                Assert.Equal(status, (int)response.StatusCode);
                Assert.Contains(message, await response.Content.ReadAsStringAsync());
            }
        }
    }
}
