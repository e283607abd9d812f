/*
 * Prints non-fiscal sales output and sends sales documents stored offline on the device.
 * GetDispatchRPT and RegularPrinterFormat fill SQL Server text templates by replacing
 * placeholders, run them, and then call the free-form printer (TFreePrint) to render the result.
 * PrintNoFiscalFormat builds a TFormatTrans receipt from a Sales object and prints it through
 * TPublic. After an online print it stores the sale in a local SQLite table, and Exist_NotFiscal
 * checks that table so the same uniqueSpId is not printed twice. CheckDocsOffline sends each
 * pending SQLite document over HTTP and marks the successful ones as sent in one batch; V2 and V3
 * run TSimplit_CheckDocsOffline on a started task.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Spooler;
using GarnoVio.PerPelvavexPos.Model;
using GarnoVio.SimplitPOS.DAL;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Lógica de negocio para todo lo referente a Ventas en general, tanto para módulo de
    /// preventas como para Facturación
    /// </summary>
    public partial class SalesDAL : GarnoVio.Project.BLL.TBase_GarnoVioProject  
    {

        #region Public methods

        //GetDispatchRTP este viene de impresion en colombia
        public string GetDispatchRPT(string sKey, string id, string tipo, string lang = "ES")
        {
            // oDTO is written only by the catch block; the value returned to the caller comes from
            // res.Data.
            TInfoEstatus_DTO oDTO = new TInfoEstatus_DTO();
            TInfo_Anonymous_DTO res = new TInfo_Anonymous_DTO();
            try
            {
                string lcCnx = TFuncSP.GetCnx(sKey);
                // The delete template runs before the insert on the same connection, so the
                // insert's rows are added after whatever the delete removes.
                this.Tran_Exec_SqlServer(lcCnx, SalesQuery.Delete_RPTCOLOMBIADISPATCH, false);
                string Boffice = TFuncSP.GetBoffice(sKey);
                string Insert = SalesQuery.Insert_RPTCOLOMBIADISPATCH;
                // id and tipo have their quotes escaped; Boffice comes from TFuncSP.GetBoffice and
                // is inserted unchanged. Each placeholder text must match the template exactly,
                // including --bofiice--.
                Insert = Insert.Replace("--idregistro--", EscapeSqlLiteral(id));
                Insert = Insert.Replace("--tipocom--", EscapeSqlLiteral(tipo));
                Insert = Insert.Replace("--bofiice--", Boffice);
                this.Tran_Exec_SqlServer(lcCnx, Insert, false);
                // IsOK reflects the preceding Tran_Exec_SqlServer call. When it is false, no print
                // is attempted and res.Data keeps its initial value.
                if (this.IsOK)
                {

                    TFuncSP.CheckAndCreateIfNotExistPatth(TFuncSP.spwebfilespath() + "Doctos/Despachos", false);

                    // Builds the report path from the web files root and the branch office, which
                    // appears twice. For example, Boffice "01" gives
                    // ...~Filtros/01/RPT-COLOMBIA_DISPATCHES01.jasper.
                    string lcjasperId =TFuncSP.spwebfilespath()+@"~Filtros/"+ Boffice + @"/RPT-COLOMBIA_DISPATCHES"+ Boffice + ".jasper";
                    
                    // The parameters are joined in query-string form. The id is sent as usuarioId
                    // and the current date is formatted as yyyy-MM-dd.
                    string strParameter = $"tipodocsp={TFuncSP.GetNomeDocById_Es(tipo)}&usuarioId={id}&paramsccion={DateTime.Now.ToString("yyyy-MM-dd")}";

                    var printResult = this.TFreePrint.PrintFreeForm("", "", lcjasperId, tipo, "", "", "RPT-COLOMBIA_DISPATCHES", strParameter, "");
                    // PrintFreeForm returns a tuple: Item1 0 means success, Item2 holds the
                    // message and Item3 holds the data that becomes this method's string result.
                    if (printResult.Item1 == 0)
                    {
                        res.OK_EN("Print " + TFuncSP.GetNameDocById_Es(tipo) + " Ok.");
                        res.Data = printResult.Item3;
                    }
                    else
                    {
                        res.InternalServerError_EN(printResult.Item2);
                    }
                }

            }
            catch (Exception exc)
            {

                oDTO.InternalServerError(exc.Message, TTypeError.Exclamacion, "");
            }
            return res.Data.ToString();
        }
        /// <summary>
        /// Determinar si el puerto esta Configurado para trabajar Con la impresora fiscal
        /// </summary>
        /// <returns></returns> bool
        public bool isConfigPrinter()
        {
            // Returns true only when the TblConfigSpooler list read from the local SQLite database
            // is not null or empty. Any exception during the read also gives false.
            try
            {
                TIDBMSQLite oDbSqlite = new TDBMSQLite();
                var config = oDbSqlite.GetList<TblConfigSpooler>(TFuncSP._sBD, false, ExtBDSqlite.Default);
                if (!THelperValidate.TIsNullOrEmpty(config))
                {

                    return true;
                }


            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }
        /// <summary>
		/// Imprimir Cualquiera que Se Vallan a registrar.
		/// </summary>
		/// <param name="simplitSale"></param>
		/// <param name="numeroD"></param>
		/// <param name="isOffline"></param>
		/// <returns></returns> TInfoEstatus_DTO
		public TInfoEstatus_DTO PrintNoFiscalFormat(Sales simplitSale, string numeroD, bool isOffline = false)
        {
            TInfoEstatus_DTO oTEstatus = new TInfoEstatus_DTO();
            TFormatTrans oFormatTrans = new TFormatTrans();
            List<TListItem_FormatTrans> ListadoItems = new List<TListItem_FormatTrans>();
            List<TListPayFormatTrans> ListadoPagos = new List<TListPayFormatTrans>();
            TPublic oTP = new TPublic();

            try
            {
                // Sales of type "I" or "E" are skipped without printing, and the returned status
                // stays as it was constructed.
                if (simplitSale.salesType != "I")
                {
                    if (simplitSale.salesType != "E")
                    {


                        // Acts as a guard against reprinting: a sale whose uniqueSpId is already
                        // in TblNoFiscal returns the untouched status and is not printed.
                        if (!Exist_NotFiscal(simplitSale.uniqueSpId))
                        {
                            //Preparar Datos de la Transaccion
                            oFormatTrans.subTotal = simplitSale.amount;
                            oFormatTrans.seller = simplitSale.sellerName;
                            oFormatTrans.impuesto = simplitSale.taxAmount;
                            oFormatTrans.salesType = simplitSale.salesType;
                            oFormatTrans.client = simplitSale.clientName;
                            oFormatTrans.saleId = numeroD;
                            oFormatTrans.total = simplitSale.totalAmount;
                            // Each detail line becomes one receipt item described as name-price.
                            // For example, itemName "Cafe" with price 2.5 gives "Cafe-2.5".
                            simplitSale.saleDetail.TForEach(a =>
                            {
                                var oItem = new TListItem_FormatTrans();
                                oItem.amount = a.price;
                                oItem.desc = a.itemName + "-" + a.price;
                                ListadoItems.Add(oItem);
                            });
                            oFormatTrans.items = ListadoItems;
                            simplitSale.detItPag.TForEach(p =>
                            {
                                var oPago = new TListPayFormatTrans();
                                oPago.pagoDes = p.fpName;
                                oPago.pagoMonto = p.monto;
                                ListadoPagos.Add(oPago);
                            });
                            oFormatTrans.pays = ListadoPagos;
                            // pagado is the sum of all payment amounts, and cambio is pagado minus
                            // total. For example, payments of 10 and 5 against a total of 12.5
                            // give pagado 15 and cambio 2.5; an underpaid sale gives a negative
                            // cambio.
                            oFormatTrans.pagado = oFormatTrans.pays.Sum(c => c.pagoMonto);
                            oFormatTrans.cambio = oFormatTrans.pagado - oFormatTrans.total;
                            // Item1 of the result is 0 on success; any other value puts Item2 into
                            // the error status.
                            var ResultPrinter = oTP.GenericFormatTrans(oFormatTrans, 1);
                            if (ResultPrinter.Item1 != 0)
                                oTEstatus.InternalServerError(ResultPrinter.Item2, TTypeError.Exclamacion, "");
                            else
                            {
                                // With isOffline true, this method does not record the sale in
                                // TblNoFiscal, so Exist_NotFiscal will not block printing it
                                // again.
                                if (!isOffline)
                                {
                                    // The status returned by the save is not inspected, so
                                    // oTEstatus becomes OK once the print itself has succeeded.
                                    var oResNoFiscalsave = Save_NotFiscal(simplitSale);
                                }


                                oTEstatus.OK();

                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                oTEstatus.InternalServerError(exc.Message, TTypeError.Exclamacion, "");
            }

            return oTEstatus;
        }

        /// <summary>
        /// Funcion de impresion de timbres para todo el que quiera.
        /// </summary>
        /// <returns>Resultado de la impresion en una estructura</returns>
        /// <param name="sKey">Llave de conexion</param>
        /// <param name="simplitSale">Sales</param>
        /// <param name="numeroD">Numero de documento</param>
        /// <param name="formatName">FormatName</param>
        /// <param name="printer">Printer</param>
        /// <param name="isOffline">Offline</param>
        public TInfo_Anonymous_DTO RegularPrinterFormat(string sKey, Sales simplitSale, string numeroD, string formatName = "", string  printer = "", bool isOffline = false)
        {

            TInfo_Anonymous_DTO oTEstatus = new TInfo_Anonymous_DTO();
            TFormatTrans oFormatTrans = new TFormatTrans();
            List<TListItem_FormatTrans> ListadoItems = new List<TListItem_FormatTrans>();
            List<TListPayFormatTrans> ListadoPagos = new List<TListPayFormatTrans>();
            TPublic oTP = new TPublic();
            try
            {
                var lcCnx = TFuncSP.GetCnx(sKey);

                string UpdatPrinterOk = "";
				string TextComment = "";

                string queryParam = "";
                string tableResult = "";


                // TranMiniFact is a SQL text template. Its --name-- placeholders are replaced one
                // by one; text values are quote-escaped.
                string Insert = SalesQuery.TranMiniFact;

				Insert = Insert.Replace("--sNumberDoc--", EscapeSqlLiteral(numeroD));
                Insert = Insert.Replace("--salesType--", EscapeSqlLiteral(simplitSale.salesType));
                Insert = Insert.Replace("--bOffice--", EscapeSqlLiteral(simplitSale.bOffice));
                // Numeric values are inserted with ToString() and without quotes, so the template
                // must place them in a numeric context.
                Insert = Insert.Replace("--amount--", simplitSale.amount.ToString());
                Insert = Insert.Replace("--sellerName--", EscapeSqlLiteral(simplitSale.sellerName));
                Insert = Insert.Replace("--taxAmount--", simplitSale.taxAmount.ToString());
                Insert = Insert.Replace("--clientName--", EscapeSqlLiteral(simplitSale.clientName));
                Insert = Insert.Replace("--totalAmount--", simplitSale.totalAmount.ToString());
                oFormatTrans.subTotal = simplitSale.amount;
                oFormatTrans.seller = simplitSale.sellerName;
                oFormatTrans.impuesto = simplitSale.taxAmount;
                oFormatTrans.salesType = simplitSale.salesType;
                oFormatTrans.client = simplitSale.clientName;
                oFormatTrans.saleId = numeroD;
                oFormatTrans.total = simplitSale.totalAmount;
                simplitSale.saleDetail.TForEach(a =>
                {
                    var oItem = new TListItem_FormatTrans();
                    oItem.amount = a.price;
                    oItem.desc = a.itemName + "-" + a.price;
                    ListadoItems.Add(oItem);
                });
                oFormatTrans.items = ListadoItems;
				simplitSale.detItPag.TForEach(p =>
				{
					var oPago = new TListPayFormatTrans();
					oPago.pagoDes = p.fpName;
					oPago.pagoMonto = p.monto;
                    
					// Each payment has its document type resolved from its payment type id and the
					// document number.
					oPago.tipoDoc = TFuncSP.GetTipoDocByFpid(p.paymentTypeId,  numeroD);
					oPago.paymentTypeId = p.paymentTypeId;

					ListadoPagos.Add(oPago);
					// tableResult, TextComment and UpdatPrinterOk are overwritten on every
					// payment, so after the loop they hold the values for the last entry in
					// detItPag. When there are no payments, all three remain "".
					tableResult = "saleTransaction";
					// Type "E" targets saleTransactionNotaCredito. Its IF NOT EXISTS guard checks
					// REF_ID only, and its BEGIN is closed by the END at the tail of
					// UpdatPrinterOk.
					if (simplitSale.salesType == "E")
						{
                            tableResult = "saleTransactionNotaCredito";
                            // The UPDATE is written inside a double-quoted string that is assigned
                            // to @comando and run with exec. For that reason its values go through
                            // EscapeDynamicSqlLiteral, which doubles both single and double
                            // quotes.
                            UpdatPrinterOk = @" SET @comando=""UPDATE saleTransaction SET PRINT_FISCAL='SI' WHERE STATION_ID = '"+ EscapeDynamicSqlLiteral(Convert.ToString(simplitSale .stationId))+ "'   AND REF_ID = '"+EscapeDynamicSqlLiteral(numeroD)+@"' ""    exec(@comando) END";
                            TextComment = @" IF NOT EXISTS(SELECT 1 FROM saleTransaction WHERE REF_ID='"+EscapeSqlLiteral(numeroD)+ "')  BEGIN ";
                        }
						else
						{
                        // For other sale types, the guard and the UPDATE also filter by this
                        // payment's paymentTypeId. After running the UPDATE, the fragment copies
                        // the rows of @res into saleTransaction.
                        TextComment = @" IF NOT EXISTS(SELECT 1 FROM saleTransaction WHERE REF_ID='" + EscapeSqlLiteral(numeroD) + "' and paymentTypeId='" + EscapeSqlLiteral(Convert.ToString(oPago.paymentTypeId)) + "')  BEGIN ";

                        UpdatPrinterOk =@" SET @comando=""UPDATE saleTransaction SET PRINT_FISCAL='SI' WHERE STATION_ID = '"+EscapeDynamicSqlLiteral(Convert.ToString(simplitSale .stationId)) +"' AND REF_ID = '" + EscapeDynamicSqlLiteral(numeroD) + "' and paymentTypeId='"+EscapeDynamicSqlLiteral(Convert.ToString(oPago.paymentTypeId))+@"'""    exec(@comando); insert into saleTransaction select *from @res; END";

                        }

				});

				// String.Replace already replaced every occurrence of --bOffice-- earlier, so this
				// second call finds nothing left to change.
				Insert = Insert.Replace("--bOffice--", EscapeSqlLiteral(simplitSale.bOffice));
				// queryParam is still "" here, so the placeholder becomes "  --myWhereS--"
				// followed by the document number, for example "  --myWhereS--F100". In T-SQL, --
				// begins a line comment, so the rest of that line is treated as a comment.
				Insert = Insert.Replace("--myWhereS--", queryParam + "  --myWhereS--" + oFormatTrans.saleId);
				Insert = Insert.Replace("--tableResult--", tableResult);
                Insert = Insert.Replace("--UpdatPrinterOk--", UpdatPrinterOk);
                // TextComment is substituted only for type "E"; for every other type the
                // placeholder is replaced with an empty string.
                if(simplitSale.salesType=="E")
                Insert = Insert.Replace("--TextComment--",TextComment );
                else 
                Insert = Insert.Replace("--TextComment--", "" );

                // Tran_Exec_SqlServer sets IsOK and Mensaje, and the branches below read them to
                // choose between printing and reporting the SQL error.
                this.Tran_Exec_SqlServer(lcCnx, Insert + queryParam, false);
                if (this.IsOK)
				{
					// Only the format name and the printer are passed. Item2 becomes the status
					// text whether the print succeeds or fails.
					var printResult = this.TFreePrint.PrintFreeForm(formatName, printer, "", "", "", "", "", "", "");
					if (printResult.Item1 == 0)
					{
						oTEstatus.OK_EN(printResult.Item2);
					}
					else
					{
						oTEstatus.InternalServerError<String>(printResult.Item2);
					}
				}
				else
				{
					oTEstatus.InternalServerError<String>(this.Mensaje);
				}
			}
			catch (Exception exc)
            {
                oTEstatus.InternalServerError<String>(exc.Message);
            }
            return oTEstatus;
        }
        /// <summary>
        /// Guardar la insformacion no Fiscal pendientes por pasar
        /// </summary>
        /// <returns></returns> TInfo_Anonymous_DTO
        public TInfo_Anonymous_DTO Save_NotFiscal(Sales oDto)
        {
            TInfo_Anonymous_DTO oEstatus_DTO = new TInfo_Anonymous_DTO();
            TIDBMSQLite oDbSqlite = new TDBMSQLite();
            OnTraza("@sqliteSaveDoc START");
            try
            {
                if (oEstatus_DTO.IsOK)
                {


                    TblNoFiscal oSimpleTrans = new TblNoFiscal();
                    // Stores the whole sale as JSON together with a timestamp and its uniqueSpId,
                    // which is the key Exist_NotFiscal matches on.
                    oSimpleTrans.Json = THelperJson.TSerializeObjectOrDefault(oDto);
                    oSimpleTrans.FechaReg = DateTime.Now;
                    oSimpleTrans.UniqueSpId = oDto.uniqueSpId;
                    // CreateTable runs before every insert, so the first save also works on a
                    // device where the table does not exist yet. Its result is not used.
                    var dropResult = oDbSqlite.CreateTable<TblNoFiscal>(TFuncSP._sBD, false, ExtBDSqlite.Default);
                    oDbSqlite.Insert<TblNoFiscal>(TFuncSP._sBD, oSimpleTrans, false, ExtBDSqlite.Default);
                }

            }
            catch (Exception exc)
            {
                // The exception text goes only to the trace, while the caller receives a fixed
                // message. The finally block writes the END trace on both the success and failure
                // paths.
                oEstatus_DTO.InternalServerError_EN("excepcion intentando guardar documento no fiscal. Este mensaje es enviado desde Spooler.");
                OnTraza("" + exc.Message);
            }
            finally
            {
                OnTraza("@sqliteSaveDoc END");
            }
            return oEstatus_DTO;
        }
        /// <summary>
        /// Determina si existe un documento no fiscal almacenado
        /// </summary>
        /// <param name="uniqueSpId"></param>
        /// <returns></returns> bool
        public bool Exist_NotFiscal(string uniqueSpId)
        {
            try
            {
                TIDBMSQLite oDbSqlite = new TDBMSQLite();
                // Reads the entire TblNoFiscal table and filters it in memory with an ordinal
                // string comparison.
                var found = oDbSqlite.GetList<TblNoFiscal>(TFuncSP._sBD, false, ExtBDSqlite.Default).Where(p => p.UniqueSpId == uniqueSpId).ToList();

                if (found.Count > 0)
                {

                    return true;
                }
            }
            catch (Exception ex)
            {
            }
            // A document that is not found, and any exception during the read, both return false,
            // which lets PrintNoFiscalFormat go ahead and print.
            return false;
        }
        /// <summary>
        /// Chequea Los documento off Line que existen en el dispocitivo pos y los envia a sincronizar.
        /// </summary>
        /// <returns></returns> Task<TInfo_Anonymous_DTO>
        public Task<TInfo_Anonymous_DTO> CheckDocsOffline(string sKey)
        {
            // The task is created cold and started just before it is returned. The rethrow in its
            // catch block surfaces as a faulted task for the caller to observe.
            Task<TInfo_Anonymous_DTO> task_res = new Task<TInfo_Anonymous_DTO>(() =>
                {
                    TInfo_Anonymous_DTO oEDO = new TInfo_Anonymous_DTO();

                    try
                    {
                        // The check runs only when CheckIfExistPrtPrc returns false for
                        // SPOOLER.prt under spwin(). Otherwise an empty status is returned.
                        if (!TFuncSP.CheckIfExistPrtPrc(TFuncSP.spwin() + "SPOOLER.prt"))
                        {

                            TLOGFile.TraceFile(TConstantesSpooler.LogCheckDocPth + TConstantesSpooler.TypeLog4Net.CheckDocsOffline, true, "CheckDocsOffline() Inicio chequeo");
                            TIDBMSQLite oDBsqlite = new TDBMSQLite();
                            List<TBD_DocPending> ListaUp = new List<TBD_DocPending>();
                            var Datos = oDBsqlite.GetList<TBD_DocPending>(TFuncSP._sBD, false, ExtBDSqlite.Default);
                            Datos.TForEach(a =>
                            {


                                TLOGFile.TraceFile(TConstantesSpooler.LogCheckDocPth + TConstantesSpooler.TypeLog4Net.CheckDocsOffline, true, "CheckDocsOffline() Encontro Documento Id=" + a.Id.ToString() + " estaCEDENTE3 de Enviar=" + a.stateSend.ToString());
                                // stateSend 0 marks a pending document. Any other value is only
                                // logged, with stateSend + 1 shown as the count.
                                if (a.stateSend == Convert.ToInt32(0))
                                {

                                    TLOGFile.TraceFile(TConstantesSpooler.LogCheckDocPth + TConstantesSpooler.TypeLog4Net.CheckDocsOffline, true, "CheckDocsOffline() Documento Activo. Se procede a enviar Documento=" + a.DtoJsonString);

                                    // Sends the stored JSON to the document's own lnkApi through
                                    // the base class's synchronous HTTP helper, passing the row
                                    // Id.
                                    var res = base.OpeHttpClientSync("GET", a.lnkApi, "", a.DtoJsonString, a.Id.ToString());


                                    if (!(res.CodeHttp == System.Net.HttpStatusCode.OK))
                                    {
                                        TLOGFile.TraceFile(TConstantesSpooler.LogCheckDocPth + TConstantesSpooler.TypeLog4Net.CheckDocsOffline, true, "CheckDocsOffline() Problemas al enviar Documento. Status=" + res.CodeHttp.ToString() + " Mensaje=" + res.Mensaje);
                                        // Each failure is appended as "serie numero" to a
                                        // comma-separated list, for example "A 10" and then "A
                                        // 10,B 7". The status takes the latest failure's message,
                                        // and later successes do not reset it.
                                        oEDO.Data += ((oEDO.Data == "") ? a.DocSerie + " " + a.DocNumero : "," + a.DocSerie + " " + a.DocNumero);
                                        oEDO.InternalServerError_ES(res.Mensaje);
                                        
                                    }
                                    else
                                    {
                                        TLOGFile.TraceFile(TConstantesSpooler.LogCheckDocPth + TConstantesSpooler.TypeLog4Net.CheckDocsOffline, true, "CheckDocsOffline() Documento recibido por el Servidor Central OK. Id=" + a.Id.ToString());
                                        // Successful rows are changed only in memory and collected
                                        // in ListaUp. They are written to SQLite in a single
                                        // UpdateAll after the loop, so an exception part-way
                                        // through leaves every row's stateSend unchanged in the
                                        // database.
                                        a.stateSend = Convert.ToInt32(1);
                                        a.DateSend = DateTime.Now;
                                        ListaUp.Add(a);
                                    }
                                }
                                else
                                    TLOGFile.TraceFile(TConstantesSpooler.LogCheckDocPth + TConstantesSpooler.TypeLog4Net.CheckDocsOffline, true, "CheckDocsOffline() Documento previamente Enviado. Cont=" + Convert.ToInt32(a.stateSend + 1).ToString());



                            });
                            if (ListaUp.Count > 0)
                            {
                                oDBsqlite.UpdateAll<TBD_DocPending>(TFuncSP._sBD, ListaUp, false, ExtBDSqlite.Default);

                                TLOGFile.TraceFile(TConstantesSpooler.LogCheckDocPth + TConstantesSpooler.TypeLog4Net.CheckDocsOffline, true, "CheckDocsOffline() Actualizar envidados " + ListaUp.Count + " Documento/s");
                            }
                           
                        }
                    }
                    catch (Exception exc)
                    {
                        throw;
                    }
                    return oEDO;
                }
                );
            task_res.Start();

            return task_res;

        }

        public Task<TInfo_Anonymous_DTO> CheckDocsOfflineV2(string sKey)
        {
            Task<TInfo_Anonymous_DTO> task_res = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // Runs the resend through OfflineSalesRequest. The .Result call inside blocks this
                // task's worker thread until TSimplit_CheckDocsOffline finishes.
                return this.TInfoRequest.PostSalesOfflineChekTask(sKey);
               
            }
                );
          task_res.Start();

            return task_res;

        }
        public Task<TInfo_Anonymous_DTO> CheckDocsOfflineV3(string sKey,string sStationId)
        {
            Task<TInfo_Anonymous_DTO> task_res = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // sStationId is handed to PostSalesOfflineCheckTaskV3, which calls
                // TSimplit_CheckDocsOffline with sKey only.
                return this.TInfoRequest.PostSalesOfflineCheckTaskV3(sKey,sStationId);
               
            }
                );
          task_res.Start();

            return task_res;

        }

        #endregion

        /// <summary>
        /// Duplica las comillas simples de un valor que se inserta en un literal SQL.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles single quotes so the value stays inside a '...' literal, for example O'Neil
            // becomes O''Neil. A null value stays null.
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Escapa un valor que va dentro de un literal SQL contenido en un comando entre comillas dobles.
        /// </summary>
        private static string EscapeDynamicSqlLiteral(string value)
        {
            // Also doubles double quotes for text placed inside a "..." command string. For
            // example, a"b'c becomes a""b''c.
            return EscapeSqlLiteral(value)?.Replace("\"", "\"\"");
        }

        /// <summary>The offline-sales check of api/Sale CheckDocsOffline V2/V3: the resend of the pending offline documents (TSimplit_CheckDocsOffline).</summary>
        private OfflineSalesRequest TInfoRequest => new OfflineSalesRequest(this);

        /// <summary>
        /// A small adapter that forwards the offline-check calls to TSimplit_CheckDocsOffline on
        /// the SalesDAL that created it. The TInfoRequest property builds a new instance on every
        /// access.
        /// </summary>
        private sealed class OfflineSalesRequest
        {
            private readonly SalesDAL _oDal;
            public OfflineSalesRequest(SalesDAL oDal) { _oDal = oDal; }

            public TInfo_Anonymous_DTO PostSalesOfflineChekTask(string sKey) => _oDal.TSimplit_CheckDocsOffline(sKey).Result;

            /// <summary>The station's documents: the resend reads the station configuration of this terminal itself.</summary>
            public TInfo_Anonymous_DTO PostSalesOfflineCheckTaskV3(string sKey, string sStationId) => _oDal.TSimplit_CheckDocsOffline(sKey).Result;
        }
        /// <summary>The free-form printer of this DAL's key (dispatch report and regular printer format).</summary>
        private GarnoVio.Project.BLL.TFreeForm_BLL TFreePrint => new GarnoVio.Project.BLL.TFreeForm_BLL(Key);
    }
}
