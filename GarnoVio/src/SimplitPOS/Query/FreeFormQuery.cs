namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Report tables of the account cut (the bill of a table before payment) that the free-form printer reads (FreeFormDAL).</summary>
    public static class FreeFormQuery
    {
        public static string GetReports => @"SELECT CONVERT(VARCHAR(10), id) AS id, name FROM TaspFreeFormReports ORDER BY name";
        public static string CreateTableTaspAccountCut => @"
IF OBJECT_ID('dbo.RptAccountCut') IS NULL
    CREATE TABLE dbo.RptAccountCut (indexCard VARCHAR(20), seller VARCHAR(60), date VARCHAR(30), totalAmount VARCHAR(30), amount VARCHAR(30), taxAmount VARCHAR(30), amountCalculated VARCHAR(30));
IF OBJECT_ID('dbo.RptAccountCutDet') IS NULL
    CREATE TABLE dbo.RptAccountCutDet (indexCard VARCHAR(20), item VARCHAR(120), qty VARCHAR(30));
DELETE FROM dbo.RptAccountCut; DELETE FROM dbo.RptAccountCutDet;
";
        public static string Insert_RptAccountCut => @"INSERT INTO dbo.RptAccountCut (indexCard, seller, date, totalAmount, amount, taxAmount, amountCalculated)
                                                       VALUES ('#p_indexCard#', '#p_seller#', '#p_date#', '#p_totalAmount#', '#p_amount#', '#p_taxAmount#', '#p_amountCalculated#');";
        public static string Insert_RptAccountCutDet => @"INSERT INTO dbo.RptAccountCutDet (indexCard, item, qty) SELECT TOP 1 indexCard, '#p_item#', '#p_qty#' FROM dbo.RptAccountCut;";
        public static string CreateTableTaspAccountCutV2 => @"
IF OBJECT_ID('dbo.RptAccountCutV2') IS NULL
    CREATE TABLE dbo.RptAccountCutV2 (indexCard VARCHAR(20), seller VARCHAR(60), tableId VARCHAR(20), date DATETIME, totalAmount DECIMAL(28, 4), amount DECIMAL(28, 4), taxAmount DECIMAL(28, 4),
        amountCalculated DECIMAL(28, 4), customerId VARCHAR(20), customerName VARCHAR(120), amountCalculatedSub DECIMAL(28, 4), amountCalculatedTax DECIMAL(28, 4));
IF OBJECT_ID('dbo.RptAccountCutDetV2') IS NULL
    CREATE TABLE dbo.RptAccountCutDetV2 (indexCard VARCHAR(20), itemId VARCHAR(30), item VARCHAR(120), qty DECIMAL(28, 4), amount DECIMAL(28, 4), price DECIMAL(28, 4), taxAmount DECIMAL(28, 4),
        totalAmount DECIMAL(28, 4), unity VARCHAR(10));
DELETE FROM dbo.RptAccountCutV2; DELETE FROM dbo.RptAccountCutDetV2;
";
        public static string Insert_RptAccountCutV2 => @"INSERT INTO dbo.RptAccountCutV2 (indexCard, seller, tableId, date, totalAmount, amount, taxAmount, amountCalculated, customerId, customerName, amountCalculatedSub, amountCalculatedTax)
                                                         VALUES ('#p_indexCard#', '#p_seller#', '#p_table#', '#p_date#', #p_totalAmount#, #p_amount#, #p_taxAmount#, #p_amountCalculated#, '#p_customerId#', '#p_customerName#', #p_amountCalculatedsub#, #p_amountCalculatedTax#);";
        public static string Insert_RptAccountCutDetV2 => @"INSERT INTO dbo.RptAccountCutDetV2 (indexCard, itemId, item, qty, amount, price, taxAmount, totalAmount, unity)
                                                            SELECT TOP 1 indexCard, '#p_itemId#', '#p_item#', #p_qty#, #p_amount#, #p_price#, #p_taxAmount#, #p_totalAmount#, '#p_unity#' FROM dbo.RptAccountCutV2;";
    }
}
