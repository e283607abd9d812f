using System;
using System.Data;
using System.Data.SqlClient;

using Microsoft.SqlServer.Server;

/// <summary>
/// Helper used by the CLR triggers: runs SQL on the context connection, so every statement joins
/// the caller's transaction and can see INSERTED and DELETED. Failures are swallowed into Error and
/// Message, never thrown to the trigger.
/// </summary>
public class GarnoVio
{
    public GarnoVio() { }

    /// <summary>
    /// Static, so one setting covers every instance in the app domain; while false, OnTrace sends
    /// nothing.
    /// </summary>
    public static bool ActiveTrace { get; set; } = false;
    /// <summary>
    /// Static and only ever set to true by the shown code, so after the first product log it stays
    /// on for later calls in the same app domain.
    /// </summary>
    public static bool Log_SAPROD { get; set; } = false;
    /// <summary>
    /// 0 after InitError, -1 after SetError(Exception), or whatever code is passed to SetError(int,
    /// String).
    /// </summary>
    public Int32 Error { get; set; } = 0;
    public String Message { get; set; } = "";

    /// <summary>
    /// Taken from SqlContext when the instance is built, so an instance must be created inside a
    /// CLR call that has a pipe.
    /// </summary>
    SqlPipe _oPe = SqlContext.Pipe;

    /// <summary>
    /// Convierte el exec reader a ADO.Net
    /// </summary>
    /// <param name="sSql">Sentencia Sql</param>
    /// <returns>Devuelve un Datatable</returns>
    public DataTable TExecReader(String sSql)
    {
        //Inicializando Variables
        InitError();
        // InitError runs first, so Error and Message only describe this call.
        OnTrace("Inicializando TExecReader");

        // Null or empty SQL skips all work and returns this empty table, not null; null comes back
        // only when the outer catch runs.
        DataTable dTable = new DataTable();
        try
        {
            if (sSql != null)
            {
                if (sSql.Length > 0)
                {
                    // Context connections are limited to one open at a time per call, so each
                    // helper opens, uses and disposes its own before returning.
                    using (SqlConnection conn = new SqlConnection("context connection=true"))
                    {
                        OnTrace("Inicializando Conexion BD");
                        conn.Open();
                        OnTrace("Fin Conexion BD");

                        OnTrace("Sql: " + sSql);
                        try
                        {
                            using (SqlCommand oSql = new SqlCommand(sSql, conn))
                            {
                                OnTrace("iniciando ExecuteReader");
                                // Load reads the reader to the end before the connection is
                                // disposed.
                                dTable.Load(oSql.ExecuteReader());
                                OnTrace("Fin ExecuteReader");
                            }
                        }
                        catch (Exception ex)
                        {
                            // An error inside the command keeps the partly loaded table and only
                            // sets Error; the caller must check Error to tell this from an empty
                            // result.
                            conn.Dispose();
                            conn.Close();
                            SetError(ex);
                        }

                    }
                }
            }
        }
        catch (Exception ex)
        {
            dTable = null;
            SetError(ex);
        }
        finally
        {
            OnTrace("Fin TExecReader");
        }

        return dTable;
    }

