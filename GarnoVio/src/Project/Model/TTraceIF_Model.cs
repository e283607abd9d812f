/*
 * Maps one row of the SQLite table TTraceIF_Model through sqlite-net attributes. The row holds a
 * sale's JSON, an SQL stage and an IF stage each with status, error and message fields, several
 * numbers, an overall status, a sync flag and trace text. Every indexed column has its own
 * single-column index, and only Key's is unique.
 */
using SQLite;
using System;

namespace GarnoVio.Project.Model
{
    [Table("TTraceIF_Model")]
    public class TTraceIF_Model
    {
        /// <summary>
        /// The field initializers and the constructor both read DateTime.Now. The constructor then
        /// copies DateRecords into DateUpd, so a new object starts with equal times.
        /// </summary>
        DateTime dtDateRecords = System.DateTime.Now;
        DateTime dtDateUpd = System.DateTime.Now;

        public TTraceIF_Model()
        {
            DateRecords = System.DateTime.Now;
            DateUpd = DateRecords;
        }
            
        /// <summary>
        /// SQLite assigns Id on insert because the column is autoincrement.
        /// </summary>
        [PrimaryKey, AutoIncrement, NotNull, Column("Id")]
        public long Id { get; set; }

        [Indexed(Name = "Idx_TTraceIF_Model_DateRecords", Order = 1, Unique = false)]
        [Column("DateRecords")]
        public DateTime DateRecords
        {
            get { return dtDateRecords; }
            set { dtDateRecords = value; }
        }

        /// <summary>
        /// This is the table's only unique index. Inserting a second row with an existing Key fails
        /// with a constraint error, while SQLite still allows several rows with a null Key.
        /// </summary>
        [Indexed(Name = "Idx_TTraceIF_Model_Key", Order = 1, Unique = true)]
        [Column("Key")]
        public string Key { get; set; }

        /// <summary>
        /// This index is not unique, so several trace rows can share one UniqueSpId.
        /// </summary>
        [Indexed(Name = "Idx_TTraceIF_Model_UniqueSpId", Order = 1, Unique = false)]
        [Column("UniqueSpId")]
        public string UniqueSpId { get; set; }

        [Column("JsonSale")]
        public string JsonSale { get; set; }

        [Indexed(Name = "Idx_TTraceIF_Model_NumberDApp", Order = 1, Unique = false)]
        [Column("NumberDApp")]
        public string NumberDApp { get; set; }

        /// <summary>
        /// The property is TypeFac but the column is "TypeFact"; raw SQL has to use the column
        /// name.
        /// </summary>
        [Indexed(Name = "Idx_TTraceIF_Model_TypeFac", Order = 1, Unique = false)]
        [Column("TypeFact")]
        public string TypeFac { get; set; }

        [Indexed(Name = "Idx_TTraceIF_Model_Boffice", Order = 1, Unique = false)]
        [Column("Boffice")]
        public string Boffice { get; set; }

        /// <summary>
        /// DateE has no default, so it stays DateTime.MinValue unless it is set.
        /// </summary>
        [Indexed(Name = "Idx_TTraceIF_Model_DateE", Order = 1, Unique = false)]
        [Column("DateE")]
        public DateTime DateE { get; set; }


        [Indexed(Name = "Idx_TTraceIF_Model_PrinterType", Order = 1, Unique = false)]
        [Column("PrinterType")]
        public int PrinterType { get; set; }

        [Indexed(Name = "Idx_TTraceIF_Model_IsOffLine", Order = 1, Unique = false)]
        [Column("IsOffLine")]
        public bool IsOffLine { get; set; }

        [Column("StageId")]
        public string StageId { get; set; }

        [Column("UserId")]
        public string UserId { get; set; }

        [Column("ClientId")]
        public string ClientId { get; set; }

        [Column("ClientName")]
        public string ClientName { get; set; }

        [Column("TotalAmount")]
        public decimal TotalAmount { get; set; }

        [Column("ConexSql")]
        public string ConexSql { get; set; }

        [Column("Sql")]
        public string Sql { get; set; }

        [Indexed(Name = "Idx_TTraceIF_Model_StatusSQL", Order = 1, Unique = false)]
        [Column("StatusSQL")]
        public bool StatusSQL { get; set; }

        /// <summary>
        /// ErrorSQL is text, while its counterpart ErrorIF is an int.
        /// </summary>
        [Column("ErrorSQL")]
        public string ErrorSQL { get; set; }

        [Column("MessageSQL")]
        public string MessageSQL { get; set; }


        [Indexed(Name = "Idx_TTraceIF_Model_NumberDSql", Order = 1, Unique = false)]
        [Column("NumberDSql")]
        public string NumberDSql { get; set; }

        [Column("JsonHomog")]
        public string JsonHomog { get; set; }

        [Column("NumberP")]
        public string NumberP { get; set; }
        [Column("NumberF")]
        public string NumberF { get; set; }

        [Column("NumberZ")]
        public string NumberZ { get; set; }

        [Indexed(Name = "Idx_TTraceIF_Model_StatusIF", Order = 1, Unique = false)]
        [Column("StatusIF")]
        public bool StatusIF { get; set; }

        [Column("ErrorIF")]
        public int ErrorIF { get; set; }

        [Column("MessageIF")]
        public string MessageIF { get; set; }

        /// <summary>
        /// The property is ListMerchant, but it is stored in the column "Merchant".
        /// </summary>
        [Column("Merchant")]
        public string ListMerchant { get; set; }

        /// <summary>
        /// Unlike the bool StatusSQL and StatusIF, Status is an int, so it can hold more than two
        /// states.
        /// </summary>
        [Indexed(Name = "Idx_TTraceIF_Model_Status", Order = 1, Unique = false)]
        [Column("Status")]
        public int Status { get; set; }     

        [Column("DescripStatus")]
        public string DescripStatus { get; set; }

        [Indexed(Name = "Idx_TTraceIF_Model_IsSync", Order = 1, Unique = false)]
        [Column("IsSync")]
        public bool IsSync { get; set; }

        [Column("Trace")]
        public string Trace { get; set; }

        /// <summary>
        /// The class never refreshes DateUpd itself, so whatever code saves a changed row must set
        /// it.
        /// </summary>
        [Indexed(Name = "Idx_TTraceIF_Model_DateUpd", Order = 1, Unique = false)]
        [Column("DateUpd")]
        public DateTime DateUpd
        {
            get { return dtDateUpd; }
            set { dtDateUpd = value; }
        }

        ~TTraceIF_Model()
        {
        }

    }
}
