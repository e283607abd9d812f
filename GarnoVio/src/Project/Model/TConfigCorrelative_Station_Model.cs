/*
 * Holds corrName, codEsta and an active flag; TConfigCorrelative_Model keeps these in its stations
 * list.
 */
using System;

namespace GarnoVio.Project.Model
{
	public class TConfigCorrelative_Station_Model
	{
        public TConfigCorrelative_Station_Model()
        {
        }

		public string corrName { get; set; }
		public string codEsta { get; set; }
		public Boolean active { get; set; }

        ~TConfigCorrelative_Station_Model()
        {
        }
    }
}
