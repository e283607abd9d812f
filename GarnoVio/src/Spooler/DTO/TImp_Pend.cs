/*
 * Maps the SQLite table TImp_Pend with sqlite-net: one row per unique NumeroD, TipoFac and CodSucu
 * combination, holding JSON text, a short Opcion code, integer Error and Contador values and a
 * registration time.
 */
using System;

namespace GarnoVio.Spooler.DTO
{
    [SQLite.Table("TImp_Pend")]
    public class TImp_Pend
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement, SQLite.NotNull, SQLite.Column("Id")]
        public long Id { get; set; }

        [SQLite.Column("Opcion")]
        public short Opcion { get; set; }

        /// <summary>
        /// The three indexed members share one index name, so SQLite enforces uniqueness on the
        /// combined triple, and a duplicate insert fails.
        /// </summary>
        [SQLite.Indexed(Name = "Idx_TImp_Pend_NumeroD_TipoFac_CodSucu", Order = 1, Unique = true), SQLite.Column("NumeroD")]
        public string NumeroD { get; set; }

        [SQLite.Indexed(Name = "Idx_TImp_Pend_NumeroD_TipoFac_CodSucu", Order = 2, Unique = true), SQLite.Column("TipoFac")]
        public string TipoFac { get; set; }

        [SQLite.Indexed(Name = "Idx_TImp_Pend_NumeroD_TipoFac_CodSucu", Order = 3, Unique = true), SQLite.Column("CodSucu")]
        public string CodSucu { get; set; }

        [SQLite.Column("Json")]
        public string Json { get; set; }

        [SQLite.Column("Error")]
        public int Error { get; set; }

        [SQLite.Column("Contador")]
        public int Contador { get; set; }

        [SQLite.Column("FechaReg")]
        public DateTime FechaReg { get; set; }

        public TImp_Pend()
        {
            // Local time, set on every construction.
            this.FechaReg = DateTime.Now;
        }
    }
}
