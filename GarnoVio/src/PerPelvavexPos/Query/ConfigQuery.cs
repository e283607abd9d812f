/*
 * Supplies SQL whose @CodProd parameter is matched against the CtaSal column, keeping only rows
 * where P1 is 1.
 */
namespace GarnoVio.PerPelvavexPos.Query
{
    public static class ConfigQuery
    {
        public static string GetTarj
        {
            get
            {
                return "SELECT CodProd, CodPlu, Tarjeta FROM TConfigPayG WHERE CtaSal=@CodProd AND P1=1;";
            }
        }
    }
}
