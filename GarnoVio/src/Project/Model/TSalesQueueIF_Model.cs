/*
 * Maps the TSalesQueueIF_Model table for sqlite-net, holding for each sale its JSON, document
 * numbers, SQL text and several status flags. Each Indexed attribute uses its own Name with Order
 * 1, so every index covers a single column, and Key is the only unique one.
 */
using System;
using SQLite;

namespace GarnoVio.Project.Model
{
    [Table("TSalesQueueIF_Model")]
    public class TSalesQueueIF_Model
    {
        public TSalesQueueIF_Model()
        {
            DateRecords = DateTime.Now;
            // Both dates come from one DateTime.Now reading, so a new row has DateUpd equal to
            // DateRecords until the caller changes it. This assignment replaces the values set by
            // the property initializers.
            DateUpd = DateRecords;
        }
        /// <summary>
        /// AutoIncrement makes SQLite assign the Id on insert, and it holds 0 before that.
        /// </summary>
        [NotNull, PrimaryKey, Column("Id"), AutoIncrement]
        public long Id { get; set; }

        [Indexed(Name = "Idx_TSales_Model_DateRecords", Order = 1, Unique = false), Column("DateRecords")]
        public DateTime DateRecords { get; set; } = DateTime.Now;

        /// <summary>
        /// Unique index: inserting a second row with an existing Key throws a constraint error, so
        /// a repeated Key needs an update of the existing row rather than an insert. SQLite does
        /// not count NULL keys as duplicates.
        /// </summary>
        [Indexed(Name = "Idx_TSales_Model_Key", Order = 1, Unique = true), Column("Key")]
        public string Key { get; set; }

        [Column("JsonSale")]
        public string JsonSale { get; set; }

        [Indexed(Name = "Idx_TSales_Model_NumberDApp", Order = 1, Unique = false), Column("NumberDApp")]
        public string NumberDApp { get; set; }

        /// <summary>
        /// The property is named TypeFac but its column is TypeFact, so hand-written SQL has to use
        /// TypeFact.
        /// </summary>
        [Indexed(Name = "Idx_TSales_Model_TypeFac", Order = 1, Unique = false), Column("TypeFact")]
        public string TypeFac { get; set; }

        [Indexed(Name = "Idx_TSales_Model_Boffice", Order = 1, Unique = false), Column("Boffice")]
        public string Boffice { get; set; }

        [Indexed(Name = "Idx_TSales_Model_DateE", Order = 1, Unique = false), Column("DateE")]
        public DateTime DateE { get; set; }

        [Indexed(Name = "Idx_TSales_Model_PrinterType", Order = 1, Unique = false), Column("PrinterType")]
        public int PrinterType { get; set; }

        [Indexed(Name = "Idx_TSales_Model_IsOffLine", Order = 1, Unique = false), Column("IsOffLine")]
        public bool IsOffLine { get; set; }

        [Column("ConexSql")]
        public string ConexSql { get; set; }

        [Column("Sql")]
        public string Sql { get; set; }

        [Indexed(Name = "Idx_TSales_Model_StatusSQL", Order = 1, Unique = false), Column("StatusSQL")]
        public bool StatusSQL { get; set; }

        [Indexed(Name = "Idx_TSales_Model_NumberDSql", Order = 1, Unique = false), Column("NumberDSql")]
        public string NumberDSql { get; set; }

        [Column("JsonHomog")]
        public string JsonHomog { get; set; }

        [Column("NumberP")]
        public string NumberP { get; set; }

        [Column("NumberF")]
        public string NumberF { get; set; }

        [Column("NumberZ")]
        public string NumberZ { get; set; }

        [Indexed(Name = "Idx_TSales_Model_StatusIF", Order = 1, Unique = false), Column("StatusIF")]
        public bool StatusIF { get; set; }

        [Column("ErrorIF")]
        public int ErrorIF { get; set; }

        /// <summary>
        /// Stored under the column name Merchant, not ListMerchant.
        /// </summary>
        [Column("Merchant")]
        public string ListMerchant { get; set; }

        [Indexed(Name = "Idx_TSales_Model_Status", Order = 1, Unique = false), Column("Status")]
        public int Status { get; set; }

        [Column("DescripStatus")]
        public string DescripStatus { get; set; }

        [Indexed(Name = "Idx_TSales_Model_IsSync", Order = 1, Unique = false), Column("IsSync")]
        public bool IsSync { get; set; }

        [Column("Trace")]
        public string Trace { get; set; }//Lleva la traza completa de lo que se realizo con la venta

        [Indexed(Name = "Idx_TSales_Model_DateUpd", Order = 1, Unique = false), Column("DateUpd")]
        public DateTime DateUpd { get; set; } = DateTime.Now;

        ~TSalesQueueIF_Model()
        {
        }
    }
}
