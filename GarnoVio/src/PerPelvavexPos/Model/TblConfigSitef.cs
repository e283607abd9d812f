/*
 * Maps a TConfig_Sitef row whose JSON string sits in column JsonConfigSitef; the constructor
 * stamps FechaReg with local time.
 */
using System;
using SQLite;

namespace GarnoVio.PerPelvavexPos.Model
{
    [Table("TConfig_Sitef")]
    public class TblConfigSitef
    {
        [Column("JsonConfigSitef")]
        public string JsonConfig { get; set; }
        [Column("FechaReg")]
        public DateTime FechaReg { get; set; }


        public TblConfigSitef()
        {
            FechaReg = DateTime.Now;
        }

        ~TblConfigSitef()
        {
        }
    }
}
