using System;

namespace GarnoVio.Project.Model
{
    /// <summary>
    /// Representacion de Cierre Taxi Forma de pago model
    /// </summary>
    public class TCloseExpress_MetPag_Model
    {
        /// <summary>
        /// Parameterless constructor lets serializers and binders create the object before setting
        /// properties.
        /// </summary>
        public TCloseExpress_MetPag_Model() { }

        /// <summary>
        /// Nombre
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Monto
        /// </summary>
        public Decimal Amount { get; set; }

        /// <summary>
        /// Monto Original
        /// </summary>
        public Decimal OriginalAmount { get; set; }
    } 
}
