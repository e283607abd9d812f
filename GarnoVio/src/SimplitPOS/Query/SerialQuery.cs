namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Serial numbers of an item available in a warehouse, and those sold to a client that can come back in a return (SerialDAL).</summary>
    public static class SerialQuery
    {
        public static string TranGetSerial => @"SELECT s.CodUbic AS idStorage, s.NroSerial AS idSerial FROM SASERI s
                                                 WHERE s.CodProd = '@ITEM' AND s.CodUbic = '@STORAGE' AND ISNULL(s.Estado, 0) = 0
                                                 ORDER BY s.NroSerial";
        public static string TranGetSerialDevo => @"SELECT f.CodUbic AS idStorage, sp.NroSerial AS idSerial FROM SASEPRFAC sp
                                                     INNER JOIN SAFACT f ON f.NumeroD = sp.NumeroD AND f.TipoFac = sp.TipoFac AND f.CodSucu = sp.CodSucu
                                                     WHERE sp.CodItem = '@ITEM' AND f.CodClie = '@CLIENT_ID' AND f.CodUbic = '@STORAGE' AND f.CodSucu = '@BOFFICE'
                                                       AND ('@NUMERO_D' = '' OR f.NumeroD = '@NUMERO_D') AND ('@SALES_TYPE' = '' OR f.TipoFac = '@SALES_TYPE')
                                                     ORDER BY sp.NroSerial";
    }
}
