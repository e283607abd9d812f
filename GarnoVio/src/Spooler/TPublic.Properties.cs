/*
 * Holds the state of one document being spooled (key, connection, configuration, invoice data,
 * document numbers, branch, country, offline flag) and the methods that print and track fiscal
 * documents. RegularPrinterFormat writes a sale to SQL Server by filling placeholders in a SQL
 * template and running it as one batch through the base class; it prints through TFreeForm_BLL
 * only when base.IsOK reports success. PrintDocCopy reprints an existing document through the same
 * free-form path. fCrearTableImpPend records a document in the local SQLite store, and the
 * pGenerarFactura overloads send a PrintJson to Print. GetImpPend and GetImpPendV2 build the lists
 * of documents still waiting to be printed.
 */
using System;
using System.Collections.Generic;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.PerPelvavexPos.Model;
using GarnoVio.Project;
using GarnoVio.Project.BLL;
using GarnoVio.Project.Model;
using GarnoVio.Spooler;
using GarnoVio.Spooler.DTO;
using GarnoVio.SimplitPOS;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using System.Threading;


namespace GarnoVio.Spooler
{
    public partial class TPublic : TBase_ExecScript_DAL
    {
        public string NewKey
        {
            get
            {
                return _NewKey;
            }

            set
            {
                _NewKey = value;
            }
        }
        
        public string Key
        {
            get
            {
                return _Key;
            }

            set
            {
                _Key = value;
            }
        }

        public string Conex_SAINT
        {
            get
            {
                return _Conex_SAINT;
            }

            set
            {
                // The setter stores the result of TBase64DecodeOrDefault, so the getter returns
                // the decoded text rather than what was assigned; assigning the getter's value
                // back would decode it a second time.
                _Conex_SAINT = (THelperBase64.TBase64DecodeOrDefault(value));

            }
        }

        public TConf Config
        {
            get
            {
                return _Config;
            }

            set
            {
                _Config = value;
            }
        }

        public SAFACT Fact
        {
            get
            {
                return _FACT;
            }

            set
            {
                _FACT = value;
            }
        }

        public string JsonFact
        {
            get
            {
                return _JsonFact;
            }

            set
            {
                _JsonFact = value;
            }
        }

        public string NumeroD
        {
            get
            {
                return _NumeroD;
            }

            set
            {
                _NumeroD = value;
            }
        }

        public string TipoFac
        {
            get
            {
                return _TipoFac;
            }

            set
            {
                _TipoFac = value;
            }
        }

        public string NumeroZ
        {
            get
            {
                return _NumeroZ;
            }

            set
            {
                _NumeroZ = value;
            }
        }

        public string NumeroP
        {
            get
            {
                return _NumeroP;
            }

            set
            {
                _NumeroP = value;
            }
        }

        public string NumeroF
        {
            get
            {
                return _NumeroF;
            }

            set
            {
                _NumeroF = value;
            }
        }

        public string CodSucu
        {
            get
            {
                return _CodSucu;
            }

            set
            {
                _CodSucu = value;
            }
        }

        /// <summary>
        /// Virtual, so a derived class can change how the country is stored or read; pPais goes
        /// through this property, not through the field.
        /// </summary>
        public virtual string Pais
        {
            get
            {
                return _Pais;
            }

            set
            {
                _Pais = value;
            }
        }

        /// <summary>
        /// Virtual like Pais, so a derived class can supply the offline state in its own way.
        /// </summary>
        public virtual bool IsOffline
        {
            get
            {
                return _IsOffline;
            }

            set
            {
                _IsOffline = value;
            }
        }


        /// <summary>
        /// Nuevo, 2022.02.23
        /// </summary>
        private void pPais()
        {
            // A country that is already set always wins; Config.Pais is copied only when Pais is
            // null or empty. If Config is also null, Pais stays empty.
            if (THelperValidate.TIsNullOrEmpty(this.Pais))
            {
                if (!THelperValidate.TIsNull(this.Config))
                {
                    this.Pais = this.Config.Pais;
                }
            }
        }

        /// <summary>
        /// Empty finalizer; it releases nothing itself.
        /// </summary>
        ~TPublic()
        { }

