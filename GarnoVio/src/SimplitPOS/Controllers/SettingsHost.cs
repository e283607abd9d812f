namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Settings of this host that SalesDAL.TPostMockSync reads, from section "AppSettings" of
    /// appsettings.json (<see cref="AppSettingsShared"/>): the language/secret handed to the station
    /// lookup, the mode ("OFFLINE" reads the station from the local store), whether documents are
    /// checked ("OFF" turns it off) and the printer type of the resent sales. Absent keys read as "" / 0.
    /// </summary>
    public static class SettingsHost
    {
        public static string Secret => AppSettingsShared.GetKeyValue("Secret");
        public static string bStringAppSetting => AppSettingsShared.GetKeyValue("AppSetting");
        public static string bStringCheckingDocs => AppSettingsShared.GetKeyValue("CheckingDocs");
        public static int printerType => AppSettingsShared.GetKeyValue("printerType").Int();
    }
}
