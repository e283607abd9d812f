namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Tables of the commands sent (V2) and of their print queue; each is created only when missing.</summary>
    public static class InitCommandHistV2
    {
        public static string TranCreateTaSpCommandHistV2 => @"IF OBJECT_ID('dbo.TaspCommandHist') IS NULL
    CREATE TABLE dbo.TaspCommandHist (id INT IDENTITY(1, 1) PRIMARY KEY, numberCommand VARCHAR(20), typeDoc VARCHAR(5), idCommand INT, codServ VARCHAR(20), observation NVARCHAR(500),
        client VARCHAR(20), clientName VARCHAR(120), codSeller VARCHAR(20), sellerName VARCHAR(60), userId VARCHAR(20), userName VARCHAR(60), sellerId VARCHAR(20), stageId VARCHAR(20),
        codTable VARCHAR(20), familyId INT, numStage VARCHAR(20), sheetJson NVARCHAR(MAX), codStage INT, commandName VARCHAR(60), canceled BIT DEFAULT (0), status VARCHAR(30),
        printId VARCHAR(50), printed BIT DEFAULT (0), packingList VARCHAR(MAX), idRestaurant INT, type INT, dateReg DATETIME DEFAULT (GETDATE()));";
        public static string TranCreateTaSpCommandDetHistV2 => @"IF OBJECT_ID('dbo.TaspCommandDetHist') IS NULL
    CREATE TABLE dbo.TaspCommandDetHist (id INT IDENTITY(1, 1) PRIMARY KEY, idHist INT, numSheet VARCHAR(20), itemId VARCHAR(30), itemName VARCHAR(120), observation NVARCHAR(500), storageId VARCHAR(10),
        cost DECIMAL(28, 4), price DECIMAL(28, 4), qty DECIMAL(28, 4), unity VARCHAR(10), isUnit BIT, line INT, lineC INT, lineFormula INT, extraLine VARCHAR(20), without BIT, isVoid BIT,
        isVoidOrReturn BIT, isDispatched BIT DEFAULT (0), groupId VARCHAR(20), subGroupId INT, codIva VARCHAR(10), alcItem VARCHAR(20), montoIcbPer DECIMAL(28, 4), icbPer DECIMAL(28, 4),
        discountState VARCHAR(10), discountType VARCHAR(10), discount DECIMAL(28, 4), subFamilyId INT, idCommandDet INT, [key] NVARCHAR(MAX));";
        public static string TranCreateTaSpCommandDetHistPrinterV2 => @"IF OBJECT_ID('dbo.TaspCommandDetHistPrinter') IS NULL
    CREATE TABLE dbo.TaspCommandDetHistPrinter (id INT IDENTITY(1, 1) PRIMARY KEY, idDetHist INT NOT NULL, printer VARCHAR(60), printed BIT DEFAULT (0), dateReg DATETIME DEFAULT (GETDATE()));";
        public static string TranCreateRTPPRINTERCOMMANDV2 => @"IF OBJECT_ID('dbo.RPT_PRINTERCOMMAND') IS NULL
    CREATE TABLE dbo.RPT_PRINTERCOMMAND (id INT IDENTITY(1, 1) PRIMARY KEY, numStage VARCHAR(20), sheetJson NVARCHAR(MAX), codStage INT, dateReg DATETIME DEFAULT (GETDATE()));";
        public static string TranAlterRTPPRINTERCOMMANDV2 => @"IF COL_LENGTH('dbo.RPT_PRINTERCOMMAND', 'codStage') IS NULL ALTER TABLE dbo.RPT_PRINTERCOMMAND ADD codStage INT NULL;";
    }
}
