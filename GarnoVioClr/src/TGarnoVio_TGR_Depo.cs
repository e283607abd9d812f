/*
 * Stamps GarnoVio_FechaAct on SADEPO rows changed by an UPDATE, joined to INSERTED on CodUbic; the
 * T-SQL runs through a fresh GarnoVio instance's TExecTran on the context connection.
 */
using System;
using System.Data.SqlClient;

using Microsoft.SqlServer.Server;

/// <summary>
/// FOR UPDATE trigger on SADEPO that stamps GarnoVio_FechaAct on every updated warehouse row,
/// matched by CodUbic.
/// </summary>
public class TGarnoVio_TGR_Depo 
{
    private static String Update()
    {
        // UPDATE([GarnoVio_FechaAct]) is true for this batch's own UPDATE, so if it fires the
        // trigger again the block is skipped and the chain ends.
        return @"
            IF NOT (UPDATE([GarnoVio_FechaAct]))
            BEGIN
	                UPDATE [dbo].[SADEPO]
		               SET [GarnoVio_FechaAct] = GETDATE()
		              FROM [dbo].[SADEPO] AS [T] WITH(NOLOCK)
                INNER JOIN INSERTED       AS [R] WITH(NOLOCK) ON [T].[CodUbic] = [R].[CodUbic]
            END
        ";
    }

    [Microsoft.SqlServer.Server.SqlTrigger(
        Name = "GarnoVio_TGR_Depo", 
        Event = "FOR UPDATE", 
        Target = "[dbo].[SADepo]")]
    public static void GarnoVio_TGR_Depo()
    {
        // Exceptions escaping to this level are swallowed by the empty catch.
        try
        {
            SqlTriggerContext Trig = SqlContext.TriggerContext;

            switch (Trig.TriggerAction)
            {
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
