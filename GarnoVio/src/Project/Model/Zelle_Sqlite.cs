/*
 * Maps payment records to a SQLite table through sqlite-net attributes, with the mapped class
 * nested inside an otherwise empty outer class. Each TZelle_Model row holds an auto-numbered Id,
 * an indexed record date and key, bank, status, amount and sync fields, with property initializers
 * supplying defaults.
 */
using System;
using SQLite;

namespace GarnoVio.Project.Model
{
    //region zelle sqlite
    public class Zelle_Sqlite
    {
        public Zelle_Sqlite()
        {
        }

        [Table("TZelle_Model")]
        public class TZelle_Model
        {
            /// <summary>
            /// SQLite assigns Id on insert because of AutoIncrement.
            /// </summary>
            [PrimaryKey, AutoIncrement, Column("Id"), NotNull]
            public long Id { get; set; }

            [Indexed(Name = "Idx_TZelle_Model_DateRecords", Order = 1, Unique = false)]
            [Column("DateRecords")]
            public DateTime DateRecords { get; set; } = DateTime.Now;

            [Column("UniqueSpId")]
            public string UniqueSpId { get; set; } = "";

            [Column("BankId")]
            public int BankId { get; set; } = Stc.DEFAULT_ZELLE_BANK_ID;

            [Column("Status")]
            public int Status { get; set; } = Stc.LIQUIDATED;

            [Column("Amount")]
            public decimal Amount { get; set; } = 0;

            /// <summary>
            /// The index is not unique, so several rows may share a Key.
            /// </summary>
            [Indexed(Name = "Idx_TZelle_Model_Key", Order = 1, Unique = false)]
            [Column("Key")]
            public string Key { get; set; }

            [Column("IsAuto")]
            public int IsAuto { get; set; }

            [Column("IsSync")]
            public int IsSync { get; set; } = Stc.DISABLE;

            /// <summary>
            /// DateSync has no initializer, so it stays DateTime.MinValue until set.
            /// </summary>
            [Column("DateSync")]
            public DateTime DateSync { get; set; }

            public TZelle_Model()
            {
                DateRecords = DateTime.Now;
            }

            /// <summary>
            /// Sets every initialized property to its default again, then overwrites BankId, Key,
            /// Status, UniqueSpId and Amount from the arguments; IsAuto stays 0 and DateSync stays
            /// unset.
            /// </summary>
            public TZelle_Model(string sKey, int iBankId, int sStatus, string sUniqueSpId, decimal dAmount)
            {
                DateRecords = DateTime.Now;
                UniqueSpId = "";
                BankId = Stc.DEFAULT_ZELLE_BANK_ID;
                Status = Stc.LIQUIDATED;
                Amount = 0;
                IsSync = Stc.DISABLE;
                DateRecords = DateTime.Now;
                BankId = iBankId;
                Key = sKey;
                Status = sStatus;
                UniqueSpId = sUniqueSpId;
                Amount = dAmount;
            }


        }
    }
    //endregion
}
