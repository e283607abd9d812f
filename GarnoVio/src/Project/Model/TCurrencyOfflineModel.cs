/*
 * Holds a list of GetCurrency entries; the list stays null until assigned.
 */
using System.Collections.Generic;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.Project.Model
{
	public class TCurrencyOfflineModel
	{
		public List<GetCurrency> multiCurrency { get; set; }

		~TCurrencyOfflineModel()
		{
		}
	}
}
