/*
 * Defines a SQLite table row, mapped through the SQLite library's attributes. Each row stores a
 * JSON text with a record date, a sync date, an integer sync flag that starts at zero, and a key.
 * Both the record date and the key are indexed.
 */
using SQLite;
using System;

namespace GarnoVio.Project.Model
{
    public class TItemDelete_Sqlite
    {
        /// <summary>
        /// Maps this nested class to the table TItemDelete_Model. Both indexes are non-unique, so
        /// repeated keys or dates are allowed.
        /// </summary>
        [Table("TItemDelete_Model")]
        public class TItemDelete_Model
        {
            /// <summary>
            /// Stamps DateRecords with local time when the object is built, so a new row keeps that
            /// time unless it is changed before insert.
            /// </summary>
            public TItemDelete_Model()
            {
                this.DateRecords = DateTime.Now;
            }

            /// <summary>
            /// Id
            /// </summary>
            [PrimaryKey, AutoIncrement, Column("Id"), NotNull]
            public Int64 Id { get; set; }

            /// <summary>
            /// DateRecords
            /// </summary>
            [Column("DateRecords"), Indexed("Idx_TItemDelete_Model_DateRecords", 1, Unique = false)]
            public DateTime DateRecords { get; set; } = DateTime.Now;


            /// <summary>
            /// Json
            /// </summary>
            [Column("Json")]
            public String Json { get; set; }
            /// <summary>
            /// DateSync
            /// </summary>
            [Column("DateSync")]
            public DateTime DateSync { get; set; }

            /// <summary>
            /// IsSync
            /// </summary>
            [Column("IsSync")]
            public Int32 IsSync { get; set; } = 0000;

            /// <summary>
            /// Key
            /// </summary>
            [Column("Key"), Indexed("Idx_TItemDelete_Model_Key", 1, Unique = false)]
            public String Key { get; set; }
        }
    }
}
