namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// T-SQL of the restaurant jobs (Restaurant_BLL): environments (TaspRestEnvironment), tables
    /// (TaspRestTable, with their state and the document open on them), general settings and
    /// discount politics of a branch, the commands sent from a table and table transfers. The
    /// placeholders (@BUSSID, @TABLEID, ...) are filled by text replacement; GetTableDetail and
    /// DeleteTable by String.Format. Table states: 0 free, 1 open, 2 closed (to bill), 3 annulled.
    /// </summary>
    public static class Restaurant_SQL
    {
        #region environments
        public static string GetEnvironments => @"SELECT e.id, e.name, e.capacity, (SELECT COUNT(*) FROM TaspRestTable t WHERE t.idEnv = e.id AND ISNULL(t.isTemp, 0) = 0) AS amountTable, e.[user], e.status
                                                  FROM TaspRestEnvironment e WHERE e.bOffice = '@BOFFICE' ORDER BY e.id";
        public static string GetEnvironmentById => @"SELECT e.id, e.name, e.capacity, (SELECT COUNT(*) FROM TaspRestTable t WHERE t.idEnv = e.id AND ISNULL(t.isTemp, 0) = 0) AS amountTable, e.[user], e.status
                                                     FROM TaspRestEnvironment e WHERE e.id = @IDENV AND e.bOffice = '@BOFFICE'";
        public static string PostEnvironment => @"INSERT INTO TaspRestEnvironment (name, capacity, [user], status, bOffice) VALUES ('@NAME', @CAPACITY, '@USER', @STATUS, '@ZONEID');
                                                  DECLARE @idEnv INT = SCOPE_IDENTITY();";
        public static string PutEnvironment => @"UPDATE TaspRestEnvironment SET name = '@NAME', [user] = '@USER', status = @STATUS, capacity = @CAPACITY WHERE id = @IDENV;
                                                 DECLARE @idEnv INT = @IDENV;";
        #endregion

        #region tables
        /// <summary>Appended after PostEnvironment / PutEnvironment: one table of the environment (@idEnv).</summary>
        public static string PostTables => @"INSERT INTO TaspRestTable (idEnv, codTable, name, states, diners, coordX, coordY, capacity, [user], status, isTemp)
                                             VALUES (@idEnv, '@CODTBL', '@NAME', @STATES, @DINERS, @COORDX, @COORDY, @CAPACITY, '@USER', 1, @ISTEMP);";
        public static string PutTables => @"UPDATE TaspRestTable SET status = @STATUS, coordX = @COORDX, coordY = @COORDY, capacity = @CAPACITY, name = '@NAME' WHERE codTable = '@CODTBL' AND idEnv = @IDENV;";
        public static string DeleteTable => @"DELETE FROM TaspRestTable WHERE id = {0} AND states = 0";
        public static string GetTables => @"SELECT t.id, t.idEnv, e.name AS envName, t.codTable, t.name, t.states, t.diners, t.coordX, t.coordY, t.capacity, t.status, t.idDoc
                                            FROM TaspRestTable t INNER JOIN TaspRestEnvironment e ON e.id = t.idEnv WHERE (e.bOffice = '@BUSSID' OR '@BUSSID' LIKE '@%') ORDER BY t.idEnv, t.codTable";
        public static string GetTableDetail => @"SELECT t.*, e.name AS envName FROM TaspRestTable t INNER JOIN TaspRestEnvironment e ON e.id = t.idEnv WHERE e.bOffice = '{0}' AND t.id = {1}";
        /// <summary>Tables of the branch with their state; Restaurant_BLL may append its own WHERE, so the branch filter sits in the join.</summary>
        public static string GetTablesStatus => @"SELECT t.id, t.codTable, t.name, t.states, t.idDoc, t.userOpen, t.dateOpen FROM TaspRestTable t INNER JOIN TaspRestEnvironment e ON e.id = t.idEnv AND e.bOffice = '@BUSSID'";
        /// <summary>Tables with a document open on them and the amount sold so far.</summary>
        public static string GetSalesTables => @"SELECT t.id, t.codTable, t.name, t.idDoc, ISNULL(f.MtoTotal, 0) AS amount FROM TaspRestTable t INNER JOIN TaspRestEnvironment e ON e.id = t.idEnv
                                                 LEFT JOIN SAFACT f ON f.NumeroD = t.idDoc WHERE e.bOffice = '@BUSSID' AND t.states IN (1, 2) ORDER BY t.codTable";
        public static string OpenTable => @"UPDATE TaspRestTable SET states = 1, userOpen = '@USER', dateOpen = GETDATE() WHERE id = @TABLEID AND states IN (0, 2);
                                            INSERT INTO TaspRestTableLog (idTable, tableName, state, [user], bOffice, dateReg) VALUES (@TABLEID, '@TABLENAME', 1, '@USER', '@BUSSID', GETDATE());";
        public static string CloseTable => @"UPDATE TaspRestTable SET states = 2 WHERE id = @TABLEID;
                                             INSERT INTO TaspRestTableLog (idTable, tableName, state, [user], bOffice, dateReg) VALUES (@TABLEID, '@TABLENAME', 2, '@USER', '@BUSSID', GETDATE());";
        public static string AnullmentTable => @"UPDATE TaspRestTable SET states = 0, idDoc = NULL, userOpen = NULL, dateOpen = NULL WHERE id = @TABLEID;
                                                 INSERT INTO TaspRestTableLog (idTable, tableName, state, [user], bOffice, dateReg) VALUES (@TABLEID, '@TABLENAME', 3, '@USER', '@BUSSID', GETDATE());";
        public static string ReOpenTable => @"UPDATE TaspRestTable SET states = 1 WHERE id = @TABLEID AND states = 2;
                                              INSERT INTO TaspRestTableLog (idTable, tableName, state, [user], bOffice, dateReg) VALUES (@TABLEID, '@TABLENAME', 1, '@USER', '@BUSSID', GETDATE());";
        /// <summary>Joins a table to a master table: it takes the master's document and state.</summary>
        public static string PutTableMerge => @"UPDATE t SET t.masterTable = @MATERTABLE, t.idDoc = m.idDoc, t.states = @ENVSTATES, t.userOpen = '@USER' FROM TaspRestTable t INNER JOIN TaspRestTable m ON m.id = @MATERTABLE WHERE t.id = @IDTABLE;";
        /// <summary>Moves the document of a table to another free table.</summary>
        public static string PostTransferTable => @"
UPDATE n SET n.states = o.states, n.idDoc = o.idDoc, n.userOpen = o.userOpen, n.dateOpen = o.dateOpen FROM TaspRestTable n INNER JOIN TaspRestTable o ON o.id = @TABLEFORM WHERE n.id = @NEWTABLE AND n.states = 0;
UPDATE TaspRestTable SET states = 0, idDoc = NULL, userOpen = NULL, dateOpen = NULL WHERE id = @TABLEFORM AND @@ROWCOUNT > 0;
INSERT INTO TaspRestTransfer (tableFrom, tableTo, [user], stationId, bOffice, dateReg) VALUES (@TABLEFORM, @NEWTABLE, '@USER', '@STATION', '@BUSSID', GETDATE());
";
        /// <summary>A temporary table (delivery, bar) created for one document.</summary>
        public static string PostTableTemp => @"INSERT INTO TaspRestTable (idEnv, codTable, name, states, diners, capacity, [user], status, isTemp, idDoc, userOpen, dateOpen)
                                                VALUES (@ENVID, LEFT('@NAME', 5), '@NAME', 1, @DINERS, @DINERS, '@USER', 1, 1, NULL, '@USER', GETDATE());
                                                SELECT SCOPE_IDENTITY();";
        public static string PostSalesRest => @"UPDATE TaspRestTable SET idDoc = @NumeroD, states = 1 WHERE name = '[NOMBRE]' AND states IN (0, 1);";
        public static string PostCloseSalesRest => @"UPDATE TaspRestTable SET states = 0, idDoc = NULL, userOpen = NULL, dateOpen = NULL, masterTable = NULL WHERE idDoc = @NumeroD;";
        #endregion

        #region commands of a table
        public static string GetIdCurrenCommentCommand => @"SELECT ISNULL(MAX(id), 0) + 1 FROM TaspRestTableCommand";
        public static string PostTableCommand => @"INSERT INTO TaspRestTableCommand (idTable, idCommand, codUser, comment, dateReg) VALUES (@IDTABLE, @COMMANDID, '@CODUSR', '@COMMENT', GETDATE());";
        public static string GetTableCommand => @"SELECT c.idTable, c.idCommand, c.codUser, c.comment, c.dateReg FROM TaspRestTableCommand c INNER JOIN TaspRestTable t ON t.id = c.idTable
                                                  INNER JOIN TaspRestEnvironment e ON e.id = t.idEnv WHERE e.bOffice = '@BUSSID' AND t.codTable = '@CODTABLE' ORDER BY c.dateReg";
        public static string GetTableCommandV3 => @"SELECT h.* FROM TaspCommandHist h INNER JOIN TaspRestTable t ON t.codTable = h.codTable INNER JOIN TaspRestEnvironment e ON e.id = t.idEnv
                                                    WHERE e.bOffice = '@BUSSID' AND t.codTable = '@CODTABLE' AND h.numStage = t.idDoc ORDER BY h.dateReg";
        #endregion

        #region settings, politics and users
        public static string GetGeneralSettings => @"SELECT useServ, isExempt, nameServ, codServ, titleServ, typeDisc, useServDisc, percServDisc, tablePerWaiter, personalize, envDefault, logoutSec
                                                     FROM TaspRestSettings WHERE bOffice = '@BUSSID'";
        public static string PostSettingsGeneral => @"
DELETE FROM TaspRestSettings WHERE bOffice = '@BUSSID';
INSERT INTO TaspRestSettings (bOffice, useServ, isExempt, nameServ, codServ, titleServ, typeDisc, useServDisc, percServDisc, tablePerWaiter, personalize, envDefault, logoutSec)
VALUES ('@BUSSID', @USESERV, @EXEMPT, '@NAMESERV', '@CODSERV', '@TITLESERV', @TYPEDISC, @USESERVDISC, @PERCSERVDISC, @TABLEPERWAITER, @PERSONALIZE, @ENVDEFAULT, @LOGOUTSEC);
";
        /// <summary>Restaurant settings a login needs (LoginRestGeneralSettings).</summary>
        public static string GetLoginGeneralSettings => @"SELECT s.codServ AS codServRest, s.percServDisc AS perc, s.tablePerWaiter, s.personalize AS personalizeTable, s.envDefault AS defaultEnvironment, s.logoutSec
                                                          FROM TaspRestSettings s WHERE s.bOffice = '@BUSSID'";
        /// <summary>Politics payload (encrypted JSON) of the branch; UserDAL puts its branch in /*Key*/.</summary>
        public static string GetSettingsPolitics => @"SELECT TOP 1 payload FROM TaspRestPolitics WHERE bOffice IN ('@BUSSID', '/*Key*/') ORDER BY dateReg DESC";
        public static string PostSettingsPolitics => @"
DELETE FROM TaspRestPolitics WHERE bOffice = '@BUSSID' OR bOffice = '@BUSID';
INSERT INTO TaspRestPolitics (bOffice, payload, dateReg) VALUES ('@BUSSID', '@PAYLOAD', GETDATE());
";
        public static string GetRestUsers => @"SELECT UsRestCode, UsRestName, UsRestClai, Activ, RestPrinterL, RestPrinterR FROM spRestUser WHERE Activ = 1 ORDER BY UsRestName";
        #endregion
    }
}
