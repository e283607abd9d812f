/*
 * Groups corrName, corrNameOld, pref and lenValue with document, deposit, user and station lists;
 * it only stores values.
 */
using System.Collections.Generic;

namespace GarnoVio.Project.Model
{
	public class TConfigCorrelative_Model
	{
        public TConfigCorrelative_Model()
        {
        }

		public string corrNameOld { get; set; }
		public string corrName { get; set; }
		public string pref { get; set; }
		public int lenValue { get; set; }
        /// <summary>
        /// The constructor creates none of the four lists, so each stays null until assigned.
        /// </summary>
        public List<TConfigCorrelative_Documents_Model> documents { get; set; }
        public List<TConfigCorrelative_Depo_Model> deposits { get; set; }
        public List<TConfigCorrelative_User_Model> users { get; set; }
        public List<TConfigCorrelative_Station_Model> stations { get; set; }

        ~TConfigCorrelative_Model()
        {
        }
    }
}
