namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// Scripts that create or migrate the sales objects of the ERP database (InitDBDAL / InitDBDALV2).
    /// Each one can run again: columns, indexes and constraints are added only when missing, and the
    /// procedures are dropped by their Tran_Delete_* script before their TranCreate_* script runs.
    /// </summary>
    public static class InitSales
    {
        /// <summary>Placeholder of the back office in MantainDocDevs / MantainDocDevsNotEn.</summary>
        public const string constBoffice = "{BOFFICE}";

        #region columns, indexes and constraints
        public static string Tran_Alter_Safact_Onumero => @"IF COL_LENGTH('dbo.SAFACT', 'ONumero') IS NULL ALTER TABLE dbo.SAFACT ADD ONumero VARCHAR(20) NULL;";
        public static string Constraint_SAEVTA => @"IF OBJECT_ID('dbo.SAEVTA') IS NOT NULL AND NOT EXISTS (SELECT 1 FROM sys.default_constraints WHERE name = 'DF_SAEVTA_FechaE')
                                                        ALTER TABLE dbo.SAEVTA ADD CONSTRAINT DF_SAEVTA_FechaE DEFAULT (GETDATE()) FOR FechaE;";
        public static string Index_Itemfac_EsServ => @"IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_SAITEMFAC_EsServ' AND object_id = OBJECT_ID('dbo.SAITEMFAC'))
                                                           CREATE INDEX IX_SAITEMFAC_EsServ ON dbo.SAITEMFAC (EsServ, CodItem);";
        public static string TranCreate_ColumnMtoTaxO => @"IF COL_LENGTH('dbo.SAITEMFAC', 'MtoTaxO') IS NULL ALTER TABLE dbo.SAITEMFAC ADD MtoTaxO DECIMAL(28, 4) NULL DEFAULT (0);";
        public static string TranCreate_ColumnTIPOPVP => @"IF COL_LENGTH('dbo.SAITEMFAC', 'TipoPVP') IS NULL ALTER TABLE dbo.SAITEMFAC ADD TipoPVP SMALLINT NULL DEFAULT (1);";
        public static string Alter_NroLote => @"IF COL_LENGTH('dbo.SAITEMFAC', 'NroLote') IS NOT NULL ALTER TABLE dbo.SAITEMFAC ALTER COLUMN NroLote VARCHAR(40) NULL;";
        public static string Alter_TaspItemFacDecimalQty => @"IF COL_LENGTH('dbo.TaspItemFac', 'Cantidad') IS NOT NULL ALTER TABLE dbo.TaspItemFac ALTER COLUMN Cantidad DECIMAL(28, 4) NULL;";
        public static string CodSucuConstraint => @"IF COL_LENGTH('dbo.TaspFac', 'CodSucu') IS NOT NULL AND NOT EXISTS (SELECT 1 FROM sys.default_constraints WHERE name = 'DF_TaspFac_CodSucu')
                                                        ALTER TABLE dbo.TaspFac ADD CONSTRAINT DF_TaspFac_CodSucu DEFAULT ('00000') FOR CodSucu;";
        public static string CreateCodSucuTaspFac => @"IF COL_LENGTH('dbo.TaspFac', 'CodSucu') IS NULL ALTER TABLE dbo.TaspFac ADD CodSucu VARCHAR(5) NULL DEFAULT ('00000');";
        public static string TranAlterOgMonto => @"IF COL_LENGTH('dbo.TaspFac', 'OgMonto') IS NULL ALTER TABLE dbo.TaspFac ADD OgMonto DECIMAL(28, 4) NULL DEFAULT (0);";
        public static string TranAlterPriceCurrency => @"IF COL_LENGTH('dbo.TaspItemFac', 'PrecioO') IS NULL ALTER TABLE dbo.TaspItemFac ADD PrecioO DECIMAL(28, 4) NULL DEFAULT (0);";
        // The factor (exchange rate) of the document in each sales table.
        public static string AddFactorQuery_1 => @"IF COL_LENGTH('dbo.TaspFac', 'Factor') IS NULL ALTER TABLE dbo.TaspFac ADD Factor DECIMAL(28, 4) NULL DEFAULT (1);";
        public static string AddFactorQuery_2 => @"IF COL_LENGTH('dbo.TaspItemFac', 'Factor') IS NULL ALTER TABLE dbo.TaspItemFac ADD Factor DECIMAL(28, 4) NULL DEFAULT (1);";
        public static string AddFactorQuery_3 => @"IF COL_LENGTH('dbo.TaspIpaVta', 'Factor') IS NULL ALTER TABLE dbo.TaspIpaVta ADD Factor DECIMAL(28, 4) NULL DEFAULT (1);";
        public static string AddFactorQuery_4 => @"IF COL_LENGTH('dbo.TaSpCashBoxDet', 'Factor') IS NULL ALTER TABLE dbo.TaSpCashBoxDet ADD Factor DECIMAL(28, 4) NULL DEFAULT (1);";
        public static string AddFactorQuery_5 => @"UPDATE dbo.TaspFac SET Factor = 1 WHERE Factor IS NULL OR Factor = 0;";
        #endregion

        #region tables
        public static string TranCreate_GarnoVio_Correlativo => @"IF OBJECT_ID('dbo.GarnoVio_Correlativo') IS NULL
                                                                     CREATE TABLE dbo.GarnoVio_Correlativo (CodSucu VARCHAR(5) NOT NULL, TipoFac VARCHAR(1) NOT NULL, Numero INT NOT NULL DEFAULT (0),
                                                                         CONSTRAINT PK_GarnoVio_Correlativo PRIMARY KEY (CodSucu, TipoFac));";
        public static string TranCreate_TASPMOVEMENT => @"IF OBJECT_ID('dbo.TaSpCashBoxMovement') IS NULL
                                                             CREATE TABLE dbo.TaSpCashBoxMovement (id INT IDENTITY(1, 1) PRIMARY KEY, typeMov INT NOT NULL, typePayment INT NOT NULL,
                                                                 amount DECIMAL(28, 4) NOT NULL DEFAULT (0), [user] VARCHAR(20) NULL, status INT NOT NULL DEFAULT (0), dateReg DATETIME NOT NULL DEFAULT (GETDATE()));";
        public static string TranCreateMini => @"IF OBJECT_ID('dbo.TaspMiniFact') IS NULL
                                                    CREATE TABLE dbo.TaspMiniFact (NumeroD VARCHAR(20) NOT NULL, TipoFac VARCHAR(1) NOT NULL, CodSucu VARCHAR(5) NOT NULL, Monto DECIMAL(28, 4), CodVend VARCHAR(10),
                                                        MtoTax DECIMAL(28, 4), Descrip VARCHAR(60), MtoTotal DECIMAL(28, 4), MtoAbono DECIMAL(28, 4), MtoPendiente DECIMAL(28, 4), Status INT, FechaE VARCHAR(30));
                                                IF OBJECT_ID('dbo.TaspMiniFactDet') IS NULL
                                                    CREATE TABLE dbo.TaspMiniFactDet (NumeroD VARCHAR(20) NOT NULL, TipoFac VARCHAR(1) NOT NULL, CodSucu VARCHAR(5) NOT NULL, CodItem VARCHAR(30),
                                                        Descrip VARCHAR(120), Cantidad DECIMAL(28, 4), Monto DECIMAL(28, 4));";
        public static string TranCreateMinidetail => @"IF OBJECT_ID('dbo.TaspMiniDetail') IS NULL
                                                          CREATE TABLE dbo.TaspMiniDetail (IdCierre VARCHAR(40), TipoOper VARCHAR(5), CodSucu VARCHAR(5), Registro VARCHAR(60), CodBarra VARCHAR(30), Cantidad DECIMAL(28, 4), Monto DECIMAL(28, 4));";
        public static string TranCreateMiniPayment => @"IF OBJECT_ID('dbo.TaspMiniPayment') IS NULL
                                                           CREATE TABLE dbo.TaspMiniPayment (IdCierre VARCHAR(40), TipoOper VARCHAR(5), CodSucu VARCHAR(5), FormaPago VARCHAR(60), Monto DECIMAL(28, 4));";
        #endregion

        #region procedures and functions
        public static string Tran_Delete_SpExists => @"IF OBJECT_ID('dbo.SpExists') IS NOT NULL DROP PROCEDURE dbo.SpExists;";
        /// <summary>Stock of an item, in one warehouse or (empty @CodUbic) in all.</summary>
        public static string TranCreate_SpExists => @"EXEC('CREATE PROCEDURE dbo.SpExists @CodProd VARCHAR(30), @CodUbic VARCHAR(10) = ''''
AS
SELECT ISNULL(SUM(Existen), 0) AS Exist FROM SAEXIS WHERE CodProd = @CodProd AND (@CodUbic = '''' OR CodUbic = @CodUbic)');";
        public static string Tran_Delete_SpCompExist => @"IF OBJECT_ID('dbo.spATACompExists') IS NOT NULL DROP PROCEDURE dbo.spATACompExists;";
        /// <summary>How many units of a compound item its components' stock allows.</summary>
        public static string TranCreate_spATACompExists => @"EXEC('CREATE PROCEDURE dbo.spATACompExists @CodProd VARCHAR(30), @CodUbic VARCHAR(10)
AS
SELECT ISNULL(MIN(FLOOR(ISNULL(e.Existen, 0) / NULLIF(p.Cantidad, 0))), 0) AS Exist
FROM SAPART p LEFT JOIN SAEXIS e ON e.CodProd = p.CodAlte AND e.CodUbic = @CodUbic
WHERE p.CodProd = @CodProd');";
        public static string Tran_Delete_spAtaPartialDevs => @"IF OBJECT_ID('dbo.spAtaPartialDevs') IS NOT NULL DROP PROCEDURE dbo.spAtaPartialDevs;";
        /// <summary>Quantity of each item of a document still open for a return.</summary>
        public static string TranCreate_spAtaPartialDevs => @"EXEC('CREATE PROCEDURE dbo.spAtaPartialDevs @CodSucu VARCHAR(5), @TipoFac VARCHAR(1), @NumeroD VARCHAR(20)
AS
SELECT i.CodItem, i.NroLinea, i.Cantidad - ISNULL(i.CantDev, 0) AS Pendiente
FROM SAITEMFAC i WHERE i.CodSucu = @CodSucu AND i.TipoFac = @TipoFac AND i.NumeroD = @NumeroD AND i.Cantidad > ISNULL(i.CantDev, 0)');";
        public static string Tran_Delete_spAta_BackOrders => @"IF OBJECT_ID('dbo.spAta_BackOrders') IS NOT NULL DROP PROCEDURE dbo.spAta_BackOrders;";
        /// <summary>Quantities ordered (documents of type E) and not yet billed, by item.</summary>
        public static string TranCreate_spAta_BackOrders => @"EXEC('CREATE PROCEDURE dbo.spAta_BackOrders @CodSucu VARCHAR(5)
AS
SELECT i.CodItem, SUM(i.Cantidad) AS Pedido FROM SAITEMFAC i WHERE i.CodSucu = @CodSucu AND i.TipoFac = ''E'' GROUP BY i.CodItem');";
        public static string Tran_Delete_spAta_DescompExisten => @"IF OBJECT_ID('dbo.spAtaDescompExisten') IS NOT NULL DROP PROCEDURE dbo.spAtaDescompExisten;";
        /// <summary>Stock of an item split into whole units and loose units (EsUnid).</summary>
        public static string TranCreate_spAtaDescompExisten => @"EXEC('CREATE PROCEDURE dbo.spAtaDescompExisten @CodProd VARCHAR(30), @CodUbic VARCHAR(10)
AS
SELECT ISNULL(SUM(Existen), 0) AS Existen, ISNULL(SUM(ExUnidad), 0) AS ExUnidad FROM SAEXIS WHERE CodProd = @CodProd AND CodUbic = @CodUbic');";
        public static string DeleteSpPutCorrel => @"IF OBJECT_ID('dbo.spPutGarnoVioCorrelativo') IS NOT NULL DROP PROCEDURE dbo.spPutGarnoVioCorrelativo;";
        public static string Deletespv117 => @"IF OBJECT_ID('dbo.spv117') IS NOT NULL DROP PROCEDURE dbo.spv117;";
        /// <summary>Takes the next POS number of a document type in a branch and returns it.</summary>
        public static string TranCreate_spPutGarnoVioCorrelativo => @"EXEC('CREATE PROCEDURE dbo.spPutGarnoVioCorrelativo @CodSucu VARCHAR(5), @TipoFac VARCHAR(1)
AS
SET NOCOUNT ON;
IF NOT EXISTS (SELECT 1 FROM dbo.GarnoVio_Correlativo WHERE CodSucu = @CodSucu AND TipoFac = @TipoFac)
    INSERT INTO dbo.GarnoVio_Correlativo (CodSucu, TipoFac, Numero) VALUES (@CodSucu, @TipoFac, 0);
UPDATE dbo.GarnoVio_Correlativo SET Numero = Numero + 1 WHERE CodSucu = @CodSucu AND TipoFac = @TipoFac;
SELECT Numero FROM dbo.GarnoVio_Correlativo WHERE CodSucu = @CodSucu AND TipoFac = @TipoFac');";
        /// <summary>Name of the application that opened the connection.</summary>
        public static string GetAppFn => @"IF OBJECT_ID('dbo.GetAppFn') IS NULL EXEC('CREATE FUNCTION dbo.GetAppFn() RETURNS NVARCHAR(128) AS BEGIN RETURN APP_NAME() END');";
        #endregion

        #region data fixes
        public static string fixSacorrelsis => @"INSERT INTO SACORRELSIS (CodSucu, FieldName, ValueInt)
                                                 SELECT s.CodSucu, f.FieldName, 0 FROM SASUCURSAL s CROSS JOIN (VALUES ('PrxFact'), ('PrxDevol'), ('PrxNotaE'), ('PrxDevNE')) f (FieldName)
                                                 WHERE NOT EXISTS (SELECT 1 FROM SACORRELSIS c WHERE c.CodSucu = s.CodSucu AND c.FieldName = f.FieldName);";
        public static string NormalizeDataSpSale => @"UPDATE dbo.TaspFac SET CodSucu = '00000' WHERE CodSucu IS NULL OR CodSucu = '';";
        public static string QueryDuplicateTaspFac => @"WITH d AS (SELECT ROW_NUMBER() OVER (PARTITION BY CodSucu, TipoFac, NumeroD ORDER BY FechaE) AS n FROM dbo.TaspFac) DELETE FROM d WHERE n > 1;";
        public static string CleanDuplicatesDocs => @"WITH d AS (SELECT ROW_NUMBER() OVER (PARTITION BY CodSucu, TipoFac, NumeroD, NroLinea ORDER BY NroLinea) AS n FROM dbo.TaspItemFac) DELETE FROM d WHERE n > 1;";
        public static string DeleteSaipavtaTacash => @"DELETE p FROM SAIPAVTA p WHERE p.Monto = 0 AND EXISTS (SELECT 1 FROM dbo.TaSpCashBoxDet c WHERE c.NumeroD = p.NumeroD);";
        public static string DeleteSaipavtaTacash2 => @"DELETE c FROM dbo.TaSpCashBoxDet c WHERE NOT EXISTS (SELECT 1 FROM SAFACT f WHERE f.NumeroD = c.NumeroD);";
        public static string UpdateTaspCashboxDet => @"UPDATE dbo.TaSpCashBoxDet SET Factor = 1 WHERE Factor IS NULL OR Factor = 0;";
        public static string MigrateDocs => @"INSERT INTO dbo.TaspFac (CodSucu, TipoFac, NumeroD, CodClie, FechaE)
                                              SELECT f.CodSucu, f.TipoFac, f.NumeroD, f.CodClie, f.FechaE FROM SAFACT f
                                              WHERE NOT EXISTS (SELECT 1 FROM dbo.TaspFac t WHERE t.CodSucu = f.CodSucu AND t.TipoFac = f.TipoFac AND t.NumeroD = f.NumeroD);";
        /// <summary>Returns (B) keep the document they return in ONumero, for the branch {BOFFICE}.</summary>
        public static string MantainDocDevs => @"UPDATE SAFACT SET ONumero = NumeroR WHERE TipoFac = 'B' AND CodSucu = '{BOFFICE}' AND ISNULL(ONumero, '') = '' AND ISNULL(NumeroR, '') <> '';";
        /// <summary>Returns of delivery notes (D) as MantainDocDevs.</summary>
        public static string MantainDocDevsNotEn => @"UPDATE SAFACT SET ONumero = NumeroR WHERE TipoFac = 'D' AND CodSucu = '{BOFFICE}' AND ISNULL(ONumero, '') = '' AND ISNULL(NumeroR, '') <> '';";
        /// <summary>Items with lots take the lot control of their product.</summary>
        public static string HomologateLotsWithControl1 => @"UPDATE i SET i.EsLote = 1 FROM dbo.TaspItemFac i INNER JOIN SAPROD p ON p.CodProd = i.CodItem WHERE p.DEsLote = 1 AND ISNULL(i.EsLote, 0) = 0;";
        public static string HomologateLotsWithControl2 => @"UPDATE i SET i.EsLote = 0 FROM dbo.TaspItemFac i INNER JOIN SAPROD p ON p.CodProd = i.CodItem WHERE ISNULL(p.DEsLote, 0) = 0 AND i.EsLote = 1;";
        #endregion
    }
}
