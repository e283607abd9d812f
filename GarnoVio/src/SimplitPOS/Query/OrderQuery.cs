namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// T-SQL of the drug-store orders (Order_BLL, OrderDAL): product stock and sales for a purchase
    /// suggestion, the supplier product templates, the orders and the invoices bought against them.
    /// </summary>
    public static class OrderQuery
    {
        /// <summary>
        /// Two result sets: products of the branch ({{BOFFICE}}) with stock, the quantity sold in the last
        /// @_SalesDays days and the suggestion to cover @_InvDays days (less @_DispDays already covered);
        /// then the suppliers' stock of those products.
        /// </summary>
        public static string GetDrugStore => @"
DECLARE @desde DATETIME = DATEADD(DAY, -@_SalesDays, GETDATE());
SELECT p.CodProd AS id, p.Descrip AS name, ISNULL(e.Existen, 0) AS exis, ISNULL(v.Cantidad, 0) AS qtySale,
       CEILING(ISNULL(v.Cantidad, 0) / NULLIF(@_SalesDays, 0) * (@_InvDays - @_DispDays)) AS qtySug, 0 AS qtyOrder, p.Refere AS refere
FROM SAPROD p
LEFT JOIN (SELECT CodProd, SUM(Existen) AS Existen FROM SAEXIS GROUP BY CodProd) e ON e.CodProd = p.CodProd
LEFT JOIN (SELECT i.CodItem, SUM(i.Cantidad) AS Cantidad FROM SAITEMFAC i WHERE i.CodSucu = '{{BOFFICE}}' AND i.TipoFac = 'A' AND i.FechaE >= @desde GROUP BY i.CodItem) v ON v.CodItem = p.CodProd
WHERE p.Activo = 1 ORDER BY p.Descrip;
SELECT t.codProd AS refere, t.supplier, t.existen AS exisSup, t.price AS priceSup, 0 AS qtySup FROM TaspProdTemplate t ORDER BY t.codProd, t.price;
";
        public static string TransProductTemplateHeader => @"SET XACT_ABORT ON; BEGIN TRANSACTION;";
        public static string TransProductTemplateDelete => @"DELETE FROM TaspProdTemplate WHERE codCreator = '#codCreator#';";
        /// <summary>One product line of a supplier's file.</summary>
        public static string TransProductTemplate => @"INSERT INTO TaspProdTemplate (supplier, codCreator, codProd, codBProd, nameProd, existen, price, isDefault)
                                                       VALUES ('#codSupplier#', '#codCreator#', '#codProd#', '#codBProd#', '#prodName#', #default#, #defaultPrice#, 0);";
        public static string GetProdTemplate => @"SELECT supplier, codProd, nameProd, existen, price FROM TaspProdTemplate ORDER BY codProd, price";
        public static string TransPostOrderHeader => @"SET XACT_ABORT ON; BEGIN TRANSACTION; DECLARE @idOrder INT;";
        public static string TransPostOrder => @"
INSERT INTO TaspOrder (docType, numeroD, numeroDP, codUser, codUserA, quantityP, quantityD, quantityR, orderType, observ, dateReg)
VALUES ('#docType#', '#numDoc#', '#numDocP#', '#codUser#', '#codUserA#', #quantityP#, #quantityD#, #quantityR#, '#orderType#', '#observ#', GETDATE());
SET @idOrder = SCOPE_IDENTITY();
COMMIT TRANSACTION;
";
        public static string TransPostOderDetail => @"INSERT INTO TaspOrderDetail (idOrder, supplier, nLine, codItem, prodName, quantity, quantityR, quantityE, suggested, suggestedP, price, cost)
                                                      VALUES (@idOrder, '#codSuppl#', #nLine#, '#codItem#', '#prodName#', #quantity#, #quantityR#, #quantityE#, #suggested#, #suggestedP#, #price#, #cost#);";
        public static string TransInvoiceDrugStoreHeader => @"SET XACT_ABORT ON; BEGIN TRANSACTION;";
        /// <summary>The invoice data received (#data#) kept as sent.</summary>
        public static string TransInvoiceDrugStore => @"INSERT INTO TaspOrderInvoice (data, dateReg) VALUES ('#data#', GETDATE()); COMMIT TRANSACTION;";
        public static string TransInvoiceDrugStoreDet => @"INSERT INTO TaspOrderInvoiceDet (orderId, codInvoice, nItem, cedCustomer, invoice) VALUES ('#strId#', '#codInvoice#', '#nItem#', '#strCedCustomer#', '#strInvoice#');";
    }
}
