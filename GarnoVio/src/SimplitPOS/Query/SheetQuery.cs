namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// Order sheets (a numbered sheet taken at a station and billed later): TaSpSheet with the sheet's
    /// document. Placeholders {sheetServer}, {boffice}, {stationIdServer} (SheetDAL).
    /// </summary>
    public static class SheetQuery
    {
        public static string CheckIfSheetExist => @"SELECT s.sheet, s.bOffice, s.stationId, s.state, s.numeroD FROM TaSpSheet s
                                                    WHERE s.sheet = '{sheetServer}' AND s.bOffice = '{boffice}' AND s.state <> 0 AND s.stationId <> '{stationIdServer}'";
        public static string CheckIfSheetExist_Client => @"SELECT f.CodClie, f.Descrip FROM TaSpSheet s INNER JOIN SAFACT f ON f.NumeroD = s.numeroD WHERE s.sheet = '{sheetServer}'";
        public static string PostSheet => @"
IF EXISTS (SELECT 1 FROM TaSpSheet WHERE sheet = '{sheetServer}' AND bOffice = '{boffice}')
    UPDATE TaSpSheet SET stationId = '{stationIdServer}', state = 1, dateReg = GETDATE() WHERE sheet = '{sheetServer}' AND bOffice = '{boffice}';
ELSE
    INSERT INTO TaSpSheet (sheet, bOffice, stationId, state, dateReg) VALUES ('{sheetServer}', '{boffice}', '{stationIdServer}', 1, GETDATE());
SELECT sheet, bOffice, stationId, state FROM TaSpSheet WHERE sheet = '{sheetServer}' AND bOffice = '{boffice}';
";
        /// <summary>Deletes one sheet of the branch, or all of them when {sheetServer} is SheetId.SHEET_REGISTERTERMINAL.</summary>
        public static string DeleteSheet => @"DELETE FROM TaSpSheet WHERE bOffice = '{boffice}' AND (sheet = '{sheetServer}' OR '{sheetServer}' = '" + GarnoVio.SimplitPOS.Util.SheetId.SHEET_REGISTERTERMINAL + "')";
    }

    /// <summary>Table of the order sheets.</summary>
    public static class InitSpSheet
    {
        public static string TranCreate_TaSpSheet => @"IF OBJECT_ID('dbo.TaSpSheet') IS NULL
    CREATE TABLE dbo.TaSpSheet (sheet VARCHAR(20) NOT NULL, bOffice VARCHAR(5) NOT NULL, stationId VARCHAR(30) NULL, state INT NOT NULL DEFAULT (0), numeroD VARCHAR(20) NULL,
        dateReg DATETIME NOT NULL DEFAULT (GETDATE()), CONSTRAINT PK_TaSpSheet PRIMARY KEY (sheet, bOffice));";
    }
}
