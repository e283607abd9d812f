/*
 * Describes the TMerchant_Model table for the sqlite-net ORM, mapping each property to the column
 * named in its Column attribute and indexing DateRecords and Key so rows can be filtered by them.
 */
using System;
using SQLite;

namespace GarnoVio.Project.Model
{
    [Table("TMerchant_Model")]
    public class TMerchant_Model
    {
        public TMerchant_Model()
        {
        }
        [PrimaryKey, AutoIncrement, NotNull, Column("Id")]
        public long Id { get; set; }

        [Indexed(Name = "Idx_TMerchant_Model_DateRecords", Order = 1, Unique = false), Column("DateRecords")]
        public DateTime DateRecords { get; set; } = DateTime.Now;

        /// <summary>
        /// The Key index is not unique, so several rows may share a Key and a lookup by it can
        /// return more than one row.
        /// </summary>
        [Indexed(Name = "Idx_TMerchant_Model_Key", Order = 1, Unique = false), Column("Key")]
        public string Key { get; set; }

        [Column("Voucher")]
        public string Voucher { get; set; }

        [Column("StatusIF")]
        public bool StatusIF { get; set; }

        [Column("Sql")]
        public string Sql { get; set; }

        [Column("StatusSQL")]
        public bool StatusSQL { get; set; }

        [Column("Type")]
        public int Type { get; set; }

        [Column("TypeMerchant")]
        public int TypeMerchant { get; set; }

        [Column("JsonMerchant")]
        public string JsonMerchant { get; set; }

        [Column("DateUpd")]
        public DateTime DateUpd { get; set; } = DateTime.Now;

        ~TMerchant_Model()
        {
        }
    }
}
