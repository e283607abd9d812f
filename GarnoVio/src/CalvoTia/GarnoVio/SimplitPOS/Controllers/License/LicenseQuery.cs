/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
namespace CalvoTia.GarnoVio.SimplitPOS.Controllers.License
{
    public class LicenseQuery
    {
        public LicenseQuery() { 
        
        }
    }
}
