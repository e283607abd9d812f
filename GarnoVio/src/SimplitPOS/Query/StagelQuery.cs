namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Stages (delivery routes / counters) of the branch (StageDAL).</summary>
    public static class StagelQuery
    {
        public static string TranStage => @"
IF OBJECT_ID('dbo.TaSpStage') IS NULL
    CREATE TABLE dbo.TaSpStage (stageId VARCHAR(20) NOT NULL, bOffice VARCHAR(5) NOT NULL, name VARCHAR(60) NULL, userId VARCHAR(20) NULL, dateReg DATETIME NOT NULL DEFAULT (GETDATE()),
        CONSTRAINT PK_TaSpStage PRIMARY KEY (stageId, bOffice));
IF EXISTS (SELECT 1 FROM TaSpStage WHERE stageId = '@stageId' AND bOffice = '@boffice')
    UPDATE TaSpStage SET name = '@name', userId = '@userId' WHERE stageId = '@stageId' AND bOffice = '@boffice';
ELSE
    INSERT INTO TaSpStage (stageId, bOffice, name, userId) VALUES ('@stageId', '@boffice', '@name', '@userId');
";
    }
}
