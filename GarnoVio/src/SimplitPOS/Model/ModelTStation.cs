/*
 * Defines station records: TblStation maps a SQLite table that pairs a station id with a free-form
 * data string, while TStationDetail_DTO and TStationDTO carry a station code or id with an integer
 * status.
 */
using System.Runtime.Serialization;
using SQLite;


namespace GarnoVio.SimplitPOS.Model
{
    [Table("TblStation")]
    public class TblStation
    {

        public TblStation()
        {

        }

        /// <summary>
        /// stationId has no primary key or unique attribute, so the table accepts repeated ids.
        /// </summary>
        [Column("stationId")]
        public string stationId { set; get; }

        [Column("data")]
        public string data { set; get; }

    }





    /// <summary>
    /// Estaciones 
    /// </summary>
    public class TStationDetail_DTO
    {
        /// <summary>
        /// Código Estación
        /// </summary>
        public string StationCode { get; set; }

        public int Status { get; set; }

        ~TStationDetail_DTO()
        {
        }
    }
    public class TStationDTO
    {
        /// <summary>
        /// Código Estación
        /// </summary>
        [DataMember(IsRequired = true)]
        public string stationId { set; get; }

        [DataMember(IsRequired = true)]
        public int status { set; get; }

    }
}
