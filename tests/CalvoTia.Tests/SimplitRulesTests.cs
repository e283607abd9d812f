using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using Xunit;

namespace CalvoTia.Tests
{
    /// <summary>The rules the SimplitPOS jobs rest on: the auth key, the ERP connection built from the local config, the SQLite file names.</summary>
    [Collection(ServiceFolder.Name)]
    public class SimplitRulesTests
    {
        [Fact]
        public void AuthKey_GivesDatabaseBackOfficeAndLicenceAndTheConnectionFromTheLocalConfig()
        {
            SimplitErpJobsTests.ConfigureServer("db1.local");
            var key = SimplitErpJobsTests.Key;

            Assert.Equal("POSDB", TFuncSP.GetDecryptingDB(key));
            Assert.Equal("BO1", TFuncSP.GetBoffice(key));
            Assert.Equal("LIC9", TFuncSP.GetDecryptingLicencia(key));
            Assert.Equal(@"\", TFuncSP.GetBoffice(THelper_Encrypt_Compress.TEncrypt("srv#POSDB#sa")));

            var cnx = TFuncSP.GetCnx(key);
            Assert.Contains("Data Source=db1.local;", cnx);
            Assert.Contains("Initial Catalog=POSDB;", cnx);
            Assert.Contains("User ID=sa;Password=x", cnx);

            // The '|' form carries its own connection string in field 5.
            Assert.Equal("Data Source=other", TFuncSP.GetStrCnxDB(THelper_Encrypt_Compress.TEncrypt("a|b|c|d|e|Data Source=other")));
        }

        [Fact]
        public void LocalConfig_IsReadOnceUntilConfigDBDropsIt_AndMissingItIsAnError()
        {
            SimplitErpJobsTests.ConfigureServer("first");
            Assert.Contains("Data Source=first;", TFuncSP.GetConexDB("POSDB"));

            var db = new TDBMSQLite();
            db.DropTableAndCreateTable<TConexDB_DTO>(TFuncSP._sBD, false);
            db.Insert(TFuncSP._sBD, new TConexDB_DTO { Server = "second", User = "sa", Pass = "x" }, false);
            Assert.Contains("Data Source=first;", TFuncSP.GetConexDB("POSDB"));
            TFuncSP.ConexBD = new TDatosConex_DTO();
            Assert.Contains("Data Source=second;", TFuncSP.GetConexDB("POSDB"));

            db.DropTable<TConexDB_DTO>(TFuncSP._sBD, false);
            TFuncSP.ConexBD = new TDatosConex_DTO();
            Assert.Equal("No existe Configuracion!", Assert.Throws<Exception>(() => TFuncSP.GetConexDB("POSDB")).Message);
        }

        [Fact]
        public void SQLiteFile_AFullPathIsOneFileWithOrWithoutTheDefaultDirectory()
        {
            ServiceFolder.Prepare();
            var file = Path.Combine(ServiceFolder.BD, "rules-" + Guid.NewGuid().ToString("N") + ".s3db");
            var bare = "rules" + Guid.NewGuid().ToString("N").Substring(0, 6);
            var db = new TDBMSQLite();
            try
            {
                // ConfigDB and the command queue write with the default directory, the jobs read without it.
                db.CreateTable<TConexDB_DTO>(file);
                db.Insert(file, new TConexDB_DTO { Server = "one" }, true, ExtBDSqlite.SQLITE);
                Assert.Equal("one", Assert.Single(db.GetList<TConexDB_DTO>(file, false)).Server);
                Assert.False(File.Exists(file + ".sqlite"));

                // A bare name still goes to the default folder with the extension.
                db.CreateTable<TConexDB_DTO>(bare);
                Assert.EndsWith(bare.ToUpper() + ".sqlite", db.NewConex(bare).DatabasePath);
            }
            finally
            {
                File.Delete(file);
                File.Delete(db.NewConex(bare).DatabasePath);
            }
        }

        [Fact]
        public async Task SerialQueries_TakeTheRequestValuesAsQuotedLiterals()
        {
            SimplitErpJobsTests.ConfigureServer(SimplitErpJobsTests.Pipe);
            var sql = new List<string>();
            THelper.TrazaSQL = true;
            try
            {
                using (var dal = new SerialDAL())
                {
                    dal.EventTraza += m => { if (m.StartsWith("SQL ")) sql.Add(m); };
                    var serials = await dal.GetSerial(SimplitErpJobsTests.Key, "01", "00001", "A'1");
                    Assert.False(serials.Info.IsOK);
                    await dal.GetSerialDevo(SimplitErpJobsTests.Key, "01", "C'7", "A1", "", "FAC", "00001");
                }
            }
            finally
            {
                THelper.TrazaSQL = false;
            }

            Assert.Equal(2, sql.Count);
            Assert.Contains("s.CodProd = 'A''1' AND s.CodUbic = '01'", sql[0]);
            Assert.Contains("f.CodClie = 'C''7' AND f.CodUbic = '01' AND f.CodSucu = '00001'", sql[1]);
            // An empty document number lets every document of the client through.
            Assert.Contains("('' = '' OR f.NumeroD = '') AND ('FAC' = '' OR f.TipoFac = 'FAC')", sql[1]);
        }

        [Fact]
        public async Task SitefReport_AStationAndAStartDateWithoutAnEndDateFilterBoth()
        {
            SimplitErpJobsTests.ConfigureServer(SimplitErpJobsTests.Pipe);
            var sql = new List<string>();
            THelper.TrazaSQL = true;
            try
            {
                using (var dal = new SitefDAL())
                {
                    dal.EventTraza += m => { if (m.StartsWith("SQL ")) sql.Add(m); };
                    await dal.SitefReport(SimplitErpJobsTests.Key, null, null, "01", null, null, null, "2026-01-01", null);
                }
            }
            finally
            {
                THelper.TrazaSQL = false;
            }

            var report = Assert.Single(sql);
            Assert.Contains("CodEsta = '01'", report);
            Assert.Contains("FechaReg >= '2026-01-01'", report);
        }

        /// <summary>The base controller's list answer, as api/Sitef/FactTran gives it.</summary>
        private class ListController : global::GarnoVio.SimplitPOS.Util.BaseGeneric_Controller
        {
            public Microsoft.AspNetCore.Mvc.IActionResult Answer(TListGeneric_DTO<TInfoEstatus_DTO, global::GarnoVio.PerPelvavexPos.Model.Report> list) => ReturnHttp(list);
        }

        [Fact]
        public void ListAnswer_ASuccessfulReadSendsItsRows()
        {
            var list = new TListGeneric_DTO<TInfoEstatus_DTO, global::GarnoVio.PerPelvavexPos.Model.Report>();
            list.Data.Add(new global::GarnoVio.PerPelvavexPos.Model.Report());
            var ok = Assert.IsType<Microsoft.AspNetCore.Mvc.OkObjectResult>(new ListController().Answer(list));
            Assert.Same(list.Data, ok.Value);
        }

        [Fact]
        public async Task VposDocuments_AreReadFromSevenDaysAgoUpToNow()
        {
            SimplitErpJobsTests.ConfigureServer(SimplitErpJobsTests.Pipe);
            var sql = new List<string>();
            THelper.TrazaSQL = true;
            try
            {
                using (var dal = new VposDAL())
                {
                    dal.EventTraza += m => { if (m.StartsWith("SQL ")) sql.Add(m); };
                    await dal.GetFacts(SimplitErpJobsTests.Key, "01");
                }
            }
            finally
            {
                THelper.TrazaSQL = false;
            }

            var query = Assert.Single(sql);
            Assert.Contains("FechaReg >= '" + DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd "), query);
            Assert.Contains("DATEADD(DAY, 1, '" + DateTime.Now.ToString("yyyy-MM-dd "), query);
        }

        [Fact]
        public void SitefReceiptNumber_IsTheCorrelativeAndStationFilledToTwentyDigits()
        {
            using (var dal = new SitefDAL())
            {
                var receipt = dal.GeneratComp(15, "A");
                Assert.Equal(20, receipt.Length);
                Assert.StartsWith("15A", receipt);
                Assert.True(receipt.Substring(3).All(char.IsDigit));
            }
        }

        [Fact]
        public void CardResponseInsert_PutsEachValueInItsColumnAndLeavesNoMark()
        {
            string sql = global::GarnoVio.SimplitPOS.Query.InitIGTF.GetInsertSolvaTia(1, "D1", "FAC", "001", 2, "U1", "07", "C1", "Ana", "V1", true,
                "ok", "ip", "00", "ref", "vo", "or", "se", "ap", "lo", "00", false, "now", 12.5m, "au", "me", "te", "ba", "db", "{}");

            Assert.DoesNotContain("@", sql);
            Assert.Contains("VALUES(1,NULL,0,2,'U1',", sql);
            Assert.Contains("'00',1,'now',12.5,'au','me','te','ba','db','{}',", sql);
            Assert.Contains("'D1', 'FAC', '001')", sql);
        }
    }
}
