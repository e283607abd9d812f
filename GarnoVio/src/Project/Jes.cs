namespace GarnoVio.Project
{
    /// <summary>
    /// Numeric settings of the restaurant models, read from appsettings.json.
    /// </summary>
    public static class Jes
    {
        /// <summary>The setting as a number, or nDefault when it is absent or not a number.</summary>
        public static int jdb_config(string sName, int nDefault)
        {
            return int.TryParse(THelperApp.GetAppsetting(sName), out int nValue) ? nValue : nDefault;
        }
    }
}
