using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using GarnoVio.Package.UTIL;
using SQLite;
using Xunit;

namespace CalvoTia.Tests
{
    public class CoreTests
    {
        [Table("TblProbe")]
        public class TblProbe
        {
            [PrimaryKey, AutoIncrement] public int Id { get; set; }
            public string Name { get; set; }
            public decimal Amount { get; set; }
        }

        [Fact]
        public void TDBMSQLite_CreatesInsertsAndQueriesAFile()
        {
            var file = Path.Combine(Path.GetTempPath(), "garnovio-" + Guid.NewGuid().ToString("N") + ".s3db");
            try
            {
                var db = new TDBMSQLite();
                Assert.True(db.CreateBD(file, false));
                Assert.True(db.CreateTable<TblProbe>(file, false));
                Assert.Equal(1, db.Insert(file, new TblProbe { Name = "caja", Amount = 10.5m }, false));
                Assert.Equal(1, db.Insert(file, new TblProbe { Name = "banco", Amount = 4m }, false));

                var rows = db.GetList<TblProbe>(file, false);
                Assert.Equal(0, db.Error);
                Assert.Equal(new[] { "caja", "banco" }, rows.Select(r => r.Name));
                Assert.Equal(2, db.ExecuteScalar<int>(file, "select count(*) from TblProbe", false));

                db.ExecuteScalar<int>(file, "select nothing from nowhere", false);
                Assert.NotEqual(0, db.Error);
                Assert.True(db.DropTable<TblProbe>(file, false));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PeripheralMessages_AskedInPortugueseWithoutAPortugueseTextGiveTheSpanishOne()
        {
            Assert.Equal(PeripheralPelvavexPos.GarnoVio.PelvavexPOS.Message.Message.RegisterSucces("ES"),
                PeripheralPelvavexPos.GarnoVio.PelvavexPOS.Message.Message.RegisterSucces("PT"));
        }

        [Fact]
        public void TRuleD3_TakesThePercentageOfAnyValue()
        {
            Assert.Equal(0, 200.TRuleD3(0));
            Assert.Equal(-5, (-50).TRuleD3(10));
        }

        [Fact]
        public void TAnyIfAllNot_HoldsOnlyWhenNoElementMatches()
        {
            Assert.False(new[] { 1, 2 }.TAnyIfAllNot(i => i > 1));
            Assert.True(new[] { 1, 2 }.TAnyIfAllNot(i => i > 2));
        }

        [Fact]
        public void TEncrypt_Compress_RoundTripsWhatItEncrypts()
        {
            var text = "{\"server\":\"127.0.0.1\",\"db\":\"POS\"}";
            var crypt = new TEncrypt_Compress();

            Assert.NotEqual(text, crypt.Encrypt(text));
            // Each call takes a random key: some cipher texts end in '/', next to the separator.
            for (int i = 0; i < 1000; i++)
                Assert.Equal(text, crypt.Decrypting(crypt.Encrypt(text)));
            Assert.Equal(text, crypt.DeCompress(crypt.Compress(text)));
            Assert.Equal(text, new global::GarnoVio.Package.DTO.TJsonHelper_DTO(THelper_Encrypt_Compress.TEncrypt_Compress(text), true, true).Json);
        }

        [Fact]
        public void THelperQuerys_DropTableScriptsNameTheTable()
        {
            Assert.Contains("DROP TABLE Ventas", THelperQuerys.Tran_DropTable("Ventas"));
            Assert.Contains("DROP TABLE Ventas", THelperQuerys.Tran_DropTableIfExist("Ventas"));
        }

        [Fact]
        public void THelperValidate_Rules()
        {
            Assert.True(THelperValidate.TIsNull(DBNull.Value));
            Assert.True(THelperValidate.TIsNullOrEmpty(new List<int>()));
            Assert.True(THelperValidate.TIsMail("caja@tienda.com"));
            Assert.False(THelperValidate.TIsMail("caja@tienda"));

            var set = new DataSet();
            set.Tables.Add(new DataTable());
            Assert.True(set.TIsNullOrEmptyDataSet());
            Assert.False(set.TIsNullOrEmptyDataSet(false));
        }

        private class Seller { public string id; public string name; public List<string> cashBoxes; }

        [Fact]
        public void THelperJson_ReadsTheOneRowOfATableAsTheDalsDo()
        {
            // The DALs read a one-row table (or a model) with bIsUnicoReg: only the outer brackets go.
            var table = new DataTable();
            table.Columns.Add("id");
            table.Columns.Add("name");
            table.Rows.Add("V01", "Ana [Caja 2]");

            Assert.Equal("Ana [Caja 2]", THelperJson.TDeserializeObjectOrDefault<Seller>(table, true).name);
            Assert.Equal("Ana [Caja 2]", THelperJson.TDeserializeObjectAnonymousOrDefault(table, new { id = "", name = "" }, true).name);
            var seller = new Seller { id = "V01", name = "Ana", cashBoxes = new List<string> { "1", "2" } };
            Assert.Equal(new[] { "1", "2" }, THelperJson.TDeserializeObjectOrDefault<Seller>(seller, true).cashBoxes);
        }

        private class Sale { public string Seller; public long Amount; public bool Paid; }

        [Fact]
        public void THelperLinq_FiltersAndGroupsAsTheDalsUseIt()
        {
            var sales = new[]
            {
                new Sale { Seller = "A", Amount = 10, Paid = true },
                new Sale { Seller = "B", Amount = 5, Paid = false },
                new Sale { Seller = "A", Amount = 7, Paid = false },
            };

            Assert.Null(THelperLinq.TToList(sales.TWhereIf(s => s.Amount > 100)));
            Assert.Equal(2, THelperLinq.TToList(sales.TWhereIf(s => s.Seller == "A")).Count);

            var groups = sales.GroupBySumAndCount(s => s.Seller, s => s.Amount, s => s.Paid).ToList();
            Assert.Equal(new[] { "A", "B" }, groups.Select(g => g.Key));
            Assert.Equal(17, groups[0].Sum);
            Assert.Equal(1, groups[0].Count);
            Assert.Equal(0, groups[1].Count);
        }
    }
}
