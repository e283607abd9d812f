namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Objects of the card payments through Sitef: configuration, receipt correlatives and transactions.</summary>
    public static class InitSitef
    {
        public static string TranIninitConfigSitef => @"IF OBJECT_ID('dbo.TaspSitefConfig') IS NULL
    CREATE TABLE dbo.TaspSitefConfig (id INT IDENTITY(1, 1) PRIMARY KEY, [key] NVARCHAR(MAX) NOT NULL, dateReg DATETIME NOT NULL DEFAULT (GETDATE()));
";
        /// <summary>The Sitef payment instrument (SATARJ) is created or activated.</summary>
        public static string TranInitSitef => @"IF NOT EXISTS (SELECT 1 FROM SATARJ WHERE CodTarj = 'SITEF')
    INSERT INTO SATARJ (CodTarj, Descrip, Activo) VALUES ('SITEF', 'TARJETA SITEF', 1);
ELSE
    UPDATE SATARJ SET Activo = 1 WHERE CodTarj = 'SITEF';
";
        public static string TranDesactiveSitefTarj => @"UPDATE SATARJ SET Activo = 0 WHERE CodTarj = 'SITEF';";
        public static string TranCreateTCorrelSitef => @"IF OBJECT_ID('dbo.TCorrelSitef') IS NULL
    CREATE TABLE dbo.TCorrelSitef (CodEsta VARCHAR(10) NOT NULL PRIMARY KEY, Correl BIGINT NOT NULL DEFAULT (0));
";
        public static string TranCreateTaspSitef => SitefQuery.TranInitSitef;
    }
}