    /// <summary>
    /// Convierte el exec reader a ADO.Net
    /// </summary>
    /// <param name="sSql">Sentencia Sql</param>
    /// <param name="oTipoTRG">Trigger</param>
    /// <returns>Devuelve un Datatable</returns>
    public DataTable TExecReader(String sSql, SqlTriggerContext oTipoTRG = null)
    {
        //Inicializando Variables
        InitError();
        OnTrace("Inicializando TExecReader");

        DataTable dTable = new DataTable();
        try
        {
            if (sSql != null)
            {
                if (sSql.Length > 0)
                {
                    using (SqlConnection conn = new SqlConnection("context connection=true"))
                    {
                        OnTrace("Inicializando Conexion BD");
                        conn.Open();
                        OnTrace("Fin Conexion BD");

                        OnTrace("Sql: " + sSql);
                        try
                        {
                            using (SqlCommand oSql = new SqlCommand(sSql, conn))
                            {
                                OnTrace("iniciando ExecuteReader");

                                // Without a trigger context this behaves like the one-argument
                                // overload.
                                if (oTipoTRG == null)
                                    dTable.Load(oSql.ExecuteReader());
                                else
                                {
                                    // The loop reads column names by the trigger's column
                                    // positions, so the SELECT is expected to return at least
                                    // ColumnCount columns in table order.
                                    IDataReader oIDr = oSql.ExecuteReader();

                                    // Tracing only; the table is loaded whatever the updated flags
                                    // show.
                                    OnTrace("Total de columnas afectadas: " + oTipoTRG.ColumnCount.ToString());

                                    for (Int32 w = 0; w < oTipoTRG.ColumnCount; w++)
                                    {
                                        OnTrace("Campo: " + oIDr.GetName(w));
                                        OnTrace("Update: " + oTipoTRG.IsUpdatedColumn(w).ToString());

                                    }

                                    dTable.Load(oIDr);
                                }

                                OnTrace("Fin ExecuteReader");
                            }
                        }
                        catch (Exception ex)
                        {
                            conn.Dispose();
                            conn.Close();
                            SetError(ex);
                        }

                    }
                }
            }
        }
        catch (Exception ex)
        {
            dTable = null;
            SetError(ex);
        }
        finally
        {
            OnTrace("Fin TExecReader");
        }

        return dTable;

    }

    /// <summary>
    /// Convierte el exec reader a ADO.Net
    /// </summary>
    /// <param name="sSql">Sentencia Sql</param>
    /// <param name="oTipoTRG">Trigger</param>
    /// <param name="sFields">Campos a comparar para que se actualice el EXECREADER</param>
    /// <returns>Devuelve un Datatable</returns>
    public DataTable TExecReader(String sSql, SqlTriggerContext oTipoTRG, String[] sFields = null)
    {
        //Inicializando Variables
        InitError();
        OnTrace("Inicializando TExecReader");

        DataTable dTable = new DataTable();
        try
        {
            if (sSql != null)
            {
                if (sSql.Length > 0)
                {
                    using (SqlConnection conn = new SqlConnection("context connection=true"))
                    {
                        OnTrace("Inicializando Conexion BD");
                        conn.Open();
                        OnTrace("Fin Conexion BD");

                        OnTrace("Sql: " + sSql);

                        using (SqlCommand oSql = new SqlCommand(sSql, conn))
                        {
                            OnTrace("iniciando ExecuteReader");

                            // A null or empty sFields loads every row without checking which
                            // columns changed.
                            if (sFields != null)
                            {
                                if (sFields.Length > 0)
                                {
                                    // Column names of the trigger table, read by position from INSERTED.
                                    String[] sNombres;
                                    using (SqlCommand oCols = new SqlCommand("SELECT * FROM INSERTED", conn))
                                    using (SqlDataReader oRCols = oCols.ExecuteReader(CommandBehavior.SchemaOnly))
                                    {
                                        sNombres = new String[oRCols.FieldCount];
                                        for (Int32 i = 0; i < oRCols.FieldCount; i++)
                                            sNombres[i] = oRCols.GetName(i);
                                    }

                                    // This reader is not disposed here; it is left for the
                                    // connection dispose to close.
                                    IDataReader oIDr = oSql.ExecuteReader();
                                    Boolean blnActualizado = false;
                                    OnTrace("Total de columnas afectadas: " + oTipoTRG.ColumnCount.ToString());

                                    // Recorremos todas las columnas modificadas del TRG
                                    for (Int32 w = 0; w < oTipoTRG.ColumnCount; w++)
                                    {
                                        OnTrace("Campo: " + sNombres[w]);
                                        OnTrace("Update: " + oTipoTRG.IsUpdatedColumn(w).ToString());

                                        // A match only counts when the trigger marks that same
                                        // column position as updated.
                                        foreach (String mCampo in sFields)
                                        {
                                            // El campo que se va comparar
                                            if (mCampo == sNombres[w])
                                            {
                                                // Si se actualiza
                                                if (oTipoTRG.IsUpdatedColumn(w))
                                                {
                                                    blnActualizado = true;
                                                    break;
                                                }
                                            }

                                        }

                                        // Rows are loaded at most once, on the first watched
                                        // column found updated; if none is found the table stays
                                        // empty and the caller writes nothing.
                                        if (blnActualizado)
                                        {
                                            dTable.Load(oIDr);
                                            break;
                                        }
                                    }

                                    // Si no se actualiza ningun campo de los que se comparan nos salimos sin hacer 
                                    // ningun Select

                                }
                                else
                                    dTable.Load(oSql.ExecuteReader());
                            }
                            else
                                dTable.Load(oSql.ExecuteReader());

                            OnTrace("Fin ExecuteReader");
                        }

                    }
                }
            }
        }
        catch (Exception ex)
        {
            dTable = null;
            SetError(ex);
        }
        finally
        {
            OnTrace("Fin TExecReader");
        }

        return dTable;
    }

