/*
 * Maps the SQLite table TblCountry: a country string plus a registration time.
 */
using SQLite;
using System;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Tabla de Parametros del Pais
    /// </summary>
    [Table("TblCountry")]
    public class TblCountry
    {
        public TblCountry()
        {
            // Stamps local time when an instance is created.
            this.FechaReg = DateTime.Now;
        }

        [Column("Country")]
        public string Country { get; set; }
        public DateTime FechaReg { get; set; }

        ~TblCountry()
        {
        }
    }
}
