/*
 * Maps one row of the sqlite-net table TblRetryFact, pairing a document key (NumeroD, TipoFac)
 * with a string Json payload and a creation timestamp.
 */
using System;
using SQLite;

namespace GarnoVio.PerPelvavexPos.Model
{
    /// <summary>
    /// Define la estructura de una tabla
    /// </summary>
    [Table("TblRetryFact")]
    public class TblRetryFact
    {
        public TblRetryFact()
        {
            // Local construction time becomes FechaReg unless the caller overwrites it before
            // saving.
            FechaReg = DateTime.Now;
        }
        [Column("NumeroD")]
        public string NumeroD { get; set; }
        [Column("TipoFac")]
        public string TipoFac { get; set; }
        [Column("Json")]
        public string Json { get; set; }
        [Column("FechaReg")]
        public DateTime FechaReg { get; set; }

        ~TblRetryFact()
        {
        }
    }
}
