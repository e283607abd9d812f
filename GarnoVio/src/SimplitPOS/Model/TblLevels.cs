/*
 * Maps the SQLite table TblLevels, whose Levels property lives in a column also named TblLevels,
 * stamped with creation time.
 */
using System;
using SQLite;


namespace GarnoVio.SimplitPOS.Model
{
    [Table("TblLevels")]
    public class TblLevels
    {
        public TblLevels()
        {
            FechaReg = DateTime.Now;
        }

        [Column("TblLevels")]

        public string Levels { set; get; }

        public DateTime FechaReg { get; set; }

        ~TblLevels()
        {
        }
    }

}
