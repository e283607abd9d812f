/*
 * A plain holder of nine string properties with no validation or logic; the empty constructor
 * leaves every property null until a caller assigns it.
 */
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.PerPelvavexPos.Model
{
    public class FLModel
    {
        public string sCon { get; set; }
        public string sTypeRep { get; set; }
        public string sFormatName { get; set; }
        public string sPrinter { get; set; }
        public string sCopy { get; set; }
        public string sfldnames { get; set; }
        public string sfldvalues { get; set; }
        public string sOperadores { get; set; }
        public string sDevice { get; set; }
        public FLModel()
        {
        }
    }
}
