namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Sellers of the ERP (SAVEND) by name, code or page (SellerDAL).</summary>
    public static class SellerQuery
    {
        public static string TranGetSeller => @"SELECT CodVend AS id, Descrip AS name FROM SAVEND
                                                 WHERE Activo = 1 AND ('@NAME' = '' OR Descrip LIKE '%@NAME%') /* @INDEX @CODIGOOFICINA */
                                                 ORDER BY Descrip";
        public static string GetSellersDetail => @"SELECT CodVend AS id, Descrip AS name FROM SAVEND WHERE CodVend = '@IDRECORD'";
    }
}
