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
        /// <summary>Open advances of a client in the branch.</summary>
        public static string GetAdvac => @"SELECT NumeroD AS id, Document AS name, Monto AS amount, Saldo AS balance, FechaE AS date FROM SAACXC
                                           WHERE CodClie = '@ClientId' AND CodSucu = '@nBOffice' AND TipoCxc = '50' AND Saldo > 0 ORDER BY FechaE";
        /// <summary>Advances of the client that may pay the document @Desc.</summary>
        public static string GetDebt => @"SELECT a.NumeroD AS id, a.Document AS name, a.Saldo AS amount FROM SAACXC a INNER JOIN SAFACT f ON f.CodClie = a.CodClie
                                          WHERE f.NumeroD = '@Desc' AND a.CodSucu = '@nBOffice' AND a.TipoCxc = '50' AND a.Saldo > 0";
        /// <summary>Declarations of the advance batch: the document number and the values the inserts share.</summary>
        public static string InsertTaspIpaCXCDeclare => @"DECLARE @NroUnicoCxc INT, @Documento VARCHAR(20) = '@documento', @Sucursal VARCHAR(5) = '@nBOffice', @Traslado VARCHAR(10) = '@boTraslado';";
        public static string PostAdvancement => @"
INSERT INTO SAACXC (CodSucu, CodClie, NumeroD, TipoCxc, Document, Monto, MontoNeto, Saldo, FechaE, CodUsua, CodEsta, CodOper, CodVend,
    CancelE, CancelA, CancelC, CancelT, CancelG, CancelP, CancelD, Comision, NroRegi, TipoDoc)
VALUES ('@nBOffice', '@ClientId', @Documento, '50', 'ADELANTO ' + @Documento, @amount, @netAmount, @amount, GETDATE(), '@userId', '@StationId', '@OperId', '@cPagador',
    @cancelE, @cancelA, @cancelC, @cancelT, @cancelG, @cancelP, @cancelD, @ComissondeLaArepa, '@saleCod', '@cTipOrig');
SET @NroUnicoCxc = SCOPE_IDENTITY();
";
        /// <summary>One payment of the advance.</summary>
        public static string InsertTaspIpaCXC => @"
INSERT INTO SAIPACXC (CodSucu, NroPpal, CodTarj, TipoPag, Modalidad, Monto, MontoMEx, CodBanc, MtoMonPais, MonPais, Factor, CodMone, FechaE)
VALUES ('@nBOffice', @NroUnicoCxc, @CodTarj, '@ipaCPago', '@cModalidad', @amount, @ipaNMtnMonOri, '@cBanco', @cNMonPaisb, '@cMonPaisb', @ipaNTCambio, @IdMoneda, GETDATE());
";
        /// <summary>Annuls an advance: a counter document (type 31) for the affected one.</summary>
        public static string PostAnulldvac => @"
INSERT INTO SAACXC (CodSucu, CodClie, NumeroD, TipoCxc, Document, Monto, MontoNeto, Saldo, FechaE, CodUsua, CodEsta, CodOper, CodVend, NumeroN)
VALUES ('@nBOffice', '@ClientId', @Documento, '31', 'ANULACION ' + '@DocAfect', @amount, @netAmount, 0, GETDATE(), '@userId', '@StationId', '@OperId', '@cPagador', '@DocAfect');
UPDATE SAACXC SET Saldo = 0 WHERE NumeroD = '@DocAfect' AND CodClie = '@ClientId' AND TipoCxc = '50';
";
        /// <summary>The advance pays the sale: its payment row and the balance of the advance.</summary>
        public static string UpdateIpavta => @"
INSERT INTO SAIPAVTA (CodSucu, TipoFac, NumeroD, CodTarj, Descrip, Monto, FechaE, NotaCred, EsAbono)
VALUES ('@nBOffice', '@cTipOrig', '@saleCod', 'ADELANTO', '@ABNOTAS', @amount, GETDATE(), '@NotaC', '@NotCanc');
UPDATE SAACXC SET Saldo = CASE WHEN Saldo - @MontoNota < 0 THEN 0 ELSE Saldo - @MontoNota END, EsAdaptado = '@CorAdap', NroAdaptado = '@CorAdapN', Estatus = @Estatus
WHERE NumeroD = '@NotaC' AND TipoCxc = '50' AND (CodSucu = '@nBOffice' OR '@DrOffice' = 'DR');
";
        /// <summary>Advances paid by a client (report); [--#Seller#--] is the seller filter the spooler puts in.</summary>
        public static string GetRptAdvance => @"SELECT a.NumeroD, a.FechaE, a.Monto, a.Saldo, a.CodVend, c.Descrip AS Cliente FROM SAACXC a INNER JOIN SACLIE c ON c.CodClie = a.CodClie
                                                WHERE a.CodClie = '@CLIENT_ID' AND a.CodSucu = '@CASH_BOFFICE' AND a.TipoCxc = '50' AND (a.CodVend = '@SELLER_ID' OR '@SELLER_ID' = '')";
        public static string GetRptAdvanceForDoc => @"SELECT a.NumeroD, a.FechaE, p.Monto, a.Saldo, a.CodVend, f.MtoTotal, @DITAV_AMOUNT AS Abono FROM SAIPAVTA p
                                                      INNER JOIN SAFACT f ON f.NumeroD = p.NumeroD AND f.TipoFac = p.TipoFac AND f.CodSucu = p.CodSucu
                                                      INNER JOIN SAACXC a ON a.NumeroD = p.NotaCred AND a.TipoCxc = '50'
                                                      WHERE p.NumeroD = '@SALE_ID' AND p.TipoFac = '@SALES_TYPE' AND f.CodClie = '@CLIENT_ID' AND p.CodSucu = '@CASH_BOFFICE' [--#Seller#--]";
    }
}
