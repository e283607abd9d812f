/*
 * SQLite table row storing a licence key and its registration time, keyed by an auto-incremented
 * Id.
 */
using System;
using SQLite;

namespace GarnoVio.SimplitPOS.Model
{
    [Table("TblInfoLicense")]
    public class TblInfoLicense
    {
        [NotNull]
        [Column("Id")]
        [AutoIncrement,PrimaryKey]
        public long Id { get; set; }

        [Column("licKey")]
        public string licKey { get; set; } = "";

        [Column("FechaReg")]
        public DateTime FechaReg { get; set; }

        public TblInfoLicense()
        {
            // Stamped with local time on creation, so new rows need no explicit date.
            FechaReg = DateTime.Now;
        }

        ~TblInfoLicense()
        {
        }
    }
}