    /// <summary>
    /// Convierte el exec reader a ADO.Net
    /// </summary>
    /// <param name="sSql">Sentencia Sql</param>
    /// <returns>Devuelve un Int con verificación si la sentencia se ejecuto correctamente</returns>
    public Int32 TExecTran(String sSql)
    {
        //Inicializando Variables
        Int32 nTran = -1;
        InitError();
        OnTrace("Inicializando TExecTran");

        try
        {
            if (sSql != null)
            {
                if (sSql.Length > 0)
                {
                    using (SqlConnection conn = new SqlConnection("context connection=true"))
                    {
                        OnTrace("Inicializando Conexion BD");
                        conn.Open();
                        OnTrace("Fin Conexion BD");

                        try
                        {
                            using (SqlCommand oSql = new SqlCommand(sSql, conn))
                            {
                                OnTrace("Sql: " + sSql);
                                OnTrace("iniciando ExecuteNonQuery");
                                // Runs inside the trigger's transaction; a statement error fails
                                // that transaction, not only this call.
                                nTran = oSql.ExecuteNonQuery();
                                OnTrace("nTran:" + nTran.ToString());
                                OnTrace("Fin ExecuteNonQuery");
                            }
                        }
                        catch (Exception ex)
                        {
                            conn.Dispose();
                            conn.Close();
                            nTran = 0;
                            SetError(ex);
                        }

                    }
                }
            }
        }
        catch (Exception ex)
        {
            nTran = 0;
            SetError(ex);
        }
        finally
        {
            OnTrace("Fin TExecTran");
        }

        return nTran;
    }

    #region "Nuevos Metodos"
    /// <summary>
    /// Metodo generico para marcar como actualizados los registros de la tabla
    /// </summary>
    /// <param name="sMet">Nombre del Metodo</param>
    /// <param name="sTable">Nombre de la Tabla</param>
    /// <param name="sField">Campo llave con la tabla</param>
    public void ExecUpdate_UniqueKey(String sMet, String sTable, String sField)
    {
        this.OnTrace("Iniciando " + sMet);

        try
        {
            // Fixed as option 2, so TUpdate writes Tipo = 2.
            Int32 nOpc = 2;
            this.OnTrace("Opcion: " + nOpc.ToString());

            // The field name is put into the SQL text as it stands, so it must be a plain column
            // name.
            String sSql = "SELECT @Campo FROM INSERTED".Replace("@Campo", sField);

            DataTable dt = TExecReader(sSql);
            if (dt != null)
            {

                // Rows is never null on a DataTable, so the ?. never cuts this short.
                this.OnTrace("Total Reg:" + dt.Rows?.Count.ToString());

                Int32 nContador = 0;

                foreach (DataRow row in dt.Rows)
                {
                    nContador++;
                    this.OnTrace("Reg N#:" + nContador.ToString());
                    sSql = TUpdate(sTable, row[0].ToString(), nOpc);
                    // Each key gets its own statement and round trip; the result is not checked,
                    // so one failed key does not stop the rest.
                    Int32 nTran = TExecTran(sSql);
                }
            }
        }
        catch (Exception ex)
        {
            SetError(ex);
        }
        finally
        {
            this.OnTrace("Fin " + sMet);
        }
    }

