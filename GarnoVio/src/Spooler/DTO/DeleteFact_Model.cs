/*
 * Holds a user id, a comment and a list of number and document-type entries, plus a nested class
 * that wraps one integer Id.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.Spooler.DTO
{
    public class DeleteFact_Model
    {
        public DeleteFact_Model() { }

        public string userId { get; set; }

        public string comment { get; set; }

        /// <summary>
        /// Starts as null, so a list must be assigned before entries are added.
        /// </summary>
        public List<DeleteFactDetail_Model> detail { get; set; }

        ~DeleteFact_Model() { }

        public class FactId
        {
            public int Id { get; set; }
        }
    }
}
