/*
 * Stamps GarnoVio_FechaAct with GETDATE() on SAINSTA rows touched by an UPDATE, matching on
 * CodInst from INSERTED, by passing a fixed batch to GarnoVio.TExecTran.
 */
using System;
using System.Data.SqlClient;

using Microsoft.SqlServer.Server;

/// <summary>
/// FOR UPDATE trigger on SAINSTA that stamps GarnoVio_FechaAct on every updated row, matched by
/// CodInst.
/// </summary>
public class TGarnoVio_TGR_Inst 
{
    private static String Update()
    {
        // The guard lets a user statement that sets GarnoVio_FechaAct keep its value, and stops
        // the batch's own UPDATE from stamping again if it refires the trigger.
        return @"
            IF NOT (UPDATE([GarnoVio_FechaAct]))
            BEGIN
	                UPDATE [dbo].[SAINSTA]
		               SET [GarnoVio_FechaAct] = GETDATE()
		              FROM [dbo].[SAINSTA] AS [T] WITH(NOLOCK)
                INNER JOIN INSERTED        AS [R] WITH(NOLOCK) ON [T].[CodInst] = [R].[CodInst]
            END
        ";
    }

    [Microsoft.SqlServer.Server.SqlTrigger(
        Name = "GarnoVio_TGR_Inst", 
        Event = "FOR UPDATE", 
        Target = "[dbo].[SAINSTA]")]
    public static void GarnoVio_TGR_Inst()
    {
        try
        {
            SqlTriggerContext Trig = SqlContext.TriggerContext;

            switch (Trig.TriggerAction)
            {
                case TriggerAction.Update:
                    // TExecTran opens its own context connection for the batch.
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
