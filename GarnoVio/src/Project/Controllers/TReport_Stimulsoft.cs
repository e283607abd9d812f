namespace GarnoVio.Project
{
    /// <summary>Database names of the report viewer's data-adapter requests that the service answers.</summary>
    public static class TReport_Stimulsoft
    {
        /// <summary>The viewer's name for a SQL Server adapter, answered by Stimulsoft.MSSQLAdapter.</summary>
        public const string Server = "MS SQL";
    }
}
