/*
 * Stamps GarnoVio_FechaAct with the current time on the SACLIE rows an UPDATE touched, running a
 * fixed T-SQL batch through GarnoVio.TExecTran on the context connection.
 */
using System;
using System.Data.SqlClient;

using Microsoft.SqlServer.Server;

/// <summary>
/// FOR UPDATE trigger on SACLIE that stamps GarnoVio_FechaAct on every updated customer row.
/// </summary>
public class TGarnoVio_TGR_Clie 
{
    private static String Update()
    {
        // The UPDATE() guard is true when the statement itself set GarnoVio_FechaAct, so a
        // refiring caused by this batch stamps nothing; the join on CodClie limits the stamp to
        // rows in INSERTED.
        return @"
            IF NOT (UPDATE([GarnoVio_FechaAct]))
            BEGIN
	                UPDATE [dbo].[SACLIE]
		               SET [GarnoVio_FechaAct] = GETDATE()
		              FROM [dbo].[SACLIE] AS [T] WITH(NOLOCK)
                INNER JOIN INSERTED       AS [R] WITH(NOLOCK) ON [T].[CodClie] = [R].[CodClie]
            END
        ";
    }

    [Microsoft.SqlServer.Server.SqlTrigger(
        Name = "GarnoVio_TGR_Clie", 
        Event = "FOR UPDATE", 
        Target = "[dbo].[SACLIE]")]
    public static void GarnoVio_TGR_Clie()
    {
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
