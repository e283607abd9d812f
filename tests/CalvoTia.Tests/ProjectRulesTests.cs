using System;
using GarnoVio.Project;
using GarnoVio.Project.Model;
using Xunit;

namespace CalvoTia.Tests
{
    /// <summary>The local SQLite and SQL text rules the Project payment and station jobs rest on.</summary>
    [Collection(ServiceFolder.Name)]
    public class ProjectRulesTests
    {
        [Fact]
        public void ZelleCodes_OnlyAPendingCodeIsFoundAndLiquidatingItHidesIt()
        {
            string sale = "Z" + Guid.NewGuid().ToString("N");
            var (error, _, id) = new Zelle_Sqlite.TZelle_Model { UniqueSpId = sale, Status = 0, Amount = 12.5m, Key = "k1" }.TInsertCodeZelle();
            Assert.Equal(0, error);
            Assert.NotEqual(0, id);

            Assert.Equal(0, TSqliteZelle.TUpdateKeyAmountZelle(id, "k'2", 30.25m).nError);
            var found = TSqliteZelle.TGetCodeZelle(sale);
            Assert.Equal(0, found.nError);
            Assert.Equal(id, found.oCode.Id);
            Assert.Equal("k'2", found.oCode.Key);
            Assert.Equal(30.25m, found.oCode.Amount);

            Assert.Equal(0, TSqliteZelle.TUpdateStatusCodeZelle(id, "k3", 1).nError);
            Assert.Equal(-1, TSqliteZelle.TGetCodeZelle(sale).nError);
            Assert.Equal(-1, TSqliteZelle.TGetCodeZelle("nobody' or '1'='1").nError);
        }

        [Fact]
        public void ZinliCodes_TheLastCodeOfASaleIsReadAndItsKeyUpdated()
        {
            string sale = "N" + Guid.NewGuid().ToString("N");
            Assert.Equal(0, new Zinli_Sqlite.TZinli_Model { UniqueSpId = sale, Key = "old", Amount = 5m }.TInsertCodeZinli().nRes);
            var (error, _, id) = new Zinli_Sqlite.TZinli_Model { UniqueSpId = sale, Key = "new", Amount = 7m }.TInsertCodeZinli();
            Assert.Equal(0, error);

            var found = TSqliteZinli.TGetCodeZinli(sale);
            Assert.Equal(id, found.oCode.Id);
            Assert.Equal(7m, found.oCode.Amount);

            Assert.Equal(0, TSqliteZinli.TUpdateStatusCodeZinli(id, "paid", 1).nRes);
            Assert.Equal("paid", TSqliteZinli.TGetCodeZinli(sale).oCode.Key);
            Assert.Equal(1, TSqliteZinli.TGetCodeZinli(sale).oCode.IsAuto);
        }

        [Fact]
        public void StationVersionScript_IsFilledFromItsInput()
        {
            string sql = THelperApp.GetScriptStationVersion("07", "2.1.3");

            Assert.StartsWith("UPDATE STATION SET STATIONVERSION = '2.1.3' WHERE STATION = '07'", sql);
            Assert.Contains("WHERE A.STATION = '07')", sql);
            Assert.DoesNotContain("IdStation", sql);
        }
    }
}
