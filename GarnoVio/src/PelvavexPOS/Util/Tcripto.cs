// Hidden values: the first commit keeps this text behind Tcripto.Decrypt and holds no Tcripto class.
// The values are hidden and not decoded here; every member returns its type's default.
namespace GarnoVio.PelvavexPOS.Util
{
    public static class Tcripto
    {
        public static string Decrypt(string sValue) => "";
    }
}
