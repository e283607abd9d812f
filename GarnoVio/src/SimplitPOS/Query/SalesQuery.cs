namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// T-SQL of the sales jobs on the ERP database (SAINT tables SAFACT, SAITEMFAC, SAIPAVTA, SATAXVTA,
    /// SATAXITF, SAACXC, SAEXIS) and of the spooler's local queues (SQLite). The callers fill the
    /// placeholders by text replacement with values whose quotes they have doubled, so every text
    /// placeholder stands inside quotes here; Existence, ExistenceGeneral and InsertFalloTrans take
    /// SQL parameters.
    /// </summary>
    public static class SalesQuery
    {
        #region document types (salesType letters)
        public const string DocProforma = "F";
        public const string DocPromesa = "H";
        public const string DocPreVenta = "I";
        #endregion

        #region existence checks of optional ERP objects (scalar 1 or 0)
        /// <summary>1 when the sale lines carry their price type (SAITEMFAC.TipoPVP) and the price-type function dbo.BArtPvp exists, else 0.</summary>
        public static string TipoPvpExist => @"SELECT CASE WHEN COL_LENGTH('dbo.SAITEMFAC', 'TipoPVP') IS NOT NULL AND OBJECT_ID('dbo.BArtPvp') IS NOT NULL THEN 1 ELSE 0 END";
        public static string CodTarjExist => @"SELECT CASE WHEN COL_LENGTH('dbo.SATARJ', 'CodPOS') IS NULL THEN 0 ELSE 1 END";
        public static string MtoTaxoExist => @"SELECT CASE WHEN COL_LENGTH('dbo.SAITEMFAC', 'MtoTaxO') IS NULL THEN 0 ELSE 1 END";
        public static string ExistDoc => @"SELECT CASE WHEN OBJECT_ID('dbo.TaspFac') IS NULL THEN 0 ELSE 1 END";
        #endregion

        #region stock
        public static string ExistenceGeneral => @"SELECT ISNULL(SUM(e.Existen), 0) AS Exist, ISNULL(MAX(p.Precio1), 0) AS MtoPVP
                                                   FROM SAPROD p LEFT JOIN SAEXIS e ON e.CodProd = p.CodProd
                                                   WHERE p.CodProd = @CodProd";
        public static string Existence => @"SELECT ISNULL(SUM(e.Existen), 0) AS Exist, ISNULL(MAX(p.Precio1), 0) AS MtoPVP
                                            FROM SAPROD p LEFT JOIN SAEXIS e ON e.CodProd = p.CodProd AND e.CodUbic = @CodUbic
                                            WHERE p.CodProd = @CodProd";
        public static string InsertFalloTrans => @"IF OBJECT_ID('dbo.TaspFalloTrans') IS NULL
                                                       CREATE TABLE dbo.TaspFalloTrans (Id INT IDENTITY(1,1) PRIMARY KEY, CodProd VARCHAR(30), CodUbic VARCHAR(10), FechaE DATETIME DEFAULT GETDATE());
                                                   INSERT INTO dbo.TaspFalloTrans (CodProd, CodUbic) VALUES (@CodProd, ISNULL(@CodUbic, ''));";
        #endregion

        #region document lookups
        public static string GetNroUnico => @"SELECT NroUnico FROM SAFACT WHERE NumeroD = '{0}' AND TipoFac = '{1}' AND CodSucu = '{2}'";
        public static string GetSATAXVTA => @"SELECT CodTaxs, Monto, TGravable, MtoTax FROM SATAXVTA WHERE NumeroD = '{0}' AND TipoFac = '{1}' AND CodSucu = '{2}'";
        public static string GetClientAdic => @"SELECT * FROM SACLIE_01 WHERE CodClie = '{0}'";
        public static string GetCorrelSis => @"SELECT * FROM SACORRELSIS WHERE FieldName = '{0}' AND CodSucu = '{2}'";
        public static string GetHaciendaResp => @"SELECT TOP 1 ISNULL(Respuesta, '') FROM TaspHaciendaResp WHERE NroUnico = '{0}' ORDER BY FechaE DESC";
        public static string GetExistSainDoc => @"SELECT COUNT(*) FROM SAFACT WHERE NroUnico = '{0}'";
        public static string ExistSafact => @"SELECT COUNT(*) FROM SAFACT WHERE NumeroD = '_param1' AND TipoFac = '_param2' AND CodSucu = '_param3' AND YEAR(FechaE) * 100 + MONTH(FechaE) = _param4";
        public static string ValidateExist => @"SELECT NumeroD, TipoFac, CodSucu FROM SAFACT WHERE NroUnicoL = '[NUEVO_ID]'";
        /// <summary>Four result sets of a queued document: header, items, payments, serials.</summary>
        public static string GetBill => @"SELECT * FROM SAFACT WHERE NumeroD = '@IdDoc' AND TipoFac = '@DocType';
                                          SELECT * FROM SAITEMFAC WHERE NumeroD = '@IdDoc' AND TipoFac = '@DocType' ORDER BY NroLinea;
                                          SELECT * FROM SAIPAVTA WHERE NumeroD = '@IdDoc' AND TipoFac = '@DocType';
                                          SELECT * FROM SASEPRFAC WHERE NumeroD = '@IdDoc' AND TipoFac = '@DocType';";
        public static string GetFactZPF => @"SELECT CASE WHEN ISNULL(NumeroZ, '') <> '' AND ISNULL(NumeroP, '') <> '' THEN 1 ELSE 0 END
                                             FROM SAFACT WHERE NumeroD = '{NumeroD}' AND TipoFac = '{TipoFac}' AND CodSucu = '{CodSucu}'";
        /// <summary>Card-payment total (CancelT) of the sales listed in @sales@ (a quoted, comma-separated list).</summary>
        public static string GetIpaCxc => @"SELECT ISNULL(SUM(Monto), 0) FROM SAIPAVTA WHERE NumeroD IN (@sales@) %TIPREM%";
        public static string GETCancels => @"SELECT ISNULL(SUM(CancelC), 0) AS CancelC, ISNULL(SUM(CancelD), 0) AS CancelD FROM SAFACT WHERE NumeroD IN (@sales@)";
        #endregion

        #region billing transaction (SAFACT / SAITEMFAC / SAIPAVTA / SATAXVTA)
        /// <summary>Header of a sale; the sections in brackets are filled or emptied by SalesSAINTDAL.</summary>
        public static string TranBilling => @"
SET XACT_ABORT ON;
BEGIN TRANSACTION;
DECLARE @NumeroD VARCHAR(20) = '[NUMBERD]', @TipoFac VARCHAR(1) = '[typefact]', @CodSucu VARCHAR(5) = '[BOFFICE]';
[QUERYRD]
INSERT INTO SAFACT (CodSucu, TipoFac, NumeroD, NroUnicoL, CodClie, Descrip, ID3, Telef, Direc1, Direc2, Direc3, Email, CodVend, CodUbic, CodUsua, CodEsta,
    FechaE, FechaV, Monto, MtoTax, TExento, TGravable, MtoTotal, Descto1, Descto2, DesctoP, CancelE, CancelT, CancelA, Contado, Credito,
    CostoPrd, CostoSrv, TotalPrd, TotalSrv, Fletes, Factor, FactorP, NroCtrol, NumeroZ, NumeroP, NumeroF, Vuelto, Signo,
    Notas1, Notas2, Notas3, Notas4, Notas5, Notas6, Notas7, Notas8, Notas9, Notas10, TipoCli, Pais, Turno, Hoja)
VALUES ('[BOFFICE]', '[typefact]', '[NUMBERD]', '[NUEVO_ID]', '[CLIENTE]', '[CLIENT]', '[ID3]', '[CLIENTPHONE]', '[CLIENTADDRESS1]', '[CLIENTADDRESS2]', '[CLIENTADDRESS3]', '[CLIENTEMAIL]',
    '[SERIAL]', '[AGRICULTOR]', '[USERID]', '[STAGE]', GETDATE(), '[EXPDATE]', [MAMOUNT], [TAXAMOUNT], [EXEMPT], [TAXABLE], [TOTALAMOUNT],
    [DISCOUNT1], [DISCOUNT2], [DISCOUNTP], [CANCELE], [CANCELT], [CANCELA], [COUNTED], [CREDIT],
    [COSTPRODUCTS], [COSTSERVICES], [TOTPRDAMOUNT], [TOTSRVAMOUNT], [FREIGHT], [FACTOR], [FACTORPV], '[CONTROLNUMBER]', '[numz]', '[nump]', '[numf]', [CASHBACK], 1,
    '[NOTE1]', '[NOTE2]', '[NOTE3]', '[NOTE4]', '[NOTE5]', '[NOTE6]', '[NOTE7]', '[NOTE8]', '[NOTE9]', '[NOTE10]', [CLIENTYPE], '[COUNTRY]', '[TurnID]', '[SHEET]');
[SalesTypE]
[DISCOUNTSALDOCXC]
[CREDITDOCUMENT]
";
        /// <summary>Closes the billing transaction and returns the document's unique number.</summary>
        public static string TranBillingEnd => @"
COMMIT TRANSACTION;
SELECT NroUnico, NumeroD, TipoFac FROM SAFACT WHERE NumeroD = @NumeroD AND TipoFac = @TipoFac AND CodSucu = @CodSucu;
";
        /// <summary>Dominican Republic: the fiscal number (NCF) of the client type is taken before the header.</summary>
        public static string QueryRD => @"
DECLARE @NCF VARCHAR(20) = (SELECT TOP 1 Prefijo + RIGHT('00000000' + CONVERT(VARCHAR(8), PrxNumero), 8) FROM SANCF WHERE TipoCli = [CLIENTYPE] AND CodSucu = '[BOFFICE]');
UPDATE SANCF SET PrxNumero = PrxNumero + 1 WHERE TipoCli = [CLIENTYPE] AND CodSucu = '[BOFFICE]';
";
        public static string SaleTypeCorrCountry2 => @"UPDATE SACORRELSIS SET ValueInt = ValueInt + 1 WHERE FieldName = 'PrxFact' AND CodSucu = '[BOFFICE]';";
        public static string SaleTypeCorrCountry3 => @"UPDATE SACORRELSIS SET ValueInt = ValueInt + 1 WHERE FieldName = 'PrxNotaE' AND CodSucu = '[BOFFICE]';";
        /// <summary>Applies a receipt ([NUM_RECIBO]) of the client's account to the sale.</summary>
        public static string DiscountSaldoCxc_Gen => @"
INSERT INTO SAACXC (CodClie, NumeroD, TipoCxc, Monto, Saldo, FechaE, CodUsua, CodOper, Document, Pais, EsUnPago)
VALUES ('[CLIENTCODE]', '[NUM_RECIBO]', '41', [AMOUNT], 0, GETDATE(), '[USERID]', '[OPERATION]', @NumeroD, '[COUNTRY]', [COUNTED]);
UPDATE SAACXC SET Saldo = Saldo - [AMOUNT] WHERE CodClie = '[CLIENTCODE]' AND NumeroD = '[NUM_RECIBO]';
";
        public static string Discount_SaldoCxc_Gen => @"UPDATE SAFACT SET CancelA = ISNULL(CancelA, 0) WHERE NumeroD = @NumeroD AND TipoFac = @TipoFac AND CodSucu = @CodSucu;";
        /// <summary>Credit sale: the document goes to the client's receivables.</summary>
        public static string CXC_Document => @"
INSERT INTO SAACXC (CodClie, NumeroD, TipoCxc, Monto, Saldo, FechaE, FechaV, CodUsua, Document)
SELECT CodClie, NumeroD, '10', MtoTotal, Credito, FechaE, FechaV, CodUsua, 'FACT ' + NumeroD FROM SAFACT WHERE NumeroD = @NumeroD AND TipoFac = @TipoFac AND CodSucu = @CodSucu;
";
        /// <summary>Copy of the sale into the POS table TaspFac ([cliente]/[client] are the generic client).</summary>
        public static string Detail_TaSpFac => @"
INSERT INTO TaspFac (CodSucu, TipoFac, NumeroD, CodClie, FechaE)
SELECT CodSucu, TipoFac, NumeroD, ISNULL(NULLIF(CodClie, ''), [cliente]), FechaE FROM SAFACT WHERE NumeroD = @NumeroD AND TipoFac = @TipoFac AND CodSucu = @CodSucu AND CodClie <> [client];
";
        /// <summary>
        /// One item line of the sale; SalesSAINTDAL.SaleDetailLine fills the #tokens. It replaces #2, #4, #6 and #8 before the
        /// two-digit tokens that start with them (#23, #40..#49, #60..#69, #80..), so only tokens that no earlier
        /// replacement cuts are used: #Z item, #Y name, #8 line, #6 line of the compound, #4 quantity, #2 price,
        /// #15 price in the other currency, #16 cost, #X date, #53..#59 descriptions, #71..#79 extra figures.
        /// </summary>
        public static string TranDetailBilling => @"
INSERT INTO SAITEMFAC (CodSucu, TipoFac, NumeroD, NroLinea, NroLineaC, CodItem, Descrip1, Cantidad, Precio, PrecioO, Costo, TotalItem, FechaE,
    Descrip2, Descrip3, Descrip4, Descrip5, Descrip6, Descrip7, CantBo, Caja, Volumen, Peso, PrecioMon, EsExist, Mesa, CodInst, Signo)
VALUES (@CodSucu, @TipoFac, @NumeroD, #8, #6, '#Z', '#Y', #4, #2, #15, #16, #4 * #2, '#X',
    '#54', '#55', '#56', '#57', '#58', '#59', #71, '#72', #73, #74, #75, #76, #78, #79, 1);
";
        public static string TranDetailBillingUpd => @"
UPDATE TaspItemFac SET Descrip = '@sItemName', NroLinea = @iLine, FechaAux = '@iDateAux', CodUbic = '@sIdWhouse', Cantidad = @iQtyPrimary, Precio = @iPrice,
    PrecioO = @iPriceOtherCurr, Costo = @iCost, EsServ = @iBService, EsUnid = @iIsUnit, Descto = @iDisRef, CodItem = '@sIdItem', Monto = @iAmount,
    MtoTax = @iTaxAmount, MtoTaxO = @iTaxAmountOtherCurr, EsExento = @iBExento, EsLote = @iBLote, EsSerial = @iBSerie
WHERE IdTransact = @iIdTransact AND Id = '@sId';
";
        public static string TranIpaVtaBegin => @"
INSERT INTO SAIPAVTA (CodSucu, TipoFac, NumeroD, CodTarj, Descrip, Monto, MontoNeto, FechaE, CodClie, TipoOper, EsPrueba, Pais, Moneda, EsActivo)
VALUES ('{BOFFICEID}', '{SALESTYPE}', '{SALEID}', '{OPERTYPE}', 'ANTICIPO', {AMOUNT}, {NETAMOUNT}, CONVERT(DATETIME, '{DATE}', 114), '{CLIENTID}', '{OPERTYPE}', {FLAGTEST}, '{COUNTRYID}', '{MONEYID}', {PRODID});
";
        public static string PostAdvcIpavta => TranIpaVtaBegin;
        /// <summary>Ends the payment batch SalesSAINTDAL.BillScripts appends after TranIpaVtaBegin and its values.</summary>
        public static string TranIpaVtaEnd => ";";
        /// <summary>One payment of the sale.</summary>
        public static string TranIpaVta => @"
INSERT INTO SAIPAVTA (CodSucu, TipoFac, NumeroD, TipoPag, CodTarj, Descrip, Monto, Propina, MtoTax, RetenT, Titular, NroCuenta, NroLote, Afiliado, Terminal,
    NroAprob, Refere, NroTraza, CodMone, MontoMEx, Factor, CodTaxs, MtoTaxO, FechaE)
VALUES (@CodSucu, @TipoFac, @NumeroD, {payType}, '{id}', '{name}', {amount}, {tip}, {iva}, {retenT}, '{name1}', '{account}', '{lotNumber}', '{affiliate}', '{terminal}',
    '{approved}', '{refere}', '{trace}', {idCurrency}, {originalAmount}, {factor}, '{codTaxs}', {taxAmount}, GETDATE());
";
        public static string TranTaxVta => @"
INSERT INTO SATAXVTA (CodSucu, TipoFac, NumeroD, CodTaxs, Monto, TGravable, MtoTax, EsReten)
VALUES (@CodSucu, @TipoFac, @NumeroD, '{taxsId}', {amount}, {taxable}, {taxAmount}, {isRet});
";
        public static string TranTaxItf => @"
INSERT INTO SATAXITF (CodSucu, TipoFac, NumeroD, NroLinea, CodItem, CodTaxs, Monto, TGravable, MtoTax)
VALUES (@CodSucu, @TipoFac, @NumeroD, @tranId, '@itemId', '@taxsId', @amount, @taxable, @taxAmount);
";
        public static string DtoItfInsert => @"
INSERT INTO SASEPRFAC (CodSucu, TipoFac, NumeroD, NroLinea, CodItem, NroSerial)
VALUES (@CodSucu, @TipoFac, @NumeroD, @NroLinea, @CodItem, '@dat1');
";
        public static string serialDeliveryNote => @"UPDATE SASERI SET Estado = 1 WHERE NroSerial = '@serial'";
        public static string serialDocEspera => @"UPDATE SASERI SET Estado = 2 WHERE NroSerial = '@serial'";
        public static string DiscountExist => @"
IF NOT EXISTS (SELECT 1 FROM TaspItemDiscount WHERE NumeroD = @NumeroD AND CodItem = '@item')
    INSERT INTO TaspItemDiscount (NumeroD, CodItem, Cantidad, EsPaquete) VALUES (@NumeroD, '@item', @qty, @isPackage);
";
        public static string TranInsertTaspItemFormula => @"
INSERT INTO TaspItemFormula (NumeroD, CodItem, CodItemPadre, Cantidad, TipoItem, EsPaquete, EsExistencia)
VALUES (@NumeroD, '@item', '@itemId', @qty, @itemType, @isPackage, @isExist);
";
        public static string Declare_DiscountForDoc => @"DECLARE @DesctoDoc DECIMAL(28, 4) = 0;";
        /// <summary>Adds one document discount (amount of type TipoNapcd) to @DesctoDoc.</summary>
        public static string DiscountForDocs => @"
SET @DesctoDoc = @DesctoDoc + amount;
INSERT INTO TaspDocDiscount (NumeroD, TipoDes, Monto) VALUES (@NumeroD, TipoNapcd, amount);
";
        public static string DiscountForDoc => @"INSERT INTO TaspDocDiscount (NumeroD, TipoDes, Monto) VALUES (@NumeroD, {idTypeDes}, {amount});";
        /// <summary>
        /// Frees an order sheet (TaSpSheet, InitSpSheet). SalesSAINTDAL.PostSalesV2 fills [BILLER]/[SHEET], SheetDAL fills
        /// {boffice}/{sheetServer}: the statement takes whichever pair was filled.
        /// </summary>
        public static string ResetSheetOrder => @"UPDATE TaSpSheet SET state = 0, numeroD = NULL
WHERE bOffice = CASE WHEN '{boffice}' LIKE '{%' THEN '[BILLER]' ELSE '{boffice}' END
  AND sheet = CASE WHEN '{sheetServer}' LIKE '{%' THEN '[SHEET]' ELSE '{sheetServer}' END";
        #endregion

        #region mini document (summary copy of a sale)
        /// <summary>
        /// Head of a mini invoice (spooler TPublic.Properties fills the @ tokens and appends TaspMiniFactDet lines);
        /// the DELETE takes the --x-- tokens SalesDAL.NonFiscalPrint fills and matches nothing when they are not filled.
        /// </summary>
        public static string TranMiniFact => @"
DELETE FROM TaspMiniFact WHERE NumeroD = '--sNumberDoc--' AND TipoFac = '--salesType--' AND CodSucu = '--bOffice--';
INSERT INTO TaspMiniFact (NumeroD, TipoFac, CodSucu, Monto, CodVend, MtoTax, Descrip, MtoTotal, MtoAbono, MtoPendiente, Status, FechaE)
VALUES ('@NumeroD', '@TipoFac', '@CodSucu', @Monto, '@CodVend', @MtoTax, '@Descrip', @MtoTotal, @MtoAbono, @MtoPendiente, @Status, '@Fecha');
";
        public static string TranMiniDetailFact => @"
INSERT INTO TaspMiniDetail (IdCierre, TipoOper, CodSucu, Registro, CodBarra, Cantidad, Monto)
VALUES ('#{_FECHA_CIERRE_}#', '#{_TIPO_OPERACION_}#', '#{_NRO_COMERCIO_}#', '#{_REGISTRO_}#', '#{_CODIGO_BARRA_}#',
    ISNULL(TRY_CONVERT(DECIMAL(28, 4), '#{_CANTIDAD_VENTA_}#'), 0), ISNULL(TRY_CONVERT(DECIMAL(28, 4), '#{_VALOR_VENTA_}#'), 0));
";
        public static string TranMiniPayment => @"
INSERT INTO TaspMiniPayment (IdCierre, TipoOper, CodSucu, FormaPago, Monto)
VALUES ('#{_FECHA_CIERRE_}#', '#{_TIPO_OPERACION_}#', '#{_NRO_COMERCIO_}#', '#{_FORMA_PAGO_}#', #{_MONTO_PAGADO_}#);
";
        #endregion

        #region printed documents pending in the ERP
        public static string TranTaSpPendFactTable => @"
IF OBJECT_ID('dbo.TFact_Pend_X_ActSAINT') IS NULL
    CREATE TABLE dbo.TFact_Pend_X_ActSAINT (NumeroD VARCHAR(20) NOT NULL, TipoFac VARCHAR(1) NOT NULL, CodSucu VARCHAR(5) NOT NULL,
        NumeroP VARCHAR(20) NULL, NumeroF VARCHAR(20) NULL, NumeroZ VARCHAR(20) NULL, FechaReg DATETIME NULL);
";
        public static string TranUpdateFactPend => @"
UPDATE f SET f.NumeroP = p.NumeroP, f.NumeroF = p.NumeroF, f.NumeroZ = p.NumeroZ
FROM SAFACT f INNER JOIN dbo.TFact_Pend_X_ActSAINT p ON p.NumeroD = f.NumeroD AND p.TipoFac = f.TipoFac AND p.CodSucu = f.CodSucu;
";
        public static string TranTaSpPendFactTableClean => @"IF OBJECT_ID('dbo.TFact_Pend_X_ActSAINT') IS NOT NULL DELETE FROM dbo.TFact_Pend_X_ActSAINT;";
        /// <summary>Moves the branch's next-number counter of the printed document type.</summary>
        public static string Update_AFACT => @"
UPDATE SACORRELSIS SET ValueInt = ValueInt + 1
WHERE CodSucu = '{CodSucu}' AND FieldName = CASE '{TipoFac}' WHEN 'A' THEN 'PrxFact' WHEN 'B' THEN 'PrxDevol' WHEN 'C' THEN 'PrxNotaE' WHEN 'D' THEN 'PrxDevNE' ELSE 'PrxDoc' END;
";
        public static string Delete_RPTCOLOMBIADISPATCH => @"IF OBJECT_ID('dbo.RPT_COLOMBIADISPATCH') IS NOT NULL DELETE FROM dbo.RPT_COLOMBIADISPATCH;";
        public static string Insert_RPTCOLOMBIADISPATCH => @"
IF OBJECT_ID('dbo.RPT_COLOMBIADISPATCH') IS NULL
    CREATE TABLE dbo.RPT_COLOMBIADISPATCH (IdRegistro VARCHAR(20), TipoCom VARCHAR(5), CodSucu VARCHAR(5));
INSERT INTO dbo.RPT_COLOMBIADISPATCH (IdRegistro, TipoCom, CodSucu) VALUES ('--idregistro--', '--tipocom--', '--bofiice--');
";
        #endregion

        #region spooler queues (local SQLite)
        public static string Update_Status_FactEnCola_By_Numero => @"UPDATE TFact_En_ColaV2 SET FechaReg = CURRENT_TIMESTAMP WHERE NumeroD = '{NumeroD}' AND TipoFac = '{TipoFac}' AND CodSucu = '{CodSucu}'";
        public static string Delete_Status_FactEnCola_By_Numero => @"DELETE FROM TFact_En_ColaV2 WHERE NumeroD = '{NumeroD}' AND TipoFac = '{TipoFac}' AND CodSucu = '{CodSucu}'";
        public static string Get_FactEnCola_By_Numero => @"SELECT * FROM TFact_En_ColaV2 ORDER BY Id LIMIT 1";
        public static string Sql_getDocsRetry => @"SELECT * FROM TblDocQueue ORDER BY dateReg";
        public static string Sql_DeleteDocsRetryQueue => @"DELETE FROM TblDocQueue WHERE idDoc = '%idItem%' AND docType = '%type%'";
        #endregion
    }
}
