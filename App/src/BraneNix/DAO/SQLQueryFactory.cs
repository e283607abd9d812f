namespace BraneNix.DAO
{
    /// <summary>
    /// SQL texts of the script DAL. GetScriptByName reads the current database's id and GUID
    /// (the columns of LicenseRecord); TaLicense keeps the GUID as the database's identity.
    /// </summary>
    internal static class SQLQueryFactory
    {
        public const string CF_API_Pg_Src_Script_GetScriptByName =
            "SELECT database_id AS Id, CONVERT(varchar(36), database_guid) AS GuId FROM sys.database_recovery_status WHERE database_id = DB_ID()";
    }
}
