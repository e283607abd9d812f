/*
 * SQL for the local Zelle payment-code table TaSpCodeZelle and for a table pairing Tarj with
 * ZelleEmail. Rows are inserted with the caller's Status. The two SELECTs return only Status 0
 * rows, and the deactivate and JSON statements set Status 1, which removes rows from those reads.
 * Updates match on UniqueSpId, which has no unique constraint, so every row sharing it changes
 * together.
 */
namespace GarnoVio.Project.Sql
{
    public class Zelle_SQL
    {
        public Zelle_SQL()
        {

        }

        /// <summary>
        /// The amount columns and dateReceipt are FLOAT, so they hold REAL values rather than exact
        /// decimals. DateRecords and DateSync are the only nullable columns. IF NOT EXISTS keeps an
        /// existing table unchanged.
        /// </summary>
        public static string TranCreate_TaSpCodeZelle
        {
            get
            {
                return @"CREATE TABLE IF NOT EXISTS TaSpCodeZelle (
                               Id                   INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT
                              ,DateRecords          DATETIME NULL
           	                  ,UniqueSpId           NVARCHAR(100) NOT NULL DEFAULT('')
                              ,UniqueIdZelle        NVARCHAR(100) NOT NULL DEFAULT('')
                              ,Key                  NVARCHAR(100) NOT NULL DEFAULT('')
                              ,Status               INT 	     NOT NULL DEFAULT(0)
		                      ,Amount               FLOAT 	 NOT NULL DEFAULT(0)
                              ,AmountExpected       FLOAT 	 NOT NULL DEFAULT(0)
                              ,AmountReceived       FLOAT 	 NOT NULL DEFAULT(0)
                              ,AmountPaymentReceived           FLOAT 	 NOT NULL DEFAULT(0)
                              ,Password             NVARCHAR(100) NOT NULL DEFAULT('')
                              ,Holder               NVARCHAR(150) NOT NULL DEFAULT('')
                              ,ReceiveBank          NVARCHAR(150) NOT NULL DEFAULT('')
            	              ,ReceiveAccount       NVARCHAR(150) NOT NULL DEFAULT('')
                              ,ReceiveEmailAccount  NVARCHAR(150) NOT NULL DEFAULT('')
                              ,SenderAccount        NVARCHAR(150) NOT NULL DEFAULT('')
                              ,SenderEmailAccount   NVARCHAR(150) NOT NULL DEFAULT('')
                              ,Nota                 NVARCHAR(150) NOT NULL DEFAULT('')
                              ,IsSendControl        INT           NOT NULL DEFAULT(0)
                              ,IsValidateData       INT           NOT NULL DEFAULT(0)
                              ,ValidateData         NVARCHAR(150) NOT NULL DEFAULT('')
                              ,IsSync               INT           NOT NULL DEFAULT(0)
                              ,DateSync             DATETIME NULL
                              ,dateReceipt          FLOAT NOT NULL DEFAULT(0) );";
            }
        }



