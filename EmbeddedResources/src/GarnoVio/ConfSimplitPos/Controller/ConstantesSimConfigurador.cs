namespace GarnoVio.ConfSimplitPos.Controller
{
    /// <summary>
    /// Windows command lines run through cmd.exe (as administrator) to register, restart and query
    /// the service. KLaSep stands for the service name and KLIPPostaw for the path the caller
    /// gives.
    /// </summary>
    public static class ConstantesSimConfigurador
    {
        // ExistsCert: the certificate exists but does not name the address asked for.
        public const int KIwww = 2;

        public const string KLaSep = "<SERVICE_XXX>";
        public const string KLIPPostaw = "<PATH_XXX>";
        public const string KSPot = ".";

        public const string KLCMD = "%SystemRoot%";
        public const string KLCMD64 = @"\System32";
        public const string KLShel = @"\cmd.exe";
        public const string KSAC = "/c ";
        public const string KSRun = "runas";

        public const string JASCScript = "sc query " + KLaSep;
        public const string JAPortConfigServiceV10 = "net stop CalvoTia & net start CalvoTia";

        // sc create <name> binPath= "<folder>\CalvoTia.exe" start= auto DisplayName= <name>, then
        // the given path as its description.
        public const string JSSaveServicePA = "sc create " + KLaSep + " binPath= \"";
        public const string KSPotAV = @"\";
        public const string KSPPEP = "\" start= auto";
        public const string KSPXNS = " DisplayName= " + KLaSep;
        public const string KSPLAP = " & sc description " + KLaSep + " \"" + KLIPPostaw + "\"";

        // The same registration under a fixed name.
        public const string KSPA = "sc create CalvoTia binPath= \"";
        public const string KSPAV = @"\CalvoTia.exe"" start= auto";
    }
}
