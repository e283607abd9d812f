/*
 * Maps one row of the SQLite table TUniqueSpId_Model through sqlite-net: a UniqueSpId with a
 * Count, a JSON payload and trace text, plus creation and update times that both start at the
 * moment of construction.
 */
using SQLite;
using System;

namespace GarnoVio.Project.Model
{
    [Table("TUniqueSpId_Model")]
    public class TUniqueSpId_Model
    {
        DateTime dtDateRecords = System.DateTime.Now;
        DateTime dtDateUpd = System.DateTime.Now;

        public TUniqueSpId_Model()
        {
            DateRecords = System.DateTime.Now;
            DateUpd = DateRecords;
        }

        [PrimaryKey, AutoIncrement, NotNull, Column("Id")]
        public long Id { get; set; }

        [Indexed(Name = "Idx_TUniqueSpId_Model_DateRecords", Order = 1, Unique = false)]
        [Column("DateRecords")]
        public DateTime DateRecords
        {
            get { return dtDateRecords; }
            set { dtDateRecords = value; }
        }

        /// <summary>
        /// Indexed but not unique, so the table allows two rows with the same UniqueSpId.
        /// </summary>
        [Indexed(Name = "Idx_TUniqueSpId_Model_UniqueSpId", Order = 1, Unique = false)]
        [Column("UniqueSpId")]
        public string UniqueSpId { get; set; }

        [Column("Count")]
        public int Count { get; set; }

        [Column("Json")]
        public string Json { get; set; }

        [Column("Trace")]
        public string Trace { get; set; }

        [Indexed(Name = "Idx_TUniqueSpId_Model_DateUpd", Order = 1, Unique = false)]
        [Column("DateUpd")]
        public DateTime DateUpd
        {
            get { return dtDateUpd; }
            set { dtDateUpd = value; }
        }

        ~TUniqueSpId_Model()
        {
        }

    }
}
