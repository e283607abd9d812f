/*
 * Builds T-SQL for service tax rows. TInsert records a (Cod, CodTaxs) pair in GarnoVio_TGR_TaxSrv,
 * TUpdate stamps a single SATAXSRV row, and Update stamps every row an UPDATE statement touched.
 * The trigger entry point runs Update only, and only for update actions.
 */
using System;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;

public class TGarnoVio_TGR_TaxSrv
{
    private static String TInsert(String sCod ,String sCodTaxs)
    {
        return @"
        SET DATEFORMAT YMD
        DECLARE @UpdateDate AS DATETIME = GETDATE()

        BEGIN TRY
		    INSERT INTO [dbo].[GarnoVio_TGR_TaxSrv]([Cod]  
                                                  ,[CodTaxs]
				 		                          ,[Tipo]  
                                                  ,[NumLote]
				 		                          ,[FechaRegSAINT]    
				 		                          ,[FechaActSAINT])
				                            SELECT '@CodServ'
                                                  ,'@CodTaxs'
				 		                          ,1 
                                                  ,0
				 		                          ,@UpdateDate    
				 		                          ,@UpdateDate
		END TRY
		BEGIN CATCH
		      UPDATE [dbo].[GarnoVio_TGR_TaxSrv]
		        SET [Tipo]          = 1                  
			       ,[FechaActSAINT] = GETDATE()  
		      WHERE [Cod]           = '@CodServ'
		        AND	[CodTaxs]       = '@CodTaxs'
		END CATCH
        ".Replace("@CodServ", (sCod ?? "").Replace("'", "''"))
         .Replace("@CodTaxs", (sCodTaxs ?? "").Replace("'", "''"))
        ;
    }

    /// <summary>
    /// Stamps GarnoVio_FechaAct on the one SATAXSRV row matching CodServ and CodTaxs.
    /// </summary>
    private static String TUpdate(String sCod ,String sCodTaxs)
    {
        return @"
         UPDATE [dbo].[SATAXSRV]
		    SET [GarnoVio_FechaAct] = GETDATE()  
		  WHERE [CodServ]           = '@CodServ'
		    AND	[CodTaxs]           = '@CodTaxs'
        ".Replace("@CodServ", (sCod ?? "").Replace("'", "''"))
         .Replace("@CodTaxs", (sCodTaxs ?? "").Replace("'", "''"))
        ;
    }

    /// <summary>
    /// Set-based stamp. Skipping when GarnoVio_FechaAct itself was updated prevents the stamping
    /// UPDATE from repeating on a nested firing. The join matches both CodServ and CodTaxs so only
    /// the touched rows change.
    /// </summary>
    private static String Update()
    {
        return @"
            IF NOT (UPDATE([GarnoVio_FechaAct]))
            BEGIN
	                UPDATE [dbo].[SATAXSRV]
		               SET [GarnoVio_FechaAct] = GETDATE()
		              FROM [dbo].[SATAXSRV]  AS [T] WITH(NOLOCK)
                INNER JOIN INSERTED          AS [R] WITH(NOLOCK) ON [T].[CodServ] = [R].[CodServ]
                       AND [T].[CodTaxs] = [R].[CodTaxs]
            END
        ";
    }

    /// <summary>
    /// Insert and delete actions fall through the switch without doing anything, and every
    /// exception is swallowed.
    /// </summary>
    public static void GarnoVio_TGR_TaxSrv ()
    {
        try
        {
            SqlTriggerContext trigContext = SqlContext.TriggerContext;
            GarnoVio tExecutor;

            switch (trigContext.TriggerAction)
            {
                case TriggerAction.Update: 
                    tExecutor = new GarnoVio();
                    tExecutor.TExecTran(Update());
                    tExecutor = null;
                    break;
            }
        }
        catch {}   //-> No Hace Nada
    }
};
