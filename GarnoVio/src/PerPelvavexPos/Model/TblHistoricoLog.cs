/*
 * Maps a TblHistoricoLog row of module, message and SQL text; the constructor stamps FechaReg with
 * local time, so a row carries its creation moment unless overwritten.
 */
using System;
using SQLite;

namespace GarnoVio.PerPelvavexPos.Model
{
    [Table("TblHistoricoLog")]
    public class TblHistoricoLog
    {
        [Column("Modulo")]
        public string Modulo { get; set; }
        [Column("Mensaje")]
        public string Mensaje { get; set; }
        [Column("Sql")]
        public string Sql { get; set; }
        [Column("FechaReg")]
        public DateTime FechaReg { get; set; }

        public TblHistoricoLog()
        {
            FechaReg = DateTime.Now;
        }

        ~TblHistoricoLog()
        {
        }
    }
}
