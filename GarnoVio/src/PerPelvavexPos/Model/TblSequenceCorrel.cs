/*
 * Maps a TSequence_Correl row where property stationId is stored in column CodEsta and id in
 * NroCorrel; the constructor stamps FechaReg with local time.
 */
using System;
using SQLite;

namespace GarnoVio.PerPelvavexPos.Model
{
    [Table("TSequence_Correl")]
    public class TblSequenceCorrel
    {
        [Column("CodEsta")]
        public string stationId { get; set; }
        [Column("NroCorrel")]
        public int id { get; set; }
        [Column("FechaReg")]
        public DateTime FechaReg { get; set; }

        public TblSequenceCorrel()
        {
            FechaReg = DateTime.Now;
        }

        ~TblSequenceCorrel()
        {
        }
    }
}
