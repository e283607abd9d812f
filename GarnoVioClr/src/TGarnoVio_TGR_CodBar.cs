/*
 * Stamps GarnoVio_FechaAct with the current time on SACODBAR rows changed by an UPDATE; the batch
 * from Update() runs through GarnoVio.TExecTran, with a new GarnoVio per firing.
 */
using System;
using System.Data.SqlClient;

using Microsoft.SqlServer.Server;

/// <summary>
/// FOR UPDATE trigger on SACODBAR that stamps GarnoVio_FechaAct on every updated barcode row,
/// matched by CodAlte.
/// </summary>
public class TGarnoVio_TGR_CodBar 
{
    private static String Update()
    {
        // Rows are matched on CodAlte against INSERTED, so only the statement's rows are stamped;
        // when the statement already set GarnoVio_FechaAct, as this batch's own UPDATE does,
        // nothing runs.
        return @"
            IF NOT (UPDATE([GarnoVio_FechaAct]))
            BEGIN
	                UPDATE [dbo].[SACODBAR]
		               SET [GarnoVio_FechaAct] = GETDATE()
		              FROM [dbo].[SACODBAR] AS [T] WITH(NOLOCK)
                INNER JOIN INSERTED         AS [R] WITH(NOLOCK) ON [T].[CodAlte] = [R].[CodAlte]
            END
        ";
    }

    [Microsoft.SqlServer.Server.SqlTrigger(
        Name = "GarnoVio_TGR_CodBar", 
        Event = "FOR UPDATE", 
        Target = "[dbo].[SACODBAR]")]
    public static void GarnoVio_TGR_CodBar()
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
