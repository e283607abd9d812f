using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.Model;
using Microsoft.AspNetCore.TestHost;
using Xunit;

namespace CalvoTia.Tests
{
    /// <summary>
    /// Jobs that read the ERP database, through the real Startup. The local config names SQL Server's own pipe, which
    /// can't be reached here (the code's "Connection Timeout=6000" would make a TCP address wait that long), so each job
    /// must come back with its DAL's answer for a server that does not open.
    /// </summary>
    [Collection(ServiceFolder.Name)]
    public class SimplitErpJobsTests
    {
        public const string Pipe = @"np:\\.\pipe\sql\query";
        private const string PipeJson = @"np:\\\\.\\pipe\\sql\\query";
        public const string PipeError = "The name of a pipe on this platform must be a valid file name";

        /// <summary>An auth key as the front end sends it: encrypted server#db#user#back office#licence.</summary>
        public static readonly string Key = THelper_Encrypt_Compress.TEncrypt("srv#POSDB#sa#BO1#LIC9");

        /// <summary>Writes the connection row that api/ConfigDB keeps in BD/SimplitPOS.s3db and drops the cached one.</summary>
        public static void ConfigureServer(string server)
        {
            ServiceFolder.Prepare();
            var db = new TDBMSQLite();
            db.DropTableAndCreateTable<TConexDB_DTO>(TFuncSP._sBD, false);
            db.Insert(TFuncSP._sBD, new TConexDB_DTO { Server = server, DB = "conex0", User = "sa", Pass = "x" }, false);
            TFuncSP.ConexBD = new TDatosConex_DTO();
        }

        public static HttpClient Client(TestServer server, string key)
        {
            var client = server.CreateClient();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "bc " + Convert.ToBase64String(Encoding.UTF8.GetBytes(key + ":x")));
            return client;
        }

        [Theory]
        [InlineData("{\"Server\":\"db1\",\"Pass\":\"x\"}", "Usuario de la base de datos Requerido")]
        [InlineData("{\"Server\":\"db1\",\"User\":\"sa\"}", "Contraseña de base de datos Requerida")]
        [InlineData("{\"Server\":\"" + PipeJson + "\",\"User\":\"sa\",\"Pass\":\"x\"}", "No tiene permisos para obtener estos datos")]
        public async Task ConfigDB_ChecksEachFieldThenTheServerBeforeSaving(string body, string message)
        {
            ConfigureServer("kept");
            using (var server = StartTests.NewServer())
            using (var client = Client(server, "101"))
            {
                var response = await client.PostAsync("/api/ConfigDB", new StringContent(body, Encoding.UTF8, "application/json"));
                Assert.Equal(500, (int)response.StatusCode);
                Assert.Contains(message, await response.Content.ReadAsStringAsync());
            }
            // Nothing was saved: the jobs keep the server configured before.
            Assert.Contains("Data Source=kept;", TFuncSP.GetConexDB("POSDB"));
        }

