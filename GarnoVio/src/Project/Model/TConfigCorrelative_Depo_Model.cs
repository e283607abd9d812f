/*
 * Holds codUbic, depo and an active flag; TConfigCorrelative_Model keeps these in its deposits
 * list.
 */
using System;
namespace GarnoVio.Project.Model
{
	public class TConfigCorrelative_Depo_Model
	{
        public TConfigCorrelative_Depo_Model()
        {
        }

        public string codUbic { get; set; }
        public string depo { get; set; }
        public Boolean active { get; set; }

        ~TConfigCorrelative_Depo_Model()
        {
        }
    }
}
