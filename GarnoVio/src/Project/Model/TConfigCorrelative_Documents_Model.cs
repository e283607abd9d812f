/*
 * Holds doc, type, pref, a start number and an active flag; TConfigCorrelative_Model keeps these
 * in its documents list.
 */
using System;
namespace GarnoVio.Project.Model
{
	public class TConfigCorrelative_Documents_Model
	{
        public TConfigCorrelative_Documents_Model()
        {
        }
        public string doc { get; set; }
        public string type { get; set; }
        public string pref { get; set; }
        public int start { get; set; }
        public Boolean active { get; set; }

        ~TConfigCorrelative_Documents_Model()
        {
        }
    }
}
