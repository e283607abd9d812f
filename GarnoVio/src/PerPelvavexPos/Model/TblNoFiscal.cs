/*
 * Maps one row of the sqlite-net table TblNoFiscal: a string Json, a UniqueSpId key and a creation
 * timestamp.
 */
using System;
using SQLite;

namespace GarnoVio.PerPelvavexPos.Model
{
    /// <summary>
    /// Define la estructura de una tabla
    /// </summary>
    [Table("TblNoFiscal")]
    public class TblNoFiscal
    {
        public TblNoFiscal()
        {
            // Defaults to local construction time.
            FechaReg = DateTime.Now;
        }
        /// <summary>
        /// With no Column attribute, sqlite-net names this column after the property, Json.
        /// </summary>
        public string Json { get; set; }
        [Column("UniqueSpId")]
        public string UniqueSpId { get; set; }
        [Column("FechaReg")]
        public DateTime FechaReg { get; set; }

        ~TblNoFiscal()
        {
        }
    }
}
