/*
 * Plain class pairing a license and app id with a list of station detail entries.
 */
using System.Collections.Generic;

namespace GarnoVio.Web.TotalCoin.DTO
{
    public class TRegStationDetail_DTO
    {
        public string License { get; set; }
        public List<TStationDetail_DTO> StationDetail { get; set; }
        public string IdApp { get; set; }
    }
}
