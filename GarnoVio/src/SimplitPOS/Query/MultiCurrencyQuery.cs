namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// T-SQL of the currencies of a country (TaspCurrency), their denominations (TaspCurrencyDenom,
    /// JSON encrypted in [key]), the payment instruments by currency and the exchange-rate password
    /// (MultiCurrencyDAL). The callers fill {country}, {Boffice}, {id} ... by text replacement.
    /// </summary>
    public static class MultiCurrencyQuery
    {
        public static string TranTableMultiCurrencyAdd => @"
IF OBJECT_ID('dbo.TaspCurrency') IS NULL
    CREATE TABLE dbo.TaspCurrency (id INT NOT NULL, idCountry VARCHAR(5) NOT NULL, name VARCHAR(40) NULL, symbol VARCHAR(10) NULL, factor DECIMAL(28, 8) NOT NULL DEFAULT (0),
        active BIT NOT NULL DEFAULT (1), typeDecimal INT NOT NULL DEFAULT (2), bOffice VARCHAR(5) NULL, CONSTRAINT PK_TaspCurrency PRIMARY KEY (id, idCountry));
IF OBJECT_ID('dbo.TaspCurrencyDenom') IS NULL
    CREATE TABLE dbo.TaspCurrencyDenom (idDenom INT IDENTITY(1, 1) PRIMARY KEY, idCountry VARCHAR(5) NOT NULL, [key] NVARCHAR(MAX) NULL, factor DECIMAL(28, 8) NOT NULL DEFAULT (1), bOffice VARCHAR(5) NULL);
IF OBJECT_ID('dbo.TaspCurrencyInst') IS NULL
    CREATE TABLE dbo.TaspCurrencyInst (currencyId INT NOT NULL, idInst VARCHAR(10) NOT NULL, CONSTRAINT PK_TaspCurrencyInst PRIMARY KEY (currencyId, idInst));
IF OBJECT_ID('dbo.TaspCurrencyPass') IS NULL
    CREATE TABLE dbo.TaspCurrencyPass (bOffice VARCHAR(5) NOT NULL PRIMARY KEY, password NVARCHAR(500) NOT NULL);
";
        public static string TranGetCountry => @"SELECT id, idCountry, name, symbol, factor, active, typeDecimal FROM TaspCurrency WHERE idCountry = '{country}' ORDER BY id";
        public static string TranGetDenom => @"SELECT idDenom, idCountry, [key], factor FROM TaspCurrencyDenom WHERE ISNULL(bOffice, '{Boffice}') = '{Boffice}' ORDER BY idDenom";
        /// <summary>Payment instruments (SATARJ) with the currency each one is paid in.</summary>
        public static string GetPaymentInstrument => @"SELECT t.CodTarj AS id, t.Descrip AS name, ISNULL(ci.currencyId, 0) AS currencyId, ISNULL(t.CodTaxs, '') AS codTaxs
                                                       FROM SATARJ t LEFT JOIN TaspCurrencyInst ci ON ci.idInst = t.CodTarj
                                                       LEFT JOIN TaspCurrency c ON c.id = ci.currencyId AND c.idCountry = '{country}'
                                                       ORDER BY t.CodTarj";
        /// <summary>Head of the currency batch: the branch's currencies are written again below it.</summary>
        public static string TranDeclareTaspCurrency => @"DECLARE @bOffice VARCHAR(5) = '{Boffice}';";
        public static string TranInsertTaspCurrency => @"
IF EXISTS (SELECT 1 FROM TaspCurrency WHERE id = {id} AND idCountry = '{country}')
    UPDATE TaspCurrency SET factor = {factor}, active = {active}, typeDecimal = {TypeDecimal}, bOffice = @bOffice WHERE id = {id} AND idCountry = '{country}';
ELSE
    INSERT INTO TaspCurrency (id, idCountry, factor, active, typeDecimal, bOffice) VALUES ({id}, '{country}', {factor}, {active}, {TypeDecimal}, @bOffice);
";
        public static string InsertCurrencyInstDeclare => @"DELETE FROM TaspCurrencyInst;";
        public static string InsertCurrencyInst => @"INSERT INTO TaspCurrencyInst (currencyId, idInst) VALUES ({currencyId}, '{idInst}');";
        public static string InsertTaSpPaymentInstruments => @"UPDATE SATARJ SET CodTaxs = NULLIF('{codTax}', '') WHERE CodTarj = '{idInst}' AND COL_LENGTH('dbo.SATARJ', 'CodTaxs') IS NOT NULL;";
        public static string UpdateFactor => @"UPDATE TaspCurrency SET factor = {factor} WHERE id = {id} AND idCountry = '{country}';";
        public static string UpdateDenomsDeclare => @"DECLARE @updated INT = 0;";
        public static string UpdateDenoms => @"UPDATE TaspCurrencyDenom SET [key] = '{denomination}' WHERE idDenom = {id}; SET @updated = @updated + @@ROWCOUNT;";
        /// <summary>Encrypted password that protects the exchange-rate change, one per branch.</summary>
        public static string GetPass => @"SELECT password FROM TaspCurrencyPass WHERE bOffice = '{Boffice}'";
        public static string PostPass => @"
IF EXISTS (SELECT 1 FROM TaspCurrencyPass WHERE bOffice = '{Boffice}')
    UPDATE TaspCurrencyPass SET password = '{password}' WHERE bOffice = '{Boffice}';
ELSE
    INSERT INTO TaspCurrencyPass (bOffice, password) VALUES ('{Boffice}', '{password}');
";
        /// <summary>Rounding service item (REDONDEO) used to settle the difference of a converted amount.</summary>
        public static string InsertRedondeoService => @"IF NOT EXISTS (SELECT 1 FROM SASERV WHERE CodServ = 'REDONDEO')
                                                            INSERT INTO SASERV (CodServ, Descrip, Activo, EsExento) VALUES ('REDONDEO', 'REDONDEO', 1, 1);";
        public static string InsertRedondeoServiceTax => @"IF OBJECT_ID('dbo.SATAXSRV') IS NOT NULL AND NOT EXISTS (SELECT 1 FROM SATAXSRV WHERE CodServ = 'REDONDEO')
                                                               INSERT INTO SATAXSRV (CodServ, CodTaxs, Monto) SELECT 'REDONDEO', CodTaxs, 0 FROM SATAXES WHERE EsLibroI = 1;";
        public static string DeleteRedondeoService => @"IF OBJECT_ID('dbo.SATAXSRV') IS NOT NULL DELETE FROM SATAXSRV WHERE CodServ = 'REDONDEO';
                                                        DELETE FROM SASERV WHERE CodServ = 'REDONDEO' AND NOT EXISTS (SELECT 1 FROM SAITEMFAC WHERE CodItem = 'REDONDEO');";
        public static string Exist_spPelvavexPosActualizarFactor => @"SELECT CASE WHEN OBJECT_ID('dbo.spPelvavexPosActualizarFactor') IS NULL THEN 0 ELSE 1 END";
        /// <summary>Recomputes the foreign-currency prices of the products with a new factor, rounded to @decimal.</summary>
        public static string CreateSp_spPelvavexPosActualizarFactor => @"EXEC('CREATE PROCEDURE dbo.spPelvavexPosActualizarFactor @user VARCHAR(20), @factor DECIMAL(28, 8), @decimal INT
AS
SET NOCOUNT ON;
IF @factor <= 0 RETURN;
UPDATE SAPROD SET PrecioU = ROUND(Precio1 / @factor, @decimal), FechaUV = GETDATE() WHERE Precio1 > 0;
UPDATE TaspCurrency SET factor = @factor WHERE active = 1 AND id <> 1;');";
        public static string Exec_spPelvavexPosActualizarFactor => @"EXEC dbo.spPelvavexPosActualizarFactor '{user}', {monto}, {decimal_}";
        /// <summary>Payments of a day ({fecha}, dd-MM-yyyy) copied into the currency table of their country; {cardCodes} filters by card code.</summary>
        public static string migrateIpavta => @"UPDATE ipavta SET ipavta.CodMone = c.id
                                                 FROM SAIPAVTA ipavta INNER JOIN TaspCurrencyInst ci ON ci.idInst = ipavta.CodTarj
                                                 INNER JOIN TaspCurrency c ON c.id = ci.currencyId AND c.idCountry = '{country}'
                                                 WHERE CONVERT(DATE, ipavta.FechaE) = CONVERT(DATE, '{fecha}', 105) AND {cardCodes};";
    }
}