        [Theory]
        [InlineData("GET", "/api/Storage", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/Storage/Detail/01", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/Item", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/Seller", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/Lot/01", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/Serial/01", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/PaymentMethod", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/OperationType", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/Country", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/ConfigCompany", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/ConfigRest", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/Sitef/documents", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/AuthTran", 500, PipeError)]
        [InlineData("POST", "/api/Authorization", 409, PipeError)]
        [InlineData("POST", "/api/ConfigLabel", 409, PipeError)]
        [InlineData("POST", "/api/Stage", 500, PipeError)]
        [InlineData("POST", "/api/PushNotification", 200, PipeError)]
        [InlineData("GET", "/api/Formula", 500, "No se pudo procesar la informaci")]
        [InlineData("GET", "/api/LoadDocument", 500, "Información no encontrada")]
        [InlineData("GET", "/api/PrinterFiscal/GetRePrintDoc/00001/A/20260101/20260131", 500, "Error en el servidor")]
        [InlineData("POST", "/api/Advacement", 500, "Falla al registrar anticipo")]
        [InlineData("POST", "/api/Pin", 500, "ajax_alert_error_pin")]
        [InlineData("POST", "/api/Fav", 500, "Ha ocurrido un error")]
        [InlineData("GET", "/api/configuser/user/ana", 500, "Ha ocurrido un error")]
        [InlineData("GET", "/api/Test", 200, "\"code\":2")]
        [InlineData("GET", "/api/DrugStore/order", 500, "Fail process consult DrugStore products.")]
        [InlineData("PUT", "/api/Permisson", 500, "Error en actualización", "[{\"codParam\":\"P1\",\"module\":1,\"param\":2,\"permDet\":[]}]")]
        [InlineData("PUT", "/api/Permisson/M1", 500, "Error en actualización", "{\"data\":[{\"id\":\"1\",\"key\":[]}]}")]
        [InlineData("GET", "/api/CashBox/2026-12-13", 500, "Cadena de conexion invalida")]
        // The daily close stops at the failed company lookup, before its shift times are read.
        [InlineData("GET", "/api/CashBox/RPTV2/CierreDiario/2026-12-13", 500, "Información no encontrada")]
        [InlineData("GET", "/api/Client", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/Lot/Check", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/UserPermission/UserLevel/Level/1", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/vpos/documents", 500, "Cadena de conexion invalida")]
        [InlineData("GET", "/api/Web/User", 500, "Información no encontrada")]
        [InlineData("GET", "/api/Restaurant/Tables", 500, "Imposible obtener el Catalogo")]
        [InlineData("POST", "/api/Sheet/DeleteSheet", 200, "Delete document is wrong.Cadena de conexion invalida")]
        [InlineData("POST", "/api/Client", 500, PipeError)]
        // The account cut's report rows can't be written: no report is printed.
        [InlineData("POST", "/api/Spooler/AccountCut", 500, "Ocurrio un error al momento de imprimir el corte", "{\"type\":1,\"item\":[]}")]
        [InlineData("POST", "/api/Spooler/AccountCutV2", 500, "Ocurrio un error al momento de imprimir el corte", "{\"type\":1,\"item\":[]}")]
        // ValidateUser answers 0 for a wrong password or a failed read (1 is a match): the controller's refusal.
        [InlineData("POST", "/api/Login", 500, "La clave del usuario no es correcta", "{\"userId\":\"ana\",\"password\":\"wrong\"}")]
        // The station types are the query class's own list.
        [InlineData("GET", "/api/Station/Types", 200, "{\"id\":3,\"name\":\"RESTAURANTE\"}")]
        // Permissions, free-form formats, company config and currencies don't look at the status of their reads.
        [InlineData("GET", "/api/config", 200, "\"emails\":[]")]
        [InlineData("GET", "/api/MultiCurrency", 200, "\"currency\":[]")]
        [InlineData("GET", "/api/Permisson", 200, "{\"doc\":[],\"loadDoc\":[]")]
        [InlineData("GET", "/api/FreeForm/Formats", 200, "[]")]
        // Their SQL text is a hidden value (README, "Hidden values"): the DAL's catch answers.
        [InlineData("GET", "/api/Category", 500, "\"mensaje\":")]
        [InlineData("GET", "/api/Server", 500, "\"mensaje\":")]
        // Image/Item sends its id as a parameter, whose form answers for an empty text with the status.
        [InlineData("GET", "/api/Image/Item", 500, "\"mensaje\":\"Error al ejecutar la sentencia Sql\"")]
        public async Task ErpJob_AnswersWithItsDalErrorForAServerThatDoesNotOpen(string verb, string url, int status, string message, string body = null)
        {
            ConfigureServer(Pipe);
            using (var server = StartTests.NewServer())
            using (var client = Client(server, Key))
            {
                var request = new HttpRequestMessage(new HttpMethod(verb), url);
                if (verb != "GET")
                    request.Content = new StringContent(body ?? "{\"user\":\"ana\",\"id\":\"1\"}", Encoding.UTF8, "application/json");
                var response = await client.SendAsync(request);
                Assert.Equal(status, (int)response.StatusCode);
                Assert.Contains(message, await response.Content.ReadAsStringAsync());
            }
        }

        [Fact]
        public async Task PostImage_WritesThePngUnderTheServiceFolder()
        {
            ConfigureServer(Pipe);
            var id = "T" + Guid.NewGuid().ToString("N");
            var file = System.IO.Path.Combine(TFuncSP.filespath(), "Images", "Products", id + ".png");
            using (var server = StartTests.NewServer())
            using (var client = Client(server, Key))
            {
                var png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==";
                var response = await client.PostAsync("/api/Image", new StringContent("{\"id\":\"" + id + "\",\"type\":0,\"opt\":0,\"imageB64\":\"" + png + "\"}", Encoding.UTF8, "application/json"));
                // The file is written first; the row's SQL is a hidden value, so the DAL answers with its failed status.
                Assert.Contains("Sentencia Sql", await response.Content.ReadAsStringAsync());
            }
            Assert.True(System.IO.File.Exists(file));
            System.IO.File.Delete(file);
        }

        /// <summary>A product (opt 0) or payment (opt 2) image whose id names a parent folder is refused, not written there.</summary>
        [Theory]
        [InlineData(0, "Images")]
        [InlineData(2, "..")]
        public async Task PostImage_KeepsThePngInsideItsFolder(int opt, string parent)
        {
            ConfigureServer(Pipe);
            var id = "T" + Guid.NewGuid().ToString("N");
            var file = System.IO.Path.Combine(TFuncSP.filespath(), parent, id + ".png");
            string body;
            using (var server = StartTests.NewServer())
            using (var client = Client(server, Key))
            {
                var png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==";
                var response = await client.PostAsync("/api/Image", new StringContent("{\"id\":\"../" + id + "\",\"type\":0,\"opt\":" + opt + ",\"imageB64\":\"" + png + "\"}", Encoding.UTF8, "application/json"));
                body = await response.Content.ReadAsStringAsync();
            }
            var written = System.IO.File.Exists(file);
            if (written) System.IO.File.Delete(file);
            Assert.False(written);
            Assert.Contains("imaX.jpg", body);
        }

        /// <summary>Licence and login routes: no licence is granted here, so each refuses with its own error (never a 200).</summary>
        [Theory]
        [InlineData("GET", "/api/License/Verify")]
        [InlineData("GET", "/api/LicenseV2/Verify/00001")]
        [InlineData("POST", "/api/Login/ValidateUser")]
        [InlineData("GET", "/api/Login/Company")]
        public async Task LicenceRoute_RefusesWithoutALicence(string verb, string url)
        {
            ConfigureServer(Pipe);
            using (var server = StartTests.NewServer())
            using (var client = Client(server, Key))
            {
                var request = new HttpRequestMessage(new HttpMethod(verb), url);
                if (verb != "GET")
                    request.Content = new StringContent("{\"user\":\"ana\",\"password\":\"x\"}", Encoding.UTF8, "application/json");
                var response = await client.SendAsync(request);
                Assert.Equal(500, (int)response.StatusCode);
                Assert.DoesNotContain("\"mensaje\":\"\"", await response.Content.ReadAsStringAsync());
            }
        }
    }
}
