/*
 * Stamps GarnoVio_FechaAct on SALOTE lots changed by an UPDATE; rows are matched by NroUnico
 * against INSERTED and the batch runs through GarnoVio.TExecTran.
 */
using System;
using System.Data.SqlClient;

using Microsoft.SqlServer.Server;

/// <summary>
/// FOR UPDATE trigger on SALOTE that stamps GarnoVio_FechaAct on every updated lot row, matched by
/// NroUnico.
/// </summary>
public class TGarnoVio_TGR_Lote 
{
    private static String Update()
    {
        // When the firing statement already set GarnoVio_FechaAct, UPDATE() is true and nothing
        // runs; that covers this batch's own UPDATE, so a recursive firing stops there.
        return @"
            IF NOT (UPDATE([GarnoVio_FechaAct]))
            BEGIN
	                UPDATE [dbo].[SALOTE]
		               SET [GarnoVio_FechaAct] = GETDATE()
		              FROM [dbo].[SALOTE]  AS [T] WITH(NOLOCK)
                INNER JOIN INSERTED        AS [R] WITH(NOLOCK) ON [T].[NroUnico] = [R].[NroUnico]
            END
        ";
    }

    [Microsoft.SqlServer.Server.SqlTrigger(
        Name = "GarnoVio_TGR_Lote", 
        Event = "FOR UPDATE", 
        Target = "[dbo].[SALOTE]")]
    public static void GarnoVio_TGR_Lote()
    {
        try
        {
            SqlTriggerContext Trig = SqlContext.TriggerContext;

            switch (Trig.TriggerAction)
            {
                // Update is the only action acted on, as the trigger is registered FOR UPDATE.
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
