/*
 * Maps the TQueueIF_NumF_Model table through sqlite-net, holding one JSON payload per NumF value.
 */
using System;
using SQLite;

namespace GarnoVio.Project.Model
{
    [Table("TQueueIF_NumF_Model")]
    public class TQueueIF_NumF_Model
    {
        public TQueueIF_NumF_Model()
        {
            DateRecords = DateTime.Now;
        }
        [NotNull, AutoIncrement, Column("Id"), PrimaryKey]
        public long Id { get; set; }

        [Indexed(Name = "Idx_TQueueIF_NumF_Model_DateRecords", Order = 1, Unique = false), Column("DateRecords")]
        public DateTime DateRecords { get; set; } = DateTime.Now;

        /// <summary>
        /// Unique index: inserting an existing NumF fails with a constraint error, while NULL
        /// values never clash.
        /// </summary>
        [Indexed(Name = "Idx_TQueueIF_NumF_Model_NumF", Order = 1, Unique = true), Column("NumF")]
        public string NumF { get; set; }

        /// <summary>
        /// With no Column attribute, sqlite-net uses the property name Json as the column name.
        /// </summary>
        public string Json { get; set; }

        ~TQueueIF_NumF_Model()
        {
        }
    }
}
