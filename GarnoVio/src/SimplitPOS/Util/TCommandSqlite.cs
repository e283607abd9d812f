namespace GarnoVio.SimplitPOS.Util
{
    /// <summary>SQLite statements over the station-resources table (TStationResources_Model) that TStationResourcesSqlite completes or runs.</summary>
    public static class TCommandSqlite
    {
        /// <summary>Head of an update of the table; the caller appends the SET and WHERE clauses.</summary>
        public static string CMD_Sqlite_Update_TStationResources_Sql()
        {
            return "UPDATE TStationResources_Model ";
        }

        /// <summary>Deletes the rows of a station (its Key) that were already synchronized.</summary>
        public static string DeleteSyncRows(string stationId)
        {
            return "DELETE FROM TStationResources_Model WHERE IsSync <> 0 AND [Key] = '" + (stationId ?? "").Replace("'", "''") + "';";
        }
    }
}
