/*
 * Maps a SQLite log row holding a module, a message and SQL text. The constructor timestamps
 * FechaReg with local time, which loading a stored row replaces.
 */
using SQLite;
using System;

namespace GarnoVio.PelvavexPOS.Model
{
    [Table("TblHistoricoLog")]
    public class TblHistoricoLog
    {
        public TblHistoricoLog()
        {
            FechaReg = DateTime.Now;
        }
        [Column("Modulo")]
        public string Modulo { get; set; }

        [Column("Mensaje")]
        public string Mensaje { get; set; }

        [Column("Sql")]
        public string Sql { get; set; }

        [Column("FechaReg")]
        public DateTime FechaReg { get; set; }
    }
}
