namespace App
{
    /// <summary>
    /// Run flags of the station models: whether the service works on the offline database
    /// (setting "BasedeDatos_OffLine") and the sync state a new record starts with.
    /// </summary>
    public static class Flag
    {
        public static class Config
        {
            public static bool BasedeDatos_OffLine { get { return GarnoVio.Project.THelperApp.CheckParameter("BasedeDatos_OffLine"); } }
            public const int NotSync = 0;
        }
    }
}
