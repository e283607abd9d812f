namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Only a container; GetStorageDetail lists the warehouses that must track stock.
    /// </summary>
    public class StorageModel
    {
        /// <summary>
        /// Listado de Almacenes los cuales estan obligadpos a manejar el stock
        /// </summary>
        public class GetStorageDetail
        {
            /// <summary>
            /// Identificador del Almacen
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Nombre del almacen
            /// </summary>
            public string name { get; set; }
        }
    }
}
