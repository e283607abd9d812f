using System;
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.PerPelvavexPos.Model
{
    /// <summary>
    /// ASP.NET Core model validation checks the Required attributes. With AllowEmptyStrings left at
    /// false, both null and "" fail, so every field must come with a value.
    /// </summary>
    public class SitefModelConfAnullment
    {
        public SitefModelConfAnullment()
        {
        }
        [Required]
        public string ip { get; set; }
        /// <summary>
        /// Codigo del Comercio
        /// </summary>
        [Required]
        public string company { get; set; }
        /// <summary>
        /// Numero de Caja
        /// </summary>
        [Required]
        public string terminal { get; set; }
        /// <summary>
        /// Buffer
        /// </summary>
        [Required]
        public string sBuffer { get; set; }
        /// <summary>
        /// Tipo de banco
        /// </summary>

        [Required]
        public string type { get; set; }
        /// <summary>
        /// Monto a anular
        /// </summary>
        [Required]
        public string amount { get; set; }
        /// <summary>
        /// Fecha de la operacion a anular
        /// </summary>
        [Required]
        public string date { get; set; }
        /// <summary>
        /// Numero de la transaccion a anular
        /// </summary>
        [Required]
        public string oper { get; set; }
    }
}
