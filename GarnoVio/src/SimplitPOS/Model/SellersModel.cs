namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Only a container; callers name the nested type as SellersModel.GetSellersDetail.
    /// </summary>
    public class SellersModel
    {
        /// <summary>
        /// Listado de Vendedores 
        /// </summary>
        public class GetSellersDetail
        {
            /// <summary>
            /// Identificador del Vendedor 
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Nombre del Vendedor 
            /// </summary>
            public string name { get; set; }
        }
    }
}
