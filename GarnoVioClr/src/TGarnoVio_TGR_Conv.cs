/*
 * Keeps GarnoVio_FechaAct current on SACONV: after an UPDATE, rows whose CodConv appears in
 * INSERTED get GETDATE(), via GarnoVio.TExecTran on the context connection.
 */
using System;
using System.Data.SqlClient;

using Microsoft.SqlServer.Server;

/// <summary>
/// FOR UPDATE trigger on SACONV that stamps GarnoVio_FechaAct on every updated row, matched by
/// CodConv.
/// </summary>
public class TGarnoVio_TGR_Conv 
{
    private static String Update()
    {
        // Skipped when the statement assigned GarnoVio_FechaAct itself, which includes this
        // batch's own UPDATE, so the stamp cannot keep refiring the trigger.
        return @"
            IF NOT (UPDATE([GarnoVio_FechaAct]))
            BEGIN
	                UPDATE [dbo].[SACONV]
		               SET [GarnoVio_FechaAct] = GETDATE()
		              FROM [dbo].[SACONV] AS [T] WITH(NOLOCK)
                INNER JOIN INSERTED       AS [R] WITH(NOLOCK) ON [T].[CodConv] = [R].[CodConv]
            END
        ";
    }

    [Microsoft.SqlServer.Server.SqlTrigger(
        Name = "GarnoVio_TGR_Conv", 
        Event = "FOR UPDATE", 
        Target = "[dbo].[SACONV]")]
    public static void GarnoVio_TGR_Conv()
    {
        try
        {
            SqlTriggerContext Trig = SqlContext.TriggerContext;

            // Only Update does work, matching the FOR UPDATE registration.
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
