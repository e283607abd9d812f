namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Only a container; each GetSerial ties one serial to the warehouse that holds it.
    /// </summary>
    public class SerialModel
    {
        /// <summary>
        /// Listado de Seriales con su almacen 
        /// </summary>
        public class GetSerial
        {
            /// <summary>
            /// Identificador del Almacen
            /// </summary>
            public string idStorage { get; set; }

            /// <summary>
            /// Identificador del Serial 
            /// </summary>
            public string idSerial { get; set; }
        }
    }
}
