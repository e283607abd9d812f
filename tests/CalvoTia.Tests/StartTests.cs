using System.IO;
using System.Net;
using System.Threading.Tasks;
using CalvoTia.Config;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Xunit;

namespace CalvoTia.Tests
{
    [Collection(ServiceFolder.Name)]
    public class StartTests
    {
        public static TestServer NewServer()
        {
            ServiceFolder.Prepare();
            return new TestServer(new WebHostBuilder().UseStartup<Startup>());
        }

        [Fact]
        public async Task Startup_RoutesThroughMvc()
        {
            using (var server = NewServer())
            using (var client = server.CreateClient())
            {
                var response = await client.GetAsync("/api/no-such-route");
                Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
            }
        }

        [Fact]
        public void GeneralConfig_ReadsPortAndPasswordFromTblconfigapipos()
        {
            ServiceFolder.Exec("SimplitPOS.s3db", File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "BD", "tblconfigapipos.sql")));
            ServiceFolder.Exec("SimplitPOS.s3db", "delete from tblconfigapipos");
            ServiceFolder.Exec("SimplitPOS.s3db", "insert into tblconfigapipos(port, password, domain) values (?, ?, ?)", 18443, "s3cret", "pos.local");

            var config = new GeneralConfig();

            Assert.Equal(18443, config.GetPort());
            Assert.Equal("s3cret", config.GetPassword());
            Assert.Equal("https://pos.local:18443", config.GetDomain());
        }

        [Fact]
        public void GeneralConfig_WithoutTheTable_GivesPortZeroAndNoPassword()
        {
            ServiceFolder.Exec("SimplitPOS.s3db", "drop table if exists tblconfigapipos");

            var config = new GeneralConfig();

            Assert.Equal(0, config.GetPort());
            Assert.Equal("", config.GetPassword());
        }
    }
}
