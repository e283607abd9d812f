// Hidden values: the six DfiscalComClass commands in ZennoViaClass.cs read their own
// strings and numbers from these tables by number. The tables' values are hidden and not decoded,
// so every read returns "" or 0.
namespace DfiscalCom
{
    internal static class Recursos
    {
        internal static class Cadenas
        {
            public static string Obtener(int nId)
            {
                return "";
            }
        }

        internal static class Numeros
        {
            public static int Obtener(int nId)
            {
                return 0;
            }
        }
    }
}
