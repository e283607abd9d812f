/*
 * Maps rows of the SQLite table Tbilling with sqlite-net: text, date and decimal columns, plus
 * several text columns named for items, serials and other detail. No member is a primary key or
 * index, so SQLite enforces no uniqueness on these rows.
 */
using System;

namespace GarnoVio.Spooler.DTO
{
    [SQLite.Table("Tbilling")]
    public class TblBilling
    {
        [SQLite.Column("TipoFac")]
        public string TipoFac { get; set; }

        [SQLite.Column("Tipo")]
        public string Tipo { get; set; }

        [SQLite.Column("NumeroD")]
        public string NumeroD { get; set; }

        [SQLite.Column("FechaE")]
        public DateTime FechaE { get; set; }

        [SQLite.Column("ID3")]
        public string ID3 { get; set; }

        [SQLite.Column("Descrip")]
        public string Descrip { get; set; }

        [SQLite.Column("Direc1")]
        public string Direc1 { get; set; }

        [SQLite.Column("Direc2")]
        public string Direc2 { get; set; }

        [SQLite.Column("Telef")]
        public string Telef { get; set; }

        [SQLite.Column("NumeroR")]
        public string NumeroR { get; set; }

        /// <summary>
        /// sqlite-net stores decimal properties as SQLite floating point, so amounts with many
        /// digits may not round-trip exactly.
        /// </summary>
        [SQLite.Column("MtoTotal")]
        public decimal MtoTotal { get; set; }

        [SQLite.Column("V")]
        public string V { get; set; }

        [SQLite.Column("CodUsua")]
        public string CodUsua { get; set; }

        [SQLite.Column("CodVend")]
        public string CodVend { get; set; }

        [SQLite.Column("CancelE")]
        public decimal CancelE { get; set; }

        [SQLite.Column("CancelT")]
        public decimal CancelT { get; set; }

        [SQLite.Column("CancelC")]
        public decimal CancelC { get; set; }

        [SQLite.Column("CancelI")]
        public decimal CancelI { get; set; }

        [SQLite.Column("CancelA")]
        public decimal CancelA { get; set; }

        [SQLite.Column("Contado")]
        public decimal Contado { get; set; }

        [SQLite.Column("Credito")]
        public decimal Credito { get; set; }

        [SQLite.Column("DescripExt")]
        public string DescripExt { get; set; }

        [SQLite.Column("Descuentos")]
        public decimal Descuentos { get; set; }

        [SQLite.Column("Monto")]
        public decimal Monto { get; set; }

        [SQLite.Column("TGravable")]
        public decimal TGravable { get; set; }

        [SQLite.Column("TExento")]
        public decimal TExento { get; set; }

        [SQLite.Column("RetenIVA")]
        public decimal RetenIVA { get; set; }

        [SQLite.Column("Notas1")]
        public string Notas1 { get; set; }

        [SQLite.Column("Notas2")]
        public string Notas2 { get; set; }

        [SQLite.Column("Notas3")]
        public string Notas3 { get; set; }


        /// <summary>
        /// VerSA through lCMD are public fields, not properties; sqlite-net maps only properties,
        /// so these values exist in memory and are neither saved nor loaded.
        /// </summary>
        public int VerSA;

        public int TipoCli;

        public string DescVend;

        public int NroUnico;

        public string sError;

        public string lCMD;

        [SQLite.Column("sITEMFAC")]
        public string sITEMFAC { get; set; }

        /// <summary>
        /// The column name differs from the property name here and for SERIALES, iPagDesc and
        /// DevDet, so raw SQL must use the column names.
        /// </summary>
        [SQLite.Column("IPAVTA")]
        public string sIPAVTA { get; set; }

        [SQLite.Column("SERIALES")]
        public string sSERIALES { get; set; }

        [SQLite.Column("PConf")]
        public string PConf { get; set; }

        /// <summary>
        /// Flags and AppVer have no Column attribute, yet as public properties sqlite-net still
        /// maps them, under columns named Flags and AppVer.
        /// </summary>
        public string Flags { get; set; }

        /// <summary>
        /// Defaults to an empty string, unlike the other text members, which start null.
        /// </summary>
        public string AppVer { get; set; } = "";

        [SQLite.Column("iPagDesc")]
        public string siPagDesc { get; set; }

        [SQLite.Column("DevDet")]
        public string sDevDet { get; set; }
    }
}
