/*
 * Maps one row of the sqlite-net table TblDocOffline: a document key (NumeroD, TipoFac), two
 * string payloads Json and Json_Pelvavex, an integer Status and a creation timestamp.
 */
using System;
using SQLite;

namespace GarnoVio.PerPelvavexPos.Model
{
    /// <summary>
    /// Define la estructura de una tabla
    /// </summary>
    [Table("TblDocOffline")]
    public class TblDocOffline
    {
        public TblDocOffline()
        {
            // Defaults to local construction time; Status is left at 0.
            FechaReg = DateTime.Now;
        }
        [Column("NumeroD")]
        public string NumeroD { get; set; }
        [Column("TipoFac")]
        public string TipoFac { get; set; }
        [Column("Json")]
        public string Json { get; set; }
        [Column("Json_Pelvavex")]
        public string Json_Pelvavex { get; set; }
        [Column("FechaReg")]
        public DateTime FechaReg { get; set; }
        /// <summary>
        /// Nothing in this class limits Status to particular values.
        /// </summary>
        [Column("Status")]
        public int Status { get; set; }

        ~TblDocOffline()
        {
        }
    }
}