    /// <summary>
    /// Metodo generico para actualizar o insertar las tablas
    /// </summary>
    /// <param name="sMet">Metodo de la tabla correspondiente las cuales
    /// seran: 
    /// TGR_Clie,
    ///TGR_CodBar,
    /// TGR_Conv,
    /// TGR_Ofer,
    ///TGR_Inst,
    /// TGR_Lote,
    ///TGR_Depo,
    /// TGR_Prod,
    ///TGR_Serv,
    ///TGR_Oper</param>
    /// <param name="sTable">Nombre de la Tabla</param>
    /// <param name="sField">Campo llave con la tabla</param>
    /// <param name="nOpc">
    /// 1.- Insertar
    /// 2.- Actualizar
    /// 3.- Eliminar
    ///</param>
    public void ExecUpdate_UniqueKey(String sMet, String sTable, String sField, Int32 nOpc)
    {
        this.OnTrace("Iniciando " + sMet);

        try
        {
            this.OnTrace("Opcion: " + nOpc.ToString());

            String sSql = "";
            // Values other than 1, 2 or 3 leave sSql empty; TExecReader then returns an empty
            // table and nothing is written.
            if (nOpc > 0)
            {
                switch (nOpc)
                {
                    case 1:
                        sSql = "SELECT @Campo FROM INSERTED".Replace("@Campo", sField);
                        break;
                    case 2:
                        sSql = "SELECT @Campo FROM INSERTED".Replace("@Campo", sField);
                        break;
                    case 3:
                        // A delete only leaves keys in DELETED, so option 3 reads there and marks
                        // the row with Tipo = 3 instead of removing it.
                        sSql = "SELECT @Campo FROM DELETED".Replace("@Campo", sField);
                        break;
                }

                DataTable dt = TExecReader(sSql);
                if (dt != null)
                {

                    this.OnTrace("Total Reg:" + dt.Rows?.Count.ToString());

                    Int32 nContador = 0;

                    foreach (DataRow row in dt.Rows)
                    {
                        nContador++;
                        this.OnTrace("Reg N#:" + nContador.ToString());
                        switch (nOpc)
                        {
                            case 1:
                                // Insert path: TInsert tries a new pending row and falls back to
                                // an update when the insert fails, such as on a duplicate key.
                                sSql = TInsert(sTable, row[0].ToString());
                                break;
                            case 2:
                                sSql = TUpdate(sTable, row[0].ToString(), nOpc);
                                break;
                            case 3:
                                sSql = TUpdate(sTable, row[0].ToString(), nOpc);
                                break;
                        }
                        Int32 nTran = TExecTran(sSql);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            SetError(ex);
        }
        finally
        {
            this.OnTrace("Fin " + sMet);
        }
    }

    /// <summary>
    /// Metodo generico para actualizar o insertar las tablas
    /// </summary>
    /// <param name="sMet">Metodo de la tabla correspondiente las cuales
    /// seran: 
    /// TGR_Clie,
    ///TGR_CodBar,
    /// TGR_Conv,
    /// TGR_Ofer,
    ///TGR_Inst,
    /// TGR_Lote,
    ///TGR_Depo,
    /// TGR_Prod,
    ///TGR_Serv,
    ///TGR_Oper</param>
    /// <param name="sTable">Nombre de la Tabla</param>
    /// <param name="sField">Campo llave con la tabla</param>
    /// <param name="nOpc">
    /// 1.- Insertar
    /// 2.- Actualizar
    /// 3.- Eliminar
    ///</param>
    /// <param name="oTipoTRG">
    /// Trigger
    /// </param>
    /// <param name="sFields">
    /// Campos a comparar para que se actualice el EXECREADER
    /// </param>
    public void ExecUpdate_UniqueKey(String sMet, String sTable, String sField, Int32 nOpc, SqlTriggerContext oTipoTRG, String[] sFields = null)
    {
        this.OnTrace("Iniciando " + sMet);

        try
        {
            this.OnTrace("Opcion: " + nOpc.ToString());

            String sSql = "";
            if (nOpc > 0)
            {
                DataTable dt = null;
                switch (nOpc)
                {
                    case 1:
                        sSql = "SELECT @Campo FROM INSERTED".Replace("@Campo", sField);
                        dt = TExecReader(sSql, oTipoTRG, sFields);
                        break;
                    case 2:
                        sSql = "SELECT @Campo FROM INSERTED".Replace("@Campo", sField);
                        dt = TExecReader(sSql, oTipoTRG, sFields);
                        break;
                    case 3:
                        sSql = "SELECT @Campo FROM DELETED".Replace("@Campo", sField);
                        // DELETED gives no updated-column flags, so deletes ignore sFields and
                        // always queue every key.
                        dt = TExecReader(sSql);
                        break;
                }

                if (dt != null)
                {

                    this.OnTrace("Total Reg:" + dt.Rows?.Count.ToString());

                    Int32 nContador = 0;

                    foreach (DataRow row in dt.Rows)
                    {
                        nContador++;
                        this.OnTrace("Reg N#:" + nContador.ToString());
                        switch (nOpc)
                        {
                            case 1:
                                // Same insert-or-update as TInsert, but it also fills NumLote with
                                // 0 for tables that need it.
                                sSql = TInsert_V2_TablesXNumLote(sTable, row[0].ToString());
                                break;
                            case 2:
                                sSql = TUpdate(sTable, row[0].ToString(), nOpc);
                                break;
                            case 3:
                                sSql = TUpdate(sTable, row[0].ToString(), nOpc);
                                break;
                        }
                        Int32 nTran = TExecTran(sSql);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            SetError(ex);
        }
        finally
        {
            this.OnTrace("Fin " + sMet);
        }
    }

    /// <summary>
    /// Metodo generico para actualizar o insertar las tablas
    /// </summary>
    /// <param name="sMet">Nombre del Metodo</param>
    /// <param name="sTable">Nombre de la Tabla</param>
    /// <param name="sFieldKey">Campo llave con la tabla</param>
    ///<param name="nOpc">
    /// 1.- Insertar
    /// 2.- Actualizar
    /// 3.- Eliminar
    ///</param>
    public void ExecUpdate_UniqueKey_20191129_1244(String sMet, String sTable, String sFieldKey, Int32 nOpc)
    {
        this.OnTrace("Iniciando " + sMet);

        try
        {
            this.OnTrace("Opcion: " + nOpc.ToString());

            String sSql = "";
            if (nOpc > 0)
            {
                switch (nOpc)
                {
                    case 1:
                        sSql = "SELECT @Campo FROM INSERTED".Replace("@Campo", sFieldKey);
                        break;
                    case 2:
                        sSql = "SELECT @Campo FROM INSERTED".Replace("@Campo", sFieldKey);
                        break;
                    case 3:
                        sSql = "SELECT @Campo FROM DELETED".Replace("@Campo", sFieldKey);
                        break;
                }

                DataTable dt = TExecReader(sSql);
                if (dt != null)
                {

                    this.OnTrace("Total Reg:" + dt.Rows?.Count.ToString());

                    Int32 nContador = 0;

                    foreach (DataRow row in dt.Rows)
                    {
                        nContador++;
                        this.OnTrace("Reg N#:" + nContador.ToString());
                        switch (nOpc)
                        {
                            case 2:
                                // Stamps GarnoVio_FechaAct on the source table itself instead of
                                // queuing the key in a pending table.
                                sSql = TUpdate_20191129_1244(sTable, sFieldKey, row[0].ToString());
                                break;
                        }
                        Int32 nTran = TExecTran(sSql);

                        // Only product changes are logged, with the row as it stands after this
                        // update, marked 'DESPUES'.
                        if (sTable == "SAPROD")
                        {
                            if (Log_SAPROD == true)
                            {
                                // The key is doubled on single quotes before it is placed between
                                // quotes in the text.
                                sSql = @"
                                INSERT INTO [dbo].[GarnoVio_SAPROD_LOG]([CodProd]  
						                                                       ,[Descrip]  
						                                                       ,[Precio1]  
						                                                       ,[Precio2]  
						                                                       ,[Precio3]  
						                                                       ,[PrecioU]  
						                                                       ,[PrecioU2] 
						                                                       ,[PrecioU3]
                                                                               ,[Comentario])
						                                 SELECT [CodProd]  
						                                       ,[Descrip]  
						                                       ,[Precio1]  
						                                       ,[Precio2]  
						                                       ,[Precio3]  
						                                       ,[PrecioU]  
						                                       ,[PrecioU2] 
						                                       ,[PrecioU3] 
                                                               ,'DESPUES'
					                                     FROM [dbo].[SAPROD] WITH(NOLOCK)
				                                          WHERE [CodProd]  = '@InCodProd'
                                                                ".Replace("@InCodProd", row[0].ToString().Replace("'", "''"));

                                TExecTran(sSql);

                                // No Usar Esta variable para otra ejecucion, posiblemente en el mismo disparo 
                                // se ejecute el CNT Prod y se inserte mas de una vez, de aqui en adelante usar el 
                                // max en el CodInv                                 
                                Log_SAPROD = true;
                            }
                        }


                    }
                }
            }
        }
        catch (Exception ex)
        {
            SetError(ex);
        }
        finally
        {
            this.OnTrace("Fin " + sMet);
        }
    }
    #endregion

    #region "Metodos"
    /// <summary>
    /// Metodo para poder crear el insert correspondiente de acuedo con la tabla
    /// que se pase
    /// </summary>
    /// <param name="sTable">Nombre de la tabla</param>
    /// <param name="sValue">Valor de la llave a insertar</param>
    /// <returns>Devuelve un texto con el insert correspondiente</returns>
    private static String TInsert(String sTable, String sValue)
    {
        return @"
        SET DATEFORMAT YMD
        DECLARE @UpdateDate AS DATETIME = GETDATE()

        BEGIN TRY
		    INSERT INTO @Table([Cod]              
				 	 		  ,[Tipo]                   
				 	 		  ,[FechaRegSAINT]    
				 	 		  ,[FechaActSAINT])
				    SELECT '@Cod'             
				 	 		  ,1                      
				 	 		  ,@UpdateDate    
				 	 		  ,@UpdateDate
		END TRY
		BEGIN CATCH
		     UPDATE @Table
		        SET [Tipo]          = 1                   
			       ,[FechaActSAINT] = @UpdateDate  
		      WHERE [Cod]           = '@Cod'
		END CATCH
        ".Replace("@Table", sTable).Replace("@Cod", sValue?.Replace("'", "''"));
    }

    /// <summary>
    /// Metodo para poder crear el Update correspondiente de acuedo con la tabla
    /// que se pase
    /// </summary>
    /// <param name="sTable">Nombre de la tabla</param>
    /// <param name="sValue">Valor de la llave a Actualizar</param>
    /// <param name="nOpc">
    /// 1.- Insertar
    /// 2.- Actualizar
    /// 3.- Eliminar
    ///</param>
    /// <returns>Devuelve un texto con el insert correspondiente</returns>
    private static String TUpdate(String sTable, String sValue, Int32 nOpc = 2)
    {
        return @"
        SET DATEFORMAT YMD
        DECLARE @UpdateDate AS DATETIME = GETDATE()

		 UPDATE @Table
		    SET [Tipo]          = @Opc                   
			   ,[FechaActSAINT] = @UpdateDate  
		  WHERE [Cod]       = '@Cod'
        ".Replace("@Opc ", nOpc.ToString()).Replace("@Table", sTable).Replace("@Cod", sValue?.Replace("'", "''"));
    }

    /// <summary>
    /// Metodo para poder crear el Update correspondiente de acuedo con la tabla
    /// que se pase
    /// </summary>
    /// <param name="sTable">Nombre de la tabla</param>
    /// <param name="sFieldKey">Campo llave con la tabla</param>
    /// <param name="sValue">Valor de la llave a Actualizar</param>
    /// <returns>Devuelve un texto con el insert correspondiente</returns>
    private static String TUpdate_20191129_1244(String sTable, String sFieldKey, String sValue)
    {
        return @"

         UPDATE @Table
		    SET [GarnoVio_FechaAct] = GETDATE() 
		  WHERE [@FieldKey]          = '@Cod'
		
        ".Replace("@Table", sTable).Replace("@FieldKey", sFieldKey).Replace("@Cod", sValue?.Replace("'", "''"));
    }

    /// <summary>
    /// Metodo para poder Insertar el Insert correspondiente de acuedo con la tabla
    /// que se pase.
    /// 
    /// Se utiliza, para  los que tengan Numero de lote y no sean puntos
    /// </summary>
    /// <param name="sTable">Nombre de la tabla</param>
    /// <param name="sValue">Valor de la llave a Insertar</param>
    /// <returns>Devuelve un texto con el insert correspondiente</returns>
    private static String TInsert_V2_TablesXNumLote(String sTable, String sValue)
    {
        return @"
        SET DATEFORMAT YMD
        DECLARE @UpdateDate AS DATETIME = GETDATE()

        BEGIN TRY
		    INSERT INTO @Table([Cod]              
				 	 		      ,[Tipo]  
                              ,[NumLote]
				 	 		      ,[FechaRegSAINT]    
				 	 		      ,[FechaActSAINT])
				        SELECT '@Cod'             
				 	 		      ,1 
                              ,0
				 	 		      ,@UpdateDate    
				 	 		      ,@UpdateDate
		END TRY
		BEGIN CATCH
		     UPDATE @Table
		        SET [Tipo]          = 1                   
			       ,[FechaActSAINT] = @UpdateDate  
		      WHERE [Cod]           = '@Cod'
		END CATCH
        ".Replace("@Table", sTable).Replace("@Cod", sValue?.Replace("'", "''"));
    }

    #endregion

    #region "Ayudana Generales"
    /// <summary>
    /// Metodo encargado de poder mandar los mensajes en caso de que se deba
    /// validar algun procedimiento.
    /// </summary>
    /// <param name="sMensaje">Mensaje que va al cliente sql</param>
    public void OnTrace(String sMensaje)
    {
        try
        {
            if (ActiveTrace == true)
            {
                // Adds a millisecond timestamp, as in "Sql: ... --- 2000/01/31 13:05:09.123".
                sMensaje = sMensaje + " --- " + (DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff"));
                _oPe.Send(sMensaje);
            }
        }
        catch
        {
        }
    }
    #endregion

    #region "Manejo Error"
    /// <summary>
    /// Metodo para inicializar variables de error
    /// </summary>
    public void InitError()
    {
        Error = 0;
        Message = "";
    }

    /// <summary>
    /// Metodo para recibir la ex
    /// </summary>
    /// <param name="ex">Excepciones de Net</param>
    public void SetError(Exception ex)
    {
        Error = -1;
        Message = ex.Message;

        OnTrace("Error Ex:" + Message);
    }

    /// <summary>
    /// Metodo para recibir un mensaje en texto y poderlo convertir a excepcion
    /// </summary>
    /// <param name="nError">Valor de error</param>
    /// <param name="sMessage">Texto de error</param>
    public void SetError(int nError, String sMessage)
    {
        Error = nError;
        Message = sMessage;

        OnTrace("Error Ex:" + Message);
    }
    #endregion

}
