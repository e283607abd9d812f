/*
 * Pairs an integer Opcion code with a JSON string in one payload.
 */
namespace GarnoVio.PerPelvavexPos.Model
{
    public class UnicModel
    {
        public int Opcion { get; set; }
        public string Json { get; set; }
    }
}
