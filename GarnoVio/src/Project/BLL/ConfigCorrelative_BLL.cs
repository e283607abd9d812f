/*
 * Reads and saves correlative configuration through the SQL Server helpers inherited from
 * TBase_GarnoVioProject, and reports every outcome in a TInfo_Anonymous_DTO. Each public method
 * builds a task whose body resets the shared _oResp field, runs commands against BD, checks the
 * inherited IsOK flag right after each command, and fills _oResp with either data or an error
 * code. Each task is started before it is returned. GetAsync returns seven tables from one query
 * and GetCorrByStation returns one table for a station. PostAsync validates the model, bulk-copies
 * it into temporary tables, runs one command that inserts or updates from them, and then drops
 * those tables.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.BLL
{
	/// <summary>
	/// BLL: ConfigCorrelative_BLL
	/// </summary>
	public class ConfigCorrelative_BLL : TBase_GarnoVioProject
	{
        /// <summary>Debug traces follow the "_TRAZA_QUERYS" setting; queries run on the BLL's
        /// own connection; messages come in the BLL's language.</summary>
        private bool DEBUG { get { return TBase_DBHelper.DEBUG == 1; } }
        /// <summary>
        /// Passed as the last argument of every Get_DataSet_SqlServer call in this class, so no
        /// query here asks for a separate connection string.
        /// </summary>
        private const bool USE_SEPARATE_STRING_CONN = false;
        /// <summary>
        /// A new TLanguageMessages is built from Lang on every access, so each message lookup uses
        /// whatever language the instance holds at that moment.
        /// </summary>
        private TLanguageMessages oLanguage { get { return new TLanguageMessages(Lang); } }

        #region Global Vars
        /// <summary>
        /// In this class the table name is used only to build the text of PostAsync error messages;
        /// no query reads it.
        /// </summary>
        private string TableName = THelperApp.C.TTb_TConfigCorrelative;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConfigCorrelative_BLL() : base()
        { }

        /// <summary>
        /// This constructor create a BLL already initialized with the connection string to the database
        /// and connection key maked by developers
        /// </summary>
        /// <param name="sKey">Name of value placed in: AppSettings.Json</param>
        public ConfigCorrelative_BLL(string sKey)
            : base(sKey)
        { }

        /// <summary>
        /// This constructor create a BLL already initialized with the connection string to the database
        /// and connection key maked by developers
        /// </summary>
        /// <param name="sKey">Name of value placed in: AppSettings.Json</param>
        /// <param name="sLang">Language of messages</param>
        public ConfigCorrelative_BLL(string sKey, string sLang)
            : base(sKey, sLang)
        { }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ConfigCorrelative_BLL()
        { }
        #endregion

        #region Methods

        #region Async
        /// <summary>
        /// Allow to obtaine condtionfg informations from database
        /// </summary>
        /// <returns>DTO for anonymous type</returns>
        public Task<TInfo_Anonymous_DTO> GetAsync()
        {
            #region Task
            // The task is created cold and started only at the end of the method, so the database
            // work runs off the caller's thread and the caller awaits the returned task.
            Task<TInfo_Anonymous_DTO> task
                = new Task<TInfo_Anonymous_DTO>
                (() =>
                {
                    #region Default response
                    // The response is replaced at the start of every run so that an error or data
                    // from an earlier call on this instance does not leak into this result.
                    _oResp = new TInfo_Anonymous_DTO();
                    #endregion

                    #region Try... Catch... Finally
                    try
                    {
                        #region Vars
                        DataSet ds = null;
                        #endregion

                        #region Obtain data
                        // The query runs with the read-only option and no parameters; the whole
                        // configuration comes back as one DataSet with several result tables.
                        ds = Get_DataSet_SqlServer(BD, THelperApp.GetConfigCorrel, GlobalConstant.C.FOR_READ_ONLY, USE_SEPARATE_STRING_CONN);
                        #endregion

                        #region Validations
                        // IsOK is the inherited flag, read here as the outcome of the query just
                        // executed; a failed command ends the task with error 200040 before the
                        // DataSet is touched.
                        if (!IsOK)
                        {
                            if (DEBUG) { System.Diagnostics.Debug.WriteLine(_oResp.StrError + oLanguage.GetMessage(C.MSG_DEVELOP_CODE_CHECK_ERR)); }
                            _oResp.InternalServerError_EN(oLanguage.GetMessage(C.MSG_ERROR_FROM_COMMAND), C.MSG_ERROR_200040, C.MSG_ERROR_FROM_COMMAND);
                            return _oResp;
                        }

                        // A null DataSet means the command succeeded but produced nothing, which
                        // is reported as "no info to return" with code 200008 rather than as a
                        // command error.
                        if (THelperValidate.TIsNull(ds))
                        {
                            _oResp.InternalServerError_EN(oLanguage.GetMessage(C.MSG_NO_INFO_TO_RETURN), C.MSG_TSBM_200008);
                            return _oResp;
                        }
                        #endregion

                        #region Assign data
                        // The tables are mapped strictly by position, so the query must return
                        // them in this order and must return at least seven. With fewer tables the
                        // indexer throws, and the catch below turns that into error 200042.
                        _oResp.Data = new
                        {
                            tSbm_Tras = ds.Tables[0],
                            tSbm_MdTras = ds.Tables[1],
                            tSbm_Cmd = ds.Tables[2],
                            tSbm_MdCmd = ds.Tables[3],
                            tSbm_Sp = ds.Tables[4],
                            tSbm_MdSp = ds.Tables[5],
                            tSbm_CmdItem = ds.Tables[6],
                        };
                        #endregion
                    }
                    catch (Exception e)
                    {
                        // The stack trace is written only when the query-trace setting is on; the
                        // caller gets a generic localized message in either case.
                        if (DEBUG) { System.Diagnostics.Debug.WriteLine(THelperApp.C.TD_8 + GetType().Name + " " + e.Message + THelperApp.C.TD_2 + e.StackTrace); }
                        _oResp.InternalServerError_EN(oLanguage.GetMessage(C.MSG_ERROR_ON_ATTEMPT), C.MSG_ERROR_200042);
                    }
                    finally
                    {
                    }
                    #endregion

                    #region Response
                    return _oResp;
                    #endregion
                }
                );
            #endregion

            #region Task start
            // Start schedules the body on the current task scheduler, so the task is already
            // running when the caller receives it.
            task.Start();
            #endregion

            #region Task result
            return task;
            #endregion
        }

        /// <summary>
        /// Allow to obtaine condtionfg informations from database
        /// </summary>
        /// <param name="stationId">Identify of station</param>
        /// <returns>DTO for anonymous type</returns>
        public Task<TInfo_Anonymous_DTO> GetCorrByStation(string stationId)
        {
            #region Task
            Task<TInfo_Anonymous_DTO> task
                = new Task<TInfo_Anonymous_DTO>
                (() =>
                {
                    #region Default response
                    // This is the same reset as in GetAsync, so a failed station lookup never
                    // returns data left over from an earlier call.
                    _oResp = new TInfo_Anonymous_DTO();
                    #endregion

                    #region Try... Catch... Finally
                    try
                    {
                        #region Vars
                        DataSet ds = null;
                        #endregion

                        #region Obtain data
                        // The station id replaces the #stationid# placeholder in the stored
                        // command text, and each single quote is doubled first. For example, A'B
                        // becomes A''B inside the SQL literal. With a null id the ?. yields null,
                        // and string.Replace with a null new value removes the placeholder
                        // entirely.
                        ds = Get_DataSet_SqlServer(BD, THelperApp.GetConfigCorrerByStation.Replace("#stationid#", stationId?.Replace("'", "''")), GlobalConstant.C.FOR_READ_ONLY, USE_SEPARATE_STRING_CONN);
                        #endregion

                        #region Validations
                        if (!IsOK)
                        {
                            if (DEBUG) { System.Diagnostics.Debug.WriteLine(_oResp.StrError + oLanguage.GetMessage(C.MSG_DEVELOP_CODE_CHECK_ERR)); }
                            _oResp.InternalServerError_EN(oLanguage.GetMessage(C.MSG_ERROR_FROM_COMMAND), C.MSG_ERROR_200040, C.MSG_ERROR_FROM_COMMAND);
                            return _oResp;
                        }

                        // A null DataSet gives the same no-info error 200008 as GetAsync, so
                        // callers can treat both lookups alike.
                        if (THelperValidate.TIsNull(ds))
                        {
                            _oResp.InternalServerError_EN(oLanguage.GetMessage(C.MSG_NO_INFO_TO_RETURN), C.MSG_TSBM_200008);
                            return _oResp;
                        }
                        #endregion

                        #region Assign data
                        // Only the first result table is returned, as a raw DataTable rather than
                        // an anonymous object; any extra tables from the command are ignored.
                        _oResp.Data = ds.Tables[0];
                        #endregion
                    }
                    catch (Exception e)
                    {
                        if (DEBUG) { System.Diagnostics.Debug.WriteLine(THelperApp.C.TD_8 + GetType().Name + " " + e.Message + THelperApp.C.TD_2 + e.StackTrace); }
                        // Exceptions here carry code 200013, unlike GetAsync's 200042, so the two
                        // read paths can be told apart in the response.
                        _oResp.InternalServerError_EN(oLanguage.GetMessage(C.MSG_ERROR_ON_ATTEMPT), C.MSG_TSBM_200013);
                    }
                    finally
                    {
                    }
                    #endregion

                    #region Response
                    return _oResp;
                    #endregion
                }
                );
            #endregion

            #region Task start
            task.Start();
            #endregion

            #region Task result
            return task;
            #endregion
        }

        /// <summary>
        /// Allow to save the correlative configuration into database
        /// </summary>
        /// <param name="obj">Object from client</param>
        /// <returns>DTO for anonymous type</returns>
        public Task<TInfo_Anonymous_DTO> PostAsync(TConfigCorrelative_Model obj)
        {
            #region Task
            Task<TInfo_Anonymous_DTO> task
                = new Task<TInfo_Anonymous_DTO>
                (() =>
                {
                    #region Default response
                    // The response is reset before validation because every later check tests
                    // _oResp.IsOK, which must start out successful.
                    _oResp = new TInfo_Anonymous_DTO();
                    #endregion

                    #region Try... Catch... Finally
                    try
                    {
                        #region Vars
                        DataSet ds = null;
                        #endregion

                        #region Validations
                        // The checks below run in a fixed order and the first one that fails
                        // returns. The document loop and the deposit check are the exception: they
                        // only record an error, and the return at the end of this block applies
                        // it.
                        if (THelperValidate.TIsNull(obj))
                        {
                            _oResp.InternalServerError_EN(oLanguage.GetMessage(C.MSG_OBJECT_TO_CHANGES_NO_INFO), C.MSG_TSBM_200032);
                            return _oResp;
                        }

                        if (THelperValidate.TIsNullOrEmpty(obj.corrName))
                        { _oResp.InternalServerError_EN("El nombre del identificador no puede ser vacío", C.MSG_TSBM_200046); return _oResp; }

                        // Only exactly zero is rejected; a negative length passes this check and
                        // reaches the database.
                        if (obj.lenValue == 0)
                        { _oResp.InternalServerError_EN("La longitud de caracteres no puede ser cero (0)", C.MSG_TSBM_200051); return _oResp; }

                        // Both the document list and the deposit list must contain at least one
                        // entry. Users and stations are not checked and go straight to bulk copy.
                        if (THelperValidate.TIsNullOrEmpty(obj.documents))
                        { _oResp.InternalServerError_EN("La lista de documentos no puede estar vacía", C.MSG_TSBM_200052); return _oResp; }

                        if (THelperValidate.TIsNullOrEmpty(obj.deposits))
                        { _oResp.InternalServerError_EN("La lista de depositos no puede estar vacía", C.MSG_TSBM_200053); return _oResp; }

                        // The loop stops at the first active document whose start is zero and
                        // reports that document's code. Inactive documents may start at zero. This
                        // error is raised without a message code, unlike the other checks.
                        foreach (TConfigCorrelative_Documents_Model z in obj.documents)
                            if (z.active && z.start == 0) { _oResp.InternalServerError_EN("Se inició un (1) documento activado en cero (0), validar documento: " + z.doc); break; }

                        // The deposit check is skipped once a document error exists, so only one
                        // validation error is reported.
                        if (_oResp.IsOK)
                        {
                            int iCountCtemp = obj.deposits.Count;
                            // The check fails only when every deposit is inactive. For example, 3
                            // deposits with 3 inactive fails, while 3 deposits with 1 active
                            // passes.
                            int iCountTemp_Inactive = obj.deposits.Where(x => x.active == false).Count();

                            if (iCountCtemp == iCountTemp_Inactive)
                            { _oResp.InternalServerError_EN("La lista de depositos tiene todos los componentes inactivos", C.MSG_TSBM_200080); }
                        }

                        // This is the single exit for the document and deposit checks above, which
                        // set an error without returning.
                        if (!_oResp.IsOK) { return _oResp; }
                        #endregion

                        #region Create temporary table
                        // The temporary tables must exist before any bulk copy. Because the
                        // finally block drops them, they last only for this call.
                        Tran_Exec_SqlServer(BD, THelperApp.CreateTable_Temp_Config_Correlative);
                        if (!IsOK) { _oResp.InternalServerError_EN("Error al crear la tabla temporal, para tabla: " + TableName, C.MSG_TSBM_200047); return _oResp; }

                        #region Base de la tabla temporal
                        // A one-row DataTable holds the master record. It keeps the old and new
                        // correlative names side by side so the insert-or-update command can find
                        // an existing row by its previous name.
                        DataTable oDtCorrelative = new DataTable(THelperApp.C.TTbTemp_TConfigCorrelative);
                        oDtCorrelative.Columns.Add(TTb_TConfigCorrelative.CorrNameOld, typeof(string));
                        oDtCorrelative.Columns.Add(TTb_TConfigCorrelative.CorrName, typeof(string));
                        oDtCorrelative.Columns.Add(TTb_TConfigCorrelative.Pref, typeof(string));
                        oDtCorrelative.Columns.Add(TTb_TConfigCorrelative.LenValue, typeof(int));
                        oDtCorrelative.Rows.Add
                            (
                                obj.corrNameOld,
                                obj.corrName,
                                obj.pref,
                                obj.lenValue
                            );
                        #endregion

                        #region Agregar Correlativo a tabla maestra temporal
                        // Each bulk copy uses its own TBulkCopy_DAL, disposed by using before the
                        // next one starts. The copies run in order: master, documents, deposits,
                        // users, stations.
                        using (TBulkCopy_DAL oBulkCopy = new TBulkCopy_DAL())
                        {
                            oBulkCopy.SqlBulkCopy
                                (
                                    sourceTable: oDtCorrelative,
                                    destName: BD,
                                    destTableName: THelperApp.C.TTbTemp_TConfigCorrelative,
                                    mappingColumn:
                                        new string[]
                                        {
                                            TTb_TConfigCorrelative.CorrNameOld,
                                            TTb_TConfigCorrelative.CorrName,
                                            TTb_TConfigCorrelative.Pref,
                                            TTb_TConfigCorrelative.LenValue
                                        }
                                );

                            // Any BulkCopyError value ordered above OK counts as a failure. The
                            // method returns with 200048, and the finally block still drops the
                            // temporary tables.
                            if (oBulkCopy.Error > BulkCopyError.OK)
                            { _oResp.InternalServerError_EN("Error al iniciar los datos de la tabla maestra " + TableName, C.MSG_TSBM_200048); return _oResp; }
                        }
                        #endregion

                        #region Agregar Documentos a tabla maestra temporal
                        using (TBulkCopy_DAL oBulkCopy = new TBulkCopy_DAL())
                        {
                            // The document list is converted to a DataTable, and only the listed
                            // columns are mapped. Model properties outside this list are not
                            // copied into the temporary table.
                            oBulkCopy.SqlBulkCopy
                                (
                                    sourceTable: THelperConvert.TConvertListToDataTableOrDefault(obj.documents),
                                    destName: BD,
                                    destTableName: THelperApp.C.TTbTemp_TConfigCorrelative_Documents,
                                    mappingColumn:
                                        new string[]
                                        {
                                            TTb_TConfigCorrelative_Documents.DCorrId,
                                            TTb_TConfigCorrelative_Documents.DDoc,
                                            TTb_TConfigCorrelative_Documents.DStart,
                                            TTb_TConfigCorrelative_Documents.DBlock,
                                            TTb_TConfigCorrelative_Documents.TsCreated,
                                            TTb_TConfigCorrelative_Documents.TsModified,
                                            TTb_TConfigCorrelative_Documents.CsCreated,
                                            TTb_TConfigCorrelative_Documents.CsModified,
                                            TTb_TConfigCorrelative_Documents.Active,
                                        }
                                );

                            if (oBulkCopy.Error > BulkCopyError.OK)
                            { _oResp.InternalServerError_EN("Error al iniciar los datos de la tabla maestra " + TableName, C.MSG_TSBM_200048); return _oResp; }
                        }
                        #endregion

                        #region Agregar Depositos a tabla maestra temporal
                        using (TBulkCopy_DAL oBulkCopy = new TBulkCopy_DAL())
                        {
                            // Deposits are copied with their ranges, block label and active flag.
                            // The command run later reads them from this temporary table, not from
                            // the model.
                            oBulkCopy.SqlBulkCopy
                                (
                                    sourceTable: THelperConvert.TConvertListToDataTableOrDefault(obj.deposits),
                                    destName: BD,
                                    destTableName: THelperApp.C.TTbTemp_TConfigCorrelative_Depo,
                                    mappingColumn:
                                        new string[]
                                        {
                                            TTb_TConfigCorrelative_Depo.DpCorrId,
                                            TTb_TConfigCorrelative_Depo.DpIni,
                                            TTb_TConfigCorrelative_Depo.DpEnd,
                                            TTb_TConfigCorrelative_Depo.DpBlockLabel,
                                            TTb_TConfigCorrelative_Depo.CsCreated,
                                            TTb_TConfigCorrelative_Depo.CsModified,
                                            TTb_TConfigCorrelative_Depo.Active,
                                        }
                                );

                            if (oBulkCopy.Error > BulkCopyError.OK)
                            { _oResp.InternalServerError_EN("Error al iniciar los datos de la tabla maestra " + TableName, C.MSG_TSBM_200048); return _oResp; }
                        }
                        #endregion

                        #region Agregar Usuario a tabla maestra temporal
                        using (TBulkCopy_DAL oBulkCopy = new TBulkCopy_DAL())
                        {
                            // The user list is copied without any validation above, so its
                            // contents go to the command exactly as the client sent them.
                            oBulkCopy.SqlBulkCopy
                                (
                                    sourceTable: THelperConvert.TConvertListToDataTableOrDefault(obj.users),
                                    destName: BD,
                                    destTableName: THelperApp.C.TTbTemp_TConfigCorrelative_User,
                                    mappingColumn:
                                        new string[]
                                        {
                                            TTb_TConfigCorrelative_User.UCorrId,
                                            TTb_TConfigCorrelative_User.UAppId,
                                            TTb_TConfigCorrelative_User.CsCreated,
                                            TTb_TConfigCorrelative_User.CsModified,
                                        }
                                );

                            if (oBulkCopy.Error > BulkCopyError.OK)
                            { _oResp.InternalServerError_EN("Error al iniciar los datos de la tabla maestra " + TableName, C.MSG_TSBM_200048); return _oResp; }
                        }
                        #endregion

                        #region Agregar Estaciones a tabla maestra temporal
                        using (TBulkCopy_DAL oBulkCopy = new TBulkCopy_DAL())
                        {
                            // Stations are the last data loaded, and the insert-or-update command
                            // runs only once all five temporary tables are filled.
                            oBulkCopy.SqlBulkCopy
                                (
                                    sourceTable: THelperConvert.TConvertListToDataTableOrDefault(obj.stations),
                                    destName: BD,
                                    destTableName: THelperApp.C.TTbTemp_TConfigCorrelative_Station,
                                    mappingColumn:
                                        new string[]
                                        {
                                            TTb_TConfigCorrelative_Station.SCorrId,
                                            TTb_TConfigCorrelative_Station.SStationId,
                                            TTb_TConfigCorrelative_Station.CsCreated,
                                            TTb_TConfigCorrelative_Station.CsModified,
                                        }
                                );

                            if (oBulkCopy.Error > BulkCopyError.OK)
                            { _oResp.InternalServerError_EN("Error al iniciar los datos de la tabla maestra " + TableName, C.MSG_TSBM_200048); return _oResp; }
                        }
                        #endregion

                        #endregion

                        #region Insert or update
                        // One command runs with the transactions option and applies the contents
                        // of all temporary tables to the permanent tables. Its first result table
                        // carries a status row.
                        ds = Get_DataSet_SqlServer(BD, THelperApp.Exec_Temp_Config_Correlative, GlobalConstant.C.FOR_TRANSACTIONS, USE_SEPARATE_STRING_CONN);
                        if (!IsOK) { _oResp.InternalServerError_EN("Error al insertar la Configuración del correlativo", C.MSG_TSBM_200048); return _oResp; }

                        // A null DataSet and an empty first table are treated the same and return
                        // 200017 without reading a status.
                        if ((THelperValidate.TIsNull(ds) ? 0 : ds.Tables[0].Rows.Count) == 0)
                        { _oResp.InternalServerError_EN("Tabla sin filas de datos", C.MSG_TSBM_200017); return _oResp; }

                        // The status is read from the first column of the first row, and the text
                        // in the second column is its message. Going through ToString means a
                        // non-numeric value throws and ends in the generic catch below.
                        int iStatus = Convert.ToInt32(ds.Tables[0].Rows[0].ItemArray[0].ToString());
                        string sError = ds.Tables[0].Rows[0].ItemArray[1].ToString();

                        // A status above C.M_T4 is a rejection. It returns BadRequest with tables
                        // 1 to 3, so the command must return at least four tables in that case. A
                        // status at or below C.M_T4 falls through to success.
                        if (iStatus > C.M_T4)
                        { _oResp.Data = new { iStatus, sError, tError = ds.Tables[1], tMaster = ds.Tables[2], tCorrelative = ds.Tables[3] }; _oResp.StatusCode = System.Net.HttpStatusCode.BadRequest; return _oResp; }

                        #region Success
                        // The success message is built from the class name and carries no data.
                        _oResp.OK(THelperMessageApp.GetMsgActionSuccess(GetType().Name));
                        #endregion

                        #endregion
                    }
                    catch (Exception e)
                    {
                        if (DEBUG) { System.Diagnostics.Debug.WriteLine(THelperApp.C.TD_8 + GetType().Name + " " + e.Message + THelperApp.C.TD_2 + e.StackTrace); }
                        // Unexpected exceptions get a localized generic message with no specific
                        // error code.
                        _oResp.InternalServerError_EN(oLanguage.GetMessage(C.MSG_ERROR_FROM_CODE));
                    }
                    finally
                    {
                        // The drop runs on every exit, including the early validation returns
                        // before any temporary table was created, and any exception it throws is
                        // discarded so it cannot replace the response.
                        try { Tran_Exec_SqlServer(BD, THelperApp.DropTable_Temp_Config_Correlative); } catch { }
                    }
                    #endregion

                    #region Response
                    return _oResp;
                    #endregion
                }
                );
            #endregion

            #region Task start
            // As in the read methods, the cold task is started here so the whole save runs
            // asynchronously from the caller's point of view.
            task.Start();
            #endregion

            #region Task result
            return task;
            #endregion
        }
        #endregion

        #endregion
    }
}
