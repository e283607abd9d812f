/*
 * Data carriers for favourites. PostFavItem sets or clears the favourite flag on one item for a
 * given station. CofigFavItem groups station ids with items to hide, each given by id and type.
 */
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    public class FavModel
    {
        public class PostFavItem
        {
            public int type { get; set; }
            public string itemId { get; set; }
            public bool isFav { get; set; }
            public string stationId { get; set; }
        }

        public class CofigFavItem
        {
            public string[] stations { get; set; }

            public List<ItemFavHide> items { get; set; }
        }

        public class ItemFavHide {
            public string id { get; set; }

            public int type { get; set; }
        }
    }
}
