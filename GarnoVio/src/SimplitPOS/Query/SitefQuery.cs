namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// T-SQL of the card payments through Sitef: the configuration row (encrypted JSON), the
    /// transactions kept in TaspSitef and the reports over them, and the local SQLite copy
    /// (TSitefDataV2). The placeholders are those of CalvoTia.GarnoVio.SimplitPOS.Message.Message
    /// (CODEsta = @sCodEsta, DateI, Sale, param1 ...) and the @s… tokens TSitef_BLL replaces.
    /// </summary>
    public static class SitefQuery
    {
        public static string TranInitSitef => @"
IF OBJECT_ID('dbo.TaspSitefConfig') IS NULL
    CREATE TABLE dbo.TaspSitefConfig (id INT IDENTITY(1, 1) PRIMARY KEY, [key] NVARCHAR(MAX) NOT NULL, dateReg DATETIME NOT NULL DEFAULT (GETDATE()));
IF OBJECT_ID('dbo.TaspSitef') IS NULL
    CREATE TABLE dbo.TaspSitef (idTable BIGINT IDENTITY(1, 1) PRIMARY KEY, CFiscal VARCHAR(30), DateFiscal VARCHAR(20), HourFormat VARCHAR(20), St INT,
        TicketImp NVARCHAR(MAX), NroPos VARCHAR(30), NroAutor VARCHAR(30), NroOper VARCHAR(30), NroLote VARCHAR(30), NroTicket VARCHAR(30), CodEsta VARCHAR(10),
        NroLoteSp VARCHAR(30), Correl VARCHAR(30), CodClie VARCHAR(15), Cliente VARCHAR(60), ID3 VARCHAR(25), FechaReg DATETIME, Estatus INT DEFAULT (0),
        CodSucu VARCHAR(5), NumeroD VARCHAR(20), TipoFact VARCHAR(1), [function] INT, amount DECIMAL(28, 4));
";
        public static string GetConfigSitef => @"SELECT TOP 1 [key] FROM TaspSitefConfig ORDER BY id DESC";
        /// <summary>Last receipt number of a station.</summary>
        public static string GetLastCorrel => @"SELECT ISNULL(MAX(CONVERT(BIGINT, Correl)), 0) FROM TaspSitef WHERE CodEsta = '@sCodEsta' AND ISNUMERIC(Correl) = 1";
        public static string InserTranTaspSitefDeclare => @"DECLARE @FechaReg DATETIME2 = (@fFechaReg);";
        public static string InserTranTaspSitef => @"
INSERT INTO TaspSitef (CFiscal, DateFiscal, HourFormat, St, TicketImp, NroPos, NroAutor, NroOper, NroLote, NroTicket, CodEsta, Correl, FechaReg, Estatus, [function], amount)
VALUES ('@sCFiscal', '@sDateCF', '@sHourCF', @iSt, '@smTicketImp', '@sNroPos', '@sNroAut', '@sNroOper', '@sNroLote', '@sNroTick', '@sCodEst', '@sCorrel', @FechaReg, 0,
    @iFunction, CONVERT(DECIMAL(28, 4), REPLACE('@dAmount', ',', '.')));
";
        /// <summary>Ties the last open transaction of the document's station to the sale (SalesDAL).</summary>
        public static string UpdateTranTaspSitef => @"UPDATE TaspSitef SET CodClie = '_codclie', Cliente = '_cliente', ID3 = '_id3', Estatus = _estatus, CodSucu = '_codSucu', TipoFact = '_tipoFact', NumeroD = '_transactID'
                                                      WHERE CFiscal = '_cfiscal'";
        public static string TranUpdateEstatusAnullment => @"UPDATE TaspSitef SET Estatus = 2 WHERE idTable = @idTable";
        /// <summary>Transactions of the local copy are marked as sent to the server.</summary>
        public static string TranUpdateSitefInfo => @"UPDATE TaspSitef SET Estatus = 1 WHERE Estatus = 0 AND NumeroD IS NOT NULL";
        public static string SqliteTruncateSitefData => @"DELETE FROM TSitefDataV2 WHERE CodEsta = '@sCodEsta'";
        public static string SitefLastTransact => @"SELECT TOP 1 * FROM TaspSitef WHERE CodEsta = '@sCodEsta' ORDER BY idTable DESC";
        public static string Getfacts => @"SELECT * FROM TaspSitef WHERE CodEsta = '@sCodEsta' AND FechaReg BETWEEN '@FechaI' AND '@FechaF' ORDER BY idTable";

        #region reports (one filter each; SitefFliterReport_Dinamic takes them all, an empty one matching every row)
        public static string SitefFliterReport_Dinamic => @"SELECT * FROM TaspSitef
                                                            WHERE ('@StationID' = '' OR CodEsta = '@StationID') AND ('@ClientId' = '' OR CodClie = '@ClientId')
                                                              AND ('@Sale' = '' OR NumeroD = '@Sale') AND ('@Lot' = '' OR NroLote = '@Lot') AND ('@Oper' = '' OR NroOper = '@Oper')
                                                              AND ('@Ticket' = '' OR NroTicket = '@Ticket')
                                                              AND ('@DateI' = '' OR FechaReg >= '@DateI') AND ('@DateF' = '' OR FechaReg < DATEADD(DAY, 1, '@DateF'))
                                                            ORDER BY idTable";
        public static string SitefFliterReport_NumeroD => @"SELECT * FROM TaspSitef WHERE NumeroD = '@param1' ORDER BY idTable";
        public static string SitefFliterReport_Estacion => @"SELECT * FROM TaspSitef WHERE CodEsta = '@param1' ORDER BY idTable";
        public static string SitefFliterReport_Cliente => @"SELECT * FROM TaspSitef WHERE CodClie = '@param1' ORDER BY idTable";
        public static string SitefFliterReport_Lot => @"SELECT * FROM TaspSitef WHERE NroLote = '@param1' ORDER BY idTable";
        public static string SitefFliterReport_Oper => @"SELECT * FROM TaspSitef WHERE NroOper = '@param1' ORDER BY idTable";
        public static string SitefFliterReport_Ticket => @"SELECT * FROM TaspSitef WHERE NroTicket = '@param1' ORDER BY idTable";
        public static string SitefFilterReport_Fecha => @"SELECT * FROM TaspSitef WHERE FechaReg >= '@param1' AND FechaReg < DATEADD(DAY, 1, '@param2') ORDER BY idTable";
        #endregion
    }
}
