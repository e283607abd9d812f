/*
 * Maps one row of the SQLite table TblAuthTran onto properties, each bound to its column by a
 * Column attribute. The constructor stamps FechaReg with the local time.
 */
using SQLite;
using System;

namespace GarnoVio.PelvavexPOS.Model
{
    [Table("TblAuthTran")]
    public class TblAuthTran
    {
        public TblAuthTran()
        {
            // Local creation time; sqlite-net overwrites it with the stored value when it loads a
            // row.
            FechaReg = DateTime.Now;
        }
        [Column("Id")]
        public int id { get; set; }

        [Column("CodParm")]
        public string CodParm { get; set; }

        [Column("Modulo")]
        public int Modulo { get; set; }

        [Column("Parametro")]
        public int Parametro { get; set; }

        [Column("Activo")]
        public int Activo { get; set; }

        [Column("Clave")]
        public int Clave { get; set; }

        [Column("Habilitado")]
        public int Habilitado { get; set; }

        [Column("CodParmAuth")]
        public string CodParmAuth { get; set; }

        [Column("CodParmAuthSp")]
        public int CodParmAuthSp { get; set; }

        /// <summary>
        /// With no Column attribute, sqlite-net maps this to a column named after the property.
        /// </summary>
        public DateTime FechaReg { get; set; }


    }
}
