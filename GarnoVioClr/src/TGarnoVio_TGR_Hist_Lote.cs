/*
 * Runs as a CLR trigger that reads CodProd and NroUnico from INSERTED, or from DELETED on a
 * delete, and builds an EXEC per row carrying an action code. Progress and errors go through
 * OnTrace on a GarnoVio instance.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;

/// <summary>
/// Lot-history trigger that calls spGarnoVio_TGR_Hist_Lote once for each affected row.
/// </summary>
public class TGarnoVio_TGR_Hist_Lote
{

	public static void GarnoVio_TGR_Hist_Lote ()
    {

        GarnoVio tExecutor         = new GarnoVio();
        String   trOpcion          = "";
        short    tiOpcion          = 0;

        tExecutor.OnTrace("Iniciando GarnoVio_TGR_Historico_Lote");
        // Any exception is only traced, not rethrown, so a failure here does not abort the
        // statement that fired the trigger.
        try{

            SqlTriggerContext trigContext = SqlContext.TriggerContext;
            String trSql = "";

            // Action code passed to the procedure: 1 for insert, 2 for update, 3 for delete; an
            // update sends the new values from INSERTED.
            switch (trigContext.TriggerAction)
            {
                case TriggerAction.Insert :
                tiOpcion = 1;
                    trSql = @"SELECT [CodProd], [NroUnico] FROM INSERTED";
                    break;
                case TriggerAction.Update :
                    tiOpcion = 2;
                    trSql = @"SELECT [CodProd], [NroUnico] FROM INSERTED";
                    break;
                case TriggerAction.Delete :
                    tiOpcion = 3;
                    trSql = @"SELECT [CodProd], [NroUnico] FROM DELETED";
                    break;
            }

            DataTable tDT = tExecutor.TExecReader(trSql);
            if (tDT != null)
            {
                tExecutor.OnTrace("Total Reg:" + tDT.Rows.Count);
                int liFila = 0;
                foreach (DataRow tRow in tDT.Rows) 
                {
                    liFila++;
                    tExecutor.OnTrace("Reg N#:" + liFila);

                    // Placeholders are replaced textually. A row with CodProd "A'1" and NroUnico 5
                    // on insert becomes EXEC [dbo].[spGarnoVio_TGR_Hist_Lote] 1 ,'A''1' ,5.
                    trOpcion = @"EXEC [dbo].[spGarnoVio_TGR_Hist_Lote] @InOpcion
                                                                 ,'@InCodProd'
                                                                 ,@InNroUnico";
                    trOpcion = trOpcion.Replace("@InOpcion"  ,tiOpcion.ToString());
                    trOpcion = trOpcion.Replace("@InCodProd" ,tRow[0].ToString().Replace("'", "''"));
                    // NroUnico is inserted without quotes, so it relies on the column's text form
                    // being a valid T-SQL literal.
                    trOpcion = trOpcion.Replace("@InNroUnico",tRow[1].ToString());

                    int tTran = tExecutor.TExecTran(trOpcion);

                } //-> Fin For
            } //-> Fin If            
        } 
        catch (Exception e) { tExecutor.OnTrace(e.Message); }                          
        finally 
        { 
            tExecutor.OnTrace("Fin GarnoVio_TGR_Historico_Lote");
            tExecutor = null;
        }

	}
};
