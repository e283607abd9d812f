/*
 * Keeps GarnoVio_FechaAct current on SASERV: after each UPDATE, services whose CodServ is in
 * INSERTED get the current time, via GarnoVio.TExecTran on the context connection.
 */
using System;
using System.Data.SqlClient;

using Microsoft.SqlServer.Server;

/// <summary>
/// FOR UPDATE trigger on SASERV that stamps GarnoVio_FechaAct on every updated service row, matched
/// by CodServ.
/// </summary>
public class TGarnoVio_TGR_Serv 
{
    private static String Update()
    {
        // Nothing runs when the statement already assigned GarnoVio_FechaAct, the case for this
        // batch's own UPDATE, so the stamp does not feed itself through a refiring.
        return @"
            IF NOT (UPDATE([GarnoVio_FechaAct]))
            BEGIN
	                UPDATE [dbo].[SASERV]
		               SET [GarnoVio_FechaAct] = GETDATE()
		              FROM [dbo].[SASERV]  AS [T] WITH(NOLOCK)
                INNER JOIN INSERTED        AS [R] WITH(NOLOCK) ON [T].[CodServ] = [R].[CodServ]
            END
        ";
    }

    [Microsoft.SqlServer.Server.SqlTrigger(
        Name = "GarnoVio_TGR_Serv", 
        Event = "FOR UPDATE", 
        Target = "[dbo].[SASERV]")]
    public static void GarnoVio_TGR_Serv()
    {
        try
        {
            SqlTriggerContext Trig = SqlContext.TriggerContext;

            switch (Trig.TriggerAction)
            {
                case TriggerAction.Update:
                    GarnoVio AppUpdate = new GarnoVio();
                    // TExecTran records errors in Error and Message instead of throwing.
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
