/*
 * A full currency record with its conversion factor and rounding settings, plus a list of Denom
 * entries.
 */
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    public class GetCurrency
    {
        public int id { get; set; }
        public string idCountry { get; set; }
        public string name { get; set; }
        public string symbol { get; set; }
        public decimal factor { get; set; }
        public bool active { get; set; }
        public int roundQty { get; set; }
        public int typeDecimal { get; set; }
        /// <summary>
        /// The list is null unless it is assigned, so check it before iterating.
        /// </summary>
        public List<Denom> denoms { get; set; }
        public string oriCountry { get; set; }
    }
}
