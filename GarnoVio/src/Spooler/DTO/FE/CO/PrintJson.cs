/*
 * Groups a Conex_SAINT string, a TConf configuration and one SAFACT record as settable properties.
 */
namespace GarnoVio.Spooler.DTO.FE.CO
{
    public class PrintJson
    {
        public PrintJson()
        {
        }

        public string Conex_SAINT { get; set; }

        public TConf Config { get; set; }
        
        public SAFACT Fact { get; set; }

        ~PrintJson()
        {
        }
    }
}
