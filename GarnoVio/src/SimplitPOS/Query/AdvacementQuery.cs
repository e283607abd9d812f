namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// T-SQL of the advance payments of a client (AdvacementDAL, SalesSAINTDAL, TCxc_BLL, spooler reports):
    /// the advance is a receivable document (SAACXC, type 50) with its payments (SAIPACXC); the @… tokens
    /// are filled by text replacement.
    /// </summary>
    public static class AdvacementQuery
    {
        public static string CodTarjExist => SalesQuery.CodTarjExist;
        public static string DisableTriggerInsertCXC => @"IF OBJECT_ID('dbo.TR_SAACXC_INSERT') IS NOT NULL DISABLE TRIGGER dbo.TR_SAACXC_INSERT ON dbo.SAACXC;";
        public static string EnableTriggerInsertCXC => @"IF OBJECT_ID('dbo.TR_SAACXC_INSERT') IS NOT NULL ENABLE TRIGGER dbo.TR_SAACXC_INSERT ON dbo.SAACXC;";
        /// <summary>Open advances of the branch (AdvacementDAL.Advacement replaces only @nBOffice).</summary>
        public static string GetAdvac => @"SELECT NumeroD AS id, CodClie AS clientId, Document AS name, Monto AS amount, Saldo AS balance, FechaE AS date FROM SAACXC
                                           WHERE CodSucu = '@nBOffice' AND TipoCxc = '50' AND Saldo > 0 ORDER BY FechaE";
        /// <summary>
        /// Change owed on the sale @Desc (its payments less its total) with the foreign (D) and local (L)
        /// currencies of the branch (TaspCurrency: local has factor 1); AdvacementDAL.GetDebt.
        /// </summary>
        public static string GetDebt => @"SELECT TOP 1 ISNULL((SELECT SUM(p.Monto) FROM SAIPAVTA p WHERE p.CodSucu = f.CodSucu AND p.TipoFac = f.TipoFac AND p.NumeroD = f.NumeroD), 0) - f.MtoTotal AS cVuelto,
    d.id AS CurrencyD, d.name AS CurrencyDName, d.symbol AS CurrencyDSB, l.id AS CurrencyL, l.name AS CurrencyLName, l.symbol AS CurrencyLSB
FROM SAFACT f
OUTER APPLY (SELECT TOP 1 c.id, c.name, c.symbol FROM TaspCurrency c WHERE c.active = 1 AND c.factor <> 1 AND (c.bOffice = f.CodSucu OR c.bOffice IS NULL) ORDER BY c.id) d
OUTER APPLY (SELECT TOP 1 c.id, c.name, c.symbol FROM TaspCurrency c WHERE c.active = 1 AND c.factor = 1 AND (c.bOffice = f.CodSucu OR c.bOffice IS NULL) ORDER BY c.id) l
WHERE f.NumeroD = '@Desc' AND f.CodSucu = '@nBOffice' AND f.TipoFac = 'A'";
        /// <summary>
        /// Id of the advance just inserted, for its payments (InsertTaspIpaCXC); AdvacementDAL sends it right
        /// after PostAdvancement in the same batch.
        /// </summary>
        public static string InsertTaspIpaCXCDeclare => @"
DECLARE @NroUnicoCxc INT = SCOPE_IDENTITY();
";
        /// <summary>
        /// The advance: a receivable document (type 50). Callers fill the tokens by text and not all of them
        /// send every token (the station as @stationId or @StationId, no commission or @cancelA in one of
        /// them), so amounts are read with TRY_CONVERT (an unfilled token counts 0) and the station from
        /// whichever token was filled.
        /// </summary>
        public static string PostAdvancement => @"
INSERT INTO SAACXC (CodSucu, CodClie, NumeroD, TipoCxc, Document, Monto, MontoNeto, Saldo, FechaE, CodUsua, CodEsta, CodOper, CodVend,
    CancelE, CancelA, CancelC, CancelT, CancelG, CancelP, CancelD, Comision, NroRegi, TipoDoc)
VALUES ('@nBOffice', '@ClientId', '@documento', '50', 'ADELANTO ' + '@documento',
    ISNULL(TRY_CONVERT(DECIMAL(28, 4), '@amount'), 0), ISNULL(TRY_CONVERT(DECIMAL(28, 4), '@netAmount'), 0), ISNULL(TRY_CONVERT(DECIMAL(28, 4), '@amount'), 0),
    GETDATE(), '@userId', CASE WHEN '@stationId' LIKE '@%' THEN '@StationId' ELSE '@stationId' END, '@OperId', '@cPagador',
    ISNULL(TRY_CONVERT(DECIMAL(28, 4), '@cancelE'), 0), ISNULL(TRY_CONVERT(DECIMAL(28, 4), '@cancelA'), 0), ISNULL(TRY_CONVERT(DECIMAL(28, 4), '@cancelC'), 0),
    ISNULL(TRY_CONVERT(DECIMAL(28, 4), '@cancelT'), 0), ISNULL(TRY_CONVERT(DECIMAL(28, 4), '@cancelG'), 0), ISNULL(TRY_CONVERT(DECIMAL(28, 4), '@cancelP'), 0),
    ISNULL(TRY_CONVERT(DECIMAL(28, 4), '@cancelD'), 0), ISNULL(TRY_CONVERT(DECIMAL(28, 4), '@ComissondeLaArepa'), 0), '@saleCod', '@cTipOrig');
";
        /// <summary>One payment of the advance.</summary>
        public static string InsertTaspIpaCXC => @"
INSERT INTO SAIPACXC (CodSucu, NroPpal, CodTarj, TipoPag, Modalidad, Monto, MontoMEx, CodBanc, MtoMonPais, MonPais, Factor, CodMone, FechaE)
VALUES ('@nBOffice', @NroUnicoCxc, @CodTarj, '@ipaCPago', '@cModalidad', @amount, @ipaNMtnMonOri, '@cBanco', @cNMonPaisb, '@cMonPaisb', @ipaNTCambio, @IdMoneda, GETDATE());
";
        /// <summary>Annuls an advance: a counter document (type 31) for the affected one.</summary>
        public static string PostAnulldvac => @"
INSERT INTO SAACXC (CodSucu, CodClie, NumeroD, TipoCxc, Document, Monto, MontoNeto, Saldo, FechaE, CodUsua, CodEsta, CodOper, CodVend, NumeroN)
VALUES ('@nBOffice', '@ClientId', '@documento', '31', 'ANULACION ' + '@DocAfect', ISNULL(TRY_CONVERT(DECIMAL(28, 4), '@amount'), 0),
    ISNULL(TRY_CONVERT(DECIMAL(28, 4), '@amount'), 0), 0, GETDATE(), '@userId', '@StationId', '@OperId', '@cPagador', '@DocAfect');
UPDATE SAACXC SET Saldo = 0 WHERE NumeroD = '@DocAfect' AND CodClie = '@ClientId' AND TipoCxc = '50';
";
        /// <summary>The advance pays the sale: its payment row and the balance of the advance.</summary>
        public static string UpdateIpavta => @"
INSERT INTO SAIPAVTA (CodSucu, TipoFac, NumeroD, CodTarj, Descrip, Monto, FechaE, NotaCred, EsAbono)
VALUES ('@nBOffice', '@cTipOrig', '@saleCod', 'ADELANTO', '@ABNOTAS', @amount, GETDATE(), '@NotaC', '@NotCanc');
UPDATE SAACXC SET Saldo = CASE WHEN Saldo - @MontoNota < 0 THEN 0 ELSE Saldo - @MontoNota END, EsAdaptado = '@CorAdap', NroAdaptado = '@CorAdapN'
WHERE NumeroD = '@NotaC' AND TipoCxc = '50' AND (CodSucu = '@nBOffice' OR '@DrOffice' = 'DR');
";
        /// <summary>
        /// Advance summary printed by the spooler (TPublic.AdvancePay): table 0 the client's name and advance balance
        /// (CLIENT_NAME, CLIENT_BALANCE), table 1 the balance again (CLIENT_BALANCE).
        /// </summary>
        public static string GetRptAdvance => @"SELECT c.Descrip AS CLIENT_NAME, ISNULL((SELECT SUM(a.Saldo) FROM SAACXC a WHERE a.CodClie = c.CodClie AND a.TipoCxc = '50'), 0) AS CLIENT_BALANCE
FROM SACLIE c WHERE c.CodClie = '@CLIENT_ID';
SELECT ISNULL(SUM(a.Saldo), 0) AS CLIENT_BALANCE FROM SAACXC a WHERE a.CodClie = '@CLIENT_ID' AND a.TipoCxc = '50';";
        /// <summary>
        /// As GetRptAdvance for an advance used on the sale @SALE_ID/@SALES_TYPE: table 1 adds the advance
        /// amount @DITAV_AMOUNT (written with a decimal comma by TPublic.AdvancePay).
        /// </summary>
        public static string GetRptAdvanceForDoc => @"SELECT c.Descrip AS CLIENT_NAME, ISNULL((SELECT SUM(a.Saldo) FROM SAACXC a WHERE a.CodClie = c.CodClie AND a.TipoCxc = '50'), 0) AS CLIENT_BALANCE
FROM SACLIE c WHERE c.CodClie = '@CLIENT_ID';
SELECT ISNULL(SUM(a.Saldo), 0) + ISNULL(TRY_CONVERT(DECIMAL(28, 4), REPLACE('@DITAV_AMOUNT', ',', '.')), 0) AS CLIENT_BALANCE
FROM SAACXC a WHERE a.CodClie = '@CLIENT_ID' AND a.TipoCxc = '50';";
    }
}
