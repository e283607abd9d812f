/*
 * Holds one item's name, id, amount and quantity as plain strings, each read and written through a
 * property with no parsing or checks.
 */
namespace GarnoVio.PerPelvavexPos.Model
{
    public class PostAdvacItemDet
    {
        string nameValue;
        string itemIdValue;
        string amountValue;
        string qtyValue;
        /// <summary>
        /// All four fields stay null until their properties are set.
        /// </summary>
        public PostAdvacItemDet()
        {
        }

        public string name
        {
            get => nameValue;
			set => nameValue = value;
		}

        public string itemId
        {
            get => itemIdValue;
            set => itemIdValue = value;
        }

        /// <summary>
        /// Amount and qty are kept as text, so any numeric parsing is left to callers.
        /// </summary>
        public string amount
        {
            get => amountValue;
            set => amountValue = value;
        }

        public string qty
        {
            get => qtyValue;
            set => qtyValue = value;
        }
    }
}
