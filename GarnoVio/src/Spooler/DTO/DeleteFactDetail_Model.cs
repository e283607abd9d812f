/*
 * Holds two strings, a number and a document type, as one entry in the detail list of
 * DeleteFact_Model.
 */
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.Spooler.DTO
{
    public class DeleteFactDetail_Model
    {
        public DeleteFactDetail_Model() { }

        public string numberD { get; set; }

        public string typeDoc { get; set; }

        ~DeleteFactDetail_Model() { }
    }
}
