namespace GarnoVio.SimplitPOS
{
    /// <summary>
    /// Application data LoginController hands to the licence check (VerificarLicencia): the device id, the
    /// registry key name under SOFTWARE\ and the data name.
    /// </summary>
    public static class TVariableGlobal
    {
        public static string Dispositivo = "SimplitPOS";
        public static string KeyName = "GarnoVio";
        public static string NameData = "SimplitPOS";
    }
}
