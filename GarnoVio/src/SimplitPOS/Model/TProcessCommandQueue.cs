/*
 * Maps rows of the SQLite table TProcessCommandQueue, each recording a command id under an
 * auto-numbered process key.
 */
using System;

namespace GarnoVio.SimplitPOS.Model
{
    [SQLite.Table("TProcessCommandQueue")]
    public class TProcessCommandQueue
    {

        [SQLite.Column("IdProcess")]
        [SQLite.NotNull, SQLite.AutoIncrement, SQLite.PrimaryKey]
        public long IdProcess { get; set; }

        /// <summary>
        /// Set to local time at creation unless assigned.
        /// </summary>
        public DateTime RegDate { get; set; } = DateTime.Now;



        public int CommandId { get; set; }

    }
}
