namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Lots of an item in a warehouse (SALOTE); @AllLot 1 also lists lots without stock (LotDAL).</summary>
    public static class LotQuery
    {
        public static string GetLot => @"SELECT l.CodProd AS id, l.NroLote AS idLot, CONVERT(VARCHAR(30), l.Cantidad) AS quantity, CONVERT(VARCHAR(30), l.CantidadU) AS quantityU,
                                                CONVERT(VARCHAR(10), l.FechaV, 120) AS expirationDate, l.Costo AS cost, l.Precio1 AS price1, l.Precio2 AS price2, l.Precio3 AS price3,
                                                l.PrecioU AS priceU1, l.PrecioU2 AS priceU2, l.PrecioU3 AS priceU3
                                         FROM SALOTE l WHERE l.CodProd = '@idItem' AND l.CodUbic = '@storageId' AND (@AllLot = 1 OR l.Cantidad > 0)
                                         ORDER BY l.FechaV";
    }
}
