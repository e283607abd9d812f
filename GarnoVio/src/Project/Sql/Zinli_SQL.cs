/*
 * SQL for the local Zinli payment-code table TaSpCodeZinli and for a table pairing Tarj with
 * ZinliEmail, with the same statements as the Zelle set. Status 0 rows are the ones the reads
 * return, while deactivation and the JSON update set Status 1. Every update matches on UniqueSpId,
 * which has no unique constraint, so all rows sharing it change together.
 */
namespace GarnoVio.Project.Sql
{
    public class Zinli_SQL
    {
        public Zinli_SQL()
        {
        }

        /// <summary>
        /// DateRecords defaults to date('now'), today's UTC date without a time, but only when an
        /// insert leaves the column out. The amount columns are FLOAT and hold REAL values. IF NOT
        /// EXISTS keeps an existing table unchanged.
        /// </summary>
        public static string TranCreate_TaSpCodeZinli
        {
            get
            {
                return @"CREATE TABLE IF NOT EXISTS TaSpCodeZinli (
                               Id                   INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT
                              ,DateRecords          DATETIME NULL	NOT NULL DEFAULT(date('now'))
           	                  ,UniqueSpId           NVARCHAR(100) NOT NULL DEFAULT('')
                              ,UniqueIdZinli        NVARCHAR(100) NOT NULL DEFAULT('')
                              ,Key                  NVARCHAR(100) NOT NULL DEFAULT('')
                              ,Status               INT 	     NOT NULL DEFAULT(0)
		                      ,Amount               FLOAT 	 NOT NULL DEFAULT(0)
                              ,AmountExpected       FLOAT 	 NOT NULL DEFAULT(0)
                              ,AmountReceived       FLOAT 	 NOT NULL DEFAULT(0)
                              ,AmountPaymentReceived FLOAT 	 NOT NULL DEFAULT(0)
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



        public static string TInsertPayCodeZinli
        {
            get
            {
                return @"INSERT INTO TaSpCodeZinli ( DateRecords 
                                      ,UniqueSpId 
                                      ,UniqueIdZinli 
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
                                        ,@UniqueIdZinli 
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
        /// Despite its name this is an UPDATE. It sets the send and sync flags and stamps DateSync
        /// with local time on every row sharing the UniqueSpId. If no row matches, nothing is
        /// inserted.
        /// </summary>
        public static string TInsertPayCodeZinliSync
        {
            get
            {
                return @"
                            UPDATE TaSpCodeZinli SET IsSendControl = @IsSendControl 
                                                    ,IsSync= @IsSync
							                        ,DateSync = DateTime('now', 'localtime') 
                            WHERE UniqueSpId = @UniqueSpId;
                     ";
            }
        }

        /// <summary>
        /// Reads every Status 0 row.
        /// </summary>
        public static string TGetPayCodeZinli
        {
            get
            {
                return @"SELECT * From TaSpCodeZinli Where  Status = 0;";
            }
        }

        /// <summary>
        /// Adds a UniqueSpId filter, and since that column is not unique it can still return
        /// several rows.
        /// </summary>
        public static string TGetPayCodeZinliUniqueSp
        {
            get
            {
                return @"SELECT * From TaSpCodeZinli Where  Status = 0 and UniqueSpId = @UniqueSpId;";
            }
        }

        public static string TUpdatePayCodeZinli
        {
            get
            {
                return @"UPDATE TaSpCodeZinli SET IsSendControl = @IsSendControl WHERE UniqueSpId = @UniqueSpId;";
            }
        }
        public static string TUpdateKeyAmountCodeZinli
        {
            get
            {
                return @"UPDATE TaSpCodeZinli SET Amount = @Amount ,Status = @Status WHERE UniqueSpId = @UniqueSpId;";
            }
        }

        /// <summary>
        /// Sets Status 1 on every row with the given UniqueSpId, which removes them from the two
        /// reads.
        /// </summary>
        public static string TranDesactiveZinliTarj
        {
            get
            {
                return @"UPDATE TaSpCodeZinli SET Status = 1 WHERE UniqueSpId = @UniqueSpId;";
            }
        }

        /// <summary>
        /// Creates the table pairing a Tarj value with a ZinliEmail address, and leaves it
        /// unchanged if it already exists.
        /// </summary>
        public static string TranCreateTaSpZinliTarj
        {
            get
            {
                return @"CREATE TABLE IF NOT EXISTS TaSpZinliTarj	 (
                             Id        		   INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT
	                        ,Tarj	           NVARCHAR(150) NOT NULL DEFAULT('')
                            ,ZinliEmail        NVARCHAR(150) NOT NULL DEFAULT('') );";
            }
        }

        public static string TUpdateJsonPayCodeZinli
        {
            // SenderEmailAccount is expected to hold a JSON array, and malformed text makes
            // json_extract raise an error that fails the update. Rows with no first paymentId get
            // NULL and stay active. Spaces after commas in @Token are kept in the values, because
            // only the brackets and the double quotes are stripped.
            get
            {
                // Same token-splitting logic as the Zelle version. Active rows whose first
                // paymentId is missing from the list are set to Status 1. The query defines tmp
                // as a recursive CTE inside the subquery.
                return @"
                        update TaSpCodeZinli set Status = 1 
                           where Status = 0 and json_extract(TaSpCodeZinli.SenderEmailAccount, '$[0].paymentId') not in (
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
                                   join tmp sq2 on sq2.row = tt.row
                                   where tt.row <> ''
                        );
                ";
            }
        }
    }
}
