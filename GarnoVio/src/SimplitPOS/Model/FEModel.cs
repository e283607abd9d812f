/*
 * Plain data shapes with no logic: a generic id/value pair, and a container holding a state list
 * alongside cities.
 */
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    public class FEModel
    {
        public string id { get; set; }
        public string value { get; set; }
    }
    public class ListCountryFE
    {
        public List<Util.GenericInfoModel.GetGenericInfoI> stateList { get; set; }
        public List<cityListFE> cityList { get; set; }
    }
    public class cityListFE
    {
        public int id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Each city links to its state only through this integer; nothing here checks it against
        /// stateList.
        /// </summary>
        public int stateId { get; set; }
    }
}
