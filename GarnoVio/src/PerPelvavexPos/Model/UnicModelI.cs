/*
 * Pairs a long identifier with a message string in one object.
 */
namespace GarnoVio.PerPelvavexPos.Model
{
    public class UnicModelI
    {
        public long id { get; set; }
        public string message { get; set; }        
    }
}
