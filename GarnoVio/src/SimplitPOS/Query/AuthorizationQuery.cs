namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Supervisor authorizations of a document (AuthorizationDAL): TaSpAuthorization by document and type.</summary>
    public static class AuthorizationQuery
    {
        public static string GetAuth => @"SELECT id, facType, codUsu, valid, dateReg FROM TaSpAuthorization WHERE id = '@@idfac' AND facType = '@@tipofac'";
        public static string TranPostAuth => @"
IF OBJECT_ID('dbo.TaSpAuthorization') IS NULL
    CREATE TABLE dbo.TaSpAuthorization (id VARCHAR(20) NOT NULL, facType VARCHAR(5) NOT NULL, codUsu VARCHAR(20) NULL, valid VARCHAR(10) NULL, dateReg DATETIME NOT NULL DEFAULT (GETDATE()),
        CONSTRAINT PK_TaSpAuthorization PRIMARY KEY (id, facType));
DELETE FROM TaSpAuthorization WHERE id = '@@id' AND facType = '@@tipofac';
INSERT INTO TaSpAuthorization (id, facType, codUsu, valid) VALUES ('@@id', '@@tipofac', '@@codusu', '@@valid');
";
    }
}
