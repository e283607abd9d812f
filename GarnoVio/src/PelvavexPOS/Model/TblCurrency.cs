using System;

namespace GarnoVio.PelvavexPOS.Model
{
    /// <summary>
    /// Clase para entidad Tasa de cabio de moneda
    /// </summary>
    [SQLite.Table("TblCurrency")]
    public class TblCurrency
    {
        /// <summary>
        /// Kept as text; no numeric parsing or range check happens here.
        /// </summary>
        private string _currency;
        private DateTime _Fecharegistro;
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public TblCurrency()
        {
            // Local time from the constructor; SQLite-net also runs this when materializing rows,
            // but the stored column value then overwrites it, so only new entries keep the
            // creation time.
            FechaReg = DateTime.Now;
        }
        /// <summary>
        /// Propiedad para monto de la moneda en bolivares
        /// </summary>
        [SQLite.Column("Currency")]
        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }

        }
        /// <summary>
        /// Propiedad para fecha registro del Currency
        /// </summary>
        public DateTime FechaReg
        {
            get { return _Fecharegistro; }
            set { _Fecharegistro = value; }
        }


        /// <summary>
        /// Destructor de la clase
        /// </summary>
        ~TblCurrency()
        {

        }
    }
}
