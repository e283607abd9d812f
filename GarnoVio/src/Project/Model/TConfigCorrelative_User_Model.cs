/*
 * Holds corrName, codUser and an active flag; TConfigCorrelative_Model keeps these in its users
 * list.
 */
using System;

namespace GarnoVio.Project.Model
{
	public class TConfigCorrelative_User_Model
	{
        public TConfigCorrelative_User_Model()
        {
        }

		public string corrName { get; set; }
		public string codUser { get; set; }
		public Boolean active { get; set; }

        ~TConfigCorrelative_User_Model()
        {
        }
    }
}
