/*
 * Holds an environment's id, name, capacity, user, status and tables.
 */
using System.Collections.Generic;

namespace GarnoVio.Project.Model
{
    public class RestEnvironment
    {
        public RestEnvironment()
        {
            // status is true only when Jes.jdb_config returns nonzero for "status"; tables starts
            // empty, not null.
            status = Jes.jdb_config("status", 0) != 0;
            tables = new List<RestTable>();
        }
        public int id { get; set; }
        public string name { get; set; }
        public int capacity { get; set; }
        public int amountTable { get; set; }
        public string user { get; set; }
        public bool status { get; set; }
        public List<RestTable> tables { get; set; }
    }
}
