/*
 * Maps rows of the SQLite table TFact_TempV2 through sqlite-net attributes: an auto-increment Id,
 * a JSON text column and a registration time, with NumeroD, TipoFac and CodSucu unique together.
 */
using System;

namespace GarnoVio.Spooler.DTO
{
    [SQLite.Table("TFact_TempV2")]
    public class TFact_Temp
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement, SQLite.NotNull, SQLite.Column("Id")]
        public long Id { get; set; }

        [SQLite.Indexed(Name = "Idx_TFact_TempV2_NumeroD_TipoFac_CodSucu", Order = 1, Unique = true), SQLite.Column("NumeroD")]
        public string NumeroD { get; set; }

        [SQLite.Indexed(Name = "Idx_TFact_TempV2_NumeroD_TipoFac_CodSucu", Order = 2, Unique = true), SQLite.Column("TipoFac")]
        public string TipoFac { get; set; }

        [SQLite.Indexed(Name = "Idx_TFact_TempV2_NumeroD_TipoFac_CodSucu", Order = 3, Unique = true), SQLite.Column("CodSucu")]
        public string CodSucu { get; set; }

        [SQLite.Column("Json")]
        public string Json { get; set; }

        [SQLite.Column("FechaReg")]
        public DateTime FechaReg { get; set; }

        public TFact_Temp()
        {
            // Local time at construction; sqlite-net sets mapped columns after it constructs an
            // object, so rows read back keep their stored value.
            this.FechaReg = DateTime.Now;
        }
    }
}
