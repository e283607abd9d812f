/*
 * Maps rows of the SQLite table TCommandQueue under an auto-numbered IdQ key, holding each queued
 * entry's document, command, format and printer.
 */
using System;

namespace GarnoVio.SimplitPOS.Model
{
    [SQLite.Table("TCommandQueue")]
    public class TblCommandQueue
    {

        [SQLite.Column("IdQ")]
        [SQLite.NotNull, SQLite.AutoIncrement, SQLite.PrimaryKey]
        public Int64 IdQ { get; set; }

        public string NumeroD { get; set; }
        public string SalesType { get; set; }

        /// <summary>
        /// Identificador del comando
        /// </summary>
        public int CommandId { get; set; }
        public string Format { get; set; }
        public string PrinterName { get; set; }


        /// <summary>
        /// Has no default, so it stays DateTime.MinValue until set.
        /// </summary>
        public DateTime RegDate { get; set; }
        public string tranCommandId { get; set; }
        public string varFilter { get; set; }
    }
}
