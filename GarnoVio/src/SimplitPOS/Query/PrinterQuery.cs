namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Printers of the items (command printers) kept in TaspItemPrinter (PrinterDAL).</summary>
    public static class PrinterQuery
    {
        public static string TranPostPrinter => @"IF OBJECT_ID('dbo.TaspPrinter') IS NULL CREATE TABLE dbo.TaspPrinter (id INT IDENTITY(1, 1) PRIMARY KEY, name VARCHAR(120) NOT NULL UNIQUE);
                                                  IF NOT EXISTS (SELECT 1 FROM dbo.TaspPrinter WHERE name = '@item_name') INSERT INTO dbo.TaspPrinter (name) VALUES ('@item_name');";
        public static string GetPrinters => @"SELECT CONVERT(VARCHAR(10), id) AS id, name FROM dbo.TaspPrinter ORDER BY name";
        public static string GetPrintProd => @"SELECT p.name FROM dbo.TaspItemPrinter ip INNER JOIN dbo.TaspPrinter p ON p.id = ip.idPrinter WHERE ip.idItem = '@item_name'";
    }
}
