/*
 * Handles Sitef configuration, payment transactions and reports for point-of-sale stations. It
 * moves data between a SQL Server database, whose connection is resolved from a key, and a local
 * SQLite store. PostConfigSitef validates and applies terminal settings and leaves one
 * configuration row in SQLite. PostTransactSitef runs that configuration before each payment, gets
 * a receipt number from GetNroComprobante, calls the terminal and logs the outcome to SQLite;
 * UpdateSitefData later bulk-copies a station's logged rows to SQL Server and deletes them
 * locally. Most public methods build an unstarted Task, start it and return it, and several read
 * or set the status held on the instance (OK, IsOK, InternalServerError), so the latest call on an
 * instance decides what IsOK reports.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Spooler;
using Message = CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.PerPelvavexPos.Model;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Inherits the SQL Server helpers (Get_DataSet_SqlServer, Tran_Exec_SqlServer,
    /// Get_Scalar_SqlServer, Get_List_SqlServer) and the instance-wide status fields that methods
    /// here set and read between calls.
    /// </summary>
    public class SitefDAL : TBase_ExecScript_DAL
    {

        public SitefDAL() { }
        #region Get

        /// <summary>
        /// Reads the stored configuration from SQL Server: the first cell of the first row is
        /// decrypted and deserialized. When the query returns no rows, a fixed string held in code
        /// is deserialized instead, so callers receive a configuration object in both cases.
        /// </summary>
        public SitefConf GetSitefConf(string sKey)
        {
            SitefConf oResult = new SitefConf();
            try
            {
                string cnx = TFuncSP.GetCnx(sKey);
                string sQuery = SitefQuery.GetConfigSitef;
                DataSet ds = Get_DataSet_SqlServer(cnx, sQuery);
                // Only row 0, column 0 is used; further rows or columns are ignored.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    oResult = THelperJson.TDeserializeObjectOrDefault<SitefConf>(THelper_Encrypt_Compress.TDecrypting(ds.Tables[0].Rows[0][0].ToString()));
                }
                else
                {
                    var sParam = "eyJjb21wYW55IjoiNzQxODUyOTYiLCJpcCI6IjEyMS4wLjAuMSIsInN0YXRpb25JZCI6IjAxIiwidGVybWluYWwiOiIwMSJ9";
                    oResult = THelperJson.TDeserializeObjectOrDefault<SitefConf>(sParam);
                }
            }
            catch (Exception exe)
            {
                // Any failure, including a missing table in the DataSet, reaches the caller as an
                // exception rather than as a status object.
                throw exe;
            }
            return oResult;
        }

        #endregion

        #region Config

        /// <summary>
        /// The connection string is resolved on the calling thread, and the rest runs on the
        /// started task. The returned status tells apart invalid input, a failed terminal
        /// configuration, a SQLite failure and success. PostTransactSitef waits on this method
        /// before every payment.
        /// </summary>
        public Task<TInfoEstatus_DTO> PostConfigSitef(string sKey, SitefModelConf oDto)
        {
            string cnx = TFuncSP.GetCnx(sKey);
            Task<TInfoEstatus_DTO> oResult = new Task<TInfoEstatus_DTO>(() =>
            {
                TDBMSQLite sqlite = new TDBMSQLite();
                // Resets the instance status, so a failure left by an earlier call does not carry
                // into this run.
                OK();
                TInfoEstatus_DTO oInfo = new TInfoEstatus_DTO();
                try
                {
                    #region Cierre de transaccion sitef
                    // Runs the TranInitSitef script on SQL Server before any validation, so it
                    // executes even when the DTO is rejected below; its return value is not
                    // checked.
                    int iLan = Tran_Exec_SqlServer(cnx, SitefQuery.TranInitSitef);
                    #endregion Cierre de transaccion sitef
                    #region Validate
                    // Company, ip and terminal are required, and each one has its own error code;
                    // the checks run in that order, and only the first missing field is reported.
                    if (THelperValidate.TIsNullOrEmpty(oDto.company))
                    {
                        oInfo.InternalServerError(Message.Message.InvalidData, Message.Message.CodCompanyInvalidData, TTypeError.P, "");
                        return oInfo;
                    }
                    if (THelperValidate.TIsNullOrEmpty(oDto.ip))
                    {
                        oInfo.InternalServerError(Message.Message.InvalidData, Message.Message.IpInvalidData, TTypeError.P, "");
                        return oInfo;
                    }
                    if (THelperValidate.TIsNullOrEmpty(oDto.terminal))
                    {
                        oInfo.InternalServerError(Message.Message.InvalidData, Message.Message.TerminalInvalidData, TTypeError.P, "");
                        return oInfo;
                    }
                    #endregion
                    #region CreateConfiguration
                    var oSitef = new TSitef();
                    // The terminal configuration result replaces oInfo entirely, and a non-OK
                    // result is overwritten with the generic configuration error message.
                    oInfo = oSitef.ConfiguraIntSiTefInterativo(oDto.ip, oDto.company, oDto.terminal, 0);
                    if (!oInfo.IsOK)
                    {
                        oInfo.InternalServerError(Message.Message.ErrorConfigSitef, Message.Message.ErrorConfigSitef, TTypeError.P, "");
                        return oInfo;
                    }
                    #endregion

                    // Dropping and recreating the table before the insert leaves exactly one
                    // configuration row, which GetConfig relies on when it reads oTbl[0].
                    bool rs = sqlite.DropTableAndCreateTable<TblConfigSitef>(TFuncSP._sBD);

                    if (sqlite.Error != 0)
                    {
                        oInfo.InternalServerError(Message.Message.ErrorInternalServer, Message.Message.ErrorQuerySqlite, TTypeError.P, "");
                        return oInfo;
                    }
                    TblConfigSitef oTbl = new TblConfigSitef();
                    // The whole DTO is saved as JSON text, with dates formatted as year-month-day.
                    oTbl.JsonConfig = THelperJson.TSerializeObjectOrDefault(oDto, "yyyy-MM-dd");
                    int irsV = sqlite.Insert(TFuncSP._sBD, oTbl);
                    if (sqlite.Error != 0)
                    {
                        oInfo.InternalServerError(Message.Message.ErrorInternalServer, Message.Message.ErrorQuerySqlite, TTypeError.P, "");
                        return oInfo;
                    }

                    oInfo.OK(Message.Message.ConfigurationSuccessful);

                    return oInfo;
                }
                catch (Exception exe)
                {
                    // An unexpected exception is recorded with its own log-message type for this
                    // operation, and the status is returned rather than thrown.
                    oInfo.InternalServerError(exe, (byte)GarnoVio.EventosSP.Base.Enumerate.Old.eTypeLogMessage.SimplitPOS_CaixaCtrl_PostConfigSitef, "");
                }
                return oInfo;
            });
            // The task is started here, so callers receive it already running and only need to
            // await it or read Result.
            oResult.Start();
            return oResult;
        }

        #endregion Config

        #region Payment

        /// <summary>
        /// Realiza la transaccion de Sitef 
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="oDto"></param>
        /// <returns></returns>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, ResponseSitef>> PostTransactSitef(string sKey, SitefModelTransact oDto, int intry = 0)
        {
            // correlSitef is declared outside the lambda so the receipt number generated inside
            // the task is kept in one captured variable.
            string cnx = TFuncSP.GetCnx(sKey);
            string correlSitef = "";
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, ResponseSitef>> oResult = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, ResponseSitef>>(() =>
            {
                TDBMSQLite sqlite = new TDBMSQLite();
                // Clears the shared instance status, because the IsOK check after
                // GetNroComprobante reads this same status.
                OK();
                TClassGeneric_DTO<TInfoEstatus_DTO, ResponseSitef> oRsp = new TClassGeneric_DTO<TInfoEstatus_DTO, ResponseSitef>();
                try
                {
                    #region Validate
                    // A null DTO is reported as NotFound, not as a server error.
                    if (THelperValidate.TIsNull(oDto))
                    {
                        oRsp.Info.NotFound(Message.Message.InvalidData, TTypeError.P, "");
                        return oRsp;
                    }
                    #endregion Validate
                    // Converts the transaction DTO into the configuration model through a JSON
                    // round trip, so fields with matching names carry over; the meaning of the
                    // true argument is set by the helper.
                    SitefModelConf oSitef = THelperJson.TDeserializeObjectOrDefault<SitefModelConf>(oDto, true);

                    // Blocks this task until the configuration task finishes, so the terminal is
                    // reconfigured on every payment attempt.
                    var sRs = this.PostConfigSitef(sKey, oSitef).Result;

                    if (sRs.IsOK)
                    {
                        TSitef sitef = new TSitef(oDto.stationId);
                        string sFecha = DateTime.Now.ToString("yyyy-MM-dd");
                        string sHorario = DateTime.Now.ToString("HH:mm:ss");

                        // GetNroComprobante reports failure only through the instance status, and
                        // it returns an empty string in that case; IsOK is therefore checked
                        // instead of the return value.
                        correlSitef = this.GetNroComprobante(sKey, oDto.stationId);
                        if (!IsOK)
                        {
                            oRsp.Info.InternalServerError(Message.Message.InternalProcessError, Message.Message.ErrorGetLastCorrelative, TTypeError.P, "");
                            return oRsp;
                        }

                        // The amount is passed as text using the current culture's ToString, and
                        // the date and time strings built above go with the receipt number.
                        oRsp.Info = sitef.IniciaFuncaoSiTefInterativo(oDto.function, oDto.value.ToString(), correlSitef, sFecha, sHorario, oDto.operators, null, oDto.identify, oDto.accountType, oDto.stationId);

                        string strace = sitef.Leer_Traza();
                        // A negative Error means the terminal call failed. The flag is captured
                        // before the retry branch so the record logged below keeps the failure.
                        bool bFallo = oRsp.Info.Error < 0;

                        if (oRsp.Info.Error < 0)
                        {
                            // First failure (intry 0): reconfigure and call this method again with
                            // intry 1, then return that result. A second failure falls through, is
                            // logged, and is returned with the Sitef error code, so each payment
                            // gets at most two attempts.
                            if (intry == 0)
                            {
                                var finalizar = PostConfigSitef(sKey, oSitef).Result;
                                return PostTransactSitef(sKey, oDto, 1).Result;
                            }
                            else
                            {
                                oRsp.Info.InternalServerError(Message.Message.InternalProcessError, Message.Message.ErrorCodeSitef, TTypeError.P, "");
                            }
                        }
                        // Copies the values the terminal call left on the TSitef instance into a
                        // history record, together with the lot, receipt number, station, function
                        // and amount taken from the request.
                        SitefModelHistTransact oTran = new SitefModelHistTransact();
                        oTran.CFiscal = sitef.CuponFisCal;
                        oTran.DateFiscal = sitef.DateFiscal;
                        oTran.HourFormat = sitef.Horario;
                        oTran.NroAutor = sitef.NroAutor;
                        oTran.NroLote = sitef.NroLote;
                        oTran.NroOper = sitef.NroOper;
                        oTran.NroPos = sitef.NroPos;
                        oTran.NroTicket = sitef.NroTicket;
                        oTran.STReturn = sitef.STReturn;
                        oTran.TicketImp = sitef.TicketImp;
                        oTran.NroLoteSp = oDto.lot;
                        oTran.FechaReg = DateTime.Now;
                        oTran.Correl = correlSitef;
                        // Estatus 1 is set on every record written here, whatever the terminal
                        // result.
                        oTran.Estatus = 1;
                        oTran.CodEsta = oDto.stationId;
                        oTran.function = oDto.function;
                        oTran.amount = oDto.value;
                        var oTbl = new TblSitefData();

                        oTbl.JsonSitef = THelperJson.TSerializeObjectOrDefault(oTran, "yyyy-MM-dd");
                        oTbl.CodEsta = oDto.stationId;
                        oTbl.LotSitef = oTran.NroLoteSp;
                        // The terminal's raw error code and message are stored next to the JSON,
                        // so failed attempts are logged as well.
                        oTbl.status = oRsp.Info.Error;
                        oTbl.message = oRsp.Info.Mensaje;

                        // The table is created on demand, and its result is not checked; only the
                        // Error status after the insert stops the flow.
                        bool boolR = sqlite.CreateTable<TblSitefData>(TFuncSP._sBD);
                        int iResult = sqlite.Insert(TFuncSP._sBD, oTbl);
                        if (sqlite.Error != 0)
                        {
                            oRsp.Info.InternalServerError(Message.Message.InternalProcessError, Message.Message.ErrorCodeSitef, TTypeError.P, "");
                            return oRsp;
                        }
                        // Failed transactions return here, after they have been logged, without
                        // the success fields.
                        if (bFallo)
                        {
                            return oRsp;
                        }
                        oRsp.Data.tranNumber = oTran.NroOper;
                        oRsp.Data.message = Message.Message.SuccessfulTransaction;
                        // In this response, error 1 marks success and the catch block uses 0 for
                        // failure.
                        oRsp.Data.error = 1;
                        oRsp.OK();
                        return oRsp;
                    }


                    // Reached only when configuration did not succeed. It sets both the top-level
                    // message and the info status to "not configured".
                    oRsp.Mensaje = Message.Message.SitefNoConfig;
                    oRsp.Error = 0;
                    oRsp.Info.InternalServerError(Message.Message.SitefNoConfig, oRsp.Mensaje, TTypeError.P, "");
                    return oRsp;
                }
                catch (Exception exe)
                {
                    oRsp.Data.message = exe.Message;
                    oRsp.Data.error = 0;
                    oRsp.Info.InternalServerError(exe, (byte)GarnoVio.EventosSP.Base.Enumerate.Old.eTypeLogMessage.SimplitPOS_CaixaCtrl_PostTransactSitef, "");
                }
                return oRsp;
            });
            oResult.Start();
            return oResult;
        }

        /// <summary>
        /// Builds a lot number from a one-character station code and the current two-digit year and
        /// month. For example, station "3" gives "3" followed by the four yyMM digits, five
        /// characters in all.
        /// </summary>
        public TClassGeneric_DTO<TInfoEstatus_DTO, SitefModelLot> GetLotSitef(string CodEsta)
        {
            TClassGeneric_DTO<TInfoEstatus_DTO, SitefModelLot> oResult = new TClassGeneric_DTO<TInfoEstatus_DTO, SitefModelLot>();
            try
            {
                string yymm = DateTime.Now.ToString("yyMM");
                if (THelperValidate.TIsNullOrEmpty(CodEsta))
                {
                    oResult.Info.InternalServerError(Message.Message.ErrorMessage(""), TTypeError.P, "");

                    return oResult;
                }

                // A station code longer than one character is rejected, so the lot number always
                // has a fixed length.
                if (CodEsta.Length > 1)
                {
                    oResult.Info.InternalServerError(Message.Message.ErrorMessage(""), Message.Message.StationIDNoValid, TTypeError.P, "");
                    return oResult;
                }

                oResult.Data.lotNumber = CodEsta + yymm;
            }
            catch (Exception e)
            {
                oResult.Info.InternalServerError(e.Message, TTypeError.P, "");
            }
            return oResult;
        }

        #endregion Payment

        #region Report
        /// <summary>
        /// Reads the saved configuration from SQLite. A read error is reported as "not configured",
        /// and an empty table falls back to the default JSON held in TFuncSP.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, SitefModelConf>> GetConfig()
        {
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, SitefModelConf>> oResult = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, SitefModelConf>>(() =>
            {
                TClassGeneric_DTO<TInfoEstatus_DTO, SitefModelConf> oRes = new TClassGeneric_DTO<TInfoEstatus_DTO, SitefModelConf>();
                try
                {
                    TDBMSQLite sqlite = new TDBMSQLite();

                    List<TblConfigSitef> oTbl = sqlite.GetList<TblConfigSitef>(TFuncSP._sBD);
                    if (sqlite.Error != 0)
                    {
                        oRes.Info.InternalServerError(Message.Message.ErrorMessage(""), Message.Message.SitefNotConfig, TTypeError.P, "");
                        return oRes;
                    }

                    if (!THelperValidate.TIsNullOrEmpty(oTbl))
                    {
                        // Only the first row is used; PostConfigSitef keeps the table to one row.
                        oRes.Data = THelperJson.TDeserializeObjectOrDefault<SitefModelConf>(oTbl[0].JsonConfig);
                    }
                    else
                    {

                        oRes.Data = THelperJson.TDeserializeObjectOrDefault<SitefModelConf>(TFuncSP.JsonConfigSitef);
                    }
                }
                catch (Exception exe)
                {
                    oRes.Info.InternalServerError(exe.Message, TTypeError.P, "");
                }
                return oRes;
            });
            oResult.Start();
            return oResult;
        }

        /// <summary>
        /// Looks up the last correlative for the station in SQL Server and turns it into a
        /// 20-character receipt number. Errors are not thrown to the caller: they set the instance
        /// status and return an empty string.
        /// </summary>
        public string GetNroComprobante(string sKey, string CodEsta)
        {
            var cnx = TFuncSP.GetCnx(sKey);
            long correl = 0;
            var sResul = "";
            try
            {

                string query = SitefQuery.GetLastCorrel;
                // The station code is upper-cased and quote-escaped before it replaces the
                // placeholder in the query text.
                query = query.Replace(Message.Message.CODEsta, EscapeSql(CodEsta.ToUpper()));
                // A null scalar result converts to 0 through Convert.ToInt64, which leads to the
                // empty-string result below.
                correl = Convert.ToInt64(Get_Scalar_SqlServer(cnx, query));
                if (!IsOK)
                {
                    throw new Exception(Message.Message.ErrorGetLastCorrelative);
                }

                // A correlative of zero or less gives an empty receipt number without setting an
                // error, so callers that check only IsOK will go on with an empty value.
                if (correl > 0)
                {
                    sResul = GeneratComp(correl, CodEsta);
                }

            }
            catch (Exception e)
            {
                InternalServerError(Message.Message.ErrorMessage(""), e.Message, TTypeError.P, "");
            }

            return sResul;

        }

        /// <summary>
        /// Appends random digits from 1 to 7 to the correlative plus the station code until the
        /// result is 20 characters. For example, correl 123 and station "A" give "123A" (4
        /// characters) followed by 16 random digits. The prefix must not be longer than 20
        /// characters, because Remove throws ArgumentOutOfRangeException when its index is
        /// negative.
        /// </summary>
        public string GeneratComp(long correl, string CodEsta)
        {
            string sResult = "";
            var sCor = correl.ToString() + CodEsta;
            sCor = sCor.Trim();
            for (int i = 0; i < 20; i++)
            {
                Random aleatorio = new Random();
                int NumeroAleatorio = aleatorio.Next(1, 8);
                sResult += NumeroAleatorio.ToString();
            }
            // Twenty digits are generated, then cut down to the number needed to fill 20
            // characters.
            sResult = sResult.Remove(20 - sCor.Length);
            sCor = sCor + sResult;
            return sCor;
        }

        /// <summary>
        /// Moves one station's logged transactions from SQLite to SQL Server. The steps run in
        /// order: read all rows, bulk copy, delete the local rows, then run the SQL Server update
        /// script. The local rows are deleted only after the bulk copy has succeeded.
        /// </summary>
        public TInfoEstatus_DTO UpdateSitefData(string sKey, string CodEsta)
        {
            string cnx = TFuncSP.GetCnx(sKey);
            TInfoEstatus_DTO oResult = new TInfoEstatus_DTO();
            try
            {
                TDBMSQLite sqlite = new TDBMSQLite();
                List<TblSitefData> sitefData = sqlite.GetList<TblSitefData>(TFuncSP._sBD);
                List<SitefModelHistTransact> listH = new List<SitefModelHistTransact>();

                if (sqlite.Error != 0)
                {
                    oResult.InternalServerError(Message.Message.ErrorInternalServer, Message.Message.QueryError, TTypeError.P, "");
                    return oResult;
                }

                THelperLinq.TForEach(sitefData, item =>
                {
                    SitefModelHistTransact oTran = THelperJson.TDeserializeObjectOrDefault<SitefModelHistTransact>(item.JsonSitef);
                    // The row's own FechaReg replaces the date stored inside the JSON.
                    oTran.FechaReg = item.FechaReg;
                    listH.Add(oTran);
                });

                // The filter runs in memory after every row has been deserialized, and it uses
                // exact, case-sensitive matching on the station code.
                listH = THelperLinq.TToList(THelperLinq.TWhereIf(listH, item => item.CodEsta == CodEsta));

                if (listH.Count > 0)
                {
                    TBulkCopy_DAL oBulk = new TBulkCopy_DAL();
                    // Rows are bulk-copied into the tbl_sitef_HisTransact table; a copy error
                    // returns before anything is deleted locally.
                    oBulk.SqlBulkCopy(listH, cnx, "tbl_sitef_HisTransact");
                    if (oBulk.Error != 0)
                    {
                        oResult.InternalServerError(Message.Message.ErrorBulkCopy, TTypeError.P, "");
                        return oResult;
                    }

                    // Deletes only this station's rows, using the same quote escaping as the other
                    // queries.
                    string q = SitefQuery.SqliteTruncateSitefData;
                    q = q.Replace(Message.Message.CODEsta, EscapeSql(CodEsta));
                    int iresult = sqlite.ExecuteTran(TFuncSP._sBD, q);

                    if (sqlite.Error != 0)
                    {
                        oResult.InternalServerError(Message.Message.ErrorQuerySqlite, Message.Message.ErrorTruncateSqlite, TTypeError.P, "");
                        return oResult;
                    }

                    // A return value of 0 from the update script counts as success. Any other
                    // value still returns an OK status but carries the transaction-error message,
                    // so callers must read the message to tell the two cases apart.
                    int iresul2 = Tran_Exec_SqlServer(cnx, SitefQuery.TranUpdateSitefInfo);
                    if (iresul2 == 0)
                    {
                        oResult.OK("Actualizacion de sitef realizada correctamente");
                        return oResult;
                    }

                    oResult.OK(Message.Message.ErrorTransactSqlServer);
                    return oResult;
                }

                // No rows for the station is reported as a query error.
                oResult.InternalServerError(Message.Message.ErrorInternalServer, Message.Message.QueryError, TTypeError.P, "");

                return oResult;
            }
            catch (Exception e)
            {
                oResult.InternalServerError(Message.Message.ErrorMessage(""), e.Message, TTypeError.P, "");
            }

            return oResult;
        }

        /// <summary>
        /// Busquedas por numero de operacion, fecha desde hasta o por estacion de trabajo
        /// </summary>
        /// <param name="sKey">Ip logica de sql</param>
        /// <param name="saleId">Numero de operacion</param>
        /// <param name="client">Id Cliente</param>
        /// <param name="stageId">Estacion de trabajo</param>
        /// <param name="lotId">Lote generado en sitef</param>
        /// <param name="operId">Id Operardor</param>
        /// <param name="ticketId">Id ticket de la transaccion</param>
        /// <param name="dateI">Fecha inicio</param>
        /// <param name="dateF">Fecha fin</param>
        /// <param name="lang">IOC</param>
        /// <returns>Devuelve una lista con resumen de las transacciones</returns>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, Report>> SitefReport(string sKey, string saleId, string client, string stageId,
            string lotId, string operId, string ticketId, string dateI, string dateF, string lang = "ES")
        {
            // Chooses a query from which filters are filled in. The eight filters are counted as
            // empty or not; when six or more are empty, a single dynamic query gets every
            // placeholder replaced, with empty filters passed as empty text. Otherwise, the first
            // non-empty filter in the order sale, station, client, lot, operator, ticket, date
            // range picks a single-filter query.
            string cnx = TFuncSP.GetCnx(sKey);
            Task<TListGeneric_DTO<TInfoEstatus_DTO, Report>> oResult = new Task<TListGeneric_DTO<TInfoEstatus_DTO, Report>>(() =>
            {
                string query = "";
                string param1 = "";
                string param2 = "";
                TListGeneric_DTO<TInfoEstatus_DTO, Report> oRsp = new TListGeneric_DTO<TInfoEstatus_DTO, Report>();
                try
                {
                    // Each empty filter adds one to the count. For example, only saleId and dateI
                    // filled gives 6 empty filters and the dynamic query.
                    var cantNull = THelperConvert.TConvertTo<int>(THelperValidate.TIsNullOrEmpty(saleId)) +
                    THelperConvert.TConvertTo<int>(THelperValidate.TIsNullOrEmpty(client)) +
                    THelperConvert.TConvertTo<int>(THelperValidate.TIsNullOrEmpty(stageId)) +
                    THelperConvert.TConvertTo<int>(THelperValidate.TIsNullOrEmpty(lotId)) +
                    THelperConvert.TConvertTo<int>(THelperValidate.TIsNullOrEmpty(operId)) +
                    THelperConvert.TConvertTo<int>(THelperValidate.TIsNullOrEmpty(ticketId)) +
                    THelperConvert.TConvertTo<int>(THelperValidate.TIsNullOrEmpty(dateI)) +
                    THelperConvert.TConvertTo<int>(THelperValidate.TIsNullOrEmpty(dateF));
                    // With three or more filters filled, the count is 5 or less. The branches
                    // below then pick the first filled filter in their order and ignore the rest.
                    if (cantNull >= 6)
                    {
                        query = SitefQuery.SitefFliterReport_Dinamic;
                        query = query.Replace(Message.Message.StationID, EscapeSql(stageId));
                        query = query.Replace(Message.Message.ClientId, EscapeSql(client));
                        query = query.Replace(Message.Message.DateI, EscapeSql(dateI));
                        query = query.Replace(Message.Message.DateF, EscapeSql(dateF));
                        query = query.Replace(Message.Message.Sale, EscapeSql(saleId));
                        query = query.Replace(Message.Message.Lot, EscapeSql(lotId));
                        query = query.Replace(Message.Message.Oper, EscapeSql(operId));
                        query = query.Replace(Message.Message.Tickert, EscapeSql(ticketId));
                    }
                    else if (!THelperValidate.TIsNullOrEmpty(saleId))
                    {
                        query = SitefQuery.SitefFliterReport_NumeroD;
                        param1 = saleId;
                    }
                    else if (!THelperValidate.TIsNullOrEmpty(stageId))
                    {
                        query = SitefQuery.SitefFliterReport_Estacion;
                        param1 = stageId;
                    }
                    else if (!THelperValidate.TIsNullOrEmpty(client))
                    {
                        query = SitefQuery.SitefFliterReport_Cliente;
                        param1 = client;
                    }
                    else if (!THelperValidate.TIsNullOrEmpty(lotId))
                    {
                        query = SitefQuery.SitefFliterReport_Lot;
                        param1 = lotId;
                    }
                    else if (!THelperValidate.TIsNullOrEmpty(operId))
                    {
                        query = SitefQuery.SitefFliterReport_Oper;
                        param1 = operId;
                    }
                    else if (!THelperValidate.TIsNullOrEmpty(ticketId))
                    {
                        query = SitefQuery.SitefFliterReport_Ticket;
                        param1 = ticketId;
                    }
                    else if (!THelperValidate.TIsNullOrEmpty(dateI))
                    {
                        // The date-range query is used only when both dates are filled; otherwise
                        // query stays empty.
                        if (!THelperValidate.TIsNullOrEmpty(dateF))
                        {
                            query = SitefQuery.SitefFilterReport_Fecha;
                            param1 = dateI;
                            param2 = dateF;
                        }
                    }
                    // The param1 and param2 placeholders are replaced on every path; when a query
                    // has no such placeholders, the replacement does nothing.
                    query = query.Replace(Message.Message.param1, EscapeSql(param1));
                    query = query.Replace(Message.Message.param2, EscapeSql(param2));
                    oRsp.Data = Get_List_SqlServer<Report>(cnx, query);
                }
                catch (Exception e)
                {
                    oRsp.Info.InternalServerError(e.Message, TTypeError.P, "");
                }
                return oRsp;
            });
            oResult.Start();
            return oResult;
        }

        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, Report>> GetLastTransact(string sKey, string stageId)
        {
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, Report>> oResult = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, Report>>(() =>
            {
                TClassGeneric_DTO<TInfoEstatus_DTO, Report> oRsp = new TClassGeneric_DTO<TInfoEstatus_DTO, Report>();
                string cnx = TFuncSP.GetCnx(sKey);
                try
                {
                    var sQuery = SitefQuery.SitefLastTransact;
                    sQuery = sQuery.Replace(Message.Message.CODEsta, EscapeSql(stageId));
                    // Returns a single Report for the station, as chosen by the SitefLastTransact
                    // query; errors are reported in Info rather than thrown.
                    oRsp.Data = Get_Object_SqlServer<Report>(cnx, sQuery);
                }
                catch (Exception e)
                {
                    oRsp.Info.InternalServerError(e.Message, TTypeError.P, "");
                }
                return oRsp;
            });
            oResult.Start();
            return oResult;
        }

        public TInfoEstatus_DTO PrintSitefComp(string ticket)
        {
            TInfoEstatus_DTO oResult = new TInfoEstatus_DTO();
            try
            {
                // The spooler is disposed when printing ends, and any exception is rethrown to the
                // caller unchanged.
                using (TPublic spooler = new TPublic())
                {
                    oResult = spooler.PrintNoFiscal(ticket);
                }
            }
            catch (Exception)
            {

                throw;
            }
            return oResult;
        }

        /// <summary>
        /// Mensajes de configuracion
        /// </summary>
        /// <param name="stationId"></param>
        /// <returns></returns>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, MessageTran>> GetMessageTran(string stationId)
        {
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, MessageTran>> oResult = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, MessageTran>>(() =>
            {
                TClassGeneric_DTO<TInfoEstatus_DTO, MessageTran> oRsp = new TClassGeneric_DTO<TInfoEstatus_DTO, MessageTran>();
                try
                {
                    TDBMSQLite sqlite = new TDBMSQLite();
                    List<TblMessageTran> oTbl = sqlite.GetList<TblMessageTran>(TFuncSP._sBD);

                    // A SQLite error or a missing station leaves Data as the default empty object
                    // and the status unset, so the caller sees success with no message.
                    if (sqlite.Error == 0)
                    {
                        if (oTbl.Count > 0)
                        {
                            // Only the first matching row is used when the station has more than
                            // one.
                            var oTbl2 = THelperLinq.TToList(THelperLinq.TWhereIf(oTbl, item => item.CodEsta == stationId));
                            if (oTbl2.Count > 0)
                            {
                                oRsp.Data.message = oTbl2[0].Message;
                                oRsp.Data.id = oTbl2[0].IMessage;
                            }
                        }
                    }
                }
                catch (Exception exe)
                {
                    oRsp.Info.InternalServerError(exe.Message, TTypeError.P, "");
                }
                return oRsp;
            });
            oResult.Start();
            return oResult;
        }

        public Task<TInfo_Anonymous_DTO> GetMenu(string sKey, SitefModelConf oDto, string lang = "ES")
        {
            // The task only writes two trace entries and returns a new, empty response.
            Task<TInfo_Anonymous_DTO> oResult = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oRes = new TInfo_Anonymous_DTO();
                OnTraza();
                try { }
                finally
                {
                    OnTraza();
                }
                return oRes;
            });
            oResult.Start();
            return oResult;
        }

        public Task<TInfoEstatus_DTO> TestCom(string sKey, string sParam, SitefModelConf oDto, string lang = "ES")
        {
            Task<TInfoEstatus_DTO> oResult = new Task<TInfoEstatus_DTO>(() =>
            {
                OnTraza();
                TInfoEstatus_DTO oInfo = new TInfoEstatus_DTO();
                try
                {
                    TSitef oSitef = new TSitef();

                    // The result of the terminal test replaces oInfo, and a failure is changed
                    // into NotFound with a message in the requested language.
                    oInfo = oSitef.TestDeComunicacion(sParam);

                    if (!oInfo.IsOK)
                    {
                        oInfo.NotFound(Message.Message.ErrorInternalServer, CalvoTia.GarnoVio.SimplitPOS.Message.Message.NotFoundInfo(lang), TTypeError.P, "");
                    }
                }
                catch (Exception ex)
                {
                    oInfo.InternalServerError(Message.Message.InternalProcessError, TTypeError.P, "");
                    OnTraza("Exception: " + ex.Message);
                }
                finally
                {
                    OnTraza();
                }
                return oInfo;
            });
            oResult.Start();
            return oResult;
        }
        /// <summary>
        /// Lista de transacciones hechas, si el defaultDate es true busca por el dia, si es false busca todas las trans.
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="sationId"></param>
        /// <param name="defaultDate"></param>
        /// <param name="lang"></param>
        /// <returns></returns>
        public Task<TInfo_Anonymous_DTO> GetFacts(string sKey, string sationId, bool defaultDate = true, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oResult = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // Without the default range, the filter spans the full DateTime range,
                // "0001-01-01" to "9999-12-31", which covers every row. With defaultDate, the
                // range is yesterday through today on the local clock.
                var FechaF = DateTime.MaxValue.ToString("yyyy-MM-dd");
                var FechaI = DateTime.MinValue.ToString("yyyy-MM-dd");
                if (defaultDate)
                {
                    FechaF = DateTime.Now.ToString("yyyy-MM-dd");
                    FechaI = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
                }
                TInfo_Anonymous_DTO oRsp = new TInfo_Anonymous_DTO();
                string cnx = TFuncSP.GetCnx(sKey);
                OnTraza(Message.Message.SetConnection);
                var query = SitefQuery.Getfacts;
                try
                {
                    query = query.Replace(Message.Message.CODEsta, EscapeSql(sationId));
                    // The dates are not escaped because they are generated here in a fixed format;
                    // only the station code comes from the caller.
                    query = query.Replace(Message.Message.FechaI, FechaI);
                    query = query.Replace(Message.Message.FechaF, FechaF);

                    List<SitefModelHistTransactV2> oData = Get_List_SqlServer<SitefModelHistTransactV2>(cnx, query);
                    // Copies the status left by the list query into the response, and data is
                    // attached only when that status is OK.
                    oRsp.Set_Notif_Error_Message(StatusCode, Error, Mensaje);
                    if (IsOK)
                    {
                        oRsp.Data = oData;
                    }

                }
                catch (Exception)
                {
                    // The exception detail is dropped, and only a generic error in the requested
                    // language is returned.
                    oRsp.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                }
                finally
                {
                    OnTraza(Message.Message.EndProcess);
                }
                return oRsp;
            });
            oResult.Start();
            return oResult;
        }


        #endregion Report

        /// <summary>
        /// Doubles each single quote so that a value can sit inside a quoted SQL literal. For
        /// example, O'Neil becomes O''Neil. A null value is returned as null, and string.Replace
        /// then removes the placeholder entirely.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        ~SitefDAL()
        {
        }
    }
}
