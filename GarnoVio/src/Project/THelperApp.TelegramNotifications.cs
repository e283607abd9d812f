namespace GarnoVio.Project
{
    /// <summary>
    /// T-SQL and texts of the Telegram notifications (TNotificationTG_BLL). The BLL fills the
    /// &lt;&lt;name&gt;&gt; marks with its values, or with a {n} mark for a value it sends as a
    /// parameter; the Create_ texts make the tables on first use.
    /// </summary>
    public static partial class THelperApp
    {
        #region Tables

        public static string Create_TaSpTgUser
        {
            get
            {
                return "IF OBJECT_ID(N'dbo.TaSpTgUser', N'U') IS NULL " +
                       "CREATE TABLE dbo.TaSpTgUser (id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, tg_userId NVARCHAR(100) NOT NULL, codUser NVARCHAR(20) NOT NULL, " +
                       "stationId NVARCHAR(60) NULL, token NVARCHAR(MAX) NULL, tokenPwrd NVARCHAR(MAX) NULL, inactive NVARCHAR(100) NULL, " +
                       "data1 NVARCHAR(MAX) NULL, data2 NVARCHAR(100) NULL, levelid INT NOT NULL DEFAULT(0), dateReg DATETIME NOT NULL DEFAULT(GETDATE())); " +
                       "IF OBJECT_ID(N'dbo.TaSpTgNotify', N'U') IS NULL " +
                       "CREATE TABLE dbo.TaSpTgNotify (nCode INT IDENTITY(1,1) NOT NULL PRIMARY KEY, uniqueSpId NVARCHAR(60) NULL, message NVARCHAR(MAX) NULL, " +
                       "widthJson NVARCHAR(MAX) NULL, Automatic BIT NULL, TotalUser INT NULL, msg NVARCHAR(MAX) NULL, dateReg DATETIME NOT NULL DEFAULT(GETDATE())); " +
                       "IF OBJECT_ID(N'dbo.TaSpTgHistoricalMessage', N'U') IS NULL " +
                       "CREATE TABLE dbo.TaSpTgHistoricalMessage (id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, tgid NVARCHAR(100) NULL, userId NVARCHAR(20) NULL, " +
                       "nroLot NVARCHAR(20) NULL, message NVARCHAR(MAX) NULL, boffice NVARCHAR(20) NULL, stageId NVARCHAR(60) NULL, dateReg DATETIME NOT NULL DEFAULT(GETDATE()));";
            }
        }

        public static string Create_TaSpTgPermissions
        {
            get
            {
                return "IF OBJECT_ID(N'dbo.TaSpTgPermissions', N'U') IS NULL " +
                       "CREATE TABLE dbo.TaSpTgPermissions (id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, userId NVARCHAR(20) NOT NULL, CodParm NVARCHAR(20) NOT NULL, " +
                       "modulo INT NOT NULL, parametro INT NOT NULL); " +
                       "IF OBJECT_ID(N'dbo.TaSpTgAuditPolitics', N'U') IS NULL " +
                       "CREATE TABLE dbo.TaSpTgAuditPolitics (id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, userId INT NOT NULL, [key] NVARCHAR(MAX) NULL); " +
                       "IF OBJECT_ID(N'dbo.TaSpTgGoalSendMessage', N'U') IS NULL " +
                       "CREATE TABLE dbo.TaSpTgGoalSendMessage (id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, idUserToken INT NOT NULL, descrip NVARCHAR(250) NULL, " +
                       "recurrency NVARCHAR(60) NULL, message NVARCHAR(MAX) NULL, [day] NVARCHAR(10) NULL, [week] NVARCHAR(10) NULL, [month] NVARCHAR(10) NULL, " +
                       "[year] NVARCHAR(10) NULL, sourceTable NVARCHAR(60) NULL, cod NVARCHAR(60) NULL, dateReg DATETIME NOT NULL DEFAULT(GETDATE()));";
            }
        }

        public static string Create_GarnoVio_Notify_Prod
        {
            get
            {
                return "IF OBJECT_ID(N'dbo.GarnoVio_Notify_Prod', N'U') IS NULL " +
                       "CREATE TABLE dbo.GarnoVio_Notify_Prod (id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, uniqueSpId NVARCHAR(60) NULL, message NVARCHAR(MAX) NULL, " +
                       "sent BIT NOT NULL DEFAULT(0), dateReg DATETIME NOT NULL DEFAULT(GETDATE()));";
            }
        }

        #endregion

        #region Users and permissions

        public static string Post_TaSpTgUser
        {
            get
            {
                return "INSERT INTO dbo.TaSpTgUser (tg_userId, codUser, stationId, token, tokenPwrd, inactive) " +
                       "VALUES ('<<tg_userId>>', '<<codUser>>', '<<stationId>>', '<<token>>', '<<tokenPwrd>>', '<<inactive>>');";
            }
        }

        public static string Get_Users
        {
            get { return "SELECT id, tg_userId AS userTG, token, data1, data2, levelid FROM dbo.TaSpTgUser ORDER BY id;"; }
        }

        public static string Get_UserDetail
        {
            get { return "SELECT tg_userId AS userTG, codUser, stationId FROM dbo.TaSpTgUser WHERE tg_userId = '<<tg_userId>>';"; }
        }

        /// <summary>The stored (encrypted) state of the user whose token is given.</summary>
        public static string Get_VerifyToken
        {
            get { return "SELECT TOP 1 data1 AS status FROM dbo.TaSpTgUser WHERE token = '<<token>>';"; }
        }

        public static string GetPermissonParm
        {
            get { return "SELECT CodParm AS codParm, modulo, parametro FROM dbo.TaSpTgPermissions WHERE userId = '<<userId>>' ORDER BY modulo, parametro;"; }
        }

        public static string Reset_Permissions
        {
            get { return "DELETE FROM dbo.TaSpTgPermissions WHERE userId = '<<userId>>'; "; }
        }

        public static string Post_Permissions
        {
            get { return "INSERT INTO dbo.TaSpTgPermissions (userId, CodParm, modulo, parametro) VALUES ('<<userId>>', '<<CodParm>>', <<modulo>>, <<parametro>>); "; }
        }

        /// <summary>A row when the requesting user holds the permission himself.</summary>
        public static string Get_OwnPermission
        {
            get
            {
                return "SELECT id FROM dbo.TaSpTgPermissions WHERE userId = '<<userId>>' AND CodParm = '<<CodParm>>' " +
                       "AND modulo = <<modulo>> AND parametro = <<parametro>>;";
            }
        }

        /// <summary>Registered users that hold the permission and have a Telegram chat.</summary>
        public static string Get_UsersAuthorize
        {
            get
            {
                return "SELECT U.id AS [user], U.data2 FROM dbo.TaSpTgUser U INNER JOIN dbo.TaSpTgPermissions P ON P.userId = U.codUser " +
                       "WHERE P.CodParm = '<<CodParm>>' AND P.modulo = <<modulo>> AND P.parametro = <<parametro>> AND U.data2 IS NOT NULL;";
            }
        }

        #endregion

        #region Authorization requests

        /// <summary>Registers the request and returns its number (nCode).</summary>
        public static string Post_TaSpTgNotify
        {
            get
            {
                return "INSERT INTO dbo.TaSpTgNotify (uniqueSpId, message, widthJson) VALUES ('<<uniqueSpId>>', '<<message>>', '<<widthJson>>'); " +
                       "SELECT CAST(SCOPE_IDENTITY() AS INT) AS nCode;";
            }
        }

        /// <summary>The answer of a request, once the notification service has written it.</summary>
        public static string Get_NotifyHistory
        {
            get { return "SELECT Automatic, TotalUser, msg FROM dbo.TaSpTgNotify WHERE nCode = <<nCode>> AND Automatic IS NOT NULL;"; }
        }

        public static string SaveHistoricalTranMessage
        {
            get
            {
                return "INSERT INTO dbo.TaSpTgHistoricalMessage (tgid, userId, nroLot, message, boffice, stageId) " +
                       "VALUES ('<<tgid>>', '<<userId>>', '<<nroLot>>', '<<message>>', '<<boffice>>', '<<stageId>>');";
            }
        }

        /// <summary>Password of the notification API (setting "NotificationPwd").</summary>
        public static string Get_LinPwd
        {
            get { return GetAppsetting("NotificationPwd"); }
        }

        #endregion

        #region Audit policies

        public static string GETTaspTgAuditPolitics
        {
            get { return "SELECT TOP 1 CONVERT(NVARCHAR(20), id) AS id, [key] FROM dbo.TaSpTgAuditPolitics WHERE userId = <<userId>> ORDER BY id DESC;"; }
        }

        public static string GETTaspTgAuditPoliticsAll
        {
            get { return "SELECT CONVERT(NVARCHAR(20), id) AS id, [key] FROM dbo.TaSpTgAuditPolitics ORDER BY id;"; }
        }

        #endregion

        #region Goals

        /// <summary>Names of the goal kinds the notifications offer.</summary>
        public static string Get_TaSpTgGoalsGeneral_Amount { get { return "Meta general por monto"; } }
        public static string Get_TaSpTgGoals_General_transacctions { get { return "Meta general por transacciones"; } }
        public static string Get_TaSpTgGoals_General_units { get { return "Meta general por unidades"; } }
        public static string Post_TaSpTgGoals_Customer { get { return "Meta por cliente"; } }
        public static string Post_TaSpTgGoals_Seller { get { return "Meta por vendedor"; } }
        public static string Post_TaSpTgGoals_Category { get { return "Meta por categoría"; } }

        private const string GoalsGeneralColumns = "SELECT G.id, G.idUserToken, G.descrip, U.data2, CONVERT(NVARCHAR(40), G.goal) AS goal, G.goalCurrency, G.recurrency, " +
                                                   "G.[day], G.[week], G.[month], G.[year] ";

        /// <summary>Reached general goals (amount, transactions, units) not yet notified.</summary>
        public static string GetTaspTgGoals_General_Amount
        {
            get { return GoalsGeneralColumns + "FROM dbo.TaSpTgGoalsGeneral G INNER JOIN dbo.TaSpTgUser U ON U.id = G.idUserToken WHERE G.goalType = 1 AND G.reached = 1 AND G.sent = 0 "; }
        }

        public static string GetTaspTgGoals_General_transacctions
        {
            get { return "UNION ALL " + GoalsGeneralColumns + "FROM dbo.TaSpTgGoalsGeneral G INNER JOIN dbo.TaSpTgUser U ON U.id = G.idUserToken WHERE G.goalType = 2 AND G.reached = 1 AND G.sent = 0 "; }
        }

        public static string GetTaspTgGoals_General_units
        {
            get { return "UNION ALL " + GoalsGeneralColumns + "FROM dbo.TaSpTgGoalsGeneral G INNER JOIN dbo.TaSpTgUser U ON U.id = G.idUserToken WHERE G.goalType = 3 AND G.reached = 1 AND G.sent = 0;"; }
        }

        private static string GoalsByCode(string sTable, string sColumn)
        {
            return "SELECT G.id, G.idUserToken, G.descrip, G." + sColumn + " AS cod, G.descripMaster, U.data2, CONVERT(NVARCHAR(40), G.goal) AS goal, G.goalCurrency, " +
                   "G.recurrency, G.[day], G.[week], G.[month], G.[year] FROM dbo." + sTable + " G INNER JOIN dbo.TaSpTgUser U ON U.id = G.idUserToken " +
                   "WHERE G.reached = 1 AND G.sent = 0;";
        }

        public static string GetTaspTgGoals_Customer { get { return GoalsByCode("TaSpTgGoalsCust", "codCust"); } }
        public static string GetTaspTgGoals_Seller { get { return GoalsByCode("TaSpTgGoalsSel", "codSel"); } }
        public static string GetTaspTgGoals_Category { get { return GoalsByCode("TaSpTgGoalsCategory", "codCategory"); } }
        public static string GetTaspTgGoals_Item { get { return GoalsByCode("TaSpTgGoalsItem", "codItem"); } }
        public static string GetTaspTgGoals_Serv { get { return GoalsByCode("TaSpTgGoalsServ", "codServ"); } }

        /// <summary>Records the message of a reached general goal and returns its id.</summary>
        public static string GetStatusTaSPGoalSendMessage
        {
            get
            {
                return "INSERT INTO dbo.TaSpTgGoalSendMessage (idUserToken, descrip, recurrency, message, [day], [week], [month], [year], sourceTable) " +
                       "VALUES (<<userId>>, '<<descrip>>', '<<recurrency>>', '<<message>>', '<<day>>', '<<week>>', '<<month>>', '<<year>>', 'TaSpTgGoalsGeneral'); " +
                       "SELECT CAST(SCOPE_IDENTITY() AS INT);";
            }
        }

        /// <summary>Marks a reached goal of a customer, seller, category, item or service as sent,
        /// records its message and returns the message id.</summary>
        public static string GetStatusTaSPGoalSendMessageColumn
        {
            get
            {
                return "UPDATE dbo.<<Table>> SET sent = 1 WHERE <<Column>> = '<<codigo>>' AND idUserToken = <<userId>> AND descrip = '<<descrip>>' " +
                       "AND recurrency = '<<recurrency>>' AND [day] = '<<day>>' AND [week] = '<<week>>' AND [month] = '<<month>>' AND [year] = '<<year>>'; " +
                       "INSERT INTO dbo.TaSpTgGoalSendMessage (idUserToken, descrip, recurrency, message, [day], [week], [month], [year], sourceTable, cod) " +
                       "VALUES (<<userId>>, '<<descrip>>', '<<recurrency>>', '<<message>>', '<<day>>', '<<week>>', '<<month>>', '<<year>>', '<<Table>>', '<<codigo>>'); " +
                       "SELECT CAST(SCOPE_IDENTITY() AS INT);";
            }
        }

        /// <summary>Marks a reached general goal as sent.</summary>
        public static string UpdateStatusTaSPGoalSendMessage
        {
            get
            {
                return "UPDATE dbo.TaSpTgGoalsGeneral SET sent = 1 WHERE idUserToken = <<userId>> AND descrip = '<<descrip>>' AND recurrency = '<<recurrency>>' " +
                       "AND [day] = '<<day>>' AND [week] = '<<week>>' AND [month] = '<<month>>' AND [year] = '<<year>>';";
            }
        }

        #endregion
    }
}
