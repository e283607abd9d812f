namespace GarnoVio.ConfSimplitPos.Controller
{
    /// <summary>
    /// Results of the certificate and service checks, the states that "sc query" prints for a
    /// started service, and the service's program file.
    /// </summary>
    public static class ConstantesConfigurador
    {
        public const int KIError = 0;
        public const int KISuccess = 1;
        public const string KSERVICE_RUNNING = "RUNNING";
        public const string KSERVICE_PENDING = "START_PENDING";
        public const string KSPCIISS = "CalvoTia.exe";
    }
}
