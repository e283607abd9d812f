namespace GarnoVio.Project
{
    /// <summary>
    /// T-SQL of the POS users kept in the ERP table TblUser (SimplitPOS UserDAL, PelvavexPOS
    /// LoginDAL). The password is kept in three pieces (FsCate1..3 = SData1..3) written and read
    /// by the DALs; the DALs fill the /*name*/ marks (and @sUsuario in LoginDAL) with their values.
    /// </summary>
    public static partial class THelperApp
    {
        /// <summary>The user id: /*id*/ when UserDAL filled it, else @sUsuario (LoginDAL).</summary>
        private const string UserIdExpr = "CASE WHEN '/*id*/' <> '/' + '*id*/' THEN '/*id*/' ELSE '@sUsuario' END";

        /// <summary>Columns of the restaurant users (politics, PIN, active) and of the saint level and branch, added on first use.</summary>
        private const string UserRestColumns =
            "IF COL_LENGTH('TblUser', 'FsPolRest') IS NULL ALTER TABLE TblUser ADD FsPolRest NVARCHAR(MAX) NULL; " +
            "IF COL_LENGTH('TblUser', 'FsPIN') IS NULL ALTER TABLE TblUser ADD FsPIN NVARCHAR(MAX) NULL; " +
            "IF COL_LENGTH('TblUser', 'FlActive') IS NULL ALTER TABLE TblUser ADD FlActive BIT NOT NULL DEFAULT(1); " +
            "IF COL_LENGTH('TblUser', 'FsKey') IS NULL ALTER TABLE TblUser ADD FsKey NVARCHAR(MAX) NULL; " +
            "IF COL_LENGTH('TblUser', 'FsCodSucu') IS NULL ALTER TABLE TblUser ADD FsCodSucu VARCHAR(10) NULL; ";

        private const string UserColumns = "IdUsua AS Id, FsNomUsua AS name, FsEmail AS email, FsTelf AS phone, FsMCSAK AS sellerId, FiContl AS TipoUser, " +
                                           "ISNULL(FlActive, 1) AS Active, FsPIN AS PIN, FsPolRest AS Politics, FsKey AS [Key], FsCodSucu AS CodSucu";

        /// <summary>The three password pieces of a user: one table with SData1..3, then SData2 and SData3 alone.</summary>
        public static string GetUserData
        {
            get
            {
                return $"SELECT IdUsua AS Id, FsCate1 AS SData1, FsCate2 AS SData2, FsCate3 AS SData3 FROM TblUser WHERE CAST(IdUsua AS VARCHAR(20)) = {UserIdExpr}; " +
                       $"SELECT IdUsua AS Id, FsCate2 AS SData2 FROM TblUser WHERE CAST(IdUsua AS VARCHAR(20)) = {UserIdExpr}; " +
                       $"SELECT IdUsua AS Id, FsCate3 AS SData3 FROM TblUser WHERE CAST(IdUsua AS VARCHAR(20)) = {UserIdExpr};";
            }
        }

        /// <summary>First password piece of the user whose quoted id the caller appends.</summary>
        public static string GetPasswordSaintData
        {
            get { return "SELECT TOP 1 FsCate1 FROM TblUser WHERE CAST(IdUsua AS VARCHAR(20)) = "; }
        }

        /// <summary>Creates or updates a user; declares @UserId for the restaurant part that may follow.</summary>
        public static string PostUser
        {
            get
            {
                return UserRestColumns + "DECLARE @UserId VARCHAR(20) = '/*id*/'; " +
                       "IF EXISTS (SELECT 1 FROM TblUser WHERE CAST(IdUsua AS VARCHAR(20)) = @UserId) " +
                       "UPDATE TblUser SET FsNomUsua = '/*name*/', FsEmail = '/*email*/', FsTelf = '/*phone*/', FsMCSAK = '/*mcsAppKey*/', " +
                       "FsCate1 = '/*SData1*/', FsCate2 = '/*SData2*/', FsCate3 = '/*SData3*/', FiContl = /*sTipoUser*/, FsKey = '/*Key*/', FsCodSucu = '/*BOf*/' WHERE CAST(IdUsua AS VARCHAR(20)) = @UserId; " +
                       "ELSE INSERT INTO TblUser (IdUsua, FsNomUsua, FsEmail, FsTelf, FsMCSAK, FsCate1, FsCate2, FsCate3, FiContl, FlTUser, FsKey, FsCodSucu) " +
                       "VALUES (@UserId, '/*name*/', '/*email*/', '/*phone*/', '/*mcsAppKey*/', '/*SData1*/', '/*SData2*/', '/*SData3*/', /*sTipoUser*/, 0, '/*Key*/', '/*BOf*/'); ";
            }
        }

        /// <summary>Same as PostUser; the restaurant politics follow in PostUserPoliticsRest.</summary>
        public static string PostUserRest
        {
            get { return PostUser; }
        }

        public static string PostUserPoliticsRest
        {
            get
            {
                return "UPDATE TblUser SET FsPolRest = '/*Key*/', FiContl = /*Type*/, FlActive = /*active*/ WHERE CAST(IdUsua AS VARCHAR(20)) = @UserId; ";
            }
        }

        /// <summary>5 when the user exists and the password rebuilt from its pieces matches /*pass*/, else 0.</summary>
        public static string UserLogin
        {
            get
            {
                return "SELECT CASE WHEN EXISTS (SELECT 1 FROM TblUser WHERE CAST(IdUsua AS VARCHAR(20)) = '/*id*/' AND " +
                       "UPPER(RTRIM(SUBSTRING(FsCate3, 1, 1) + SUBSTRING(FsCate1, 2, 1) + SUBSTRING(FsCate2, 3, 1) + SUBSTRING(FsCate3, 4, 1) + SUBSTRING(FsCate1, 5, 1) + " +
                       "SUBSTRING(FsCate3, 6, 1) + SUBSTRING(FsCate3, 7, 1) + SUBSTRING(FsCate2, 8, 1) + SUBSTRING(FsCate2, 9, 1) + SUBSTRING(FsCate3, 10, 1))) = UPPER('/*pass*/')) " +
                       "THEN 5 ELSE 0 END;";
            }
        }

        public static string GetUserIdName
        {
            get { return "SELECT CAST(IdUsua AS VARCHAR(20)) AS id, FsNomUsua AS name FROM TblUser WHERE LEFT(FsNomUsua, 3) <> 'DEL' ORDER BY FsNomUsua;"; }
        }

        /// <summary>The restaurant users (with their PIN and politics).</summary>
        public static string GetUserRest
        {
            get { return UserRestColumns + $"SELECT {UserColumns} FROM TblUser WHERE LEFT(FsNomUsua, 3) <> 'DEL' ORDER BY IdUsua;"; }
        }

        /// <summary>The users that have a PIN.</summary>
        public static string GetUserToVerificatePIN
        {
            get { return UserRestColumns + $"SELECT {UserColumns} FROM TblUser WHERE FsPIN IS NOT NULL AND LEFT(FsNomUsua, 3) <> 'DEL';"; }
        }

        public static string VerificatePIN
        {
            get { return UserRestColumns + "SELECT CAST(IdUsua AS VARCHAR(20)) AS id, FsNomUsua AS name, FsPIN AS PIN FROM TblUser WHERE FsPIN IS NOT NULL;"; }
        }

        /// <summary>The user types and the interfaces a restaurant user can be given.</summary>
        public static string GetPoliticsData
        {
            get
            {
                return "SELECT Id, Descrip FROM (VALUES (0, 'Administrador'), (1, 'Vendedor'), (2, 'Cajero')) AS T(Id, Descrip); " +
                       "SELECT Id, Descrip FROM (VALUES (1, 'POS'), (2, 'Restaurante')) AS I(Id, Descrip);";
            }
        }
    }
}
