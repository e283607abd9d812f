/*
 * Pairs a list of SystemResources_Model entries with their station.
 */
using System.Collections.Generic;

namespace GarnoVio.Project.Model
{
    public class systemResourcesJson
    {
        public List<SystemResources_Model> obj { get; set; }
        public string stationId { get; set; }
    }
}
