/*
 * Stamps GarnoVio_FechaAct with GETDATE() on SAPROD products changed by an UPDATE, matched by
 * CodProd from INSERTED, through a fixed batch run by GarnoVio.TExecTran.
 */
using System;
using System.Data.SqlClient;

using Microsoft.SqlServer.Server;

/// <summary>
/// FOR UPDATE trigger on SAPROD that stamps GarnoVio_FechaAct on every updated product row, matched
/// by CodProd.
/// </summary>
public class TGarnoVio_TGR_Prod 
{
    private static String Update()
    {
        // The guard keeps a caller-supplied GarnoVio_FechaAct and keeps this batch's own UPDATE,
        // which writes that column, from stamping again if it refires the trigger.
        return @"
            IF NOT (UPDATE([GarnoVio_FechaAct]))
            BEGIN
	                UPDATE [dbo].[SAPROD]
		               SET [GarnoVio_FechaAct] = GETDATE()
		              FROM [dbo].[SAPROD] AS [T] WITH(NOLOCK)
                INNER JOIN INSERTED       AS [R] WITH(NOLOCK) ON [T].[CodProd] = [R].[CodProd]
            END
        ";
    }

    [Microsoft.SqlServer.Server.SqlTrigger(
        Name = "GarnoVio_TGR_Prod", 
        Event = "FOR UPDATE", 
        Target = "[dbo].[SAPROD]")]
    public static void GarnoVio_TGR_Prod()
    {
        try
        {
            SqlTriggerContext Trig = SqlContext.TriggerContext;

            switch (Trig.TriggerAction)
            {
                case TriggerAction.Update:
                    // Tracing through GarnoVio.OnTrace stays silent unless GarnoVio.ActiveTrace is
                    // set.
                    GarnoVio AppUpdate = new GarnoVio();
                    AppUpdate.TExecTran(Update());

                    AppUpdate = null;
                    break;

                default:
                    break;
            }
        }
        catch { }

    }

}
