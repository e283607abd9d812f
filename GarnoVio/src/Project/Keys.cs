namespace GarnoVio.Project
{
    /// <summary>
    /// Local database name and code characters of the Zinli BLL.
    /// </summary>
    public static class Keys
    {
        /// <summary>Name of the offline database (TFuncSP.PathOfflineDB adds the folder and ".db3").</summary>
        public const string DBNAME = "CalvoTia";
        public const string EXT = "";
        /// <summary>Characters of a generated payment code.</summary>
        public const string CHARS = "1234567890";
    }
}
