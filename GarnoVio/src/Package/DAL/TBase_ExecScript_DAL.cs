/*
 * Runs SQL text against SQL Server and returns the result in one of five forms: a DataSet, a
 * single scalar, a list of T, an object shaped like a sample value, or the integer from a
 * non-query execution. Each form has one core method that takes a connection string. Its overloads
 * first apply a database-specific template, build the connection string from server, database,
 * user and password or from a TDatosConex_DTO, or read the shared THelper.DatosConex_DTO, and then
 * call down to the core. Each core method resets the inherited status with base.OK(), opens its
 * own TDbManager, checks db.Error after each step and records any failure through
 * base.InternalServerError or base.NotFound. Every path returns a value, so callers must read the
 * inherited status to tell success from failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using GarnoVio.Package.DTO;

namespace GarnoVio.Package.DAL
{
    public partial class TBase_ExecScript_DAL : TBase_Exec_DAL
    {
        /// <summary>
        /// Creates the DAL with no setup. Each method builds and disposes its own TDbManager, so an
        /// instance keeps no open connection between calls.
        /// </summary>
        public TBase_ExecScript_DAL( )
        {
        }

        /// <summary>
        /// The finalizer has nothing to release, because each TDbManager is disposed in the finally
        /// block of the method that created it.
        /// </summary>
        ~TBase_ExecScript_DAL( )
        {
        }

        /// <summary>
        /// Returns sCnx with any password replaced by ****, for use in the trace only. The builder
        /// reparses the string, so keys come back in its normalized form: 'Server=s;Database=d;User
        /// Id=u;Password=p' is traced as 'Data Source=s;Initial Catalog=d;User ID=u;Password=****'.
        /// A string the builder cannot parse yields an empty string.
        /// </summary>
        private static string OcultarClave(string sCnx)
        {
            try
            {
                SqlConnectionStringBuilder oBuilder = new SqlConnectionStringBuilder(sCnx);
                // A string with no password keeps its values and only has its keys normalized.
                if (!string.IsNullOrEmpty(oBuilder.Password))
                {
                    oBuilder.Password = "****";
                }
                return oBuilder.ConnectionString;
            }
            catch (Exception)
            {
                // Only the trace line is blanked here. The original sCnx is still what
                // db.ConnectionString receives later, and the open reports its own error.
                return string.Empty;
            }
        }

           /*
        -------------------
        -------------------
        -- DataSet
        -------------------
        -------------------
        */

        /// <summary>
        /// Retorna DataSet
        /// </summary>
        public virtual DataSet Get_DataSet_SqlServer(string sCnx, string sSql, bool bIsValidarPrimeraTabla = true, bool bIsUsarPlantilla = false)
        {
            OnTraza("--------------");
            if (THelperValidate.TIsNullOrEmpty(sCnx))
            {
                THelperInfoEstatus.ArgumentNull("Cadena de conexion Sql Server");
            }
            if (THelperValidate.TIsNullOrEmpty(sSql))
            {
                THelperInfoEstatus.ArgumentNull("Sentencia Sql");
            }
            // Only the masked form of the connection string is written to the trace.
            OnTraza("Cadena de conexion: " + OcultarClave(sCnx));
            // The one-argument template is used here. The overloads that take sBd apply the
            // two-argument template themselves and pass false, so the SQL is templated at most
            // once per call.
            if (bIsUsarPlantilla)
            {
                sSql = Templade_Get_ForSqlServer(sSql);
            }
            OnTrazaSQL(sSql);
            // Resets the inherited status before any work, so a failure left from an earlier call
            // on this instance does not carry into this result. Each failure branch below
            // overwrites it.
            base.OK();
            DataSet ds = new DataSet();
            // A new manager is created for each call and disposed in finally, whatever path is
            // taken.
            ITDbManager db = new TDbManager(DataProvider.SqlServer);
            try
            {
                db.ConnectionString = sCnx;
                OnTraza("Open de Conexion...");
                // Open receives NumIntentosDeConex. Success is judged afterwards by db.Error being
                // OK, not by the absence of an exception.
                db.Open(NumIntentosDeConex);
                OnTraza("Open de Conexion...");
                if (db.Error == (int)TTypeError.OK)
                {
                    OnTraza("Create de Parameters...");
                    // No parameters are created, so the SQL is sent as plain text and any values
                    // must already be inside sSql.
                    db.CreateParameters(0);
                    OnTraza("Create de ExecuteDataSet...");
                    ds = db.ExecuteDataSet(CommandType.Text, sSql);
                    OnTraza("Create de ExecuteDataSet...");
                    if (db.Error == (int)TTypeError.OK)
                    {
                        // After a clean execution there are three outcomes. A DataSet that
                        // TIsNullOrEmptyDataSet rejects gives InternalServerError with
                        // ElementoDataSetVacio. Otherwise, when bIsValidarPrimeraTabla is true, an
                        // empty Tables[0] gives NotFound with RegistrosNotFound. In all other
                        // cases the status stays OK. Only the first table is checked, so empty
                        // later result sets still count as found.
                        if (THelperValidate.TIsNullOrEmptyDataSet(ds, false))
                        {
                            OnTraza("ds vacio");
                            base.InternalServerError("ds vacio", TTypeError.ElementoDataSetVacio, "");
                        }
                        else if (bIsValidarPrimeraTabla)
                        {
                            OnTraza("ValidarPrimeraTabla");
                            if (THelperValidate.TIsNullOrEmptyTable(ds.Tables[0]))
                            {
                                OnTraza("Id no encontrado");
                                base.NotFound("Id no encontrado", TTypeError.RegistrosNotFound, "");
                            }
                        }
                    }
                    else
                    {
                        OnTraza("Error al ejecutar  " + db.Exception);
                        // Execution errors are written together with the SQL text through
                        // GenerateLogs.ExportLogSql before the status is set. The empty-result
                        // branches above are not logged this way.
                        GarnoVio.SimplitPOS.Util.GenerateLogs.ExportLogSql(db.Exception, sSql);
                        base.InternalServerError(db.Error, "Error al ejecutar la sentencia Sql", TTypeError.Exception, db.Exception);
                    }
                }
                else
                {
                    OnTraza("Connection Error " + db.Exception);
                    // A failed open is reported as ConexDB with db.Error as the code, which keeps
                    // connection problems apart from SQL errors.
                    base.InternalServerError(db.Error, "Cadena de conexion invalida", TTypeError.ConexDB, db.Exception);
                }
            }
            catch (Exception ex)
            {
                OnTraza("Exception " + db.Exception);
                // Any exception thrown inside the try ends here as CatchGral with the exception
                // message. ds keeps whatever it held at that point, possibly the empty DataSet
                // created above.
                base.InternalServerError("Error al ejecutar la sentencia Sql", TTypeError.CatchGral, ex.Message);
            }
            finally
            {
                // Runs on every path, including after the catch, so the connection is released
                // even when execution fails.
                db.Dispose();
                db = null;
                OnTraza("CerrarConex");
            }
            // The returned DataSet does not show whether the call succeeded; only the inherited
            // status set above does.
            return ds;
        }
        /// <summary>
        /// Retorna DataSet sobreescritura
        /// </summary>
        public virtual DataSet Get_DataSet_SqlServer(string sBd, string sCnx, string sSql, bool bIsUsarPlantilla = true, bool bIsValidarPrimeraTabla = true)
        {

            // The two booleans here are in the reverse order from the core method:
            // bIsUsarPlantilla comes before bIsValidarPrimeraTabla and defaults to true instead of
            // false. Positional calls must match the overload they target.
            if (THelperValidate.TIsNullOrEmpty(sBd))
            {
                THelperInfoEstatus.ArgumentNull("bd");
            }
            // The sBd template is applied here, and false is passed on so the core method does not
            // template the SQL a second time.
            if (bIsUsarPlantilla)
            {
                sSql = Templade_Get_ForSqlServer(sBd, sSql);
            }
            return Get_DataSet_SqlServer(sCnx, sSql, bIsValidarPrimeraTabla, false);
        }
        /// <summary>
        /// Retorna DataSet sobreescritura
        /// </summary>
        public virtual DataSet Get_DataSet_SqlServer(string sServidor, string sBd, string sUsuario, string sClave, string sSql, bool bIsUsarPlantilla = true, bool bIsValidarPrimeraTabla = true)
        {
            // Builds the connection string from the four parts with CnxStringSqlServer and passes
            // sBd on again so the template can use it.
            return Get_DataSet_SqlServer(sBd, CnxStringSqlServer(sServidor, sBd, sUsuario, sClave), sSql, bIsUsarPlantilla, bIsValidarPrimeraTabla);
        }
        /// <summary>
        /// Retorna DataSet sobreescritura
        /// </summary>
        public virtual DataSet Get_DataSet_SqlServer(TDatosConex_DTO oDatosConex_DTO, string sSql, bool bIsUsarPlantilla = true, bool bIsValidarPrimeraTabla = true)
        {
            // Reads DB, Server, User and Pass from the DTO. A null DTO fails here, before any of
            // the core method's checks run.
            return Get_DataSet_SqlServer(oDatosConex_DTO.DB, CnxStringSqlServer(oDatosConex_DTO.Server, oDatosConex_DTO.DB, oDatosConex_DTO.User, oDatosConex_DTO.Pass), sSql, bIsUsarPlantilla, bIsValidarPrimeraTabla);
        }
        /// <summary>
        /// Retorna DataSet sobreescritura
        /// </summary>
        public virtual DataSet Get_DataSet_SqlServerByDC(string sSql, bool bIsUsarPlantilla = true, bool bIsValidarPrimeraTabla = true)
        {
            // Uses the static THelper.DatosConex_DTO, so every ByDC call targets whatever
            // connection data it holds at the moment of the call.
            return Get_DataSet_SqlServer(THelper.DatosConex_DTO, sSql, bIsUsarPlantilla, bIsValidarPrimeraTabla);
        }

           /*
        -------------------
        -------------------
        -- Scalar
        -- Ejecuta Sql regresa un valor
        -- Param: Sql, Cnx
        -- Return: object
        -------------------
        -------------------
        */

        /// <summary>
        /// Scalar
        /// </summary>
        public virtual object Get_Scalar_SqlServer(string sCnx, string sSql, bool bIsUsarPlantilla = false)
        {
            OnTraza("--------------");
            if (THelperValidate.TIsNullOrEmpty(sCnx))
            {
                THelperInfoEstatus.ArgumentNull("Cadena de conexion Sql Server");
            }
            if (THelperValidate.TIsNullOrEmpty(sSql))
            {
                THelperInfoEstatus.ArgumentNull("Sentencia Sql");
            }
            OnTraza("Cadena de conexion: " + OcultarClave(sCnx));
            if (bIsUsarPlantilla)
            {
                sSql = Templade_Get_ForSqlServer(sSql);
            }
            OnTrazaSQL(sSql);
            // Same status reset as in the DataSet path, for the same reason.
            base.OK();
            // Stays null when the open fails or when the scalar query throws before returning.
            object value = null;
            ITDbManager db = new TDbManager(DataProvider.SqlServer);
            try
            {
                db.ConnectionString = sCnx;
                OnTraza("Open de Conexion...");
                db.Open(NumIntentosDeConex);
                OnTraza("Open de Conexion...");
                if (db.Error == (int)TTypeError.OK)
                {
                    OnTraza("Create de Parameters...");
                    db.CreateParameters(0);
                    // The inner try turns any exception from running the scalar query into
                    // NotFound with code -1 and RegistrosNotFound, not into an execution error.
                    // The outer catch therefore only sees exceptions from opening,
                    // CreateParameters or tracing.
                    try
                    {
                        OnTraza("Create de ExecuteScalar...");
                        value = db.ExecuteScalar(CommandType.Text, sSql);
                        OnTraza("Create de ExecuteScalar...");
                        // Unlike the DataSet and list paths, an execution error here is not
                        // written to the SQL log, and a null scalar is not reported as not found.
                        if (db.Error != (int)TTypeError.OK)
                        {
                            OnTraza("Error al ejecutar  " + db.Exception);
                            base.InternalServerError(db.Error, "Error al ejecutar la sentencia Sql", TTypeError.Exception, db.Exception);
                        }
                    }
                    catch (Exception)
                    {
                        OnTraza("Error al ejecutar  " + db.Exception);
                        base.NotFound(-1, "Registro no encontrado", TTypeError.RegistrosNotFound, "");
                    }
                }
                else
                {
                    OnTraza("Connection Error " + db.Exception);
                    base.InternalServerError(db.Error, "Cadena de conexion invalida", TTypeError.ConexDB, db.Exception);
                }
            }
            catch (Exception ex)
            {
                OnTraza("Exception " + db.Exception);
                base.InternalServerError("Error al ejecutar la sentencia Sql", TTypeError.CatchGral, ex.Message);
            }
            finally
            {
                db.Dispose();
                db = null;
                OnTraza("CerrarConex");
            }
            // Returns the raw object from ExecuteScalar for the caller to cast. It is null
            // whenever the query did not return a value.
            return value;
        }
        /// <summary>
        /// Scalar Sobreescritura 
        /// </summary>
        public virtual object Get_Scalar_SqlServer(string sBd, string sCnx, string sSql, bool bIsUsarPlantilla = true)
        {

            // sBd is validated even when bIsUsarPlantilla is false, although the template is its
            // only use in this overload.
            if (THelperValidate.TIsNullOrEmpty(sBd))
            {
                THelperInfoEstatus.ArgumentNull("bd");
            }
            if (bIsUsarPlantilla)
            {
                sSql = Templade_Get_ForSqlServer(sBd, sSql);
            }
            // Passing false stops the core method from applying the one-argument template on top
            // of the sBd template.
            return Get_Scalar_SqlServer(sCnx, sSql, false);
        }
        /// <summary>
        /// Scalar Sobreescritura
        /// </summary>
        public virtual object Get_Scalar_SqlServer(string sServidor, string sBd, string sUsuario, string sClave, string sSql, bool bIsUsarPlantilla = true)
        {
            // Builds the connection string from the four parts and keeps sBd for the template
            // step.
            return Get_Scalar_SqlServer(sBd, CnxStringSqlServer(sServidor, sBd, sUsuario, sClave), sSql, bIsUsarPlantilla);
        }
        /// <summary>
        /// Scalar Sobreescritura
        /// </summary>
        public virtual object Get_Scalar_SqlServer(TDatosConex_DTO oDatosConex_DTO, string sSql, bool bIsUsarPlantilla = true)
        {
            // Reads DB, Server, User and Pass from the DTO. A null DTO fails before the core
            // checks run.
            return Get_Scalar_SqlServer(oDatosConex_DTO.DB, CnxStringSqlServer(oDatosConex_DTO.Server, oDatosConex_DTO.DB, oDatosConex_DTO.User, oDatosConex_DTO.Pass), sSql, bIsUsarPlantilla);
        }
        /// <summary>
        /// Scalar Sobreescritura
        /// </summary>
        public virtual object Get_Scalar_SqlServerByDC(string sSql, bool bIsUsarPlantilla = true)
        {
            // Targets the connection data held at call time in the static THelper.DatosConex_DTO.
            return Get_Scalar_SqlServer(THelper.DatosConex_DTO, sSql, bIsUsarPlantilla);
        }

           /*
        -------------------
        -------------------
        -- List
        -- bIsValidarObject: valida que no haya venido vacia la lista
        -------------------
        -------------------
        */

        /// <summary>
        /// List
        /// </summary>
        public virtual List<T> Get_List_SqlServer<T>(string sCnx, string sSql, bool bIsValidarObject = true, bool bIsUsarPlantilla = false) where T : class
        {
            OnTraza("--------------");
            if (THelperValidate.TIsNullOrEmpty(sCnx))
            {
                THelperInfoEstatus.ArgumentNull("Cadena de conexion Sql Server");
            }
            if (THelperValidate.TIsNullOrEmpty(sSql))
            {
                THelperInfoEstatus.ArgumentNull("Sentencia Sql");
            }
            OnTraza("Cadena de conexion: " + OcultarClave(sCnx));
            if (bIsUsarPlantilla)
            {
                sSql = Templade_Get_ForSqlServer(sSql);
            }
            OnTrazaSQL(sSql);
            base.OK();
            // Starts as an empty list, so the caller gets an empty list rather than null when the
            // open fails or an exception is thrown before ExecuteList returns.
            List<T> lstObject = new List<T>();
            ITDbManager db = new TDbManager(DataProvider.SqlServer);
            try
            {
                db.ConnectionString = sCnx;
                OnTraza("Open de Conexion...");
                db.Open(NumIntentosDeConex);
                OnTraza("Open de Conexion...");
                if (db.Error == (int)TTypeError.OK)
                {
                    OnTraza("Create de Parameters...");
                    db.CreateParameters(0);
                    OnTraza("Create de ExecuteObject...");
                    // ExecuteList maps the returned rows to instances of T. The class constraint
                    // on T comes from this method's signature.
                    lstObject = db.ExecuteList<T>(CommandType.Text, sSql);
                    OnTraza("Create de ExecuteObject...");
                    if (db.Error != (int)TTypeError.OK)
                    {
                        // Execution errors are logged with the SQL text before the status is set,
                        // as in the DataSet path.
                        GarnoVio.SimplitPOS.Util.GenerateLogs.ExportLogSql(db.Exception, sSql);
                        base.InternalServerError(db.Error, "Error al ejecutar la sentencia Sql", TTypeError.Exception, db.Exception);
                    }
                    else if (bIsValidarObject)
                    {
                        OnTraza("ValidarObject");
                        // With bIsValidarObject true, a list that THelperValidate.TIsNullOrEmpty
                        // rejects becomes NotFound with RegistrosNotFound. With false, such a list
                        // is returned with status OK.
                        if (THelperValidate.TIsNullOrEmpty(lstObject))
                        {
                            OnTraza("Id no encontrado");
                            base.NotFound("Id no encontrado", TTypeError.RegistrosNotFound, "");
                        }
                    }
                }
                else
                {
                    OnTraza("Connection Error " + db.Exception);
                    base.InternalServerError(db.Error, "Cadena de conexion invalida", TTypeError.ConexDB, db.Exception);
                }
            }
            catch (Exception ex)
            {
                OnTraza("Exception " + db.Exception);
                base.InternalServerError("Error al ejecutar la sentencia Sql", TTypeError.CatchGral, ex.Message);
            }
            finally
            {
                db.Dispose();
                db = null;
                OnTraza("CerrarConex");
            }
            return lstObject;
        }
        /// <summary>
        /// List Sobreescritura
        /// </summary>
        public virtual List<T> Get_List_SqlServer<T>(string sBd, string sCnx, string sSql, bool bIsUsarPlantilla = true, bool bIsValidarObject = true) where T : class
        {

            // Here bIsUsarPlantilla comes before bIsValidarObject, the reverse of the core method,
            // and it defaults to true.
            if (THelperValidate.TIsNullOrEmpty(sBd))
            {
                THelperInfoEstatus.ArgumentNull("bd");
            }
            if (bIsUsarPlantilla)
            {
                // The sBd template is applied once here, and false is passed to the core method so
                // it does not template again.
                sSql = Templade_Get_ForSqlServer(sBd, sSql);
            }
            return Get_List_SqlServer<T>(sCnx, sSql, bIsValidarObject, false);
        }
        /// <summary>
        /// List Sobreescritura
        /// </summary>
        public virtual List<T> Get_List_SqlServer<T>(string sServidor, string sBd, string sUsuario, string sClave, string sSql, bool bIsUsarPlantilla = true, bool bIsValidarObject = true) where T : class
        {
            // Builds the connection string from the four parts and passes sBd on for the template.
            return Get_List_SqlServer<T>(sBd, CnxStringSqlServer(sServidor, sBd, sUsuario, sClave), sSql, bIsUsarPlantilla, bIsValidarObject);
        }
        /// <summary>
        /// List Sobreescritura
        /// </summary>
        public virtual List<T> Get_List_SqlServer<T>(TDatosConex_DTO oDatosConex_DTO, string sSql, bool bIsUsarPlantilla = true, bool bIsValidarObject = true) where T : class
        {
            // Reads connection parts from the DTO. A null DTO fails before any core checks.
            return Get_List_SqlServer<T>(oDatosConex_DTO.DB, CnxStringSqlServer(oDatosConex_DTO.Server, oDatosConex_DTO.DB, oDatosConex_DTO.User, oDatosConex_DTO.Pass), sSql, bIsUsarPlantilla, bIsValidarObject);
        }
        /// <summary>
        /// List Sobreescritura
        /// </summary>
        public virtual List<T> Get_List_SqlServerByDC<T>(string sSql, bool bIsUsarPlantilla = true, bool bIsValidarObject = true) where T : class
        {
            // Uses the static THelper.DatosConex_DTO as it stands at call time.
            return Get_List_SqlServer<T>(THelper.DatosConex_DTO, sSql, bIsUsarPlantilla, bIsValidarObject);
        }

        /*
        -------------------
        -------------------
        -- ObjectAnonymous
        -------------------
        -------------------
        */

        /// <summary>
        /// ObjectAnonymous
        /// </summary>
        public virtual T Get_ObjectAnonymous_SqlServer<T>(string sCnx, string sSql, T objAnonymous, bool bIsUnicoReg = false, bool bIsValidarObject = true, bool bIsUsarPlantilla = false)
        {
            OnTraza("--------------");
            if (THelperValidate.TIsNullOrEmpty(sCnx))
            {
                THelperInfoEstatus.ArgumentNull("Cadena de conexion Sql Server");
            }
            if (THelperValidate.TIsNullOrEmpty(sSql))
            {
                THelperInfoEstatus.ArgumentNull("Sentencia Sql");
            }
            OnTraza("Cadena de conexion: " + OcultarClave(sCnx));
            if (bIsUsarPlantilla)
            {
                sSql = Templade_Get_ForSqlServer(sSql);
            }
            OnTrazaSQL(sSql);
            base.OK();
            // T has no constraint in this method, so default(T) is null for reference types and
            // the type's default for value types. That default is what comes back after a failure.
            T oObject = default(T);
            
            ITDbManager db = new TDbManager(DataProvider.SqlServer);
            try
            {
                db.ConnectionString = sCnx;
                OnTraza("Open de Conexion...");
                db.Open(NumIntentosDeConex);
                OnTraza("Open de Conexion...");
                if (db.Error == (int)TTypeError.OK)
                {
                    OnTraza("Create de Parameters...");
                    db.CreateParameters(0);
                    OnTraza("Create de ExecuteObjectAnonymous...");
                    // objAnonymous is passed as the shape for ExecuteObjectAnonymous, bIsUnicoReg
                    // is passed through unchanged, and the result is cast to T.
                    oObject = (T)db.ExecuteObjectAnonymous<T>(CommandType.Text, sSql, objAnonymous, bIsUnicoReg);
                    OnTraza("Create de ExecuteObjectAnonymous...");
                    if (db.Error != (int)TTypeError.OK)
                    {
                        OnTraza("Error al ejecutar  " + db.Exception);
                        base.InternalServerError(db.Error, "Error al ejecutar la sentencia Sql", TTypeError.Exception, db.Exception);
                    }
                    else if (bIsValidarObject)
                    {
                        OnTraza("ValidarObject");
                        // NotFound is set only when bIsValidarObject is true. With false, a null
                        // result comes back with status OK.
                        if (THelperValidate.TIsNull(oObject))
                        {
                            OnTraza("Id no encontrado");
                            base.NotFound("Id no encontrado", TTypeError.RegistrosNotFound, "");
                        }
                    }
                }
                else
                {
                    OnTraza("Connection Error " + db.Exception);
                    base.InternalServerError(db.Error, "Cadena de conexion invalida", TTypeError.ConexDB, db.Exception);
                }
            }
            catch (Exception ex)
            {
                OnTraza("Exception " + db.Exception);
                base.InternalServerError("Error al ejecutar la sentencia Sql", TTypeError.CatchGral, ex.Message);
            }
            finally
            {
                db.Dispose();
                db = null;
                OnTraza("CerrarConex");
            }
            return oObject;
        }
        /// <summary>
        /// ObjectAnonymous Sobreescritura
        /// </summary>
        public virtual T Get_ObjectAnonymous_SqlServer<T>(string sBd, string sCnx, string sSql, T objAnonymous, bool bIsUnicoReg = false, bool bIsUsarPlantilla = true, bool bIsValidarObject = true)
        {

            // After objAnonymous this overload takes bIsUnicoReg, bIsUsarPlantilla and
            // bIsValidarObject, while the core method takes bIsUnicoReg, bIsValidarObject and
            // bIsUsarPlantilla. Named arguments keep the two apart.
            if (THelperValidate.TIsNullOrEmpty(sBd))
            {
                THelperInfoEstatus.ArgumentNull("bd");
            }
            if (bIsUsarPlantilla)
            {
                // The sBd template is applied here, and false is passed on so the core method
                // skips its own template.
                sSql = Templade_Get_ForSqlServer(sBd, sSql);
            }
            return Get_ObjectAnonymous_SqlServer<T>(sCnx, sSql, objAnonymous, bIsUnicoReg, bIsValidarObject, false);
        }
        /// <summary>
        /// ObjectAnonymous Sobreescritura
        /// </summary>
        public virtual T Get_ObjectAnonymous_SqlServer<T>(string sServidor, string sBd, string sUsuario, string sClave, string sSql, T objAnonymous, bool bIsUnicoReg = false, bool bIsUsarPlantilla = true, bool bIsValidarObject = true) where T : class
        {
            // This is the only ObjectAnonymous overload that constrains T to a class; the others
            // accept any T.
            return Get_ObjectAnonymous_SqlServer<T>(sBd, CnxStringSqlServer(sServidor, sBd, sUsuario, sClave), sSql, objAnonymous, bIsUnicoReg, bIsUsarPlantilla, bIsValidarObject);
        }
        /// <summary>
        /// ObjectAnonymous Sobreescritura
        /// </summary>
        public virtual T Get_ObjectAnonymous_SqlServer<T>(TDatosConex_DTO oDatosConex_DTO, string sSql, T objAnonymous, bool bIsUnicoReg = false, bool bIsUsarPlantilla = true, bool bIsValidarObject = true)
        {
            // Reads connection parts from the DTO. A null DTO fails before any core checks.
            return Get_ObjectAnonymous_SqlServer<T>(oDatosConex_DTO.DB, CnxStringSqlServer(oDatosConex_DTO.Server, oDatosConex_DTO.DB, oDatosConex_DTO.User, oDatosConex_DTO.Pass), sSql, objAnonymous, bIsUnicoReg, bIsUsarPlantilla, bIsValidarObject);
        }
        /// <summary>
        /// ObjectAnonymous Sobreescritura
        /// </summary>
        public virtual T Get_ObjectAnonymous_SqlServerByDC<T>(string sSql, T objAnonymous, bool bIsUnicoReg = false, bool bIsUsarPlantilla = true, bool bIsValidarObject = true)
        {
            // Uses the static THelper.DatosConex_DTO as it stands at call time.
            return Get_ObjectAnonymous_SqlServer<T>(THelper.DatosConex_DTO, sSql, objAnonymous, bIsUnicoReg, bIsUsarPlantilla, bIsValidarObject);
        }

           /*
        -------------------
        -------------------
        -- Object
        -------------------
        -------------------
        */

        /// <summary>
        /// Object
        /// </summary>
        public virtual T Get_Object_SqlServer<T>(string sCnx, string sSql, bool bIsValidarObject = true, bool bIsUsarPlantilla = false) where T : class
        {
            OnTraza("--------------");
            if (THelperValidate.TIsNullOrEmpty(sCnx))
            {
                THelperInfoEstatus.ArgumentNull("Cadena de conexion Sql Server");
            }
            if (THelperValidate.TIsNullOrEmpty(sSql))
            {
                THelperInfoEstatus.ArgumentNull("Sentencia Sql");
            }
            OnTraza("Cadena de conexion: " + OcultarClave(sCnx));
            if (bIsUsarPlantilla)
            {
                sSql = Templade_Get_ForSqlServer(sSql);
            }
            OnTrazaSQL(sSql);
            base.OK();
            // T is constrained to a class, so this starts as null and stays null when the open
            // fails or an exception is caught.
            T oObject = default(T);
            ITDbManager db = new TDbManager(DataProvider.SqlServer);
            try
            {
                db.ConnectionString = sCnx;
                OnTraza("Open de Conexion...");
                db.Open(NumIntentosDeConex);
                OnTraza("Open de Conexion...");
                if (db.Error == (int)TTypeError.OK)
                {
                    OnTraza("Create de Parameters...");
                    db.CreateParameters(0);
                    OnTraza("Create de ExecuteObject...");
                    // ExecuteObject maps the result to a single T, and its return is cast to T.
                    oObject = (T)db.ExecuteObject<T>(CommandType.Text, sSql);
                    OnTraza("Create de ExecuteObject...");
                    if (db.Error != (int)TTypeError.OK)
                    {
                        OnTraza("Error al ejecutar  " + db.Exception);
                        base.InternalServerError(db.Error, "Error al ejecutar la sentencia Sql", TTypeError.Exception, db.Exception);
                    }
                    else if (bIsValidarObject)
                    {
                        OnTraza("ValidarObject");
                        // With bIsValidarObject false, a null result is returned with status OK
                        // instead of NotFound.
                        if (THelperValidate.TIsNull(oObject))
                        {
                            OnTraza("Id no encontrado");
                            base.NotFound("Id no encontrado", TTypeError.RegistrosNotFound, "");
                        }
                    }
                }
                else
                {
                    OnTraza("Connection Error " + db.Exception);
                    base.InternalServerError(db.Error, "Cadena de conexion invalida", TTypeError.ConexDB, db.Exception);
                }
            }
            catch (Exception ex)
            {
                OnTraza("Exception " + db.Exception);
                base.InternalServerError("Error al ejecutar la sentencia Sql", TTypeError.CatchGral, ex.Message);
            }
            finally
            {
                db.Dispose();
                db = null;
                OnTraza("CerrarConex");
            }
            return oObject;
        }
        /// <summary>
        /// Object Sobreescritura
        /// </summary>
        public virtual T Get_Object_SqlServer<T>(string sBd, string sCnx, string sSql, bool bIsUsarPlantilla = true, bool bIsValidarObject = true) where T : class
        {

            // As in the DataSet overload, bIsUsarPlantilla comes before bIsValidarObject here, the
            // reverse of the core method, and it defaults to true.
            if (THelperValidate.TIsNullOrEmpty(sBd))
            {
                THelperInfoEstatus.ArgumentNull("bd");
            }
            if (bIsUsarPlantilla)
            {
                // The sBd template is applied once, and false is passed so the core method does
                // not template again.
                sSql = Templade_Get_ForSqlServer(sBd, sSql);
            }
            return Get_Object_SqlServer<T>(sCnx, sSql, bIsValidarObject, false);
        }
        /// <summary>
        /// Object Sobreescritura
        /// </summary>
        public virtual T Get_Object_SqlServer<T>(string sServidor, string sBd, string sUsuario, string sClave, string sSql, bool bIsUsarPlantilla = true, bool bIsValidarObject = true) where T : class
        {
            // Builds the connection string from the four parts and passes sBd on for the template.
            return Get_Object_SqlServer<T>(sBd, CnxStringSqlServer(sServidor, sBd, sUsuario, sClave), sSql, bIsUsarPlantilla, bIsValidarObject);
        }
        /// <summary>
        /// Object Sobreescritura
        /// </summary>
        public virtual T Get_Object_SqlServer<T>(TDatosConex_DTO oDatosConex_DTO, string sSql, bool bIsUsarPlantilla = true, bool bIsValidarObject = true) where T : class
        {
            // Reads connection parts from the DTO. A null DTO fails before any core checks.
            return Get_Object_SqlServer<T>(oDatosConex_DTO.DB, CnxStringSqlServer(oDatosConex_DTO.Server, oDatosConex_DTO.DB, oDatosConex_DTO.User, oDatosConex_DTO.Pass), sSql, bIsUsarPlantilla, bIsValidarObject);
        }
        /// <summary>
        /// Object Sobreescritura
        /// </summary>
        public virtual T Get_Object_SqlServerByDC<T>(string sSql, bool bIsUsarPlantilla = true, bool bIsValidarObject = true) where T : class
        {
            // Uses the static THelper.DatosConex_DTO as it stands at call time.
            return Get_Object_SqlServer<T>(THelper.DatosConex_DTO, sSql, bIsUsarPlantilla, bIsValidarObject);
        }
        /*
        -------------------
        -------------------
        -- Exec
        -------------------
        -------------------
        */

        /// <summary>
        /// Exec
        /// </summary>
        public virtual int Tran_Exec_SqlServer(string sCnx, string sSql, bool bIsUsarPlantilla = false)
        {
            OnTraza("--------------");
            if (THelperValidate.TIsNullOrEmpty(sCnx))
            {
                THelperInfoEstatus.ArgumentNull("Cadena de conexion Sql Server");
            }
            if (THelperValidate.TIsNullOrEmpty(sSql))
            {
                THelperInfoEstatus.ArgumentNull("Sentencia Sql");
            }
            OnTraza("Cadena de conexion: " + OcultarClave(sCnx));
            if (bIsUsarPlantilla)
            {
                // This path uses Templade_Tran_Sql rather than Templade_Get_ForSqlServer, so
                // statements run through Tran_Exec get a different template from the query
                // methods.
                sSql = Templade_Tran_Sql(sSql);
            }
            OnTrazaSQL(sSql);
            base.OK();
            // r starts at the numeric value of TTypeError.OK. That value is what comes back when
            // the open fails or an exception stops ExecuteNonQuery from returning, so r alone does
            // not show success; the inherited status does.
            int r = (int)TTypeError.OK;
            ITDbManager db = new TDbManager(DataProvider.SqlServer);
            try
            {
                db.ConnectionString = sCnx;
                OnTraza("Open de Conexion...");
                db.Open(NumIntentosDeConex);
                OnTraza("Open de Conexion...");
                if (db.Error == (int)TTypeError.OK)
                {
                    OnTraza("Create de Parameters...");
                    db.CreateParameters(0);
                    // The inner catch reports any exception from execution as TTypeError.Exception
                    // with code -1 and the exception message. Unlike the scalar path, a failing
                    // statement here is an error, not NotFound.
                    try
                    {
                        OnTraza("Create de ExecuteNonQuery...");
                        r = db.ExecuteNonQuery(CommandType.Text, sSql);
                        OnTraza("Create de ExecuteNonQuery...");
                        if (db.Error != (int)TTypeError.OK)
                        {
                            // Execution errors are logged with the SQL text before the status is
                            // set.
                            GarnoVio.SimplitPOS.Util.GenerateLogs.ExportLogSql(db.Exception, sSql);
                            base.InternalServerError(db.Error, "Error al ejecutar la sentencia Sql", TTypeError.Exception, db.Exception);
                        }
                    }
                    catch (Exception ex)
                    {
                        OnTraza("Error al ejecutar  " + db.Exception);
                        base.InternalServerError(-1, "Error al ejecutar la sentencia Sql", TTypeError.Exception, ex.Message);
                    }
                }
                else
                {
                    OnTraza("Connection Error " + db.Exception);
                    base.InternalServerError(db.Error, "Cadena de conexion invalida", TTypeError.ConexDB, db.Exception);
                }
            }
            catch (Exception ex)
            {
                OnTraza("Exception " + db.Exception);
                base.InternalServerError("Error al ejecutar la sentencia Sql", TTypeError.CatchGral, ex.Message);
            }
            finally
            {
                db.Dispose();
                db = null;
                OnTraza("CerrarConex");
            }
            // Holds whatever db.ExecuteNonQuery returned when it ran, otherwise the starting
            // value.
            return r;
        }

        /// <summary>
        /// Exec Sobreescritura
        /// </summary>
        public virtual int Tran_Exec_SqlServer(string sBd, string sCnx, string sSql, bool bIsUsarPlantilla = true)
        {

            // sBd is validated even when the template is not applied.
            if (THelperValidate.TIsNullOrEmpty(sBd))
            {
                THelperInfoEstatus.ArgumentNull("bd");
            }
            if (bIsUsarPlantilla)
            {
                // The two-argument transaction template is applied here, and false is passed so
                // the core method does not apply the one-argument form as well.
                sSql = Templade_Tran_Sql(sBd, sSql);
            }
            return Tran_Exec_SqlServer(sCnx, sSql, false);
        }
        /// <summary>
        /// Exec Sobreescritura
        /// </summary>
        public virtual int Tran_Exec_SqlServer(string sServidor, string sBd, string sUsuario, string sClave, string sSql, bool bIsUsarPlantilla = true)
        {
            // Builds the connection string from the four parts and passes sBd on for the
            // transaction template.
            return Tran_Exec_SqlServer(sBd, CnxStringSqlServer(sServidor, sBd, sUsuario, sClave), sSql, bIsUsarPlantilla);
        }
        /// <summary>
        /// Exec Sobreescritura
        /// </summary>
        public virtual int Tran_Exec_SqlServer(TDatosConex_DTO oDatosConex_DTO, string sSql, bool bIsUsarPlantilla = true)
        {
            // Reads connection parts from the DTO. A null DTO fails before any core checks.
            return Tran_Exec_SqlServer(oDatosConex_DTO.DB, CnxStringSqlServer(oDatosConex_DTO.Server, oDatosConex_DTO.DB, oDatosConex_DTO.User, oDatosConex_DTO.Pass), sSql, bIsUsarPlantilla);
        }
        /// <summary>
        /// Exec Sobreescritura
        /// </summary>
        public virtual int Tran_Exec_SqlServerByDC(string sSql, bool bIsUsarPlantilla = true)
        {
            // Uses the static THelper.DatosConex_DTO as it stands at call time; bIsUsarPlantilla
            // defaults to true here, unlike the core method.
            return Tran_Exec_SqlServer(THelper.DatosConex_DTO, sSql, bIsUsarPlantilla);
        }
    }
}
