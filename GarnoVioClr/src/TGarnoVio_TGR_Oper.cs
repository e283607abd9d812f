/*
 * Stamps GarnoVio_FechaAct with the current time on SAOPER rows an UPDATE touched, matching
 * CodOper in INSERTED, via a fixed batch run by GarnoVio.TExecTran.
 */
using System;
using System.Data.SqlClient;

using Microsoft.SqlServer.Server;

/// <summary>
/// FOR UPDATE trigger on SAOPER that stamps GarnoVio_FechaAct on every updated row, matched by
/// CodOper.
/// </summary>
public class TGarnoVio_TGR_Oper 
{
    private static String Update()
    {
        // Guarded by UPDATE([GarnoVio_FechaAct]) so the batch's own UPDATE, which sets that
        // column, stamps nothing if it fires the trigger again.
        return @"
            IF NOT (UPDATE([GarnoVio_FechaAct]))
            BEGIN
	                UPDATE [dbo].[SAOPER]
		               SET [GarnoVio_FechaAct] = GETDATE()
		              FROM [dbo].[SAOPER]  AS [T] WITH(NOLOCK)
                INNER JOIN INSERTED        AS [R] WITH(NOLOCK) ON [T].[CodOper] = [R].[CodOper]
            END
        ";
    }

    [Microsoft.SqlServer.Server.SqlTrigger(
        Name = "GarnoVio_TGR_Oper", 
        Event = "FOR UPDATE", 
        Target = "[dbo].[SAOPER]")]
    public static void GarnoVio_TGR_Oper()
    {
        try
        {
            SqlTriggerContext Trig = SqlContext.TriggerContext;

            switch (Trig.TriggerAction)
            {
                case TriggerAction.Update:
                    GarnoVio AppUpdate = new GarnoVio();
                    // TExecTran returns ExecuteNonQuery's count, or 0 after a caught error.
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
