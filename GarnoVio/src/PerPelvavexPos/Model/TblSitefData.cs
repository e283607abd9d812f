/*
 * Maps a TSitefDataV2 row that stores a card-payment record both as JSON text and as separate
 * columns, keyed by an auto-incremented Id and indexed on LotSitef; the constructor stamps
 * FechaReg with local time, and the Sitef_Monto list lives only in memory.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace GarnoVio.PerPelvavexPos.Model
{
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
        /// Lookups by LotSitef can use the named index Idx_TblSitefData_LotSitef; Order = 1 puts
        /// this column first in it.
        /// </summary>
        [Column("LotSitef")]
        [Indexed(Name = "Idx_TblSitefData_LotSitef", Order = 1)]
        public string LotSitef { get; set; }
	[Column("status")]
	public int status { get; set; }
	[Column("message")]
	public string message { get; set; }
        // The card-payment record as the sales path moves it to the ERP (SalesDAL.OfflinePrint, Sitef_Data and
        // Sitef_Monto): the row id, its deletion date, the lot or document it belongs to and the
        // payment's fields.
        [Column("Id"), PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// Not nullable, so when left unset this holds DateTime.MinValue rather than null.
        /// </summary>
        [Column("DateDelete")]
        public DateTime DateDelete { get; set; }
        [Column("IsActive")]
        public bool IsActive { get; set; }
        [Column("LotOrNum")]
        public string LotOrNum { get; set; }
        /// <summary>
        /// From here on properties carry no Column attribute, so sqlite-net stores them under their
        /// own property names.
        /// </summary>
        public string Dispos { get; set; }
        public string Descrip { get; set; }
        public string CodSucu { get; set; }
        public string CodUsua { get; set; }
        public decimal Total { get; set; }
        public decimal Monto { get; set; }
        public string Banco { get; set; }
        public string Lote { get; set; }
        public string CodVend { get; set; }
        public string Serial { get; set; }
        public string Num_Cheque { get; set; }
        public string Numero { get; set; }
        public string Terminal { get; set; }
        public string Estacion { get; set; }
        public string Star { get; set; }
        public string id3 { get; set; }
        public string CodCaja { get; set; }
        public string DataJson { get; set; }
        /// <summary>
        /// Ignore keeps this list out of the table, so it is not saved and comes back null on
        /// reload.
        /// </summary>
        [Ignore]
        public List<GarnoVio.SimplitPOS.Model.Sitef_Monto> Sitef_Montos { get; set; }
	public TblSitefData()
        {
            FechaReg = DateTime.Now;
        }

        ~TblSitefData()
        {
        }
    }
}
