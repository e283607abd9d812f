namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// T-SQL of the POS permissions per user level (PermissonDAL): one row per level and module in
    /// TaSpPermissonSp with the permissions as encrypted JSON in [key]. Placeholders: @@Id (level),
    /// @@Module / @@ArgCon (module), @@PermissonSP (encrypted JSON) — the values of Argument.Argument.
    /// </summary>
    public static class PermissonQuery
    {
        public static string DeclareInsertPermisson => @"IF OBJECT_ID('dbo.TaSpPermissonSp') IS NULL
                                                             CREATE TABLE dbo.TaSpPermissonSp (id VARCHAR(10) NOT NULL, module VARCHAR(50) NOT NULL, [key] NVARCHAR(MAX) NULL, CONSTRAINT PK_TaSpPermissonSp PRIMARY KEY (id, module));";
        public static string GetLevels => @"SELECT CONVERT(VARCHAR(10), Lvl) AS id, Name AS name FROM TaSplevel ORDER BY Lvl";
        /// <summary>Permissions of every level for one module (@@ArgCon).</summary>
        public static string GetPermissonV2 => @"SELECT p.id, ISNULL(l.Name, p.id) AS name, p.[key] FROM TaSpPermissonSp p LEFT JOIN TaSplevel l ON CONVERT(VARCHAR(10), l.Lvl) = p.id
                                                 WHERE p.module = '@@ArgCon' ORDER BY p.id";
        /// <summary>Default permissions of a level for a module, written only when the level has none.</summary>
        public static string InsertPermisson => @"IF NOT EXISTS (SELECT 1 FROM TaSpPermissonSp WHERE id = '@@Id' AND module = '@@ArgCon')
                                                      INSERT INTO TaSpPermissonSp (id, module, [key]) VALUES ('@@Id', '@@ArgCon', '@@PermissonSP');";
        public static string PutPermissonSp => @"UPDATE TaSpPermissonSp SET [key] = '@@PermissonSP' WHERE id = '@@Id' AND module = '@@Module';
                                                 IF @@ROWCOUNT = 0 INSERT INTO TaSpPermissonSp (id, module, [key]) VALUES ('@@Id', '@@Module', '@@PermissonSP');";
    }
}
