namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Payment instruments of the fiscal-printer configuration (PerSimplitPos ConfigDAL).</summary>
    public static class ConfigQuery
    {
        public static string GetTarj => @"SELECT ROW_NUMBER() OVER (ORDER BY CodTarj) AS Nro, CodTarj AS CodIP FROM SATARJ WHERE Activo = 1";
    }
}
