namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Only a container; the same ServerDetail shape is used for both branches and tills.
    /// </summary>
    public class ServerModel
    {
        /// <summary>
        /// Detalle de Sucursales/Cajas
        /// </summary>
        public class ServerDetail
        {
            /// <summary>
            /// Identificador de las Sucursales/Cajas
            /// </summary>
            public string id { get; set; }
    
            /// <summary>
            /// Nombre de las Sucursales/Cajas 
            /// </summary> 
            public string name { get; set; }

            /// <summary>
            /// Identificador de la Compañia
            /// </summary>
            public string boffice { get; set; }

            /// <summary>
            /// Estatus de la Sucursal/Caja
            /// </summary>
            public int active { get; set; }

            /// <summary>
            /// Both address lines are optional strings and may be null.
            /// </summary>
            public string address1 { get; set; }

            public string address2 { get; set; }


            public int dEsComi { get; set; }

            public decimal amount { get; set; }

            public string descOrder { get; set; }



        }
    }
}
