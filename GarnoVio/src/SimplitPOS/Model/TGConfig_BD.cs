/*
 * Maps one TGConfig_BD SQLite row, which holds an auto-numbered Id, the Conex text and the time
 * the row was registered.
 */
using System;

namespace GarnoVio.SimplitPOS.Model
{
    [SQLite.Table("TGConfig_BD")]
    public class TGConfig_BD
    {
        [SQLite.NotNull, SQLite.PrimaryKey, SQLite.Column("Id"), SQLite.AutoIncrement]
        public long Id { get; set; }
        [SQLite.Column("Conex")]
        public string Conex { get; set; } = "";

        [SQLite.Column("FechaReg")]
        public DateTime FechaReg { get; set; }

        public TGConfig_BD()
        {
            // Stamps the local time when the object is created; when a row is read back, its
            // stored value replaces this one.
            FechaReg = DateTime.Now;
        }
    }
}
