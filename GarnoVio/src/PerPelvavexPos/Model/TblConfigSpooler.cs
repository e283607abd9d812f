/*
 * Maps one row of the sqlite-net table TConfig_Spooler, holding a single string column JsonConfig
 * plus the time the row was created.
 */
using System;
using SQLite;

namespace GarnoVio.PerPelvavexPos.Model
{
    /// <summary>
    /// Define la estructura de una tabla
    /// </summary>
    [Table("TConfig_Spooler")]
    public class TblConfigSpooler
    {
        public TblConfigSpooler()
        {
            // Uses local time, so a row saved without touching FechaReg records when this object
            // was constructed.
            FechaReg = DateTime.Now;
        }
        [Column("JsonConfig")]
        public string JsonConfig { get; set; }
        [Column("FechaReg")]
        public DateTime FechaReg { get; set; }

        ~TblConfigSpooler()
        {
        }
    }
}
