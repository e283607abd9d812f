/*
 * Maps one row of the sqlite-net table TConfigPayMet, holding a single string column JsonConfigPM
 * plus the time the row was created.
 */
using System;
using SQLite;

namespace GarnoVio.PerPelvavexPos.Model
{
    /// <summary>
    /// Define la estructura de una tabla
    /// </summary>
    [Table("TConfigPayMet")]
    public class TblConfigPayMet
    {
        public TblConfigPayMet()
        {
            // Uses local time, so a row saved without touching FechaReg records when this object
            // was constructed.
            FechaReg = DateTime.Now;
        }
        [Column("JsonConfigPM")]
        public string JsonConfigPM { get; set; }
        [Column("FechaReg")]
        public DateTime FechaReg { get; set; }

        ~TblConfigPayMet()
        {
        }
    }
}
