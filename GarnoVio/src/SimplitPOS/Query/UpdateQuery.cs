namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// Version of the POS tables in the ERP database (VersionDAL): the migration step InitDBDAL last
    /// ran (TUpdateConstant). A database without the table reads as version 0.
    /// </summary>
    public static class UpdateQuery
    {
        public static string Get_Version_Sql => @"IF OBJECT_ID('dbo.TaSpDbVersion') IS NOT NULL
    SELECT TOP 1 nVersion FROM dbo.TaSpDbVersion
ELSE
    SELECT 0;";

        /// <summary>Placeholder {nVersion}: the version reached.</summary>
        public static string Set_Version_Sql => @"IF OBJECT_ID('dbo.TaSpDbVersion') IS NULL
    CREATE TABLE dbo.TaSpDbVersion (nVersion INT NOT NULL, dateReg DATETIME NOT NULL DEFAULT (GETDATE()));
DELETE FROM dbo.TaSpDbVersion;
INSERT INTO dbo.TaSpDbVersion (nVersion) VALUES ({nVersion});";
    }
}
