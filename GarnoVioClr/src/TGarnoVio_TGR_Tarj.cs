using System;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;

/// <summary>
/// Update trigger for SATARJ that stamps GarnoVio_FechaAct on every row the statement touched.
/// </summary>
public class TGarnoVio_TGR_Tarj
{
    private static String Update()
    {
        // The UPDATE() guard stops recursion: the stamping UPDATE sets GarnoVio_FechaAct itself, so
        // a nested firing skips it. Joining INSERTED on CodTarj stamps every affected row.
        return @"
            IF NOT (UPDATE([GarnoVio_FechaAct]))
            BEGIN
	                UPDATE [dbo].[SATARJ]
		               SET [GarnoVio_FechaAct] = GETDATE()
		              FROM [dbo].[SATARJ]  AS [T] WITH(NOLOCK)
                INNER JOIN INSERTED        AS [R] WITH(NOLOCK) ON [T].[CodTarj] = [R].[CodTarj]
            END
        ";
    }

    public static void GarnoVio_TGR_Tarj ()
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
