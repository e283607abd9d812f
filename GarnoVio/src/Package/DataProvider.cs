namespace GarnoVio.Package
{
    /// <summary>
    /// Database engine behind a connection; TDbManagerFactory builds SqlClient objects for
    /// SqlServer. SQLServer is the same provider under the spelling some callers use.
    /// </summary>
    public enum DataProvider { SqlServer = 0, SQLServer = SqlServer }
}
