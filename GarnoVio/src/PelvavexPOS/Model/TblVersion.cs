/*
 * Maps TblVersion rows: SQLite assigns Id on insert, Version starts empty, and FechaReg holds the
 * local creation time.
 */
using SQLite;
using System;

namespace GarnoVio.PelvavexPOS.Model
{
    [Table("TblVersion")]
    public class TblVersion
    {
        public TblVersion()
        {

            FechaReg = DateTime.Now;

        }
        [NotNull, AutoIncrement, PrimaryKey, Column("Id")]
        public long Id { get; set; }

        [Column("Version")]
        public string Version { get; set; } = "";


        [Column("FechaReg")]
        public DateTime FechaReg { get; set; }
    }
}
