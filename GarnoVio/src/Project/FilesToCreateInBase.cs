namespace GarnoVio.Project
{
    /// <summary>
    /// Names of the local SQLite files the BLLs create in the branch's offline folder.
    /// </summary>
    public static class FilesToCreateInBase
    {
        /// <summary>Local copy of the SiTef banks.</summary>
        public const string Table_Agroups = "Agroups";
    }
}