        /// <summary>
        /// Every column except Id comes from the parameter with the same name, including
        /// DateRecords and DateSync, which the caller sets. A NULL for any NOT NULL column fails
        /// the insert rather than taking the column's default.
        /// </summary>
        public static string TInsertPayCodeZelle
        {
            get
            {
                return @"INSERT INTO TaSpCodeZelle ( DateRecords 
                                      ,UniqueSpId 
                                      ,UniqueIdZelle 
                                      ,Key 
                                      ,Status 
                                      ,Amount 
                                      ,AmountExpected 
                                      ,AmountReceived 
                                      ,AmountPaymentReceived 
                                      ,Password 
                                      ,Holder 
                                      ,ReceiveBank 
                                      ,ReceiveAccount 
                                      ,ReceiveEmailAccount 
                                      ,SenderAccount 
                                      ,SenderEmailAccount 
                                      ,Nota 
                                      ,IsSendControl 
                                      ,IsValidateData 
                                      ,ValidateData 
		                              ,IsSync 
		                              ,DateSync 
                                      ,dateReceipt )
                               VALUES (
                                        @DateRecords
                                        ,@UniqueSpId 
                                        ,@UniqueIdZelle 
                                        ,@Key 
                                        ,@Status 
                                        ,@Amount 
                                        ,@AmountExpected 
                                        ,@AmountReceived 
                                        ,@AmountPaymentReceived 
                                        ,@Password 
                                        ,@Holder 
                                        ,@ReceiveBank 
                                        ,@ReceiveAccount 
                                        ,@ReceiveEmailAccount 
                                        ,@SenderAccount 
                                        ,@SenderEmailAccount 
                                        ,@Nota 
                                        ,@IsSendControl 
                                        ,@IsValidateData 
                                        ,@ValidateData 
		                                ,@IsSync 
		                                ,@DateSync 
                                        ,@dateReceipt); ";
            }
        }

        /// <summary>
        /// Despite its name this is an UPDATE. It stores the send and sync flags and stamps
        /// DateSync with SQLite's local time on every row with the given UniqueSpId. If no row
        /// matches, nothing is inserted.
        /// </summary>
        public static string TInsertPayCodeZelleSync
        {
            get
            {
                return @"
                            UPDATE TaSpCodeZelle SET IsSendControl = @IsSendControl 
                                                    ,IsSync= @IsSync
							                        ,DateSync = DateTime('now', 'localtime') 
                            WHERE UniqueSpId = @UniqueSpId;
                     ";
            }
        }

        /// <summary>
        /// Reads every active row, meaning every row with Status 0.
        /// </summary>
        public static string TGetPayCodeZelle
        {
            get
            {
                return @"SELECT * From TaSpCodeZelle Where  Status = 0;";
            }
        }

        /// <summary>
        /// Adds a UniqueSpId filter, but because that column is not unique it can still return
        /// several rows.
        /// </summary>
        public static string TGetPayCodeZelleUniqueSp
        {
            get
            {
                return @"SELECT * From TaSpCodeZelle Where  Status = 0 and UniqueSpId = @UniqueSpId;";
            }
        }

        public static string TUpdatePayCodeZelle
        {
            get
            {
                return @"UPDATE TaSpCodeZelle SET IsSendControl = @IsSendControl WHERE UniqueSpId = @UniqueSpId;";
            }
        }
        public static string TUpdateKeyAmountCodeZelle
        {
            get
            {
                return @"UPDATE TaSpCodeZelle SET Amount = @Amount ,Status = @Status WHERE UniqueSpId = @UniqueSpId;";
            }
        }

        /// <summary>
        /// Sets Status 1 on every row with the given UniqueSpId, which removes them from the two
        /// reads above.
        /// </summary>
        public static string TranDesactiveZelleTarj
        {
            get
            {
                return @"UPDATE TaSpCodeZelle SET Status = 1 WHERE UniqueSpId = @UniqueSpId;";
            }
        }

        public static string TranCreateTaSpZelleTarj
        {
            get
            {
                return @"CREATE TABLE IF NOT EXISTS TaSpZelleTarj	 (
                             Id        		   INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT
	                        ,Tarj	           NVARCHAR(150) NOT NULL DEFAULT('')
                            ,ZelleEmail        NVARCHAR(150) NOT NULL DEFAULT('') );";
            }
        }

        /// <summary>
        /// SenderEmailAccount is expected to hold a JSON array. Malformed JSON text makes
        /// json_extract raise an error, and the update then fails. If a row's first element has no
        /// paymentId, json_extract gives NULL; NULL NOT IN a non-empty list is not true, so that
        /// row stays active.
        /// </summary>
        public static string TUpdateJsonPayCodeZelle
        {
            // With @Token set to [], the list is empty, and in SQLite NOT IN an empty list is
            // always true, so every active row is set to Status 1. Only the outer brackets and the
            // double quotes are removed, so a space after a comma stays in the value. For example,
            // ["a", "b"] yields a and a leading-space b.
            get
            {
                // Strips the outer brackets from the @Token array, adds a trailing comma and then
                // splits on commas. For example, ["a","b"] becomes "a","b", and after the quotes
                // are removed the values are a and b. Every active row whose first paymentId is
                // not in that list is set to Status 1. The query reads from tmp, a recursive CTE
                // defined in this text.
                return @"
                        update TaSpCodeZelle set Status = 1 
                           where Status = 0 and json_extract(TaSpCodeZelle.SenderEmailAccount, '$[0].paymentId') not in (
                                   with recursive tmp(row, remainder) as (
                                       SELECT substr(apps,1,instr(apps,',')-1) as row, 
                                       substr(apps,1+instr(apps,',')) as remainder
                                       from (select rtrim(ltrim(@Token,'['),']') || ',' apps)
                                       where apps <> '' 
                                       union all
                                       select substr(remainder,1,instr(remainder,',')-1), 
                                       substr(remainder,1+instr(remainder,',')) as remainder
                                       from tmp where remainder <> ''
                                   )
                                   select distinct replace(tt.row,'""','')
                                   from tmp tt
                                   where tt.row <> ''
                        );
                ";
            }
        }
    }
}
