/*
 * Keeps GarnoVio_FechaAct current on SAOFER: for each UPDATE, offers whose NumeroD is in INSERTED
 * get the current time through GarnoVio.TExecTran.
 */
using System;
using System.Data.SqlClient;

using Microsoft.SqlServer.Server;

/// <summary>
/// FOR UPDATE trigger on SAOFER that stamps GarnoVio_FechaAct on every updated offer row, matched
/// by NumeroD.
/// </summary>
public class TGarnoVio_TGR_Ofer 
{
    private static String Update()
    {
        // The NOT UPDATE() test leaves rows alone when the statement wrote GarnoVio_FechaAct
        // itself, which includes the stamping UPDATE below, so it does not re-stamp on refiring.
        return @"
            IF NOT (UPDATE([GarnoVio_FechaAct]))
            BEGIN
	                UPDATE [dbo].[SAOFER]
		               SET [GarnoVio_FechaAct] = GETDATE()
		              FROM [dbo].[SAOFER]  AS [T] WITH(NOLOCK)
                INNER JOIN INSERTED        AS [R] WITH(NOLOCK) ON [T].[NumeroD] = [R].[NumeroD]
            END
        ";
    }

    [Microsoft.SqlServer.Server.SqlTrigger(
        Name = "GarnoVio_TGR_Ofer", 
        Event = "FOR UPDATE", 
        Target = "[dbo].[SAOFER]")]
    public static void GarnoVio_TGR_Ofer()
    {
        try
        {
            SqlTriggerContext Trig = SqlContext.TriggerContext;

            switch (Trig.TriggerAction)
            {
                case TriggerAction.Update:
                    // A fresh GarnoVio starts with Error 0, and TExecTran records failures there
                    // without throwing.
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
