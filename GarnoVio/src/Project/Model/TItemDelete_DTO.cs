/*
 * Describes a request to delete items. An outer model holds the document, storage, station, user
 * and seller identifiers and a delete type. It carries a list of item rows, and each row gives
 * quantities, cost, price and its own storage.
 */
namespace GarnoVio.Project.Model
{
    using System.Collections.Generic;
    public class TItemDelete_DTO
    {
        public class TITemDelete_Model
        {
            public string uniqueSpId { get; set; }
            public string typeDoc { get; set; }
            public string storageId { get; set; }
            public bool isOffline { get; set; }
            public string stationId { get; set; }
            public string userId { get; set; }
            public string sellerId { get; set; }
            public string deleteType { get; set; }
            /// <summary>
            /// This list has no initializer, so it is null until a caller assigns it.
            /// </summary>
            public List<TItem> listItem { get; set; }
        }

        public class TItem
        {
            public string itemId { get; set; }
            public short isServ { get; set; }
            public int quantity { get; set; }
            public decimal cost { get; set; }
            public decimal price { get; set; }
            public int quantityO { get; set; }
            /// <summary>
            /// Each item has its own storageId beside the one on the request, so the two can
            /// differ.
            /// </summary>
            public string storageId { get; set; }
        }
    }
}
