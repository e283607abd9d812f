namespace GarnoVio.Project.Sql
{
    /// <summary>
    /// T-SQL of the Zelle payment codes kept in the ERP database (Zelle_BLL). The BLL fills the
    /// @VALUE_ marks with its values; each text creates the table on first use.
    /// </summary>
    public static class Res_Sql
    {
        private const string CreateTable =
            "IF OBJECT_ID(N'dbo.TaSpPayCodeZelle', N'U') IS NULL " +
            "CREATE TABLE dbo.TaSpPayCodeZelle (Tbl_Id BIGINT IDENTITY(1,1) PRIMARY KEY, CatalogueId INT NOT NULL, UniqueSpId NVARCHAR(60) NOT NULL, " +
            "Amount DECIMAL(19,2) NOT NULL DEFAULT(0), json NVARCHAR(MAX) NULL, IsAuto INT NOT NULL DEFAULT(0), Status INT NOT NULL DEFAULT(0), " +
            "IsSync INT NOT NULL DEFAULT(0), DateRecords DATETIME NOT NULL DEFAULT(GETDATE()), DateSync DATETIME NULL); ";

        /// <summary>Inserts a new code and returns its Tbl_Id.</summary>
        public static string TInsertPayCodeZelle
        {
            get
            {
                return CreateTable +
                    "INSERT INTO dbo.TaSpPayCodeZelle (CatalogueId, UniqueSpId, Amount, json) VALUES (@VALUE_CATALOGUE_ID, '@VALUE_KEY', @VALUE_AMOUNT, '@VALUE_JSON'); " +
                    "SELECT CAST(SCOPE_IDENTITY() AS BIGINT);";
            }
        }

        /// <summary>Stores a code that was created offline (already synced) and returns its Tbl_Id.</summary>
        public static string TInsertPayCodeZelleSync
        {
            get
            {
                return CreateTable +
                    "INSERT INTO dbo.TaSpPayCodeZelle (CatalogueId, UniqueSpId, Amount, json, IsAuto, Status, IsSync, DateSync) " +
                    "VALUES (@VALUE_CATALOGUE_ID, '@VALUE_KEY', @VALUE_AMOUNT, '@VALUE_JSON', @VALUE_IS_AUTO, @VALUE_STATUS, 1, GETDATE()); " +
                    "SELECT CAST(SCOPE_IDENTITY() AS BIGINT);";
            }
        }

        /// <summary>The active code (status 0) of a sale.</summary>
        public static string TGetPayCodeZelleUniqueSp
        {
            get
            {
                return CreateTable +
                    "SELECT TOP 1 Tbl_Id, CatalogueId, UniqueSpId, Amount, json, IsAuto, Status FROM dbo.TaSpPayCodeZelle WHERE Status = 0 AND UniqueSpId = '@VALUE_KEY' ORDER BY Tbl_Id DESC;";
            }
        }

        /// <summary>Replaces the stored code data and amount of a row.</summary>
        public static string TUpdateKeyAmountCodeZelle
        {
            get
            {
                return CreateTable +
                    "UPDATE dbo.TaSpPayCodeZelle SET json = '@VALUE_JSON', Amount = @VALUE_AMOUNT WHERE Tbl_Id = @VALUE_TBL_ID;";
            }
        }
    }
}
