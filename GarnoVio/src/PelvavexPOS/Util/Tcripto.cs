// Hidden values: the code keeps this text behind Tcripto.Decrypt; the class is written from its callers.
// The values are hidden and not decoded here; every member returns its type's default.
namespace GarnoVio.PelvavexPOS.Util
{
    public static class Tcripto
    {
        public static string Decrypt(string sValue) => "";
    }
}
