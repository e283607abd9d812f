namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Copies the POS stations into the ERP's stations (SAESTA) that do not have them yet.</summary>
    public static class InitStationV2
    {
        public static string MigrateStationToSaint => @"IF OBJECT_ID('dbo.SAESTA') IS NOT NULL
    INSERT INTO dbo.SAESTA (CodEsta, Descrip, Activo) SELECT LEFT(CONVERT(VARCHAR(20), s.StationKey), 10), LEFT(ISNULL(s.StatName, ''), 40), 1 FROM dbo.TaSpStation s
    WHERE NOT EXISTS (SELECT 1 FROM dbo.SAESTA e WHERE e.CodEsta = LEFT(CONVERT(VARCHAR(20), s.StationKey), 10));";
    }
}
