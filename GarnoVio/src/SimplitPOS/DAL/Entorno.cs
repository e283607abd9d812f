// Hidden values: CommandDAL.IsCommand reads the restaurant id of its command count from
// PeripheralSimplitPos.GarnoVio.SimplitPOS.global.Entorno.Lcl_0013. The value is hidden and not decoded here;
// the member returns its type's default.
namespace PeripheralSimplitPos.GarnoVio.SimplitPOS.global
{
    public static class Entorno
    {
        public static string Lcl_0013 => "";
    }
}
