namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// T-SQL of the restaurant commands (kitchen/bar tickets): the command definitions TaspCommand /
    /// TaspCommandDet (id, name, type and the encrypted JSON in [key]), the commands sent
    /// (TaspCommandHist / TaspCommandDetHist) and the print queue. Placeholders are filled by the
    /// callers (CommandDAL) with values whose quotes they have doubled.
    /// </summary>
    public static class CommandQuery
    {
        #region command definitions
        public static string GetCommandData => @"SELECT id, [key] FROM TaspCommand ORDER BY id";
        public static string GetCommandKey => @"SELECT CONVERT(VARCHAR(20), id) AS id, [key] FROM TaspCommand ORDER BY id";
        /// <summary>Command with its categories and items (@idCommand).</summary>
        public static string GetCommandHead => @"SELECT id, name, [key] FROM TaspCommand WHERE id = @idCommand";
        public static string GetCommandDetail => @"SELECT idCommandDet, idCommand, id, type, [key] FROM TaspCommandDet WHERE idCommand = @idCommand ORDER BY type, id";
        /// <summary>Whether the category (#MenuID#) is in the command #CommandID# (catalogue lines, type 1); column Existe.</summary>
        public static string ExistInCat => @"SELECT COUNT(*) AS Existe FROM TaspCommandDet d WHERE d.idCommand = #CommandID# AND d.type = 1 AND d.id = '#MenuID#'";
        /// <summary>Whether the item (#ItemId#) is in the command #CommandID# (item lines, any other type); column Existe. The caller's #TraComType# (the item's service flag) does not change the answer.</summary>
        public static string ExistInItem => @"SELECT COUNT(*) AS Existe FROM TaspCommandDet d WHERE d.idCommand = #CommandID# AND d.type <> 1 AND d.id = '#ItemId#' /* #TraComType# */";
        /// <summary>Number of commands of a restaurant ({2}) and type ({3}) in the two active statuses ({0}, {1}).</summary>
        public static string iSCommandExist => @"SELECT COUNT(*) FROM TaspCommandHist WHERE status IN ('{0}', '{1}') AND ISNULL(CONVERT(VARCHAR(20), idRestaurant), '{2}') = '{2}' /* {3} */";
        /// <summary>All command definitions (id, name); CommandDAL.Saving lists them.</summary>
        public static string GetCommand => @"SELECT id, name FROM TaspCommand ORDER BY id";
        /// <summary>Creates or updates a command; returns its id.</summary>
        public static string PostPutCommand => @"
IF EXISTS (SELECT 1 FROM TaspCommand WHERE id = #ID#)
    UPDATE TaspCommand SET name = '#NOMBRE#', [key] = '#JSON#' WHERE id = #ID#;
ELSE
    INSERT INTO TaspCommand (name, [key]) VALUES ('#NOMBRE#', '#JSON#');
SELECT ISNULL((SELECT id FROM TaspCommand WHERE id = #ID#), SCOPE_IDENTITY());
";
        /// <summary>Heads of the detail batch: they clear the command's categories (type 1, as CommandDAL.Saving writes catalogue lines) or items (other types) before they are written again.</summary>
        public static string PostPutCommandDetailDeclareCat => @"DECLARE @idCommand INT = #IDCOMA#; DELETE FROM TaspCommandDet WHERE idCommand = @idCommand AND type = 1;";
        public static string PostPutCommandDetailDeclareItem => @"DECLARE @idCommand INT = #IDCOMA#; DELETE FROM TaspCommandDet WHERE idCommand = @idCommand AND type <> 1;";
        /// <summary>One line of the command: #ID# the category or item, #TYPE# its type.</summary>
        public static string PostPutCommandDetail => @"INSERT INTO TaspCommandDet (idCommand, id, type) VALUES (@idCommand, '#ID#', #TYPE#);";
        /// <summary>Run after the detail batch: a command id may stand only once per item and type.</summary>
        public static string QueryUniqueCommand => @"WITH d AS (SELECT ROW_NUMBER() OVER (PARTITION BY id, type ORDER BY idCommandDet DESC) AS n FROM TaspCommandDet) DELETE FROM d WHERE n > 1;";
        public static string PutCommandDETHIST => @"UPDATE TaspCommandDetHist SET [key] = '#JSON#' WHERE idCommandDet = #IDCOMMANDDET# AND id = #IDHIST#;";
        #endregion

        #region commands sent (history)
        public static string TranInsertTaspCommand_Hist => @"
INSERT INTO TaspCommandHist (numberCommand, typeDoc, idCommand, codServ, observation, client, clientName, userId, sellerId, stageId, codTable, commandName, canceled, status, dateReg)
VALUES ('@NUMBER_COMMAND', '@typeDoc', @ID_COMMAND, '@cod_serv', '@COMMAND_OBSERVATION', '@CLIENTE', '@CLIENTE_NAME', '@USER_ID', '@SELLER_ID', '@STAGE_ID', '@CODE_TABLE', '@COMMAND_NAME', @CANCELED, 'ACEPTADOPOROPERADOR', GETDATE());
SET @idHist = SCOPE_IDENTITY();
";
        /// <summary>Variables of the command batch: station address, waiter, currency and title of the sale.</summary>
        public static string TranInsertTaspCommandDet_HistDeclare => @"DECLARE @idHist INT, @station VARCHAR(50) = '@idDecla', @waiter VARCHAR(60) = '@muneda', @currency VARCHAR(10) = '@TITLE_ID', @title VARCHAR(60) = '@TITLE_DE_VENTA';";
        public static string TranInsertTaspCommandDet_Hist => @"
INSERT INTO TaspCommandDetHist (idHist, itemId, storageId, itemName, observation, qty, unity, line, lineC, extraLine, without, isVoid, isVoidOrReturn)
VALUES (@idHist, '{itemId}', '{storageId}', '{itemName}', '{Observation}', {qty}, '{unity}', {line}, {lineC}, '{extraLine}', {without}, {void}, [isVoidOrReturn]);
";
        public static string TranInsertTaspCommandDet_HistV2Header => @"DECLARE @idHist INT, @numSheet VARCHAR(20);";
        public static string InsertTaSpCommandHistV2 => @"
SET @numSheet = '{ns}';
INSERT INTO TaspCommandHist (numberCommand, typeDoc, codSeller, clientName, sellerName, numStage, codServ, observation, userId, sellerId, stageId, codTable, familyId, userName, status, dateReg)
VALUES ('{ns}', '{type}', '{sql_codSeller}', '{sql_nameClient}', '{sql_nameSeller}', '{numStageTable}', '{clientId}', '{observation}', '{UserId}', '{sellerId}', '{groupId}', '{subGroupId}', {familyId}, '{userName}', 'ACEPTADOPOROPERADOR', GETDATE());
SET @idHist = SCOPE_IDENTITY();
";
        public static string InsertTaSpCommandHistItems_V2 => @"
INSERT INTO TaspCommandDetHist (idHist, numSheet, itemId, groupId, subGroupId, codIva, alcItem, montoIcbPer, icbPer, discountState, discountType, discount, extraLine, subFamilyId)
VALUES (@idHist, '{ns}', '{codProducto}', '{codLinea}', {codAcompaña}, '{codIva}', '{alcProducto}', {montoIcbper}, {icbPer}, '{porcDesc}', '{idDesc}', {SumDesc}, '{tipolinea}', {codSubFamilia});
";
        /// <summary>
        /// One line of a command print (CommandDAL.Reprint CommandExec): {mod1} is the command print id, which also
        /// finds the command it belongs to, {idmod2} the line, {tableid} the restaurant table.
        /// </summary>
        public static string InsertTaSpCommandDetHistV2 => @"
INSERT INTO TaspCommandDetHist (idHist, itemId, itemName, observation, storageId, cost, price, qty, unity, isUnit, lineFormula, lineC, extraLine, subGroupId, without)
VALUES ((SELECT TOP 1 h.id FROM TaspCommandHist h WHERE h.printId = '{mod1}' ORDER BY h.id DESC), '{itemid}', '{itemname}', '{comment}', '{storageid}', {cost}, {price}, {quantity}, '{unity}', {isunit}, {mod1}, {idmod2}, '{extraline}', {tableid}, 0);
";
        /// <summary>Order codes of the sheet, kept for the packing list.</summary>
        public static string codigos_Pedidos => @"DECLARE @codes VARCHAR(MAX) = (SELECT STRING_AGG(CONVERT(VARCHAR(20), id), ',') FROM TaspCommandHist WHERE numberCommand = @numSheet);";
        /// <summary>Ends the order batch of CommandDAL.SendToPrinter: stores the packing list and returns the order with its lines as JSON (column JsonPedido, the first result of the batch).</summary>
        public static string UpdatePackingListinTaSpCommandHistV2 => @"UPDATE TaspCommandHist SET packingList = @codes WHERE id = @idHist;
SELECT (SELECT h.*, (SELECT d.* FROM TaspCommandDetHist d WHERE d.idHist = h.id FOR JSON PATH) AS items FROM TaspCommandHist h WHERE h.id = @idHist FOR JSON PATH, WITHOUT_ARRAY_WRAPPER) AS JsonPedido;";
        public static string InsertRTPPRINTERCOMMANDV2 => @"INSERT INTO RPT_PRINTERCOMMAND (numStage, sheetJson, codStage, dateReg) VALUES ('{numStage}', '{numsheet}', {codStage}, GETDATE());";
        /// <summary>Commands (id and encrypted JSON) with lines sent under a print ({commandprintid}); CommandDAL.Reprint reads them as GetGenericKeyI.</summary>
        public static string GetCommandActive => @"SELECT c.id, c.[key] FROM TaspCommand c
                                                   WHERE EXISTS (SELECT 1 FROM TaspCommandHist h WHERE h.idCommand = c.id AND h.printId = '{commandprintid}')";
        /// <summary>Sent commands of a command definition ({commandid}), newest last.</summary>
        public static string GetCommandActiveHist => @"SELECT h.id, h.commandName AS name FROM TaspCommandHist h WHERE h.idCommand = {commandid} ORDER BY h.dateReg";
        public static string TranInfoCommand => @"SELECT h.*, d.* FROM TaspCommandHist h INNER JOIN TaspCommandDetHist d ON d.idHist = h.id WHERE h.codServ = '@codServiceRest' ORDER BY h.id, d.line";
        /// <summary>Order of a sale document ({NumFac}): head (UserName, SellerId, ClientName, StageId first) and lines.</summary>
        public static string TranInfoCommandV2 => @"SELECT h.userName AS UserName, h.codSeller AS SellerId, h.clientName AS ClientName, ISNULL(h.familyId, 0) AS StageId, h.* FROM TaspCommandHist h WHERE h.numStage = '{NumFac}';
                                                    SELECT d.* FROM TaspCommandDetHist d INNER JOIN TaspCommandHist h ON h.id = d.idHist WHERE h.numStage = '{NumFac}' ORDER BY d.line;";
        #endregion

        #region digital command screen and print queue
        public static string HeadQueryCommandDigital => @"DECLARE @commands TABLE (id INT);";
        public static string GetCommandDigitalPrinterWithEnvironment => @"INSERT INTO @commands SELECT h.id FROM TaspCommandHist h INNER JOIN spRestTable t ON t.RestTable = h.codTable WHERE h.status <> 'DESPACHADO' AND t.CodRestEnv = ";
        public static string GetCommandDigitalPrinter => @"INSERT INTO @commands SELECT h.id FROM TaspCommandHist h WHERE h.status <> 'DESPACHADO';";
        public static string GetCommandDigital_Det => @"SELECT d.* FROM TaspCommandDetHist d WHERE d.idHist IN (SELECT id FROM @commands) ORDER BY d.idHist, d.line;";
        public static string GetCommandDigital => @"SELECT h.* FROM TaspCommandHist h WHERE h.id IN (SELECT id FROM @commands) ORDER BY h.dateReg;";
        public static string PutHead => @"UPDATE TaspCommandHist SET status = 'DESPACHADO' WHERE idCommand = @idCommand AND id = @idHead;";
        public static string PutCommandHist_Det => @"UPDATE TaspCommandDetHist SET isDispatched = 1 WHERE id = @idDet;";
        public static string VerificateCommandHist => @"UPDATE h SET h.status = 'DESPACHADO' FROM TaspCommandHist h WHERE NOT EXISTS (SELECT 1 FROM TaspCommandDetHist d WHERE d.idHist = h.id AND ISNULL(d.isDispatched, 0) = 0);";
        /// <summary>
        /// Marks a command print as done. PelvavexPOS CommandDAL fills @TranPrint and @IdCommand, SimplitPOS
        /// CommandDAL.Saving fills #TranPrintId# and #CommandId#: the statement takes whichever pair was filled.
        /// </summary>
        public static string ConfirmPrint => @"UPDATE TaspCommandHist SET printed = 1
WHERE printId = CASE WHEN '#TranPrintId#' LIKE '#%' THEN '@TranPrint' ELSE '#TranPrintId#' END
  AND idCommand = TRY_CONVERT(INT, CASE WHEN '#CommandId#' LIKE '#%' THEN '@IdCommand' ELSE '#CommandId#' END);";
        #endregion
    }
}
