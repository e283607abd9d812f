/*
 * Maps one TblPolitics SQLite row, which holds the Politics text and the local time the object was
 * created.
 */
using System;

namespace GarnoVio.SimplitPOS.Model
{
    [SQLite.Table("TblPolitics")]
    public class TblPolitics
    {
        [SQLite.Column("Politics")]
        public string Politics { get; set; }

        [SQLite.Column("FechaReg")]
        public DateTime FechaReg { get; set; }

        public TblPolitics()
        {
            FechaReg = DateTime.Now;
        }
    }
}
