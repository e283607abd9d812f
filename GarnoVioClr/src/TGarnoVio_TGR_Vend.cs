using System;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;

/// <summary>
/// Update trigger for SAVEND that stamps GarnoVio_FechaAct on every row the statement touched.
/// </summary>
public class TGarnoVio_TGR_Vend
{
    private static String Update()
    {
        // The UPDATE() guard stops recursion: the stamping UPDATE sets GarnoVio_FechaAct itself, so
        // a nested firing skips it. Joining INSERTED on CodVend stamps every affected row.
        return @"
            IF NOT (UPDATE([GarnoVio_FechaAct]))
            BEGIN
	                UPDATE [dbo].[SAVEND]
		               SET [GarnoVio_FechaAct] = GETDATE()
		              FROM [dbo].[SAVEND]  AS [T] WITH(NOLOCK)
                INNER JOIN INSERTED        AS [R] WITH(NOLOCK) ON [T].[CodVend] = [R].[CodVend]
            END
        ";
    }

    public static void GarnoVio_TGR_Vend ()
    {
        try
        {
            SqlTriggerContext trigContext = SqlContext.TriggerContext;
            GarnoVio tExecutor;

            switch (trigContext.TriggerAction)
            {
                case TriggerAction.Update: 
                    tExecutor = new GarnoVio();
                    tExecutor.TExecTran(Update());
                    tExecutor = null;
                    break;
            }
        }
        catch {}   //-> No Hace Nada
    }
};
