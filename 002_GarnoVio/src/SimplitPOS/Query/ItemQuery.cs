namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// T-SQL of the catalogue items (ItemDAL): products (SAPROD, {TYPE} 0) and services (SASERV, {TYPE} 1)
    /// with stock in a warehouse ({STORAGE}), prices, taxes, offers and unit conversions. The {…} tokens
    /// are filled by text replacement.
    /// </summary>
    public static class ItemQuery
    {
        public static string GetItem => @"SELECT {LIMIT} p.CodProd AS id, p.Descrip AS name, 0 AS type FROM SAPROD p
                                          WHERE p.Activo = 1 AND ({TYPE} = 0 OR {TYPE} = 2) AND ('{ID}' = '' OR p.CodProd = '{ID}') AND ('{NAME}' = '' OR p.Descrip LIKE '%{NAME}%')
                                            AND ('{CATEGORY}' = '' OR p.CodInst = '{CATEGORY}')
                                          UNION ALL
                                          SELECT s.CodServ, s.Descrip, 1 FROM SASERV s
                                          WHERE s.Activo = 1 AND ({TYPE} = 1 OR {TYPE} = 2) AND ('{ID}' = '' OR s.CodServ = '{ID}') AND ('{NAME}' = '' OR s.Descrip LIKE '%{NAME}%')
                                            AND ('{CATEGORY}' = '' OR s.CodInst = '{CATEGORY}')";
        /// <summary>One item with its stock in the warehouse, prices and the client's price list ({CODID} is the encrypted code the front end sends back).</summary>
        public static string GetItemDetail => @"SELECT p.CodProd AS id, p.Descrip AS name, {TYPE} AS type, ISNULL(e.Existen, 0) AS exist, p.Precio1 AS price1, p.Precio2 AS price2, p.Precio3 AS price3,
                                                       p.PrecioU AS priceU, p.CostPro AS cost, p.DEsLote AS isLot, p.DEsSeri AS isSeri, p.EsExento AS isExempt, '{CODID}' AS codId, c.TipoPVP AS clientPrice
                                                FROM SAPROD p LEFT JOIN SAEXIS e ON e.CodProd = p.CodProd AND e.CodUbic = '{STORAGE}' LEFT JOIN SACLIE c ON c.CodClie = '{CLIENT}'
                                                WHERE p.CodProd = '{ID}';
                                                SELECT CodTaxs, Monto, EsPorct FROM SATAXPRD WHERE CodProd = '{ID}';";
        /// <summary>Items of a category to bill, with the price ({PRICE}) and quantity ({QTY}) asked.</summary>
        public static string GetItemtBilling => @"SELECT p.CodProd AS id, p.Descrip AS name, ISNULL(e.Existen, 0) AS exist, p.Precio1 AS price, '{CODID}' AS codId
                                                  FROM SAPROD p LEFT JOIN SAEXIS e ON e.CodProd = p.CodProd AND e.CodUbic = '{STORAGE}'
                                                  WHERE p.Activo = 1 AND ('{CATEGORY}' = '' OR p.CodInst = '{CATEGORY}') AND ('{ID}' = '' OR p.CodProd = '{ID}') ORDER BY p.Descrip";
        /// <summary>Tax of an item ({TYPE} item/service) for a price {PRICE} and quantity {QTY}.</summary>
        public static string GetItemTax => @"SELECT ISNULL(SUM(CASE WHEN t.EsPorct = 1 THEN t.Monto ELSE 0 END), 0) AS tax,
                                                    ISNULL(SUM(CASE WHEN t.EsPorct = 1 THEN {PRICE} * {QTY} * t.Monto / 100 ELSE t.Monto * {QTY} END), 0) AS totalMount
                                             FROM (SELECT CodTaxs, Monto, EsPorct FROM SATAXPRD WHERE CodProd = '{ID}' AND '{TYPE}' = 'item'
                                                   UNION ALL SELECT CodTaxs, Monto, EsPorct FROM SATAXSRV WHERE CodServ = '{ID}' AND '{TYPE}' <> 'item') t";
        public static string GetItemOfferV2 => @"SELECT o.CodOfer AS codOffer, o.CodProd AS id, o.Precio AS price, o.Cantidad AS qty, o.FechaI AS dateInit, o.FechaF AS dateEnd
                                                 FROM SAOFERTA o WHERE o.CodOfer = '{OFFER}' AND o.CodProd = '{ID}' AND ('{CATEGORY}' = '' OR o.CodInst = '{CATEGORY}') AND ('{IDCONV}' = '' OR o.CodConv = '{IDCONV}')
                                                   AND GETDATE() BETWEEN o.FechaI AND o.FechaF";
        public static string GetItemConv => @"SELECT c.CodConv AS idConv, c.CodProd AS id, c.Precio AS price, c.Descto AS discount FROM SACONVPRD c WHERE c.CodConv = '{IDCONV}' AND c.CodProd = '{ID}'";
    }
}
