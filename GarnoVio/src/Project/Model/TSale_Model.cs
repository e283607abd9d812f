/*
 * Maps one row of the SQLite table TSale_Model through sqlite-net attributes, holding a sale's
 * JSON payloads, numbering fields, status flags and timestamps. Each indexed property gets its own
 * single-column index, and Key has the only unique one. A new instance starts with DateRecords and
 * DateUpd set to the same moment, its bool flags false and its int fields zero.
 */
using System;
using SQLite;
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.Project.Model
{
    [Table("TSale_Model")]
    public class TSale_Model
    {
        /// <summary>
        /// Field initializers run before this body, so DateRecords is read from the clock a second
        /// time here; copying it into DateUpd then gives both the identical value, which two
        /// separate DateTime.Now calls would not guarantee.
        /// </summary>
        public TSale_Model()
        {
            DateRecords = System.DateTime.Now;
            DateUpd = this.DateRecords;
        }

        /// <summary>
        /// AutoIncrement lets SQLite assign the value on insert; a new object's Id stays 0 until it
        /// is inserted.
        /// </summary>
        [Column("Id")]
        [PrimaryKey, AutoIncrement, NotNull]
        public long Id { get; set; }

        [Column("DateRecords")]
        [Indexed(Name = "Idx_TSales_Model_DateRecords", Unique = false, Order = 1)]
        public DateTime DateRecords { get; set; } = System.DateTime.Now;

        /// <summary>
        /// Inserting a second row whose Key is already stored raises a constraint error instead of
        /// adding the row, though SQLite still allows several rows with a null Key.
        /// </summary>
        [Column("Key")]
        [Indexed(Name = "Idx_TSales_Model_Key", Unique = true, Order = 1)]
        public string Key { get; set; }

        [Column("JsonSale")]
        public string JsonSale { get; set; }

        [Column("NumberDApp")]
        [Indexed(Name = "Idx_TSales_Model_NumberDApp", Unique = false, Order = 1)]
        public string NumberDApp { get; set; }

        /// <summary>
        /// The property TypeFac maps to the column TypeFact, so raw SQL must use the column name.
        /// </summary>
        [Column("TypeFact")]
        [Indexed(Name = "Idx_TSales_Model_TypeFac", Unique = false, Order = 1)]
        public string TypeFac { get; set; }

        [Column("Boffice")]
        [Indexed(Name = "Idx_TSales_Model_Boffice", Unique = false, Order = 1)]
        public string Boffice { get; set; }

        [Column("DateE")]
        [Indexed(Name = "Idx_TSales_Model_DateE", Unique = false, Order = 1)]
        public DateTime DateE { get; set; }

        [Column("PrinterType")]
        [Indexed(Name = "Idx_TSales_Model_PrinterType", Unique = false, Order = 1)]
        public int PrinterType { get; set; } = 0;

        [Column("IsOffLine")]
        [Indexed(Name = "Idx_TSales_Model_IsOffLine", Unique = false, Order = 1)]
        public bool IsOffLine { get; set; } = false;

        [Column("ConexSql")]
        public string ConexSql { get; set; }

        [Column("Sql")]
        public string Sql { get; set; }

        [Column("StatusSQL")]
        [Indexed(Name = "Idx_TSales_Model_StatusSQL", Unique = false, Order = 1)]
        public bool StatusSQL { get; set; } = false;

        [Column("NumberDSql")]
        [Indexed(Name = "Idx_TSales_Model_NumberDSql", Unique = false, Order = 1)]
        public string NumberDSql { get; set; }

        [Column("JsonHomog")]
        public string JsonHomog { get; set; }

        [Column("NumberP")]
        public string NumberP { get; set; }

        [Column("NumberF")]
        public string NumberF { get; set; }

        [Column("NumberZ")]
        public string NumberZ { get; set; }

        [Column("StatusIF")]
        [Indexed(Name = "Idx_TSales_Model_StatusIF", Unique = false, Order = 1)]
        public bool StatusIF { get; set; } = false;

        [Column("ErrorIF")]
        public int ErrorIF { get; set; } = 0;

        /// <summary>
        /// The property ListMerchant maps to the column Merchant, so raw SQL must use the column
        /// name.
        /// </summary>
        [Column("Merchant")]
        public string ListMerchant { get; set; }

        [Column("Status")]
        [Indexed(Name = "Idx_TSales_Model_Status", Unique = false, Order = 1)]
        public int Status { get; set; } = 0;

        [Column("DescripStatus")]
        public string DescripStatus { get; set; }

        [Column("IsSync")]
        [Indexed(Name = "Idx_TSales_Model_IsSync", Unique = false, Order = 1)]
        public bool IsSync { get; set; } = false;

        [Column("Trace")]
        public string Trace { get; set; }

        [Column("MessageSync")]
        public string MessageSync { get; set; }

        /// <summary>
        /// Nullable, so this column accepts NULL; every other DateTime here is non-nullable.
        /// </summary>
        [Column("DateDelete")]
        public DateTime? DateDelete { get; set; }

        /// <summary>
        /// This initializer's value is replaced by DateRecords in the constructor.
        /// </summary>
        [Column("DateUpd")]
        [Indexed(Name = "Idx_TSales_Model_DateUpd", Unique = false, Order = 1)]
        public DateTime DateUpd { get; set; } = System.DateTime.Now;

        ~TSale_Model()
        {

        }
    }
}
