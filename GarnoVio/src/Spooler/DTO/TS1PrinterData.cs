using GarnoVio.Package.DTO;

namespace GarnoVio.Spooler.DTO
{
    /// <summary>
    /// The fiscal printer's data as TPublic hands it on: its model, the number of its last Z report
    /// (daily closure) and the status of the read.
    /// </summary>
    public class TS1PrinterData
    {
        public string Modelo { get; set; } = "";
        public int DailyClosureCounter { get; set; }
        public TInfoEstatus_DTO Info { get; set; } = new TInfoEstatus_DTO();
    }
}
