/*
 * Holds three decimal values; this class neither validates nor enforces them.
 */
namespace GarnoVio.Spooler.DTO.FE.CO
{
    public class Topesif
    {
        public decimal MaxZ { get; set; }
        public decimal MaxDoc { get; set; }
        public decimal MaxItem { get; set; }
    }
}
