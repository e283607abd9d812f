/*
 * Bundles a TConf held as Config with an iPag held as Ipag.
 */
using GarnoVio.Spooler.DTO;

namespace GarnoVio.PerPelvavexPos.Model
{
    public class UnicMDP
    {
        public TConf Config { get; set; }
        public iPag Ipag { get; set; }        
    }
}
