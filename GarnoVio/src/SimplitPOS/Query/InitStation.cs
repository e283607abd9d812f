namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// Tables of the stations (point-of-sale terminals) and their configuration, with the columns that
    /// ConfigStationQuery reads and writes (StastusLast comes with SPV107.Alter_TaspStation_Status); each script creates its table only when missing.
    /// </summary>
    public static class InitStation
    {
        public static string TranCreate_TaSpStation => @"IF OBJECT_ID('dbo.TaSpStation') IS NULL
    CREATE TABLE dbo.TaSpStation (StationKey INT IDENTITY(1, 1) PRIMARY KEY, StatNumber INT NULL, StatName VARCHAR(60) NULL, StationQty INT NULL, StationVersion VARCHAR(20) NULL,
        RIF VARCHAR(20) NULL, LicenseKey NVARCHAR(500) NULL, licenseKeyTemp NVARCHAR(500) NULL, AtiveAt DATETIME NULL, Optionmenu VARCHAR(50) NULL,
        TypeLicence INT NULL, ExpiredAt DATETIME NULL, SerialCode VARCHAR(60) NULL, BraneNix NVARCHAR(500) NULL, BachAuthorization BIT NULL, IntegrationMp BIT NULL, Printer VARCHAR(60) NULL,
        MainProcessQty INT NULL, TouchScreen BIT NULL, TypeStation INT NULL, UpdatedAt DATETIME NULL, CreatedAt DATETIME NULL DEFAULT (GETDATE()), Assigned BIT NULL, Conf NVARCHAR(MAX) NULL,
        Peri NVARCHAR(MAX) NULL, LicenseLink NVARCHAR(500) NULL, StatMigrate BIT NULL, AssigBy VARCHAR(60) NULL DEFAULT (''), StatusAssingB VARCHAR(5) NULL DEFAULT ('0'));
";
        public static string TranCreate_TaSpConfigurationType => @"IF OBJECT_ID('dbo.TaSpItemStation') IS NULL
    CREATE TABLE dbo.TaSpItemStation (Id INT IDENTITY(1, 1) PRIMARY KEY, Category VARCHAR(60) NOT NULL, Name VARCHAR(60) NOT NULL, TypeGrup INT NULL);
";
        public static string TranCreate_TaSpConfStation => @"IF OBJECT_ID('dbo.TaSpConfigStation') IS NULL
    CREATE TABLE dbo.TaSpConfigStation (IdConfigStation INT IDENTITY(1, 1) PRIMARY KEY, Name VARCHAR(60) NULL, TypeStat INT NULL, IsMain VARCHAR(5) NULL, IsActive VARCHAR(5) NULL, Bof VARCHAR(5) NULL,
        Predicate VARCHAR(120) NULL, Rif VARCHAR(20) NULL, Ip VARCHAR(40) NULL, Port VARCHAR(10) NULL, AssigBy VARCHAR(60) NULL, StatusAssingB VARCHAR(5) NULL, IdStation INT NULL,
        Distinction VARCHAR(120) NULL, UpdateAt DATETIME NULL, CreatedAt DATETIME NULL DEFAULT (GETDATE()));
IF OBJECT_ID('dbo.TaSpConfigsPeripherics') IS NULL
    CREATE TABLE dbo.TaSpConfigsPeripherics (Id INT IDENTITY(1, 1) PRIMARY KEY, IdConfigStation INT NOT NULL, Value NVARCHAR(500) NULL, [Key] VARCHAR(60) NULL, CreateAt DATETIME NULL, UpdateAt DATETIME NULL);
";
        public static string TranCreate_TaSpStationType => @"IF OBJECT_ID('dbo.TaSpStationType') IS NULL
BEGIN
    CREATE TABLE dbo.TaSpStationType (id INT NOT NULL PRIMARY KEY, name VARCHAR(60) NOT NULL);
    INSERT INTO dbo.TaSpStationType (id, name) VALUES (1, 'CAJA'), (2, 'PEDIDOS'), (3, 'RESTAURANTE');
END
";
        public static string TranCreate_TaspStationItemConfig => @"IF OBJECT_ID('dbo.TaspStationItemConfig') IS NULL
    CREATE TABLE dbo.TaspStationItemConfig (IdStation INT NOT NULL, IdItem VARCHAR(30) NOT NULL, [Order] INT NULL, CONSTRAINT PK_TaspStationItemConfig PRIMARY KEY (IdStation, IdItem));
";
        public static string TranCreate_TaspStationCategoryConfig => @"IF OBJECT_ID('dbo.TaspStationCategoryConfig') IS NULL
    CREATE TABLE dbo.TaspStationCategoryConfig (IdStation INT NOT NULL, IdCategory VARCHAR(30) NOT NULL, [Order] INT NULL, CONSTRAINT PK_TaspStationCategoryConfig PRIMARY KEY (IdStation, IdCategory));
";
    }
}
