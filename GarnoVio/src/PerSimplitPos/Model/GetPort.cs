/*
 * Pairs an integer id with a name and holds data only.
 */
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;

namespace GarnoVio.PerSimplitPos.Model
{
    public class GetPort
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
