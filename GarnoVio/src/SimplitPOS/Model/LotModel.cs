/*
 * Describes one stock lot as the nested GetLot class, with quantities and expiry held as strings
 * and cost and three price levels as floats.
 */
namespace GarnoVio.SimplitPOS.Model
{
    public class LotModel
    {
        public class GetLot
        {
            public string id { get; set; }
            public string idLot { get; set; }
            public string quantity { get; set; }
            /// <summary>
            /// The U-suffixed quantity and prices form a second set parallel to quantity and price1
            /// to price3.
            /// </summary>
            public string quantityU { get; set; }
            public string expirationDate { get; set; }
            public float cost { get; set; }
            public float price1 { get; set; }
            public float price2 { get; set; }
            public float price3 { get; set; }
            public float priceU1 { get; set; }
            public float priceU2 { get; set; }
            public float priceU3 { get; set; }
        }
    }
}
