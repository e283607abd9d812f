namespace GarnoVio.Project
{
    /// <summary>
    /// Run parameters of the BLLs: IsDebug comes from the appsettings key "IsDebug".
    /// </summary>
    public static class TParam
    {
        public static bool IsDebug { get { return THelperApp.CheckParameter("IsDebug"); } }
    }
}
