/*
 * Maps one Zinli payment row to the SQLite table TZinli_Model through sqlite-net attributes, so
 * the library creates the table and reads and writes rows through these properties. Status,
 * Amount, IsAuto and IsSync default to zero, and UniqueSpId defaults to an empty string.
 */
using SQLite;
using System;

namespace GarnoVio.Project.Model
{
    public class Zinli_Sqlite
    {
        [Table("TZinli_Model")]
        public class TZinli_Model
        {
            [PrimaryKey]
            [Column("Id")]
            [AutoIncrement]
            [NotNull]
            public long Id { get; set; }

            /// <summary>
            /// Both indexes are non-unique, so several rows may share a Key or a DateRecords value.
            /// </summary>
            [Column("Key")]
            [Indexed(Name = "Idx_TZinli_Model_Key", Order = 1, Unique = false)]
            public string Key { get; set; }

            [Indexed(Name = "Idx_TZinli_Model_DateRecords", Order = 1, Unique = false)]
            [Column("DateRecords")]
            public DateTime DateRecords { get; set; } = DateTime.Now;

            [Column("UniqueSpId")]
            public string UniqueSpId { get; set; } = "";

            [Column("Status")]
            public int Status { get; set; } = 0;

            [Column("Amount")]
            public decimal Amount { get; set; } = 0;

            [Column("IsAuto")]
            public int IsAuto { get; set; } = 0;

            [Column("IsSync")]
            public int IsSync { get; set; } = 0;

            /// <summary>
            /// It has no initializer, so a DateSync that is never set holds DateTime.MinValue.
            /// </summary>
            [Column("DateSync")]
            public DateTime DateSync { get; set; }


            public TZinli_Model()
            {
                this.DateRecords = DateTime.Now;
            }

            /// <summary>
            /// Fills the four given fields and stamps DateRecords. IsAuto, IsSync and DateSync keep
            /// their defaults.
            /// </summary>
            public TZinli_Model(string sKey, int sStatus, string sUniqueSpId, decimal dAmount)
            {
                this.DateRecords = DateTime.Now;
                this.Key = sKey;
                this.Status = sStatus;
                this.UniqueSpId = sUniqueSpId;
                this.Amount = dAmount;
            }
        }
    }
}
