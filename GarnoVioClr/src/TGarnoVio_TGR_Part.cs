/*
 * Stamps GarnoVio_FechaAct on SAPART rows changed by an UPDATE, matched on NroUnico against
 * INSERTED; the batch runs on the context connection through GarnoVio.TExecTran.
 */
using System;
using System.Data.SqlClient;

using Microsoft.SqlServer.Server;

/// <summary>
/// FOR UPDATE trigger on SAPART that stamps GarnoVio_FechaAct on every updated row, matched by
/// NroUnico.
/// </summary>
public class TGarnoVio_TGR_Part 
{
    private static String Update()
    {
        // If the statement set GarnoVio_FechaAct itself, UPDATE() is true and the block is
        // skipped; since the stamping UPDATE sets that column, a refiring caused by it ends here.
        return @"
            IF NOT (UPDATE([GarnoVio_FechaAct]))
            BEGIN
	                UPDATE [dbo].[SAPART]
		               SET [GarnoVio_FechaAct] = GETDATE()
		              FROM [dbo].[SAPART]  AS [T] WITH(NOLOCK)
                INNER JOIN INSERTED        AS [R] WITH(NOLOCK) ON [T].[NroUnico] = [R].[NroUnico]
            END
        ";
    }

    [Microsoft.SqlServer.Server.SqlTrigger(
        Name = "GarnoVio_TGR_Part", 
        Event = "FOR UPDATE", 
        Target = "[dbo].[SAPART]")]
    public static void GarnoVio_TGR_Part()
    {
        try
        {
            SqlTriggerContext Trig = SqlContext.TriggerContext;

            switch (Trig.TriggerAction)
            {
                // Other actions are not handled; the trigger is registered FOR UPDATE.
                case TriggerAction.Update:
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
