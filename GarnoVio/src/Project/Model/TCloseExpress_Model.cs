/*
 * Holds counts, decimal amounts and a list of TCloseExpress_MetPag_Model entries, with no logic of
 * its own.
 */
using System.Collections.Generic;

namespace GarnoVio.Project.Model
{
	public class TCloseExpress_Model
	{
        public TCloseExpress_Model()
        {
        }

		public int Quantity { get; set; } = 0;
		public decimal Taxable { get; set; } = 0;
		public decimal Exempt { get; set; } = 0;
		public decimal TaxAmount { get; set; } = 0;
		public decimal TotalAmount { get; set; } = 0;
		public int TotalSync { get; set; } = 0;
        /// <summary>
        /// Starts empty rather than null, so items can be added at once.
        /// </summary>
        public List<TCloseExpress_MetPag_Model> MetPag { get; set; } = new List<TCloseExpress_MetPag_Model>();

        ~TCloseExpress_Model()
        {
        }
    };
}
