/*
 * Builds T-SQL for product tax rows. TInsert records a (Cod, CodTaxs) pair in GarnoVio_TGR_TaxPrd,
 * TUpdate stamps a single SATAXPRD row, and Update stamps every row an UPDATE statement touched.
 * The trigger entry point runs Update only, and only for update actions.
 */
using System;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;

public class TGarnoVio_TGR_TaxPrd
{
    private static String TInsert(String sCod ,String sCodTaxs)
    {
        return @"
        SET DATEFORMAT YMD
        DECLARE @UpdateDate AS DATETIME = GETDATE()

        BEGIN TRY
		    INSERT INTO [dbo].[GarnoVio_TGR_TaxPrd]([Cod]  
                                                   ,[CodTaxs]
				 		                           ,[Tipo]  
                                                   ,[NumLote]
				 		                           ,[FechaRegSAINT]    
				 		                           ,[FechaActSAINT])
				                             SELECT '@CodProd'
                                                   ,'@CodTaxs'
				 		                           ,1 
                                                   ,0
				 		                           ,@UpdateDate    
				 		                           ,@UpdateDate
		END TRY
		BEGIN CATCH
		      UPDATE [dbo].[GarnoVio_TGR_TaxPrd]
		        SET [Tipo]          = 1                  
			       ,[FechaActSAINT] = GETDATE()  
		      WHERE [Cod]           = '@CodProd'
		        AND	[CodTaxs]       = '@CodTaxs'
		END CATCH
        ".Replace("@CodProd", (sCod ?? "").Replace("'", "''"))
         .Replace("@CodTaxs", (sCodTaxs ?? "").Replace("'", "''"))
        ;
    }

    /// <summary>
    /// Stamps GarnoVio_FechaAct on the one SATAXPRD row matching both codes.
    /// </summary>
    private static String TUpdate(String sCod ,String sCodTaxs)
    {
        return @"
         UPDATE [dbo].[SATAXPRD]
		    SET [GarnoVio_FechaAct] = GETDATE()  
		  WHERE [CodProd]           = '@CodProd'
		    AND	[CodTaxs]           = '@CodTaxs'
        ".Replace("@CodProd", (sCod ?? "").Replace("'", "''"))
         .Replace("@CodTaxs", (sCodTaxs ?? "").Replace("'", "''"))
        ;
    }

    /// <summary>
    /// Set-based stamp. Skipping when GarnoVio_FechaAct itself was updated prevents the stamping
    /// UPDATE from repeating on a nested firing. The join uses both CodProd and CodTaxs because
    /// neither alone identifies a row here.
    /// </summary>
    private static String Update()
    {
        return @"
            IF NOT (UPDATE([GarnoVio_FechaAct]))
            BEGIN
	                UPDATE [dbo].[SATAXPRD]
		               SET [GarnoVio_FechaAct] = GETDATE()
		              FROM [dbo].[SATAXPRD]  AS [T] WITH(NOLOCK)
                INNER JOIN INSERTED          AS [R] WITH(NOLOCK) ON [T].[CodProd] = [R].[CodProd]
                       AND [T].[CodTaxs] = [R].[CodTaxs]
            END
        ";
    }

    /// <summary>
    /// Insert and delete actions fall through the switch without doing anything, and every
    /// exception is swallowed.
    /// </summary>
    public static void GarnoVio_TGR_TaxPrd ()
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
