using System;
using System.IO;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS;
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
    }
}
