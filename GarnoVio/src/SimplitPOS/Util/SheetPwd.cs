/*
 * Holds one sheet password string as the sheetPwd property.
 */
namespace GarnoVio.SimplitPOS.Util
{
    public class SheetPwd
    {
        public string sheetPwd { get; set; }
    }
}
