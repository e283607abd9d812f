/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace GarnoVio.SimplitPOS.Query
{
    public class FreeForm_SQL
    {
        public FreeForm_SQL()
        {
        }
    }
}
