/*
 * Defines two plain data shapes: an error code with its message, and a client row that SQLite
 * attributes map to a table keyed by an auto-incremented Id.
 */
using System;

namespace GarnoVio.Project.Model
{
    public class TErrorNew_Model
    {
        public TErrorNew_Model() { }

        public int error { get; set; }
        public string message { get; set; }

        public void SetKey()
        {
        }
        ~TErrorNew_Model()
        {
        }

    }

    [SQLite.TableAttribute("TClient_SQLite_Model")]
    public class TClient_SQLite_Model
    {
        /// <summary>
        /// Both this constructor and the property initializer stamp DateRecords with the local
        /// current time, so a new row carries its creation time unless it is overwritten.
        /// </summary>
        public TClient_SQLite_Model() { DateRecords = DateTime.Now; }

        [SQLite.ColumnAttribute("Id")]
        [SQLite.AutoIncrementAttribute]
        [SQLite.NotNullAttribute]
        [SQLite.PrimaryKeyAttribute]
        public long Id { get; set; }

        [SQLite.IndexedAttribute(Name = "Idx_TClient_SQLite_DateRecords", Order = 1, Unique = false)]
        [SQLite.ColumnAttribute("DateRecords")]
        public DateTime DateRecords { get; set; } = DateTime.Now;

        /// <summary>
        /// Unique index: SQLite rejects a second row with the same CodClie.
        /// </summary>
        [SQLite.IndexedAttribute(Name = "Idx_TClient_SQLite_CodClie", Order = 1, Unique = true)]
        [SQLite.ColumnAttribute("CodClie")]
        public string CodClie { get; set; }

        /// <summary>
        /// The property name differs from the stored column, so raw SQL must use JsonSale.
        /// </summary>
        [SQLite.ColumnAttribute("JsonSale")]
        public string Json { get; set; }

        ~TClient_SQLite_Model()
        {
        }

    }


}
