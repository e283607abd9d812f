using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using GarnoVio.Package.SQLite;
using GarnoVio.PerPelvavexPos.Model;
using GarnoVio.Spooler;
using GarnoVio.Spooler.DTO;
using Microsoft.AspNetCore.TestHost;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CalvoTia.Tests
{
    /// <summary>
    /// The spooler jobs of api/Spooler and the TPublic rules they rest on: the fiscal printer is chosen by
    /// Config.Fabricante and Config.Pais (the TConfig_Spooler row of BD/SimplitPOS.s3db), its driver writes
    /// to the configured port (here a pseudo-terminal), and the print queue lives in BD/PRINTER.s3db.
    /// </summary>
    [Collection(ServiceFolder.Name)]
    public class SpoolerTests
    {
        private static HttpClient Client(TestServer server)
        {
            var client = server.CreateClient();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "bc " + Convert.ToBase64String(Encoding.UTF8.GetBytes("101:x")));
            return client;
        }

        /// <summary>Stores the printer configuration as the config job does and drops the TheFactory handles left open.</summary>
        internal static void SetPrinter(int fabricante, string pais, string puerto)
        {
            ServiceFolder.Prepare();
            var db = new TDBMSQLite();
            db.DropTableAndCreateTable<TblConfigSpooler>(global::GarnoVio.SimplitPOS.TFuncSP._sBD, false);
            db.Insert(global::GarnoVio.SimplitPOS.TFuncSP._sBD, new TblConfigSpooler { JsonConfig = JsonConvert.SerializeObject(new TConf { Fabricante = fabricante, Pais = pais, Puerto = puerto }) }, false);
            Assert.Equal(0, db.Error);
            global::GarnoVio.Spooler.VE.THelperTF.InitImpTF();
            global::GarnoVio.Spooler.DO.THelperTF.InitImpTF();
            global::GarnoVio.Spooler.PA.THelperTF.InitImpTF();
        }

        private static async Task<JObject> Answer(HttpResponseMessage response) => JObject.Parse(await response.Content.ReadAsStringAsync());

        [Fact]
        public async Task GetRePrintZ_SendsTheReprintOfThatZReportToThePrinter()
        {
            using (var port = new PrinterPort())
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                SetPrinter(2, "VE", port.Path);

                var response = await client.GetAsync("/api/Spooler/GetRePrintZ/7");

                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Contains("<cmd-reimprimir-z>7", port.Written("<cmd-reimprimir-z>7"));
            }
        }

        [Fact]
        public async Task PrintZ_AndOpenDrawer_ReachTheFactoryPrinterOfTheStoredCountry()
        {
            using (var port = new PrinterPort())
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                SetPrinter(0, "VE", port.Path);

                Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/Spooler/PrintZ", null)).StatusCode);
                Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/Spooler/OpenDrawer", null)).StatusCode);
                var written = port.Written("@33/");
                Assert.Contains("<cmd-reporte-z>", written);
                Assert.Contains("@33/", written);
            }
        }

        [Fact]
        public async Task PostPrint_RefusesADocumentWithoutConnectionConfigInvoiceOrItems()
        {
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                async Task<string> Print(string body)
                {
                    var response = await client.PostAsync("/api/Spooler/PostPrint", new StringContent(body, Encoding.UTF8, "application/json"));
                    Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
                    return (await Answer(response)).Value<string>("message");
                }

                Assert.Equal("No se ha establecido la Conexión con el SAINT", await Print("{\"Key\":\"K1\"}"));
                Assert.Equal("No se ha especificado los datos de Configuración de la Impr. Fiscal", await Print("{\"Key\":\"K1\",\"Conex_SAINT\":\"x\"}"));
                Assert.Equal("No se ha especificado la Factura a la cual se le aplicará este movimiento", await Print("{\"Key\":\"K1\",\"Conex_SAINT\":\"x\",\"Config\":{}}"));
                Assert.Equal("No se ha especificado los items de la factura", await Print("{\"Key\":\"K1\",\"Conex_SAINT\":\"x\",\"Config\":{},\"Fact\":{\"NumeroD\":\"F1\"}}"));
            }
        }

        [Fact]
        public async Task GetImpPend_ListsTheSaleThatPostPrintStored()
        {
            SetPrinter(9, "VE", "/dev/null");
            var key = "K" + Guid.NewGuid().ToString("N");
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                var body = "{\"Key\":\"" + key + "\",\"Conex_SAINT\":\"x\",\"Config\":{},\"Fact\":{\"Descrip\":\"" + key + "\",\"ITEMFAC\":[]}}";
                // The SAINT status update fails (no server here), so nothing prints and the sale stays pending.
                Assert.Equal(HttpStatusCode.InternalServerError, (await client.PostAsync("/api/Spooler/PostPrint", new StringContent(body, Encoding.UTF8, "application/json"))).StatusCode);
                try
                {
                    Assert.Contains(JArray.Parse(await client.GetStringAsync("/api/Spooler/GetImpPend")), p => p.Value<string>("clie") == key);
                }
                finally
                {
                    global::GarnoVio.Project.THelperApp.TDeleteSale(key);
                    global::GarnoVio.Project.THelperApp.TDeleteSaleQueueIF(key);
                }
            }
        }

        [Fact]
        public async Task FormatTrans_PrintsALongItemNameWithoutRepeatingACharacterAtTheWrap()
        {
            using (var port = new PrinterPort())
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                SetPrinter(2, "VE", port.Path);
                var body = "{\"seller\":\"ana\",\"client\":\"Luis\",\"items\":[{\"item\":\"Cafe con leche grande y dos medialunas\",\"cant\":1,\"amount\":4.5}],"
                         + "\"pays\":[{\"name\":\"Efectivo\",\"amount\":5}],\"subTotal\":4.5,\"total\":4.5,\"pagado\":5}";

                // The ticket reaches the printer; the answer then ends in the dated trace file, whose name is hidden here.
                await client.PostAsync("/api/Spooler/FormatTrans", new StringContent(body, Encoding.UTF8, "application/json"));

                var lines = Array.ConvertAll(port.Written("Gracias por su compra").Split('\n'), l => l.Trim());
                // The first 35 characters carry the amount; the next line goes on at the 36th.
                Assert.Contains(lines, l => l.StartsWith(Constant.sPrefijo + "Cafe con leche grande y dos medialu"));
                Assert.Contains(Constant.sPrefijo + "nas", lines);
            }
        }

        [Fact]
        public async Task PostAnularUltFact_SendsTheAnnulmentToThePrinter()
        {
            using (var port = new PrinterPort())
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                SetPrinter(2, "VE", port.Path);

                var response = await client.PostAsync("/api/Spooler/PostAnularUltFact", null);

                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Contains("<cmd-anular>", port.Written("<cmd-anular>"));
            }
        }

        [Fact]
        public async Task PostLimpiarCola_EmptiesThePrintQueueOfPrinterS3db()
        {
            var bd = new TDBMSQLite();
            bd.CreateTable<TFact_Temp>(THelperSpooler._sBD, (byte)SQLite_BDPath.BD_Printer);
            bd.CreateTable<TFact_En_Cola>(THelperSpooler._sBD, (byte)SQLite_BDPath.BD_Printer);
            bd.Insert(THelperSpooler._sBD, new TFact_Temp { NumeroD = "F1", TipoFac = "A", CodSucu = "00001", Json = "{}" }, (byte)SQLite_BDPath.BD_Printer);
            bd.Insert(THelperSpooler._sBD, new TFact_En_Cola { NumeroD = "F2", TipoFac = "A", CodSucu = "00001", Json = "{}" }, (byte)SQLite_BDPath.BD_Printer);
            Assert.Equal(0, bd.Error);
            Assert.Contains(bd.GetList<TFact_En_Cola>(THelperSpooler._sBD, (byte)SQLite_BDPath.BD_Printer), x => x.NumeroD == "F2");

            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                var response = await client.PostAsync("/api/Spooler/PostLimpiarCola", null);
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            }

            Assert.Empty(bd.GetList<TFact_Temp>(THelperSpooler._sBD, (byte)SQLite_BDPath.BD_Printer));
            Assert.Empty(bd.GetList<TFact_En_Cola>(THelperSpooler._sBD, (byte)SQLite_BDPath.BD_Printer));
        }

        [Fact]
        public void PrintReporteX_PicksTheDriverByMakerAndCountry()
        {
            using (var port = new PrinterPort())
            {
                SetPrinter(0, "DO", port.Path);
                Assert.True(new TPublic().PrintReporteX().IsOK);
                Assert.NotNull(global::GarnoVio.Spooler.DO.THelperTF.ImpTF);
                Assert.Null(global::GarnoVio.Spooler.VE.THelperTF.ImpTF);

                SetPrinter(0, "VE", port.Path);
                Assert.True(new TPublic().PrintReporteX().IsOK);
                Assert.NotNull(global::GarnoVio.Spooler.VE.THelperTF.ImpTF);

                // Any other country goes to the Panamá driver, which serves only its own.
                SetPrinter(0, "PA", port.Path);
                Assert.True(new TPublic().PrintReporteX().IsOK);
                Assert.NotNull(global::GarnoVio.Spooler.PA.THelperTF.ImpTF);
                SetPrinter(0, "CO", port.Path);
                var refused = new TPublic().PrintReporteX();
                Assert.False(refused.IsOK);
                Assert.Equal(Msg.sERRVALPAISSP, refused.Mensaje);

                // Bematech takes the port itself; an unknown maker prints nothing.
                SetPrinter(2, "CO", port.Path);
                Assert.True(new TPublic().PrintReporteX().IsOK);
                Assert.Null(global::GarnoVio.Spooler.PA.THelperTF.ImpTF);
                SetPrinter(9, "VE", port.Path);
                Assert.True(new TPublic().PrintReporteX().IsOK);

                var written = port.Written();
                Assert.Equal(4, written.Split("<cmd-reporte-x>").Length - 1);
            }
        }

        [Fact]
        public async Task GetRePrintZ_ErrorPaths_UnknownMakerAndPortUnavailable()
        {
            using (var server = StartTests.NewServer())
            using (var client = Client(server))
            {
                SetPrinter(9, "VE", "/dev/null");
                var unknown = await Answer(await client.GetAsync("/api/Spooler/GetRePrintZ/7"));
                Assert.Equal(global::GarnoVio.SimplitPOS.Error.TError.AA000001_FABRICANTE_IMPRESORA_INCORRECTO.TMessage(), unknown.Value<string>("message"));

                SetPrinter(2, "VE", "/dev/no-such-port");
                var response = await client.GetAsync("/api/Spooler/GetRePrintZ/7");
                Assert.NotEqual(HttpStatusCode.OK, response.StatusCode);
                Assert.StartsWith("No se pudo abrir el puerto /dev/no-such-port", (await Answer(response)).Value<string>("message"));
            }
        }

        [Fact]
        public void ElectronicInvoiceCO_BuildsConsumptionTaxWithoutTaxableAmountAndTheLineDiscountPercentage()
        {
            var item = new global::GarnoVio.Spooler.DTO.FE.CO.ITEMFAC { NroLinea = 1, Cantidad = 2, PriceO = 10, Precio = 9, Descto = 2, EsExento = 1 };
            var fact = new global::GarnoVio.Spooler.DTO.FE.CO.SAFACT { NumeroD = "F1", Email = "", Telef = "", CancelI = 5, ITEMFAC = new() { item },
                Correlsis = new global::GarnoVio.Spooler.DTO.FE.CO.Correlsis { ValueStr = "F" }, oSACLIECol = new global::GarnoVio.Spooler.DTO.FE.CO.Osacliecol() };

            var built = new global::GarnoVio.Spooler.FE.CO.TheFactory().ConstruirTransaccion(fact);

            Assert.Equal("04", built.impuestosTotales[0].codigoTOTALImp);
            // A discount of 2 on two units of 10 is 10 %.
            Assert.Equal(THelperSpooler.stDo(10m), built.detalleDeFactura[0].cargosDescuentos[0].porcentaje);
        }
    }
}
