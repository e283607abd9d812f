/*
 * Runs reads and writes for commands against SQL Server and records trace lines. The GET, POST and
 * PUT methods each wrap their work in a Task that is created cold and started before it is
 * returned. Each takes a CommandQuery template and fills its #...# placeholders where it has them.
 * It then runs the text through the inherited Get_List_SqlServer or Tran_Exec_SqlServer helper and
 * reads IsOK right after to fill a TInfo_Anonymous_DTO with an error or success result. The
 * spooler methods run synchronously and return a status code and message tuple, handing print work
 * to a TFreeForm_BLL built from Key. ImpTraza and ImpTrazaV2 append a timestamp to a message,
 * write it as a log line and swallow any failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.UTIL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using System.Threading.Tasks;
using GarnoVio.Project.BLL;
using GarnoVio.Project.Model;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.Project;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CommandDAL : TBaseProyectDAL
    {
        // Hidden value: the name of the trace file ImpTraza writes is hidden and not
        // decoded here; the member holds its type's default.
        private static readonly string c5585c362f56d009bc3337195bedf0463 = "";

        #region Constructor Destructor
        ~CommandDAL()
        {

        } 
        #endregion


        #region Metodos GET



        /// <summary>
        /// Returns a started Task whose result carries the rows of CommandQuery.GetCommand as Data,
        /// or an INTERNAL_SERVER_ERROR result when the read fails.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetDigitalCommand(DateTime oDate, short  nStatus, string sCommand, string sCodUser, int nIdEnvironment, int nIdTable)
        {
                // The Task is built cold and started just before it is returned, so the query runs
                // on the default task scheduler rather than on the caller's thread. Any exception
                // is caught inside and reported in the DTO, so the task itself does not fault.
                Task<TInfo_Anonymous_DTO> GetDigitalCommandAwait = new Task<TInfo_Anonymous_DTO>(() =>
                {
                    TInfo_Anonymous_DTO oInfo_Anonymous_DTO = new TInfo_Anonymous_DTO();
                    string sMesageError = "";

                    // INICIO and FINAL bracket each run in the trace. FINAL sits in the finally
                    // block, so it is logged even after an exception.
                    OnTraza("INICIO");
                    try
                    {
                        string sCadSql = CommandQuery.GetCommand;
                        
                        List<GetGenericInfoI> oListGenericInfoModel = Get_List_SqlServer<GetGenericInfoI>(BD, sCadSql);

                        // IsOK is read right after the helper call to judge it. When it is false,
                        // the DTO carries the INTERNAL_SERVER_ERROR code with the ErrorInRequest
                        // message.
                        if (!IsOK)
                        {
                            oInfo_Anonymous_DTO.InternalServerError_EN((int)TConstantsHttpCodes.INTERNAL_SERVER_ERROR, Message.ErrorInRequest(sMesageError));   
                        }
                        else
                        {
                            // Only a row count above the SIN_REGISTROS constant passes the
                            // returned list through. Otherwise Data becomes a new empty list
                            // instead of the helper's list.
                            if(oListGenericInfoModel.Count> (int)TConstantsHttpCodes.SIN_REGISTROS)
                            {
                                oInfo_Anonymous_DTO.Data = oListGenericInfoModel;
                            }
                            else
                            {
                                oInfo_Anonymous_DTO.Data = new List<GetGenericInfoI>();
                            }

                        }                       
                            
                    }
                    catch (Exception oEx)
                    {
                        // An exception reports the ErrorInCreate message, not ErrorInRequest, and
                        // its text goes only to the trace.
                        oInfo_Anonymous_DTO.InternalServerError_EN((int)TConstantsHttpCodes.INTERNAL_SERVER_ERROR,Message.ErrorInCreate(sMesageError));
                        OnTraza("Tipo Error: Interno   "+ oEx.Message);
                    }
                    finally
                    {
                        OnTraza("FINAL");
                    }

                    return oInfo_Anonymous_DTO;
                });
                GetDigitalCommandAwait.Start();
                return GetDigitalCommandAwait;
        }

        #endregion




        #region Metodos POST


        /// <summary>
        /// 
        /// Registra la cabezera y detalles de comanda
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostPutCommand(CommandModel obj)
        {


            // Serializes the command model under the root name Comanda, encrypts it into #JSON#,
            // then fills #NOMBRE# and #ID#. The whole text runs in one Tran_Exec_SqlServer call
            // with false as the third argument.
            Task<TInfo_Anonymous_DTO> GetCommandAwait = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oInfo_Anonymous_DTO = new TInfo_Anonymous_DTO();
                string sMesageError = "Commanda ";

                OnTraza("INICIO");
                try
                {
                    string sCadSql = CommandQuery.PostPutCommand;
                    // The JSON goes through TEncrypt before substitution, so the SQL carries the
                    // encrypted form rather than plain JSON.
                    sCadSql = sCadSql.Replace("#JSON#", THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(obj, "Comanda")));
                    // Single quotes are doubled to keep the name inside a SQL string literal, so
                    // Bar's becomes Bar''s. A null name gives a null replacement, which
                    // string.Replace treats as removal of the placeholder.
                    sCadSql = sCadSql.Replace("#NOMBRE#", obj.name?.Replace("'", "''"));
                    sCadSql = sCadSql.Replace("#ID#", obj.id.ToString());
                    Tran_Exec_SqlServer(BD, sCadSql, false);

                    if (!IsOK)
                    {
                        oInfo_Anonymous_DTO.InternalServerError_EN((int)TConstantsHttpCodes.INTERNAL_SERVER_ERROR, Message.ErrorInCreate(sMesageError));   
                    }
                    else
                    {
                        // The success message comes from Message.Succes here, while the PUT
                        // methods use RegisterSucces.
                        oInfo_Anonymous_DTO.OK_EN(Message.Succes(sMesageError));  
                    }
                        

                }
                catch (Exception oEx)
                {
                    // This overload receives no status code argument, unlike the IsOK failure
                    // branch above.
                    oInfo_Anonymous_DTO.InternalServerError_EN(Message.ErrorInCreate(sMesageError));
                    OnTraza("Error: " + oEx.Message);
                }
                finally
                {
                    OnTraza("FINAL");
                }

                return oInfo_Anonymous_DTO;
            });


            GetCommandAwait.Start();
            return GetCommandAwait;
        }



        #endregion


        #region Metodos PUT

        /// <summary>
        /// 
        /// Registra el caja o item declarado en la nota
        /// </summary>

        public Task<TInfo_Anonymous_DTO> PostPutDecalareCommandDet(List<CommandDetItem> oCommandDetItem, int nIdCommand, bool bIsCatalogo)
        {

            // Builds one SQL text from a declaration header for command nIdCommand plus one detail
            // statement per item, and runs it in a single call inside a started Task.
            Task<TInfo_Anonymous_DTO> GetCommandAwait = new Task<TInfo_Anonymous_DTO>
            (() =>
            {
                TInfo_Anonymous_DTO oInfo_Anonymous_DTO = new TInfo_Anonymous_DTO();
                string sMesageError = "Declaracion de comanda ";

                OnTraza("INICIO");
                try
                {
                    string sCadSqlHead = "";

                    // bIsCatalogo picks the header template: the catalog declaration when true,
                    // the item declaration when false.
                    if (bIsCatalogo)
                    {
                        sCadSqlHead = CommandQuery.PostPutCommandDetailDeclareCat;
                    }
                    else
                    {
                        sCadSqlHead = CommandQuery.PostPutCommandDetailDeclareItem;
                    }

                    sCadSqlHead = sCadSqlHead.Replace("#IDCOMA#", nIdCommand.ToString());

                    string sCadDet = "";

                    // Appends one PostPutCommandDetail statement per item. #TYPE# is fixed to 1
                    // for catalog declarations and taken from the item's type otherwise. For
                    // example, non-catalog items with ids 7 and 9 and types 2 and 3 give header +
                    // detail(7,2) + detail(9,3). An empty list leaves only the header.
                    THelperLinq.TForEach( oCommandDetItem, oItem =>
                    {
                        string sCadSql = CommandQuery.PostPutCommandDetail;
                        sCadSql = sCadSql.Replace("#ID#", oItem.id.ToString());

                        if (bIsCatalogo)
                        {
                            sCadSql = sCadSql.Replace("#TYPE#", "1");
                        }
                        else
                        {
                            sCadSql = sCadSql.Replace("#TYPE#", oItem.type.ToString());
                        }
                        sCadDet += sCadSql;
                    });

                    sCadSqlHead += sCadDet;

                    // The header and all details run as one text, with QueryUniqueCommand as the
                    // third argument. The call's result is turned into a string and discarded, so
                    // success is judged only by IsOK.
                    Tran_Exec_SqlServer(BD, sCadSqlHead, CommandQuery.QueryUniqueCommand).ToString();

                    if (!IsOK)
                    {
                        oInfo_Anonymous_DTO.InternalServerError_EN((int)TConstantsHttpCodes.INTERNAL_SERVER_ERROR, Message.ErrorInCreate(sMesageError));   
                    }
                    else
                    {
                        oInfo_Anonymous_DTO.OK_EN(Message.RegisterSucces(sMesageError));  
                    }

                }
                catch (Exception oEx)
                {
                    oInfo_Anonymous_DTO.InternalServerError_EN(Message.ErrorInCreate(sMesageError));
                    OnTraza("Error: " + oEx.Message);
                }
                finally
                {
                    OnTraza("FINAL");
                }

                return oInfo_Anonymous_DTO;
            });


            GetCommandAwait.Start();
            return GetCommandAwait;
        }

        public Task<TInfo_Anonymous_DTO> UpdateCommandDetHist(PutCommandDetailHist obj)
        {
            // Serializes the history object under the root name Historico and encrypts it into
            // #JSON#. It fills #IDCOMMANDDET# and #IDHIST# from the object's two ids and runs the
            // text with true as the third argument, where PostPutCommand passes false.
            Task<TInfo_Anonymous_DTO> GetCommandAwait = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oInfo_Anonymous_DTO = new TInfo_Anonymous_DTO();
                string sMesageError = "Historico número ";

                OnTraza("INICIO");
                try
                {
                    string sCadSql = CommandQuery.PutCommandDETHIST;
                    sCadSql = sCadSql.Replace("#JSON#", THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(obj, "Historico")));
                    sCadSql = sCadSql.Replace("#IDCOMMANDDET#", obj.idCommandDet.ToString());
                    sCadSql = sCadSql.Replace("#IDHIST#", obj.idCommandDethist.ToString());
                    Tran_Exec_SqlServer(BD, sCadSql, true);

                    if (!IsOK)
                    {
                        oInfo_Anonymous_DTO.InternalServerError_EN((int)TConstantsHttpCodes.INTERNAL_SERVER_ERROR, Message.ErrorInCreate(sMesageError));   
                    }
                    else
                    {
                        oInfo_Anonymous_DTO.OK_EN(Message.RegisterSucces(sMesageError));  
                    }
                      

                }
                catch (Exception oEx)
                {
                    oInfo_Anonymous_DTO.InternalServerError_EN(Message.ErrorInCreate(sMesageError));
                    OnTraza("Error: " + oEx.Message);
                }
                finally
                {
                    OnTraza("FINAL");
                }

                return oInfo_Anonymous_DTO;
            });


            GetCommandAwait.Start();
            return GetCommandAwait;
        }
        #endregion



        #region Metodos Free Formart SpooolerLinea

        /// <summary>
        /// Runs synchronously and returns a status and message instead of a Task. The tuple starts
        /// at the INTERNAL_SERVER_ERROR code with an empty message, so only the value from
        /// SaveFreeFormSpooler or the catch replaces it.
        /// </summary>
        public (int nResult, string sMensajeDev) SaveFreeFormSpoolerCommand(List<GetCommandModel> oList, int nCommandId, string sTranPrintId, string sStationId)
        {
            var (nResult, sMensajeDev) = (Status: (int)TConstantsHttpCodes.INTERNAL_SERVER_ERROR, MensajeDev: "");

            try
            {
                // Takes the first entry whose command idFormat is 52, 28 or 141. If none matches,
                // oCommand is null and the next call's dereference throws. The catch turns that
                // into the error status with the exception text after a newline.
                var oCommand = oList.Where(x => x.command.idFormat == 52 || x.command.idFormat == 28 || x.command.idFormat == 141).FirstOrDefault();
                // The spooler call passes the matched format and command id, several fixed
                // literals, and the command name followed by sTranPrintId and sStationId between
                // newlines. It also passes a label: nCommandId 12 with sTranPrintId A1 gives
                // CommandDAL: Mesa 12, A1.
                TFreeForm_BLL oTFreeForm_BLL = new TFreeForm_BLL(Key);

                (nResult, sMensajeDev) = oTFreeForm_BLL.SaveFreeFormSpooler(oCommand.command.format, oCommand.command.idCommand,
                    "3408477000016", "1", "5", "", "", $"\n{oCommand.command.name}{sTranPrintId}{sStationId}\n", $"CommandDAL: Mesa {nCommandId}, {sTranPrintId}");
            }
            catch (Exception ex)
            {
                (nResult, sMensajeDev) = (Status: (int)TConstantsHttpCodes.INTERNAL_SERVER_ERROR, MensajeDev: $"\n{ex.Message}");
            }

            return (nResult, sMensajeDev);
        }

        /// <summary>
        /// Asks TFreeForm_BLL.PrintGenericV2 for printed entries and confirms all of them in one
        /// batched SQL text. It returns HttpStatusCode.OK (200) when that batch succeeds.
        /// </summary>
        public (int nResult, string sMensajeDev) PrintCommandV2()
        {
            var (nResult, sMensajeDev) = (Status: (int)TConstantsHttpCodes.INTERNAL_SERVER_ERROR, MensajeDev: "");

            try
            {
                TFreeForm_BLL oTFreeForm_BLL = new TFreeForm_BLL(Key);
                var (Status, Mensaje, Data) = oTFreeForm_BLL.PrintGenericV2();

                string sCadSql = "";
                string x = "";
                // Each response adds one ConfirmPrint statement with its TranPrintId and
                // CommandId, with single quotes doubled. Two responses give two statements joined
                // in order.
                foreach (TFreeForm_DTO.TResponseFreeForm oCmnd in Data)
                {
                    x = CommandQuery.ConfirmPrint.Replace("#TranPrintId#", oCmnd.TranPrintId?.Replace("'", "''"));
                    x = x.Replace("#CommandId#", oCmnd.CommandId?.Replace("'", "''"));
                    sCadSql += x;
                }

                // The third argument is true whenever the Status returned by the BLL is not 1.
                Tran_Exec_SqlServer(BD, sCadSql, Status != 1);

                // On success nResult is set to the OK status code; the failure branch reassigns
                // the tuple with the internal server error code.
                if (IsOK)
                {
                    // Only nResult changes on success, so sMensajeDev keeps its initial empty
                    // value.
                    nResult = (int)System.Net.HttpStatusCode.OK;
                    oTFreeForm_BLL = null;
                }
                else
                    (nResult, sMensajeDev) = (Status: (int)TConstantsHttpCodes.INTERNAL_SERVER_ERROR, MensajeDev: $"{Mensaje}+\n{MensajeDev}");
            }
            catch (Exception ex)
            {
                (nResult, sMensajeDev) = (Status: (int)TConstantsHttpCodes.INTERNAL_SERVER_ERROR, MensajeDev: $"{ex.Message}");
            }

            return (nResult, sMensajeDev);
        }

        #endregion


        #region Metodos Utils



        /// <summary>
        /// Appends the current local time in the DATETIME_FORMAT_Y_M_D_HMSms format and writes the
        /// line through THelperLog under the class's static trace name. Any exception from
        /// formatting or writing is swallowed, so tracing never interrupts the caller.
        /// </summary>
        public void ImpTraza(string sMensaje)
        {
            try
            {
                sMensaje = sMensaje + DateTime.Now.ToString(TConstantes.DATETIME_FORMAT_Y_M_D_HMSms);
                THelperLog.LogWrite(c5585c362f56d009bc3337195bedf0463, sMensaje, true, true);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Works like ImpTraza, but uses the format that includes ticks and the fixed log name
        /// EJECUCION_COMANDA.
        /// </summary>
        public void ImpTrazaV2(string sMensaje)
        {
            try
            {
                sMensaje = sMensaje + DateTime.Now.ToString(TConstantes.DATETIME_FORMAT_Y_M_D_HMSms_TICKS);
                THelperLog.LogWrite("EJECUCION_COMANDA", sMensaje, true, true);
            }
            catch
            {

            }
        }

        #endregion

    }
}
