namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>T-SQL of the licence V2 jobs (LicenseV2DAL): branches, station count and the stations' licence status.</summary>
    public static class LicenseV2Query
    {
        public static string GetBoffice => @"SELECT CodSucu AS id, Descrip AS name FROM SASUCURSAL ORDER BY CodSucu";
        /// <summary>
        /// Number of stations, which the licence's station count must exceed before one more is created.
        /// LicenseV2DAL runs it through Tran_Exec_SqlServer, which returns the affected-row count, so the
        /// statement touches every station without changing it.
        /// </summary>
        public static string GetQtyStations => @"UPDATE TaSpStation SET StatName = StatName";
        public static string UpdateStationStatus_Declare => @"UPDATE TaSpStation SET StastusLast = 0;";
        /// <summary>Marks a station the licence holds (_IDSTATION_) as licensed.</summary>
        public static string UpdateStationStatus => @"UPDATE TaSpStation SET StastusLast = 1 WHERE CONVERT(VARCHAR(20), StationKey) = '_IDSTATION_' OR SerialCode = '_IDSTATION_';";
        /// <summary>Stations created before the status column take the licensed status.</summary>
        public static string MigrateStationsStatus => @"IF COL_LENGTH('dbo.TaSpStation', 'StastusLast') IS NULL ALTER TABLE dbo.TaSpStation ADD StastusLast INT NULL DEFAULT (1);
UPDATE dbo.TaSpStation SET StastusLast = 1 WHERE StastusLast IS NULL;";
    }
}
