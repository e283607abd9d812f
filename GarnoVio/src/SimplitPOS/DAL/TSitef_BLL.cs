/*
 * Runs the Sitef card-terminal operations as started tasks that each return a TInfo_Anonymous_DTO:
 * menu, configuration, transaction, communication test, forced init, lot closing, cancellation,
 * receipt reprint, last-sale query and reports. Every operation first calls _ConfigInit, which
 * configures Sitef with the ip, company and terminal held in _oConfigSitef, and goes on only if
 * that succeeds. It then creates a fresh TSitef, makes one call and copies its status, error and
 * message into the response. Several operations then print the spooler's TicketImp through
 * _PrintNotFiscal before setting Data to an SCodRetAuxSitef code. Transactions and configuration
 * are also written to SQL Server through the base class and to the SQLite file at TFuncSP._sBD.
 * The task bodies write the instance fields _oResp and _oConfigSitef, so tasks started on the same
 * instance share them.
 */
using System.Data.SqlClient;

using GarnoVio.SimplitPOS.Query;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.Spooler;
using GarnoVio.Package.DTO;
using GarnoVio.Package.UTIL;
using GarnoVio.Package.DAL;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.Package.SQLite;
using System.Net;
using System.Collections.Generic;
using GarnoVio.Spooler.DTO;
using System.Threading.Tasks;
using GarnoVio.Package;
using System;
using GarnoVio.PerPelvavexPos.Model;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Members used here but not declared in this class come from TBaseProyectDAL. These are
    /// _oResp, BD, Get_Scalar_SqlServer, Tran_Exec_SqlServer, IsOK, StatusCode, Error, Mensaje and
    /// OnTraza.
    /// </summary>
    public class TSitef_BLL : TBaseProyectDAL
    {
        // Off: the SQLite files are given by their full path (TFuncSP._sBD) and no query template is used.
        private const bool LOG_IN_ACTIVATED = false;

        // Error numbers of the Sitef answers and the date format of its trace.
        private static class AppWebCode
        {
            /// <summary>
            /// These codes are the first argument of InternalServerError_EN. _ConfigInit uses 1
            /// when no configuration exists. PostConfigSitef and PostTransactSitef use 2 for
            /// database failures. PostTransactSitef also uses 3 for the SQLite insert, 4 when
            /// _ConfigInit fails and 5 for an unexpected exception.
            /// </summary>
            internal const int CX_ERROR_NOT_DATA_SENT = 1;
            internal const int CX_ERROR_BD_PROCESS = 2;
            internal const int CX_ERROR_SQLITE_GENERIC = 3;
            internal const int CX_ERROR_EXTERNAL_SITEF_COMUNICATION = 4;
            internal const int CX_ERROR_RUNTIME = 5;
        }

        private static class FormatDate
        {
            /// <summary>
            /// Only _BeforeCallHTML uses this, to stamp a log line with day/month/year and a
            /// 24-hour clock.
            /// </summary>
            internal const string CONSTD_dym_hms = "dd/MM/yyyy HH:mm:ss";
        }

        /// <summary>
        /// Trace name built once per instance by _Constructor. It is passed to every TSitef created
        /// here and to THelperLog.LogWrite.
        /// </summary>
        private string _sMtd;
        /// <summary>
        /// Replaced by the constructors that take a SitefModelConf, by SetConfig in PostCancelTran
        /// and by PostTransactSitef. _ConfigInit reads it on every operation.
        /// </summary>
        private SitefModelConf _oConfigSitef = new SitefModelConf();
        private string _sLang = "es-VE";

        public TSitef_BLL() : base()
        {
            _Constructor();
        }

        public TSitef_BLL(string sKey) : base(sKey)
        {
            _Constructor();
        }

        /// <summary>
        /// _Constructor only sets _sMtd, so running it before the config assignment does not affect
        /// the configuration.
        /// </summary>
        public TSitef_BLL(string sKey, GarnoVio.PerPelvavexPos.Model.SitefModelConf oConfig) : base(sKey)
        {
            _Constructor();
            _oConfigSitef = oConfig;
        }

        public TSitef_BLL(string sKey, GarnoVio.PerPelvavexPos.Model.SitefModelConf oConfig, string sLang) : base(sKey)
        {
            _Constructor();
            _oConfigSitef = oConfig;
            _sLang = sLang;
        }

        public TSitef_BLL(string sKey, string sLang) : base(sKey)
        {
            _Constructor();
            _sLang = sLang;
        }

        ~TSitef_BLL()
        {
        }

        /// <summary>
        /// Tries up to iTries times, three by default. Each attempt uses a new TSitef and calls
        /// ConfiguraIntSiTefInterativo with ip, company, terminal and 0. The first successful
        /// attempt ends the loop. If every attempt fails, the response holds the last attempt's
        /// status. The result replaces the _oResp field and is also returned, so callers assign it
        /// back to _oResp.
        /// </summary>
        private TInfo_Anonymous_DTO _ConfigInit(int iTries = 3)
        {
            _oResp = new TInfo_Anonymous_DTO();

            // With no configuration, error code 1 is returned at once and Sitef is never
            // contacted.
            if (THelperValidate.TIsNull(_oConfigSitef))
            {
                _oResp.InternalServerError_EN(AppWebCode.CX_ERROR_NOT_DATA_SENT, "Data configuration sitef not found");
                return _oResp;
            }

            for (int iIt = 0; iIt < iTries; ++iIt)
            {
                TSitef oSpooler = new TSitef(_sMtd);
                var oResp2 = oSpooler.ConfiguraIntSiTefInterativo(_oConfigSitef.ip, _oConfigSitef.company,_oConfigSitef.terminal, 0);
                oSpooler = null;

                // The response is overwritten on every attempt. A failure followed by a success
                // therefore leaves only the success status.
                _oResp.Set_Notif_Error_Message(oResp2.StatusCode, oResp2.Error, oResp2.Mensaje);

                if (oResp2.IsOK == false)
                    continue;
                break;
            }
            return _oResp;
        }

        /// <summary>
        /// Imprimri comprobantes no fiscal.
        /// </summary>
        /// <param name="sTicke"></param>
        /// <returns></returns>
        private TInfo_Anonymous_DTO _PrintNotFiscal(string sTicke)
        {
            _oResp = new TInfo_Anonymous_DTO();
            TPublic _oSpooler = new TPublic();
            TInfoEstatus_DTO oResp = _oSpooler.PrintNoFiscal(sTicke);
            _oResp.Set_Notif_Error_Message(oResp.StatusCode, oResp.Error, oResp.Mensaje);
            return _oResp;
        }


        /// <summary>
        /// Se obtiene el correlativo usar a partir del actual
        /// </summary>
        /// <param name="sCodEsta"></param>
        /// <returns></returns>
        private string _GetNextCorrel(string sCodEsta)
        {
            long iLast = 0;
            string sCorrel = "";

            try
            {
                string sSql = SitefQuery.GetLastCorrel;
                sSql = sSql.Replace("@sCodEsta", _SqlText(sCodEsta.ToUpper()));

                iLast = Convert.ToInt64(Get_Scalar_SqlServer(BD, sSql));

                if (IsOK == false)
                    throw new Exception("Can't get last correl of DB");

                if (iLast > 0)
                    sCorrel = _NextCorrel(iLast, sCodEsta);
            }
            catch (Exception)
            {
                // Rethrows the original exception unchanged, keeping its stack trace.
                throw;
            }

            return sCorrel;
        }

        /// <summary>
        /// Creat correl.
        /// </summary>
        /// <param name="iLast"></param>
        /// <param name="sCodEsta"></param>
        /// <returns></returns>
        private string _NextCorrel(long iLast, string sCodEsta)
        {
            string sRandom = "";
            string sCorrel = iLast.ToString() + sCodEsta;
            sCorrel = sCorrel.Trim();

            for (int iCount = 7; iCount < 20 || sRandom.Length < 20 - sCorrel.Length; iCount += 12)
            {
                Random _rand = new Random();
                int iNum = _rand.Next(1234567, 12345678);
                sRandom += iNum.ToString();
            }

            // Keeps the first 20 - length random digits. If the prefix already has 20 or more
            // characters, the length is 0, no digits are kept and the result is just the prefix.
            sRandom = sRandom.Remove(Math.Max(0, 20 - sCorrel.Length));
            sCorrel += sRandom;
            return sCorrel;
        }

        /// <summary>
        /// Configures Sitef, then asks for the menu on a TSitef built without a station code. Only
        /// on success is Data set to the spooler's MenuSitef. The inner catch sets a generic error
        /// without tracing; the outer catch also traces the exception message.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetMenu()
        {
            Task<TInfo_Anonymous_DTO> tskCall = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Get Menu of Sitef called");

                try
                {
                    _oResp = _ConfigInit();

                    if (_oResp.IsOK)
                    {
                        TSitef oSpooler = new TSitef(_sMtd);

                        try
                        {
                            TInfoEstatus_DTO oResp = oSpooler.Menu();
                            _oResp.Set_Notif_Error_Message(oResp.StatusCode, oResp.Error, oResp.Mensaje);

                            if (_oResp.IsOK)
                                _oResp.Data = oSpooler.MenuSitef;
                        }
                        catch (Exception)
                        {
                            _oResp.InternalServerError_EN("Error message.");
                        }
                        oSpooler = null;
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Error message.");
                    OnTraza("Error: " + ex.Message);
                }
                finally
                {
                    OnTraza("Get Menu of sitef finished");
                }

                return _oResp;
            });

            // The task is built with its constructor, so it does not run until Start is called.
            // Without this call the returned task would never complete. Each public method here
            // follows the same pattern.
            tskCall.Start();
            return tskCall;
        }

        /// <summary>
        /// Saves the current _oConfigSitef into SQLite and then runs TranInitSitef on SQL Server.
        /// The SQLite table is dropped and recreated before the insert, so it keeps only the latest
        /// configuration as JSON. The SQLite write happens before the SQL Server call, so a SQL
        /// Server failure still leaves the new configuration stored in SQLite.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostConfigSitef()
        {
            Task<TInfo_Anonymous_DTO> tskCall = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // This local hides the inherited _oResp field. After the assignment below, both
                // refer to the object that _ConfigInit built.
                TInfo_Anonymous_DTO _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Get Post Config Sitef called");

                try
                {
                    _oResp = _ConfigInit();

                    if (_oResp.IsOK)
                    {
                        TIDBMSQLite oDBMSql = new TDBMSQLite();
                        try
                        {
                            oDBMSql.DropTableAndCreateTable<TblConfigSitef>(TFuncSP._sBD, LOG_IN_ACTIVATED);
                            if (oDBMSql.Error != 0)
                            {
                                _oResp.InternalServerError_EN(AppWebCode.CX_ERROR_BD_PROCESS, "Error process sitef config into SQLite.");
                                // Returns from the task body, not from PostConfigSitef. The
                                // finally block still writes its trace.
                                return _oResp;
                            }

                            var oDto = new TblConfigSitef()
                            {
                                JsonConfig = THelperJson.TSerializeObjectOrDefault(_oConfigSitef)
                            };
                            int iRes = oDBMSql.Insert(TFuncSP._sBD, oDto, LOG_IN_ACTIVATED);

                            if (oDBMSql.Error != 0)
                            {
                                _oResp.InternalServerError_EN(AppWebCode.CX_ERROR_BD_PROCESS, "Error process sitef config into SQLite.");
                                return _oResp;
                            }

                            int iResSitef = Tran_Exec_SqlServer(BD, SitefQuery.TranInitSitef, LOG_IN_ACTIVATED);
                            // Copies the status, error and message that the base class holds after
                            // Tran_Exec_SqlServer.
                            _oResp.Set_Notif_Error_Message(StatusCode, Error, Mensaje);

                            if (_oResp.IsOK)
                                _oResp.OK("The configuration was created successfully.");
                        }
                        catch (Exception)
                        {
                            _oResp.InternalServerError_EN("It could not be processed SQLite.");
                        }
                        oDBMSql = null;
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Error to call and process method.");
                    OnTraza("Error: " + ex.Message);
                }
                finally
                {
                    OnTraza("Post Config Sitef process finished.");
                }

                return _oResp;
            });

            tskCall.Start();
            return tskCall;
        }

        /// <summary>
        /// Configuration is built from oDto itself, so the settings given to the constructor are
        /// replaced for this and later calls. After _ConfigInit, the correlative is fetched and
        /// IniciaFuncaoSiTefInterativo runs for the station. On success, the Sitef results go into
        /// a history entity, an INSERT for SQL Server is built by replacing text placeholders, and
        /// a JSON copy is written to SQLite. Any failure along the way changes the status but lets
        /// the later steps run.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostTransactSitef(GarnoVio.PerPelvavexPos.Model.SitefModelTransact oDto)
        {
            Task<TInfo_Anonymous_DTO> tskCall = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Sitef call.");

                try
                {
                    _oConfigSitef = THelperJson.TDeserializeObjectOrDefault<SitefModelConf>(oDto);
                    _oResp = _ConfigInit();

                    if(_oResp.IsOK)
                    {
                        TSitef oSpooler = new TSitef(oDto.stationId, _sMtd);
                        try
                        {
                            // The correlative is computed before Sitef is called, so a database
                            // failure here stops the transaction before it reaches the terminal.
                            string sCorrel = _GetNextCorrel(oDto.stationId);

                            // The date is sent as yyyyMMdd and the time as HHmmss, taken from two
                            // separate reads of the local clock. The sixth argument after sCorrel
                            // is passed as null.
                            var oResp2 = oSpooler.IniciaFuncaoSiTefInterativo(oDto.function, oDto.value.ToString(), sCorrel,
                              DateTime.Now.ToString("yyyyMMdd"), DateTime.Now.ToString("HHmmss"), oDto.operators,
                              null, oDto.identify, oDto.accountType, oDto.stationId);

                            _oResp.Set_Notif_Error_Message(oResp2.StatusCode, oResp2.Error, oResp2.Mensaje);

                            if(_oResp.IsOK)
                            {
                                var oEntity = new SitefModelHistTransact();
                                oEntity.CFiscal = oSpooler.CuponFisCal;
                                oEntity.DateFiscal = oSpooler.DateFiscal;
                                oEntity.HourFormat = oSpooler.Horario;
                                oEntity.NroAutor = oSpooler.NroAutor;
                                oEntity.NroLote = oSpooler.NroLote;
                                oEntity.NroOper = oSpooler.NroOper;
                                oEntity.NroPos = oSpooler.NroPos;
                                oEntity.NroTicket = oSpooler.NroTicket;
                                oEntity.STReturn = oSpooler.STReturn;
                                oEntity.TicketImp = oSpooler.TicketImp;
                                oEntity.NroLoteSp = oDto.lot;
                                oEntity.FechaReg = DateTime.Now;
                                oEntity.Correl = sCorrel;
                                oEntity.Estatus = 0;
                                oEntity.CodEsta = oDto.stationId;
                                oEntity.function = oDto.function;
                                oEntity.amount = oDto.value;

                                // The SQLite row holds the whole entity as JSON, plus the station,
                                // the Sitef lot and the error code and message that Sitef
                                // returned.
                                var sqlTable = new TblSitefData();
                                sqlTable.JsonSitef = THelperJson.TSerializeObjectOrDefault(oEntity);
                                sqlTable.CodEsta = oDto.stationId;
                                sqlTable.LotSitef = oEntity.NroLoteSp;
                                sqlTable.status = oResp2.Error;
                                sqlTable.message = oResp2.Mensaje;

                                // The declaration part is placed before the insert template, and
                                // each placeholder is then replaced with literal text. Text values
                                // go through _SqlText. TicketImp has its quotes doubled here
                                // directly.
                                string sSql = SitefQuery.InserTranTaspSitefDeclare;
                                sSql += SitefQuery.InserTranTaspSitef;
                                sSql = sSql.Replace("@sCFiscal", _SqlText(oSpooler.CuponFisCal));
                                sSql = sSql.Replace("@sDateCF", _SqlText(oSpooler.DateFiscal));
                                sSql = sSql.Replace("@sHourCF", _SqlText(oSpooler.Horario));
                                sSql = sSql.Replace("@iSt", oSpooler.STReturn.ToString());
                                sSql = sSql.Replace("@smTicketImp", oSpooler.TicketImp.Replace("'", "''"));
                                sSql = sSql.Replace("@sNroPos", _SqlText(oSpooler.NroPos));
                                sSql = sSql.Replace("@sNroAut", _SqlText(oSpooler.NroAutor));
                                sSql = sSql.Replace("@sNroOper", _SqlText(oSpooler.NroOper));
                                sSql = sSql.Replace("@sNroLote", _SqlText(oSpooler.NroLote));
                                sSql = sSql.Replace("@sNroTick", _SqlText(oSpooler.NroTicket));
                                sSql = sSql.Replace("@sCodEst", _SqlText(oDto.stationId));
                                sSql = sSql.Replace("@sNroLoteSp", _SqlText(oEntity.NroLoteSp));
                                // The registration time placeholder becomes a subquery, so SQL
                                // Server's own clock sets it. This is separate from the local
                                // DateTime.Now stored in the entity's FechaReg.
                                sSql = sSql.Replace("@fFechaReg", "SELECT SYSDATETIME()");
                                sSql = sSql.Replace("@sCorrel", _SqlText(oSpooler.CuponFisCal));
                                // Each of @s1 to @s6 becomes a single quote character in the final
                                // SQL text.
                                sSql = sSql.Replace("@s1", "'").Replace("@s2", "'").Replace("@s3", "'").Replace("@s4", "'").Replace("@s5", "'").Replace("@s6", "'");
                                sSql = sSql.Replace("@iFunction", oDto.function.ToString());
                                // The text of value has its commas removed and its dots turned
                                // into commas. For example, "1,234.50" becomes "1234,50". The
                                // result depends on how value formats under the current culture.
                                sSql = sSql.Replace("@dAmount", oDto.value.ToString().Replace(",", "").Replace(".", ","));

                                // A SQL Server failure sets error code 2 but does not stop the
                                // SQLite step. Because _oResp is then not OK, Data is not set
                                // below.
                                int iRes = Tran_Exec_SqlServer(BD, sSql, LOG_IN_ACTIVATED);
                                if (IsOK == false)
                                    _oResp.InternalServerError_EN(AppWebCode.CX_ERROR_BD_PROCESS, "Error process sitef transaction into DB.");
  
                                TIDBMSQLite _oDBMsql = new TDBMSQLite();
                                // Unlike PostConfigSitef, the table is only created, not dropped,
                                // so earlier transaction rows are kept. Only the Error property
                                // decides whether the insert runs.
                                var bSiTable = _oDBMsql.CreateTable<TblSitefData>(TFuncSP._sBD, LOG_IN_ACTIVATED);

                                if (_oDBMsql.Error == 0)
                                {
                                    int iDBidSitef = _oDBMsql.Insert(TFuncSP._sBD, sqlTable, LOG_IN_ACTIVATED);

                                    if (_oDBMsql.Error != 0)
                                    {
                                        // A SQLite insert failure replaces the earlier status with
                                        // code 3. If table creation itself failed, the response
                                        // keeps the Sitef status without Data.
                                        _oResp.InternalServerError_EN(AppWebCode.CX_ERROR_SQLITE_GENERIC, "Message");
                                    }
                                    else if (_oResp.IsOK)
                                    {
                                        // On success, idSitef carries the Sitef operation number
                                        // and idDBSitef is always 0.
                                        _oResp.StatusCode = HttpStatusCode.OK;
                                        _oResp.Data = new { idSitef = oEntity.NroOper, CodEsta = "OK", idDBSitef = 0 };
                                    }
                                }
                                _oDBMsql = null;
                            }
                        }
                        catch (Exception)
                        {
                            _oResp.InternalServerError_EN("The call cannot be processed.");
                        }
                        oSpooler = null;
                    }
                    else
                    {
                        // Any _ConfigInit failure, including a missing configuration (code 1), is
                        // reported here as code 4.
                        _oResp.InternalServerError_EN(AppWebCode.CX_ERROR_EXTERNAL_SITEF_COMUNICATION, "Cannot connect DLL sitef");
                    }
                }
                catch(Exception ex)
               {
                    // Reached for exceptions outside the inner try, such as one raised while
                    // deserializing oDto or inside _ConfigInit.
                    _oResp.InternalServerError_EN(AppWebCode.CX_ERROR_RUNTIME, "An error occurred in the process method.");
                    OnTraza("Error: " + ex.Message);
               }
               finally
               {
                    OnTraza("Sitef process finished.");
               }
                return _oResp;
            });

            tskCall.Start();
            return tskCall;

        }

        /// <summary>
        /// Runs TestDeComunicacion for the station and returns only its status and message, with no
        /// Data.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostTestCom(string sBuffer, string sCodEsta)
        {
            Task<TInfo_Anonymous_DTO> tskCall = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Get Test Communication with sitef called");

                try
                {
                    _oResp = _ConfigInit();

                    if (_oResp.IsOK)
                    {
                        TSitef oSpooler = new TSitef(sCodEsta, _sMtd);

                        try
                        {
                            TInfoEstatus_DTO oResp = oSpooler.TestDeComunicacion(sBuffer);

                            if(oResp.StatusCode == HttpStatusCode.OK)
                            {
                                // When the status is OK and Error is 0 or -6, an empty message is
                                // replaced with "Test Com OK.". Any other message is passed on
                                // unchanged.
                                if (oResp.Error == 0 || oResp.Error == -6)
                                    oResp.Mensaje = THelperValidate.TIsNullOrEmpty(oResp.Mensaje) ? "Test Com OK." : oResp.Mensaje;
                            }

                            _oResp.Set_Notif_Error_Message(oResp.StatusCode, oResp.Error, oResp.Mensaje);

                        }
                        catch (Exception)
                        {
                            _oResp.InternalServerError_EN("Error message.");
                        }
                        oSpooler = null;
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Error message.");
                    OnTraza("Error: " + ex.Message);
                }
                finally
                {
                    OnTraza("Get Test Communication with Sitef finished.");
                }

                return _oResp;
            });

            tskCall.Start();
            return tskCall;
        }


        /// <summary>
        /// Runs Ini_Forzada with the given buffer. On success, Data carries the INI_FORZADA code.
        /// No ticket is printed.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostIniForz(string sBuffer, string sCodEsta)
        {
            Task<TInfo_Anonymous_DTO> tskCall = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Get ini forzada called");

                try
                {
                    _oResp = _ConfigInit();

                    if (_oResp.IsOK)
                    {
                        TSitef oSpooler = new TSitef(sCodEsta, _sMtd);

                        try
                        {
                            TInfoEstatus_DTO oResp = oSpooler.Ini_Forzada(sBuffer);
                            _oResp.Set_Notif_Error_Message(oResp.StatusCode, oResp.Error, oResp.Mensaje);

                            if (_oResp.IsOK)
                                _oResp.Data = new { idSitef = (int)PerSimplitPos.A_SPP.SCodRetAuxSitef.INI_FORZADA, status = "OK" };


                        }
                        catch (Exception)
                        {
                            _oResp.InternalServerError_EN("Error process call.");
                        }
                        oSpooler = null;
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Error message.");
                    OnTraza("Error: " + ex.Message);
                }
                finally
                {
                    OnTraza("Get Get ini forzada finished");
                }

                return _oResp;
            });

            tskCall.Start();
            return tskCall;
        }


        /// <summary>
        /// sConfir defaults to "-1" and is passed to CierreLote unchanged. The local oResp keeps
        /// the Sitef error code even after _oResp is replaced by the print result, and the checks
        /// below read that code.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostClosingLot(string sBuffer, string sType, string sCodEsta, string sConfir = "-1")
        {
            Task<TInfo_Anonymous_DTO> tskCall = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Get Closing Lot called");

                try
                {
                    _oResp = _ConfigInit();

                    if (_oResp.IsOK)
                    {
                        TSitef oSpooler = new TSitef(sCodEsta, _sMtd);

                        try
                        {
                            TInfoEstatus_DTO oResp = oSpooler.CierreLote(sBuffer, sType, sConfir);
                           _oResp.Set_Notif_Error_Message(oResp.StatusCode, oResp.Error, oResp.Mensaje);

                            if (_oResp.IsOK)
                            {
                                // On a successful closing, the ticket is printed unless the code
                                // is RETORNO_PINPAD. With that code, the print step is skipped and
                                // the response goes on as a closing.
                                if(oResp.Error!= (int)PerSimplitPos.A_SPP.SCodRetAuxSitef.RETORNO_PINPAD)
                                    _oResp = _PrintNotFiscal(oSpooler.TicketImp);

                                if (_oResp.IsOK)
                                {
                                    // YA_EXISTE_CIERRE_DE_LOTE is reported as HTTP 409 with
                                    // Sitef's message. Any other code, once printing succeeds, is
                                    // reported as CIERRE_DE_LOTE.
                                    if (oResp.Error == (int)PerSimplitPos.A_SPP.SCodRetAuxSitef.YA_EXISTE_CIERRE_DE_LOTE)
                                    {
                                        _oResp.StatusCode = HttpStatusCode.Conflict;
                                        _oResp.Data = new { idSitef = (int)PerSimplitPos.A_SPP.SCodRetAuxSitef.YA_EXISTE_CIERRE_DE_LOTE, status = oResp.Mensaje };
                                    }
                                    else
                                    {
                                        _oResp.Data = new { idSitef = (int)PerSimplitPos.A_SPP.SCodRetAuxSitef.CIERRE_DE_LOTE, status = "OK" };
                                    }
                                }
                            }
                            else if(oResp.Error== (int)PerSimplitPos.A_SPP.SCodRetAuxSitef.RETORNO_PINPAD)
                            {
                                _oResp.StatusCode = HttpStatusCode.Conflict;
                                _oResp.Data = new { idSitef = oResp.Error, status = oResp.Mensaje, menu = oSpooler.MenuSitef };
                            }

                        }
                        catch (Exception)
                        {
                            _oResp.InternalServerError_EN("The call cannot be processed.");
                        }
                        oSpooler = null;
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Error to call and process method.");
                    OnTraza("Error: " + ex.Message);
                }
                finally
                {
                    OnTraza("Closing lot process finished.");
                }

                return _oResp;
            });

            tskCall.Start();
            return tskCall;
        }


        public Task<TInfo_Anonymous_DTO> PostCancelTran(CancelTrans obj)
        {
            Task<TInfo_Anonymous_DTO> tskCall = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Get Post Cancel Tran called");

                try
                {
                    SetConfig(obj.ip,obj.company, obj.terminal);
                    _oResp = _ConfigInit();

                    if (_oResp.IsOK)
                    {
                        TSitef oSpooler = new TSitef(obj.stationId, _sMtd);

                        try
                        {
                            // Only the exact text "credito" maps to CREDITO. Any other value,
                            // including "CREDITO" or null, is sent as DEBITO.
                            if(obj.Type == "credito")
                            {
                                obj.Type = "CREDITO";
                            }
                            else
                            {
                                obj.Type = "DEBITO";
                            }
                            TInfoEstatus_DTO oResp = oSpooler.AnulacionTrans(obj.id, obj.Type,obj.Amount,obj.Date,obj.NroOper,obj.CFiscal,obj.DateFiscal,obj.HourFormat);
                            _oResp.Set_Notif_Error_Message(oResp.StatusCode, oResp.Error, oResp.Mensaje);

                            if (_oResp.IsOK)
                            {
                                _oResp = _PrintNotFiscal(oSpooler.TicketImp);
                                if (_oResp.IsOK)
                                {                                   
                                    // This overload is called without BD or the log flag. IsOK
                                    // below reflects the status it leaves in the base class.
                                    int iResUpdate = Tran_Exec_SqlServer(SitefQuery.TranUpdateEstatusAnullment.Replace("@idTable", obj.idTable.ToString()));
                                    if (IsOK == true)
                                    {
                                        _oResp.Data = new
                                        {
                                            idSitef = (int)PerSimplitPos.A_SPP.SCodRetAuxSitef.ANULACION_TRANSACCION,
                                            status = "OK",
                                        };
                                    }
                                    else
                                    {
                                        // When the status update fails, the response is still made
                                        // OK, with a success message and no Data. The Sitef
                                        // cancellation has already taken place by then.
                                        _oResp.OK_EN("Anulado exitosamente");
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            _oResp.InternalServerError_EN("The call cannot be canceled.");
                        }
                        oSpooler = null;
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Error to call and cancel method.");
                    OnTraza("Error: " + ex.Message);
                }
                finally
                {
                    OnTraza("Cancel Tran process finished.");
                }

                return _oResp;
            });

            tskCall.Start();
            return tskCall;
        }

        /// <summary>
        /// Runs ReimprimirComprobante for the station, prints the returned TicketImp and, when
        /// printing succeeds, sets Data to the REIMPRIMIR_COMPROBANTE code. A Sitef or printer
        /// failure leaves that failure's status without Data.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetReImpComp(string sBuffer, string sCodEsta)
        {
            Task<TInfo_Anonymous_DTO> tskCall = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Get compr process called.");

                try
                {
                    _oResp = _ConfigInit();

                    if (_oResp.IsOK)
                    {
                        TSitef oSpooler = new TSitef(sCodEsta, _sMtd);

                        try
                        {
                            TInfoEstatus_DTO oResp = oSpooler.ReimprimirComprobante(sBuffer);
                            _oResp.Set_Notif_Error_Message(oResp.StatusCode, oResp.Error, oResp.Mensaje);

                            if(_oResp.IsOK)
                            {
                                _oResp = _PrintNotFiscal(oSpooler.TicketImp);
                                if (_oResp.IsOK)
                                    _oResp.Data = new { idSitef = (int)PerSimplitPos.A_SPP.SCodRetAuxSitef.REIMPRIMIR_COMPROBANTE, status = "OK" };
                            }
                        }
                        catch (Exception)
                        {
                            _oResp.InternalServerError_EN("The call cannot be processed.");
                        }
                        oSpooler = null;
                    }
                } 
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Error to call and process method.");
                    OnTraza("Error: " + ex.Message);
                }
                finally
                {
                    OnTraza("Compr process finished.");
                }


                return _oResp;
            });

            tskCall.Start();
            return tskCall;
        }

        /// <summary>
        /// Se obten la última venda si es correcta o no.
        /// </summary>
        /// <param name="sBuffer"></param>
        /// <param name="sCodEsta"></param>
        /// <returns></returns>
        public Task<TInfo_Anonymous_DTO> GetUltVen(string sBuffer, string sCodEsta)
        {
            Task<TInfo_Anonymous_DTO> tskCall = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Get Last Saled process called.");

                try
                {
                    _oResp = _ConfigInit();

                    if (_oResp.IsOK)
                    {
                        TSitef oSpooler = new TSitef(sCodEsta, _sMtd);

                        try
                        {
                            TInfoEstatus_DTO oResp = oSpooler.ConsulUltVenta(sBuffer);
                            _oResp.Set_Notif_Error_Message(oResp.StatusCode, oResp.Error, oResp.Mensaje);

                            if (_oResp.IsOK)
                            {
                                _oResp = _PrintNotFiscal(oSpooler.TicketImp);
                                if (_oResp.IsOK)
                                    _oResp.Data = new { idSitef = (int)PerSimplitPos.A_SPP.SCodRetAuxSitef.ULTIMA_VENTA, status = "OK" };
                            }
                        }
                        catch (Exception)
                        {
                            _oResp.InternalServerError_EN("The call cannot be processed.");
                        }
                        oSpooler = null;
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Error to call and process method.");
                    OnTraza("Error: " + ex.Message);
                }
                finally
                {
                    OnTraza("Last Saled process finished.");
                }


                return _oResp;
            });

            tskCall.Start();
            return tskCall;
        }


        /// <summary>
        /// Se obtiene los reportes
        /// </summary>
        /// <param name="sCodEsta"></param>
        /// <param name="sBuffer"></param>
        /// <param name="sType"></param>
        /// <returns></returns>
        public Task<TInfo_Anonymous_DTO> GetReport(string sBuffer, string sType, string sCodEsta)
        {
            Task<TInfo_Anonymous_DTO> tskCall = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Get Report process called.");

                try
                {
                    _oResp = _ConfigInit();

                    if (_oResp.IsOK)
                    {
                        TSitef oSpooler = new TSitef(sCodEsta, _sMtd);

                        try
                        {
                            TInfoEstatus_DTO oResp = oSpooler.Reportes(sBuffer, sType);
                            _oResp.Set_Notif_Error_Message(oResp.StatusCode, oResp.Error, oResp.Mensaje);

                            if (_oResp.IsOK)
                            {
                                _oResp = _PrintNotFiscal(oSpooler.TicketImp);
                                if (_oResp.IsOK)
                                    _oResp.Data = new { idSitef = (int)PerSimplitPos.A_SPP.SCodRetAuxSitef.REPORTES, status = "OK" };
                            }
                        }
                        catch (Exception)
                        {
                            _oResp.InternalServerError_EN("The call cannot be processed.");
                        }
                        oSpooler = null;
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Error to call and process method.");
                    OnTraza("Error: " + ex.Message);
                }
                finally
                {
                    OnTraza("Report process finished.");
                }

                return _oResp;
            });

            tskCall.Start();
            return tskCall;
        }


        #region HADLER Privadas
        /// <summary>
        /// Creates a new configuration object, so any settings other than ip, company and terminal
        /// in the previous one are dropped.
        /// </summary>
        private void SetConfig(string sIp, string sCompany, string sTerminal)
        {
            _oConfigSitef = new SitefModelConf();
            _oConfigSitef.ip = sIp;
            _oConfigSitef.company = sCompany;
            _oConfigSitef.terminal = sTerminal;
        }

        private void _Constructor()
        {
            // The trace name is "SiTEF[LOG-POS]" followed by a timestamp down to milliseconds. The
            // hh specifier is a 12-hour clock, so morning and afternoon hours give the same
            // digits.
            _sMtd = "SiTEF[LOG-POS]" + DateTime.Now.ToString("ddMMyyyyhhmmssfff");
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; for example, a'b
        /// becomes a''b. A null value returns null, and string.Replace with a null replacement
        /// removes the placeholder from the SQL text.
        /// </summary>
        private static string _SqlText(string sValue)
        {
            return sValue?.Replace("'", "''");
        }

        /// <summary>
        /// Adds a timestamp and writes the line to the _sMtd log. Nothing is written when the name
        /// or the text is empty. The empty catch keeps any logging exception from reaching the
        /// caller.
        /// </summary>
        private void _BeforeCallHTML(string sLog)
        {
            try
            {
                if (THelperValidate.TIsNullOrEmpty(_sMtd))
                    return;
                if (THelperValidate.TIsNullOrEmpty(sLog))
                    return;

                sLog = sLog + " " + DateTime.Now.ToString(FormatDate.CONSTD_dym_hms);
                THelperLog.LogWrite(_sMtd, sLog, true, true);
            }
            catch
            {}
        }
        #endregion //HADLER Privadas
    }
}
