/*
 * Wraps a list of ItemOnlineModelBody in the item property, which stays null until assigned.
 */
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    public class ItemOnlineModel
    {
        private List<ItemOnlineModelBody> _item;
        public ItemOnlineModel()
        {
        }
        public List<ItemOnlineModelBody> item { get => _item; set => _item = value; }
    }
}
