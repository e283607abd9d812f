/*
 * Maps one row of the sqlite-net table TblOfflineData: the document key NumeroD and TipoFac, plus
 * CodSucu, NumeroZ, NumeroP and NumeroF, all stored as strings, and a creation timestamp.
 */
using System;
using SQLite;

namespace GarnoVio.PerPelvavexPos.Model
{
    /// <summary>
    /// Define la estructura de una tabla
    /// </summary>
    [Table("TblOfflineData")]
    public class TblOfflineData
    {
        public TblOfflineData()
        {
            // Local construction time becomes the default FechaReg.
            FechaReg = DateTime.Now;
        }
        [Column("NumeroD")]
        public string NumeroD { get; set; }
        [Column("TipoFac")]
        public string TipoFac { get; set; }
        [Column("CodSucu")]
        public string CodSucu { get; set; }
        /// <summary>
        /// NumeroZ, NumeroP and NumeroF are strings, so no numeric format or range is enforced.
        /// </summary>
        [Column("NumeroZ")]
        public string NumeroZ { get; set; }
        [Column("NumeroP")]
        public string NumeroP { get; set; }
        [Column("NumeroF")]
        public string NumeroF { get; set; }
        [Column("FechaReg")]
        public DateTime FechaReg { get; set; }

        ~TblOfflineData()
        {
        }
    }
}