        /// <summary>
        /// Registra la venta y la imprime con el formato indicado
        /// </summary>
        /// <param name="sKey">ruta hacia el archivo .cfg</param>
        /// <param name="simplitSale">Venta a registrar</param>
        /// <param name="formatName">Nombre del formato</param>
        /// <param name="printer">Nombre de la impresora</param>
        /// <param name="isOffline">Modo fuera de linea</param>
        /// <param name="sMontoA">Monto abonado</param>
        /// <returns>TInfo_Anonymous_DTO</returns>
        public TInfo_Anonymous_DTO RegularPrinterFormat(string sKey, PostAdvacItem simplitSale, string formatName = "", string printer = "", bool isOffline = false, string sMontoA = "0")
        {
            TInfo_Anonymous_DTO retorno = new TInfo_Anonymous_DTO();

            try
            {
                string sCnx = TFuncSP.GetCnx(sKey);
                string sSqlDetalle = "";
                string sSql = SalesQuery.TranMiniFact;
                string sSqlFin = "";
                // Balance still owed, as text with two decimals: totalAmount 150.5 with sMontoA
                // "50" gives "100.50". A non-numeric sMontoA makes Convert.ToDecimal throw, and
                // the catch below reports it.
                string sMontoPendiente = (Convert.ToDecimal(simplitSale.totalAmount) - Convert.ToDecimal(sMontoA)).ToString("0.00");

                // Placeholders are filled by plain text replacement, and every occurrence is
                // replaced. Text values go through fcSqlText so quotes are doubled, and numeric
                // values have commas removed ("1,234.50" becomes "1234.50"). A new placeholder
                // must not be a prefix of another one, or the shorter name would overwrite part of
                // the longer.
                sSql = sSql.Replace("@NumeroD", fcSqlText(simplitSale.saleId));
                sSql = sSql.Replace("@TipoFac", fcSqlText(simplitSale.salesType));
                sSql = sSql.Replace("@CodSucu", TFuncSP.GetBoffice(sKey));
                sSql = sSql.Replace("@Monto", simplitSale.amount.ToString().Replace(",", ""));
                sSql = sSql.Replace("@CodVend", fcSqlText(simplitSale.seller));
                sSql = sSql.Replace("@MtoTax", simplitSale.taxAmount.ToString().Replace(",", ""));
                sSql = sSql.Replace("@Descrip", fcSqlText(simplitSale.clientName));
                sSql = sSql.Replace("@MtoTotal", simplitSale.totalAmount.ToString().Replace(",", ""));
                sSql = sSql.Replace("@MtoAbono", fcSqlText(sMontoA).Replace(",", ""));
                sSql = sSql.Replace("@MtoPendiente", sMontoPendiente.Replace(",", ""));
                // The header row is always written with status "1".
                sSql = sSql.Replace("@Status", "1");
                sSql = sSql.Replace("@Fecha", fcSqlText(simplitSale.date));

                // Each detail item adds its own SQL text from fcSqlDetalle, in list order, after
                // the header SQL.
                THelperLinq.TForEach<PostAdvacItemDet>(simplitSale.detail, oDet =>
                {
                    sSqlDetalle += fcSqlDetalle(sKey, simplitSale, oDet);
                });

                // Header, details and the empty trailer run as one batch. The outcome is read
                // afterwards from base.IsOK and base.Mensaje, not from a return value.
                base.Tran_Exec_SqlServer(sCnx, sSql + sSqlDetalle + sSqlFin, true);

                if (base.IsOK)
                {
                    // Printing uses copy "0" and print type "1" with the SAFACT and SAITEMFAC
                    // tables, logs under "FiscalReprint", and selects the sale with a three-value
                    // filter. For example, type "A", id "O'12" and branch "00001" give
                    // 'A','O''12','00001'.
                    TFreeForm_BLL objFreeForm = new TFreeForm_BLL(sKey);

                    (int, string, string) objRet = objFreeForm.PrintFreeForm(
                                    formatName,
                                    printer,
                                    "0",
                                    "1",
                                    "SAFACT",
                                    "SAITEMFAC",
                                    "FiscalReprint",
                                    "'" + fcSqlText(simplitSale.salesType) + "','" + fcSqlText(simplitSale.saleId) + "','" + TFuncSP.GetBoffice(sKey) + "'",
                                    ""
                                );

                    // Item1 is 0 on success; otherwise Item2 carries the error text. Item3 is
                    // ignored here, unlike in PrintDocCopy.
                    if (objRet.Item1 == 0)
                    {
                        // The message is the Spanish document name from GetNameDocById_Es followed
                        // by " PRINTED".
                        retorno.OK_EN(TFuncSP.GetNameDocById_Es(simplitSale.salesType) + " PRINTED");
                    }
                    else
                    {
                        retorno.InternalServerError<string>(objRet.Item2);
                    }
                    objFreeForm = null;
                }
                else
                {
                    retorno.InternalServerError<string>(base.Mensaje);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed amount conversion, becomes an error on the
                // result, so the method returns a DTO instead of throwing.
                retorno.InternalServerError<string>(ex.Message);
            }

            return retorno;
        }

        private static string fcSqlText(string cValor)
        {
            // Null becomes an empty string and each single quote is doubled, so "O'Brien" becomes
            // "O''Brien". It adds no surrounding quotes; the template or the caller supplies them.
            return (cValor ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Reprint fiscales
        /// </summary>
        /// <param name="sKey">ruta hacia el archivo .cfg</param>
        /// <param name="oBody">Modelo ReprintDoc enviado en el PArametro</param>
        /// <returns>TInfo_Anonymous_DTO</returns>
        public TInfo_Anonymous_DTO PrintDocCopy(string sKey, ReprintDoc oBody)
        {
            TInfo_Anonymous_DTO retorno = new TInfo_Anonymous_DTO();

            // Log name passed to PrintFreeForm; it changes only for advance-payment reprints.
            string cNombreLog = "FiscalReprint";   // Key del objeto.Key o el nombre que yo quiera para trabajar

            try
            {
                string sCnx = TFuncSP.GetCnx(sKey);

                // Only an exact empty string is rejected here; the comparison does not catch a
                // null formatName, which goes on to PrintFreeForm.
                if (oBody.formatName == "")
                {
                    retorno.InternalServerError_EN("The format name is required");
                    return retorno;
                }

                // An advance-payment request is printed as a normal print and told apart only by
                // its log name. This changes oBody.printType in place, so the caller's object
                // reads Normal afterwards.
                if (oBody.printType == (short)FormatPrintOk.Adelanto)
                {
                    oBody.printType = (short)FormatPrintOk.Normal;
                    cNombreLog = "FiscalReprintAdelanto";
                }

                TFreeForm_BLL objFreeForm = new TFreeForm_BLL(sKey);

                (int, string, string) objRet = objFreeForm.PrintFreeForm(
                                oBody.formatName,
                                oBody.printerName,
                                oBody.copy.ToString(),
                                oBody.printType.ToString(),
                                "SAFACT",
                                "SAITEMFAC",
                                cNombreLog,
                                "'" + fcSqlText(oBody.saleType) + "','" + fcSqlText(oBody.saleId) + "','" + TFuncSP.GetBoffice(sKey) + "'",
                                ""
                            );

                // On success, Data is a pair holding the message and the third value returned by
                // the print call.
                if (objRet.Item1 == 0)
                {
                    retorno.Data = new T2<string, string>(TFuncSP.GetNameDocById_Es(oBody.saleType) + " REPRINTED", objRet.Item3);
                }
                else
                {
                    retorno.InternalServerError<string>(objRet.Item2);
                }
                objFreeForm = null;
            }
            catch (Exception ex)
            {
                retorno.InternalServerError<string>(ex.Message);
            }
            
            return retorno;
        }

        private void fCrearTableImpPend(string cKeyDoc, string cTipoDoc, string CZReport, string nNumeroP, string cNumeroF, string CodSucu = "00000")
        {
            TIDBMSQLite dbms = new TDBMSQLite();
            // Any exception ends the method silently; the caller gets no signal, and no log entry
            // is written.
            try
            {
                // Table creation is requested before every insert. Whether the insert worked is
                // judged only by dbms.Error below.
                bool retval = dbms.CreateTable<TblOfflineData>(THelperSpooler._sBD, true, ExtBDSqlite.SQLITE);

                TblOfflineData objItem = new TblOfflineData();
                objItem.CodSucu = CodSucu;
                objItem.NumeroD = cKeyDoc;
                objItem.TipoFac = cTipoDoc;
                objItem.NumeroZ = CZReport;
                objItem.NumeroP = nNumeroP;
                objItem.NumeroF = cNumeroF;

                dbms.Insert<TblOfflineData>(THelperSpooler._sBD, objItem, true, ExtBDSqlite.SQLITE);
                objItem = null;
                // The document is logged as pending only when its record is in the queue.
                if (dbms.Error == 0)
                    fgrabar_Log(cKeyDoc, cTipoDoc, CodSucu);
            }
            catch (Exception ex)
            { }
            finally
            {
                dbms = null;
            }
        }


        /// <summary>
        /// Generar Documentos Facturas (Asi venga de otro sistema que no sea este)
        /// </summary>
        /// <param name="sMsj">Json del Objeto {sMsj}</param>
        /// <returns>TInfoEstatus_DTO</returns>
        private TInfoEstatus_DTO pGenerarFactura(string sMsj)
        {
            TInfoEstatus_DTO oRetden = new TInfoEstatus_DTO();
            try
            {
                // If deserialization yields null, reading oJson.Key throws and the catch reports
                // it. The returned DTO is then the empty one created above.
                PrintJson oJson = THelperJson.TDeserializeObjectOrDefault<Spooler.DTO.PrintJson>(sMsj);

                // Print receives the key both as plain text and encrypted through
                // THelper_Encrypt_Compress, plus the normal print type and false.
                oRetden = Print(
                                    oJson.Key,
                                    THelper_Encrypt_Compress.TEncrypt(oJson.Key),
                                    oJson,
                                    (short)FormatPrintOk.Normal,
                                    false
                                );

                // Blocks the calling thread for 500 ms after each successful Print call, so
                // back-to-back calls are at least that far apart. It is skipped when Print throws.
                Thread.Sleep(500);
            }
            catch (Exception ex)
            {
                // Errors are recorded on the base object with code 1030569, not on oRetden, so
                // callers must check the base state to see a failure.
                base.InternalServerError(ex, 1030569, "");
            }

            return oRetden;
        }

        /// <summary>
        /// Generar Documentos Facturas a partir del objeto ya deserializado
        /// </summary>
        /// <param name="oJson">Objeto PrintJson</param>
        /// <returns>TInfoEstatus_DTO</returns>
        private TInfoEstatus_DTO pGenerarFactura(PrintJson oJson)
        {
            // Same flow as the string overload, for a caller that already has the deserialized
            // PrintJson; both report failures under the same error code.
            TInfoEstatus_DTO oRetden = new TInfoEstatus_DTO();
            try
            {
                oRetden = Print(
                                    oJson.Key,
                                    THelper_Encrypt_Compress.TEncrypt(oJson.Key),
                                    oJson,
                                    (short)FormatPrintOk.Normal,
                                    false
                                );

                Thread.Sleep(500);
            }
            catch (Exception ex)
            {
                base.InternalServerError(ex, 1030569, "");
            }

            return oRetden;
        }

        /// <summary>
        /// Lista de documentos pendientes por imprimir (en cola y pendientes)
        /// </summary>
        /// <param name="nOpcion">0 = incluye la cola</param>
        /// <returns>TListGeneric_DTO</returns>
        public TListGeneric_DTO<TInfoEstatus_DTO, TImp> GetImpPend(short nOpcion = 0)
        {
            // Opc marks where an item came from: 1 for the queue table TFact_En_Cola, 2 for the
            // pending table TImp_Pend, 3 for GetImpPendV2's sales.
            TListGeneric_DTO<TInfoEstatus_DTO, TImp> retorno = new TListGeneric_DTO<TInfoEstatus_DTO, TImp>();
            TIDBMSQLite dbms = new TDBMSQLite();

            try
            {
                List<TImp_Pend> lstPend;

                // Only option 0 reads the queue; any other value lists pending rows only.
                if (nOpcion == 0)
                {
                    List<TFact_En_Cola> lstCola = dbms.GetList<TFact_En_Cola>(THelperSpooler._sBD, true, ExtBDSqlite.SQLITE);
                    // A nonzero dbms.Error skips the queue without setting an error on the result.
                    if (dbms.Error == 0)
                    {
                        if (!THelperValidate.TIsNull(lstCola))
                        {
                            foreach (TFact_En_Cola oCola in lstCola)
                            {
                                TImp objItem = new TImp();
                                objItem.Opc = 1;
                                objItem.Id = oCola.Id;
                                objItem.NumeroD = oCola.NumeroD;
                                objItem.TipoFac = oCola.TipoFac;
                                objItem.CodSucu = oCola.CodSucu;
                                objItem.Json = oCola.Json;

                                // Each row's stored Json is parsed to get the client name and
                                // total. A row whose Json gives no object or no Fact throws and
                                // stops the loop, and items already added stay in Data.
                                PrintJson oJson = THelperJson.TDeserializeObjectOrDefault<Spooler.DTO.PrintJson>(oCola.Json);
                                objItem.Clie = oJson.Fact.Descrip;
                                objItem.Amount = oJson.Fact.MtoTotal;

                                retorno.Data.Add(objItem);
                                objItem = null;
                            }
                        }
                    }
                }

                // The pending table is read for every option.
                lstPend = dbms.GetList<TImp_Pend>(THelperSpooler._sBD, true, ExtBDSqlite.SQLITE);
                if (dbms.Error == 0)
                {
                    if (!THelperValidate.TIsNull(lstPend))
                    {
                        foreach (TImp_Pend oPend in lstPend)
                        {
                            // A pending row is skipped when its NumeroD and TipoFac already appear
                            // in Data. With ("123","A") in the queue and ("123","A"),("124","A")
                            // pending, the result is 123 as Opc 1 and 124 as Opc 2. Because Data
                            // also grows with pending rows, repeats within the pending table
                            // collapse to their first row.
                            if (!THelperLinq.TAnyIf<TImp>(retorno.Data, x => x.NumeroD == oPend.NumeroD && x.TipoFac == oPend.TipoFac))
                            {
                                bool bAgregar = true;
                                // Option 1 keeps only pending rows whose Contador is 0; every
                                // other option keeps all of them.
                                if (nOpcion == 1)
                                {
                                    if (oPend.Contador != 0)
                                    {
                                        bAgregar = false;
                                    }
                                }

                                if (bAgregar)
                                {
                                    TImp objItem = new TImp();
                                    objItem.Opc = 2;
                                    objItem.Id = oPend.Id;
                                    objItem.NumeroD = oPend.NumeroD;
                                    objItem.TipoFac = oPend.TipoFac;
                                    objItem.CodSucu = oPend.CodSucu;
                                    objItem.Json = oPend.Json;

                                    PrintJson oJson = THelperJson.TDeserializeObjectOrDefault<Spooler.DTO.PrintJson>(oPend.Json);
                                    objItem.Clie = oJson.Fact.Descrip;
                                    objItem.Amount = oJson.Fact.MtoTotal;

                                    retorno.Data.Add(objItem);
                                    objItem = null;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error goes to retorno.Info, and any items gathered before the exception are
                // still returned.
                retorno.Info.InternalServerError(ex, 1030580, "");
            }

            return retorno;
        }

        /// <summary>
        /// Lista de ventas no impresas en la fiscal
        /// </summary>
        /// <param name="nOpcion">Opcion</param>
        /// <returns>TListGeneric_DTO</returns>
        public TListGeneric_DTO<TInfoEstatus_DTO, TImp> GetImpPendV2(short nOpcion = 0)
        {
            TListGeneric_DTO<TInfoEstatus_DTO, TImp> retorno = new TListGeneric_DTO<TInfoEstatus_DTO, TImp>();

            try
            {
                (int, string, List<TSale_Model>) lstSale = THelperApp.TGetALLSale();
                // When Item1 is not 0, the list comes back empty with no error set.
                if (lstSale.Item1 == 0)
                {
                    foreach (TSale_Model oSale in lstSale.Item3)
                    {
                        // Only sales that are online, not yet marked in StatusIF and that have a
                        // non-empty JsonHomog are listed.
                        if (!oSale.IsOffLine && !oSale.StatusIF && !THelperValidate.TIsNullOrEmpty(oSale.JsonHomog))
                        {
                            TImp objItem = new TImp();
                            objItem.Opc = 3;
                            objItem.Id = oSale.Id;
                            objItem.NumeroD = oSale.NumberDSql;
                            objItem.TipoFac = oSale.TypeFac;
                            objItem.CodSucu = oSale.Boffice;
                            objItem.Json = oSale.JsonHomog;

                            // JsonHomog is decrypted before parsing, but objItem.Json keeps the
                            // stored encrypted form, unlike the plain JSON in Opc 1 and 2 items.
                            PrintJson oJson = THelperJson.TDeserializeObjectOrDefault<Spooler.DTO.PrintJson>(THelper_Encrypt_Compress.TDecrypting(oSale.JsonHomog));
                            objItem.Clie = oJson.Fact.Descrip;
                            objItem.Amount = oJson.Fact.MtoTotal;

                            retorno.Data.Add(objItem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error goes to retorno.Info with code 1030590, and sales added before the
                // failure stay in Data.
                retorno.Info.InternalServerError(ex, 1030590, "");
            }

            return retorno;
        }

    }   
}
