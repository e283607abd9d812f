using System;
using SQLite;

namespace GarnoVio.PerPelvavexPos.Model
{
    /// <summary>
    /// Stored terminal transaction payloads, kept as JSON text with station and lot.
    /// </summary>
    [Table("TSitefDataV2")]
    public class TblSitefData
    {
        [Column("JsonSitef")]
        public string JsonSitef { get; set; }
        [Column("FechaReg")]
        public DateTime FechaReg { get; set; }        
        [Column("CodEsta")]
        public string CodEsta { get; set; }
        /// <summary>
        /// Indexed for lookups by lot; the index name is fixed, so renaming it changes the schema.
        /// </summary>
        [Column("LotSitef")]
        [Indexed(Name = "Idx_TblSitefData_LotSitef", Order = 1)]
        public string LotSitef { get; set; }
	[Column("status")]
	public int status { get; set; }
	[Column("message")]
	public string message { get; set; }
	public TblSitefData()
        {
            // Defaults FechaReg to local time when the object is built.
            FechaReg = DateTime.Now;
        }

        ~TblSitefData()
        {
        }
    }
}
