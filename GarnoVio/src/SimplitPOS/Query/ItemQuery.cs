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
        /// <summary>
        /// One item for billing, read by ItemDAL.GetItemDetail[V2] as three tables: the item (ItemDetailBilling),
        /// its taxes (tax) and, for products, its parts (Part; none are kept in the ERP tables read here, so the
        /// table comes back empty with its columns). {CODID} is the encrypted code the front end sends back.
        /// </summary>
        public static string GetItemDetail => @"SELECT p.CodProd AS id, {TYPE} AS type, p.Descrip AS name, p.CodInst AS categoryId, p.Precio1 AS price, p.Precio2 AS price2, p.Precio3 AS price3,
                                                       p.PrecioU AS priceU, p.CostPro AS cost, p.DEsLote AS isLot, p.DEsSeri AS isSer, p.EsExento AS isExempt, ISNULL(e.Existen, 0) AS exist,
                                                       '{CODID}' AS codId, c.TipoPVP AS clientPrice
                                                FROM SAPROD p LEFT JOIN SAEXIS e ON e.CodProd = p.CodProd AND e.CodUbic = '{STORAGE}' LEFT JOIN SACLIE c ON c.CodClie = '{CLIENT}'
                                                WHERE p.CodProd = '{ID}';
                                                SELECT CodProd AS iditem, CodTaxs AS taxsId, Monto AS amount, EsPorct AS isPercent FROM SATAXPRD WHERE CodProd = '{ID}';
                                                SELECT TOP 0 0 AS id, '' AS itemId, '' AS codProd, '' AS itemName, 0 AS categoryId, 0.0 AS cost, 0.0 AS price1, 0.0 AS price2, 0.0 AS price3,
                                                       0.0 AS priceU, 0.0 AS qty, 0.0 AS qtyO, 0.0 AS ext, 0 AS isReten, 0 AS isLot, 0 AS isSer, 0 AS isWeight;";
        /// <summary>Items of a category to bill (ItemCategory), with their stock in the warehouse {STORAGE}.</summary>
        public static string GetItemtBilling => @"SELECT p.CodProd AS id, 0 AS type, p.Descrip AS name, p.Descrip AS descrip, p.CodInst AS categoryId, p.Precio1 AS price, p.Precio2 AS price2, p.Precio3 AS price3,
                                                         p.PrecioU AS priceU, p.CostPro AS cost, p.EsExento AS isExempt, p.DEsLote AS isLot, p.DEsSeri AS isSer, ISNULL(e.Existen, 0) AS exist, '{CODID}' AS codId
                                                  FROM SAPROD p LEFT JOIN SAEXIS e ON e.CodProd = p.CodProd AND e.CodUbic = '{STORAGE}'
                                                  WHERE p.Activo = 1 AND ('{CATEGORY}' = '' OR p.CodInst = '{CATEGORY}') ORDER BY p.Descrip";
        /// <summary>Tax of an item ({TYPE} item/service) for a price {PRICE} and quantity {QTY}.</summary>
        public static string GetItemTax => @"SELECT ISNULL(SUM(CASE WHEN t.EsPorct = 1 THEN t.Monto ELSE 0 END), 0) AS tax,
                                                    ISNULL(SUM(CASE WHEN t.EsPorct = 1 THEN {PRICE} * {QTY} * t.Monto / 100 ELSE t.Monto * {QTY} END), 0) AS totalMount
                                             FROM (SELECT CodTaxs, Monto, EsPorct FROM SATAXPRD WHERE CodProd = '{ID}' AND '{TYPE}' = 'item'
                                                   UNION ALL SELECT CodTaxs, Monto, EsPorct FROM SATAXSRV WHERE CodServ = '{ID}' AND '{TYPE}' <> 'item') t";
        public static string GetItemOfferV2 => @"SELECT o.CodOfer AS codOffer, o.CodProd AS item, o.Precio AS amount, o.Cantidad AS since, o.FechaI AS dateE, o.FechaF AS dateV
                                                 FROM SAOFERTA o WHERE o.CodOfer = '{OFFER}' AND o.CodProd = '{ID}' AND ('{CATEGORY}' = '' OR o.CodInst = '{CATEGORY}')
                                                   AND GETDATE() BETWEEN o.FechaI AND o.FechaF";
        public static string GetItemConv => @"SELECT c.CodConv AS id, c.CodProd AS item, c.Precio AS amount, c.Descto AS commission FROM SACONVPRD c WHERE c.CodConv = '{IDCONV}' AND c.CodProd = '{ID}'";
    }
}
