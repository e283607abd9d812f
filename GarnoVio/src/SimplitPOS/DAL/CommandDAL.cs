/*
 * Reads command data from SQL Server and keeps a local SQLite queue of command tickets waiting to
 * be printed. The existence checks fill CommandQuery templates with values, call the inherited
 * Get_* helpers and check the inherited IsOK flag before reading any row.
 * PrintCommandValidateQueue creates the SQLite store and passes one tblCommandQueue row to
 * PostQueueCommand. TinyPostCommandQueue drains that table in order and deletes a row only after
 * its print succeeds, while GetCommandListQueue reports what is still pending. The inherited
 * _oResp object is shared: the task-returning methods resolve to it, and GetCommandList and
 * GetCommandListQueue change or replace it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net;
using System.Threading.Tasks;
using System.Management;

using GarnoVio.Package;
using GarnoVio.Project.BLL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.SimplitPOS.Model;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.Project;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CommandDAL : GarnoVio.Package.DAL.TBaseProyectDAL
    {
        /// <summary>
        /// Origin tag for the error statuses built by PrintCommandValidateQueue, which appends an
        /// eErrorFrom step number to it; it is fixed when the instance is created.
        /// </summary>
        private string sErrorFrom;
        // Language of the messages of PostQueueCommand when a ticket is queued from here.
        private string _accVersion = "ES";

        public CommandDAL() : base()
        {
            // Stamps the creation time, so errors from a long-lived instance report when it was
            // built, not when they occurred.
            sErrorFrom = "<ERROR_FROM>" + DateTime.Now.ToString("<DATE_FORMAT>");
        }
        /// <summary>
        /// Same stamping as the parameterless constructor, with the key handed to the base class.
        /// </summary>
        public CommandDAL(string sKey) : base(sKey)
        {
            sErrorFrom = "<ERROR_FROM>" + DateTime.Now.ToString("<DATE_FORMAT>");
        }

        /// <summary>
        /// The task resolves to the shared _oResp as it is when the task body runs, not as it was
        /// at the call, so a GetCommandListQueue on the same instance can replace it in between.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostCommand(CommandModel oDto, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> worker = new Task<TInfo_Anonymous_DTO>(() => {
                return _oResp;
            });
            // A Task built with its constructor is cold and Start queues it on the current
            // TaskScheduler; without Start, a caller awaiting it would wait forever.
            worker.Start();
            return worker;
        }



        public Task<TInfo_Anonymous_DTO> PostCommandDetail(int id, List<CommandDetItem> oDto, bool iscate = false, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> worker = new Task<TInfo_Anonymous_DTO>(() => {
                return _oResp;
            });
            worker.Start();
            return worker;
        }

        public Task<TInfo_Anonymous_DTO> GetCommand(string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> worker = new Task<TInfo_Anonymous_DTO>(() =>
            {
                return _oResp;
            });
            worker.Start();
            return worker;
        }

        public Task<TInfo_Anonymous_DTO> GetCommandDetail(int id, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> worker = new Task<TInfo_Anonymous_DTO>(() => {

                return _oResp;
            });
            worker.Start();
            return worker;
        }

        public Task<TInfo_Anonymous_DTO> PostCommandDetail_Sale(SalesModel.Sales oDto, string numeroD, string bOffice = "00000")
        {
            Task<TInfo_Anonymous_DTO> worker = new Task<TInfo_Anonymous_DTO>(() =>
            {
                return _oResp;
            });
            worker.Start();
            return worker;
        }




        /// <summary>
        /// Validar si el producto existe en el comando
        /// </summary>
        /// <param name="Command">idCommand</param>
        /// <param name="codInst">id producto</param>
        /// <returns></returns>
        public bool existInCat(int Command, int codInst)
        {
            bool exist = false;
            try
            {
                // The query is built by text substitution, and both values are ints, so their
                // ToString output is only digits and an optional minus sign.
                string sSql = CommandQuery.ExistInCat;
                sSql = sSql.Replace("#CommandID#", Command.ToString());
                sSql = sSql.Replace("#MenuID#", codInst.ToString());
                var ds = Get_DataSet_SqlServer(BD, sSql);

                // IsOK reflects the query just run; when it is false the dataset is not read and
                // the method answers false.
                if (IsOK)
                {
                    // Expects a first row with a numeric Existe column: a count of 2 gives true
                    // and 0 gives false. A missing row throws and lands in the catch.
                    exist = Convert.ToInt32(ds.Tables[0].Rows[0]["Existe"]) > 0;
                }

            }
            catch (Exception)
            {
                // Any failure, including an empty result table, is reported as not present rather
                // than raised.
                return false;
            }
            return exist;
        }

        /// <summary>
        /// Validar si el item existe en el comando
        /// </summary>
        /// <param name="Command">idCommand</param>
        /// <param name="itemId">item Id</param>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool existInItem(int Command, string itemId,int type)
        {
            bool exist = false;
            try
            {
                string sSql = CommandQuery.ExistInItem;
                sSql = sSql.Replace("#CommandID#", Command.ToString());
                // Doubling single quotes is the SQL Server escape inside a quoted literal, so O'B
                // becomes O''B. A null itemId makes Replace remove the placeholder instead of
                // throwing.
                sSql = sSql.Replace("#ItemId#", itemId?.Replace("'", "''"));
                sSql = sSql.Replace("#TraComType#", type.ToString());
                var ds = Get_DataSet_SqlServer(BD, sSql);

                if (IsOK)
                {
                    exist = Convert.ToInt32(ds.Tables[0].Rows[0]["Existe"]) > 0;
                }

            }
            catch (Exception)
            {
                // Unlike existInCat, errors reach the caller, so a failed lookup cannot be
                // mistaken for not present.
                throw;
            }
            return exist;
        }

        public List<GetCommandModel> GetCommandList()
        {
            List<GetCommandModel> lstCommands = new List<GetCommandModel>();
            CommandModel command = new CommandModel();
            OnTraza("DAL >> GetCommandList");
            try
            {                
                string sSql = CommandQuery.GetCommandData;
                var listCommand = Get_List_SqlServer<Util.GenericInfoModel.GetGenericKeyI>(BD, sSql);
                if (IsOK)
                {
                    if (!listCommand.TIsNullOrEmpty()) { listCommand.TForEach((commItem) => { }); }
                }

            }
            catch (Exception e1)
            {
                // Failures are recorded on the shared _oResp and in the trace rather than thrown,
                // so callers must inspect _oResp to tell an error from an empty list.
                _oResp.InternalServerError_EN("InternalServerError");
                OnTraza($"DAL >> GetCommandList eError:{e1.Message}");
            }
            finally
            {
                // The End trace is written on both the success and the failure path.
                OnTraza("DAL >> GetCommandList End");
            }
            return lstCommands;
        }


        public bool IsCommand() 
        {
            try
            {
                // The restaurant id comes from the global Entorno value Lcl_0013 and is formatted
                // into the query as text.
                var iRestauranteID = PeripheralSimplitPos.GarnoVio.SimplitPOS.global.Entorno.Lcl_0013;
                var TRA_ComTypeInsert = Util.GenericInfoModel.TraComType.Insert.ToString().ToUpper();

                // String.Format fills the template's {0} to {3} with the two upper-cased status
                // names, the restaurant id and the upper-cased Insert type, in that order, which
                // must match the template.
                object count = Get_Scalar_SqlServer(BD, String.Format(CommandQuery.iSCommandExist, GarnoVio.SimplitPOS.Util.GenericInfoModel.GetComTraStatus.AceptadoPorOperador.ToString().ToUpper(), GarnoVio.SimplitPOS.Util.GenericInfoModel.GetComTraStatus.EnPreparacion.ToString().ToUpper(), iRestauranteID, TRA_ComTypeInsert));

                // Only a successful query with a zero count returns false. A count of 0 gives
                // false, 4 gives true, and a query that leaves IsOK false gives true; a null
                // scalar converts to 0.
                if (IsOK && Convert.ToInt16(count) == 0)
                {
                    return false;
                }
                return true;

            }
            catch (Exception)
            {
                // An exception answers false, the same as finding no matching commands.
                return false;
            }
        }

        public List<string> GetCommandByTypeDoc()
        {
            List<string> result = new List<string>();
            try
            {
                string sSql = CommandQuery.GetCommandKey;
                var data = Get_List_SqlServer<Util.GenericInfoModel.GetGenericKey>(BD, sSql );
                // Keys are added in the order the rows come back. Because the catch is empty, the
                // keys gathered before any exception are still returned.
                data.TForEach((i) => result.Add(i.Key));

            }
            catch (Exception)
            {


            }
            return result;
        }

        /// <summary>
        /// Validar si el sales type se encuentra las excepciones
        /// </summary>
        /// <returns></returns>
        public bool findInArray(string[] stringArray, string find)
        {
            // Linear scan with string ==, which is ordinal and case-sensitive, so dine does not
            // match DINE. A null array throws from the foreach, and a null find matches a null
            // element.
            foreach (var item in stringArray)
            {
                if (find == item)
                    return true;
            }
            return false;
        }

        public Task<TInfo_Anonymous_DTO> GetCommandOffline(string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> worker = new Task<TInfo_Anonymous_DTO>(() =>
            {
                return _oResp;
            });
            worker.Start();
            return worker;
        }

        public Task<TInfo_Anonymous_DTO> PostCommandDetail_SaleV2(SalesModel.Sales oDto, string sNumberD, string sBOffice = "00000")
        {
            Task<TInfo_Anonymous_DTO> worker = new Task<TInfo_Anonymous_DTO>(() =>
            {
                return _oResp;
            });
            worker.Start();
            return worker;
        }

        public Task<TInfo_Anonymous_DTO> RePrint(CommandRePrintModel obj) 
        {
            Task<TInfo_Anonymous_DTO> worker = new Task<TInfo_Anonymous_DTO>(() =>
            {
                OnTraza($"DAL >> RePrint :{DateTime.Now}");
                // The task result is whatever OnExecCommandRePrint returns; the trace records when
                // the task body starts, not when RePrint was called.
                return OnExecCommandRePrint(obj);
            });
            worker.Start();
            return worker;
        }





        #region COLA

        public TInfoEstatus_DTO PrintCommandValidateQueue(string numeroD, string sSalesType, GetCommandModel cmd, bool isComment = false, string tranCommandId = "")
        {
            TInfoEstatus_DTO oResult = new TInfoEstatus_DTO();
            TDBMSQLite Q = new TDBMSQLite();
            try
            {
                // CreateBD and CreateTable run on every enqueue, so the insert does not rely on a
                // setup step elsewhere. Success is judged by Q.Error, not by c.
                Q.CreateBD(TFuncSP._sBDCommands);
                bool c = Q.CreateTable<Model.TblCommandQueue>(TFuncSP._sBDCommands);

                if (Q.Error == (int)EnumSqlError.SQLITE_OK)
                {
                    // PrinterName takes the command's idCommand, and a comment print replaces the
                    // command's filter with COMMENT.
                    var commandQ = new TblCommandQueue() 
                    {
                        CommandId = cmd.command.id,
                        Format = cmd.command.format,
                        PrinterName = cmd.command.idCommand,
                        SalesType = sSalesType,
                        NumeroD = numeroD,
                        RegDate = DateTime.Now,
                        tranCommandId = tranCommandId,
                        varFilter = isComment ? "COMMENT" : cmd.command.varFilter
                    };

                    var PCQ = new TInfo_Anonymous_DTO();

                    // The messages use the fixed _accVersion language, not one chosen by the
                    // caller.
                    PCQ = PostQueueCommand(commandQ, _accVersion);




                    // A failed enqueue is reported with step 3 and the status code from PCQ. If
                    // Q.Error was not OK, nothing is queued and oResult is returned as
                    // constructed.
                    if (PCQ.IsOK == false)
                    {
                        oResult.InfoEstatus(_oResp.Data.ToString(), sErrorFrom + ",eErrorFrom:3", PCQ.StatusCode);
                    }

                }
            }
            catch (Exception e1)
            {
                // Step 5 marks an exception anywhere in creating the store or queuing the row.
                oResult.InternalServerError(e1, sErrorFrom + ",eErrorFrom:5");
            }
            finally
            {
                // Q is disposed on every path, including when the store could not be created.
                Q.Dispose();
            }
            return oResult;
        }


        private void DeleteQueueCommand(TblCommandQueue oCommand)
        {
            TDBMSQLite Q = new TDBMSQLite();
            // Only the row that was printed is removed by its IdQ, so rows queued meanwhile stay
            // in the table.
            string commandText = string.Format("DELETE FROM tblCommandQueue WHERE IdQ = {0}", oCommand.IdQ);
            var deleltedRows = Q.ExecuteTran(TFuncSP._sBDCommands,commandText);
            Q = null;
        }
        private List<TblCommandQueue> GetListQueueCommand()
        {
            List<TblCommandQueue> oList = new List<TblCommandQueue>();
            TDBMSQLite Q = new TDBMSQLite();
            // Reads every row of the queue table; the order GetList returns is the order
            // TinyPostCommandQueue prints in.
            oList = Q.GetList<Model.TblCommandQueue>(TFuncSP._sBDCommands);
            Q = null;
            return oList;
        }

        private TInfoEstatus_DTO TinyPostCommandQueue()
        {
            // sLog gathers a record of the whole run and is written once at the end through
            // ImpTrazaV2.
            var sLog = "";
            var oResult = new TInfoEstatus_DTO();
            // A null or empty queue skips all work and returns oResult untouched.
            var lstQueue = GetListQueueCommand();
            if (!lstQueue.TIsNullOrEmpty())
            {
                sLog = $"{sLog}Imprimiendo cola, cuenta:{lstQueue.Count}\r\n";
                var QLocal = new TDBMSQLite();
                // Each pass prints the rows read at its start and then reloads the table, so rows
                // added during printing go out in a later pass. The loop ends when a reload finds
                // nothing or a print fails.
                while (lstQueue.Count > 0)
                {
                    QLocal = new TDBMSQLite();
                    var pcq = new Model.TProcessCommandQueue();
                    try
                    {
                        // The TProcessCommandQueue table is dropped and recreated on each pass, so
                        // it holds one row: the CommandId at the head of this pass. Errors only go
                        // to the log, and printing still goes on.
                        QLocal.DropTableAndCreateTable<Model.TProcessCommandQueue>(TFuncSP._sBDCommands);
                    }
                    catch
                    {
                        sLog += "Mistakes when trying to create Process Command Queue Table";
                    }
                    
                    try
                    {
                        pcq.CommandId = lstQueue[0].CommandId;
                        int? id3 = QLocal.Insert<Model.TProcessCommandQueue>(TFuncSP._sBDCommands, pcq);
                    }
                    catch 
                    {
                        sLog += "Mistakes when trying to insert into Process Command Queue Table";
                    }
                    ImpTraza($"DAL >> TinyPostCommandQueue");

                    foreach (var fflex in lstQueue)
                    {
                        sLog = $"{sLog}{Package.THelperJson.TSerializeObjectOrDefault(fflex)}\r\n";
                        // oResult is set OK before each print, so it reflects the latest attempt.
                        oResult.OK();
                        var oFFBLL = new TFreeForm_BLL(Key);
                        // An Item1 of 0 deletes the row. Any other value stops the pass at that
                        // row and leaves it and every later row queued: with rows A, B and C where
                        // B fails, A is deleted and B and C remain for the next call.
                        if (oFFBLL.PrintFreeForm(fflex.Format, fflex.PrinterName, "", "", fflex.varFilter, fflex.tranCommandId).Item1 == 0)
                        {
                            DeleteQueueCommand(fflex);
                        }
                        else 
                        {
                            oResult.InfoEstatus(Util.GenericInfoModel.TraResultCode.I.ToString(), "", HttpStatusCode.InternalServerError, Package.TTypeError.eINFO);
                            break;
                        }
                        oFFBLL = null;
                    }
                    // A failed pass ends the whole drain instead of retrying the same row straight
                    // away.
                    if (!oResult.IsOK) { break; }
                    lstQueue = GetListQueueCommand();
                }
                try
                {
                    // Recreating the table empties it, clearing this drain's marker row once the
                    // loop stops.
                    QLocal.DropTableAndCreateTable<Model.TProcessCommandQueue>(TFuncSP._sBDCommands);
                }
                catch
                {
                }
                QLocal = null;
            }
            ImpTrazaV2($"Package >> DAL >> CommandDAL >> TinyPostCommandQueue={sLog}");
            return oResult;
        }
        #endregion  

        public TInfo_Anonymous_DTO GetCommandListQueue(string lang = "ES")
        {
            // Replacing _oResp here also changes what the task-returning methods resolve to
            // afterwards.
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                var lstQueue = GetListQueueCommand();

                // A null or empty list gives NotFound with the message in the requested language;
                // otherwise Data holds the pending rows.
                if (GarnoVio.Package.THelperValidate.TIsNullOrEmpty<Model.TblCommandQueue>(lstQueue))
                {
                    _oResp.NotFound_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.NotFoundInfo(lang));
                }
                else
                {
                    _oResp.Data = lstQueue;
                }
            }
            catch (Exception e1)
            {
                // The exception message is placed in the response rather than thrown.
                _oResp.InternalServerError_EN(e1.Message);
            }

            return _oResp;
        }
    }
}
