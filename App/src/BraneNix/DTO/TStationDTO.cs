/*
 * Carries a station record: a string stationId and an integer status, both required data members
 * with private fields. stationId is null and status zero until set.
 */
using System.Runtime.Serialization;

namespace BraneNix.DTO
{
    public class TStationDTO
    {
        private string _stationId;
        private int _status;

        public TStationDTO()
        {
        }

        [DataMemberAttribute(IsRequired = true)]
        public string stationId
        {
            get { return _stationId; }
            set { _stationId = value; }
        }

        [DataMemberAttribute(IsRequired = true)]
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }
    }
}
