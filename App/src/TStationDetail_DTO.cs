/*
 * Plain pair of a station code string and an integer status.
 */
using BraneNix.DTO;

public class TStationDetail_DTO
{
    public string StationCode { get; set; }
    public int Status { get; set; }
}
