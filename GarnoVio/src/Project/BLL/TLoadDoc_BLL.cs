/*
 * Reads saved sales documents from the local SQLite sale-history database and reshapes them into
 * response objects for a document-loading screen. Both public methods follow the same flow: they
 * reset the shared _oResp field, check their parameters, build a SELECT on CCCDocument with quotes
 * escaped by TSqlText, and fetch rows through TGetSaleList. Each row's JsonSale is decrypted and
 * deserialized into a Sales object before mapping. GetLoadDocOffline returns a summary list,
 * optionally filtered by client name. GetLoadDocOfflineDetail returns the full lines, taxes and
 * payments of one document. Errors are recorded as codes on _oResp rather than thrown.
 */
using static GarnoVio.PelvavexPOS.Model.DocumentLoadModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.Text;
using GarnoVio.Package;
using GarnoVio.Project.Model;
using GarnoVio.Package.SQLite;
using GarnoVio.Package.DTO;
using GarnoVio.Project.BLL;
using static GarnoVio.SimplitPOS.Model.SalesModel;


namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Business layer for loading stored documents; the response object _oResp, OnTraza tracing and
    /// the error helpers on _oResp come from the base class.
    /// </summary>
    public class TLoadDoc_BLL : TBase_GarnoVioProject
    {


        #region Constructor-Destructor


        /// <summary>
        /// Each constructor only forwards its arguments to the matching base constructor.
        /// </summary>
        public TLoadDoc_BLL() : base()
        {
        }


        public TLoadDoc_BLL(string sKey) : base(sKey)
        {
        }

        public TLoadDoc_BLL(string sKey, string sLang) : base(sKey, sLang)
        {
        }


        /// <summary>
        /// The finalizer does no work of its own.
        /// </summary>
        ~TLoadDoc_BLL()
        {
        }


        #endregion


        #region Public method

        /// <summary>
        /// Para convertir un valor a MD5
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static string GetMD5(string sValue)
        {
            // Hashes the ASCII bytes of the input, so any non-ASCII character is encoded as '?'
            // before hashing and inputs that differ only in such characters give the same hash.
            MD5 md5Hasher = MD5.Create();
            ASCIIEncoding ascii = new ASCIIEncoding();
            var data = md5Hasher.ComputeHash(ascii.GetBytes(sValue));

            var sBuilder = new StringBuilder();
            // MD5 yields 16 bytes, and each becomes two lowercase hex digits, so the result is
            // always 32 characters; for example, byte 0x0A is written as "0a".
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.AppendFormat("{0:x2}", data[i]);
            }
            return sBuilder.ToString();
        }





        /// <summary>
        /// Obtener lista documentos para cargar
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="sBoffice"></param>
        /// <param name="sDocType"></param>
        /// <param name="sSinceDate"></param>
        /// <param name="sUntilDate"></param>
        /// <param name="sClient">nombre cliente</param>
        /// <param name="sLang"></param>
        /// <returns></returns>
        public Task<TInfo_Anonymous_DTO> GetLoadDocOffline(string sKey, string sBoffice = "00000", string sDocType = "", String sSinceDate = "", string sUntilDate = "", String sClient = "", string sLang = "ES", string docNum = "")
        {
            // All work runs on a thread-pool task, and the task's result is the value of _oResp at
            // the end of the lambda.
            return Task.Run(() =>
            {

                // Replaces the instance-wide response, so each call starts with no errors or data
                // from an earlier call.
                this._oResp = new TInfo_Anonymous_DTO();
                OnTraza("init GetLoadDocOffline");
                try
                {

                    //validaciones
                    if (!THelperValidate.TIsNullOrEmpty(sSinceDate))
                    {
                        // Dates are only checked when given, as dates using '-' as separator; a
                        // bad value records error 5003, and the IsOK check below then skips the
                        // query.
                        if (!THelperValidate.TIsDateTime(sSinceDate, "-"))
                            _oResp.InternalServerError_EN(5003, "Invalid \"sinceDate\" format"); //1Coloque "-" para una fecha correcta
                    }
                    if (!THelperValidate.TIsNullOrEmpty(sUntilDate))
                    {
                        if (!THelperValidate.TIsDateTime(sUntilDate, "-"))
                            _oResp.InternalServerError_EN(5003, "Invalid \"untilDate\" format");
                    }

                    if (_oResp.IsOK)
                    {
                        try
                        {
                            // The branch office always filters the query; with the default
                            // "00000", only rows stored under that code match.
                            var sSQLWhere = "SELECT * FROM CCCDocument WHERE WHBOFF = '" + TSqlText(sBoffice) + "'";

                            if (!THelperValidate.TIsNullOrEmpty(docNum))
                            {
                                // A document number takes precedence, so when docNum is given the
                                // type and date filters are ignored.
                                sSQLWhere = sSQLWhere + " AND WHINVO = '" + TSqlText(docNum) + "' ";
                            }
                            else
                            {
                                if (!THelperValidate.TIsNullOrEmpty(sDocType))
                                {
                                    sSQLWhere = sSQLWhere + " AND WHDOCTY = '" + TSqlText(sDocType) + "' ";
                                }
                                if (!THelperValidate.TIsNullOrEmpty(sSinceDate))
                                {
                                    // Both date bounds are inclusive and are compared against
                                    // WHDATEE as given in the request.
                                    sSQLWhere = sSQLWhere + " AND WHDATEE >= '" + TSqlText(sSinceDate) + "' ";
                                }
                                if (!THelperValidate.TIsNullOrEmpty(sUntilDate))
                                {
                                    sSQLWhere = sSQLWhere + " AND WHDATEE <='" + TSqlText(sUntilDate) + "' ";
                                }
                            }

                            // Item1 is non-zero both on a database error and when no rows match,
                            // so either case is reported as not found below.
                            System.ValueTuple<int, string, List<TSale_Model>> oResult = TGetSaleList(sSQLWhere);
                            if (oResult.Item1 != 0)
                            {
                                _oResp.NotFound_EN(5004, "NodocumentData");
                            }
                            else
                            {
                                List<GetDocument> lDoc = new List<GetDocument>();
                                foreach (TSale_Model item in oResult.Item3)
                                {
                                    GetDocument docWhere_ = new GetDocument();
                                    // JsonSale is stored encrypted, so it is decrypted before
                                    // being deserialized into a Sales object.
                                    Sales lDocWsql = THelperJson.TDeserializeObjectOrDefault<Sales>(THelper_Encrypt_Compress.TDecrypting(item.JsonSale));
                                    docWhere_.id = lDocWsql.numberD;
                                    docWhere_.docType = lDocWsql.salesType;
                                    // Day and month are padded to two digits, giving the
                                    // dd/MM/yyyy form whatever the stored date format.
                                    docWhere_.date = lDocWsql.dateE.ToString("dd/MM/yyyy");
                                    docWhere_.name = lDocWsql.clientName;
                                    docWhere_.uniqueSpId = lDocWsql.uniqueSpId;
                                    docWhere_.mtoTotal = lDocWsql.totalAmount;
                                    // A missing fiscal number becomes an empty string, so callers
                                    // never receive null for docFiscal.
                                    docWhere_.docFiscal = item.NumberF == null ? "" : item.NumberF;
                                    lDoc.Add(docWhere_);
                                    docWhere_ = null;
                                }
                                if (!THelperValidate.TIsNullOrEmpty(sClient))
                                {
                                    if (lDoc.Count > 0)
                                    {
                                        // The client filter runs in memory on the decrypted
                                        // clientName and needs an exact, case-sensitive match;
                                        // rows are still read from the database first.
                                        lDoc = lDoc.Where(doc => doc.name == sClient).ToList();
                                        if (lDoc.Count == 0)
                                        {
                                            // When no document matches the client, the not-found
                                            // code is set but the empty list is still assigned to
                                            // Data below.
                                            _oResp.NotFound_EN(5010, "errorDocFound");
                                        }
                                    }
                                }
                                _oResp.Data = lDoc;
                            }
                            
                            
                        }
                        catch (Exception ex)
                        {
                            // Any failure while querying, decrypting or mapping lands here as
                            // 5011, without a trace message; the outer handler only sees failures
                            // outside this block.
                            _oResp.InternalServerError_EN(5011, "errNoKey");
                        }
                    }



                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(3002, "tryError");
                    // Only this outer handler writes the exception text to the trace.
                    OnTraza("Error GetLoadDocOffline: " + ex.Message);
                }
                finally
                {
                    OnTraza("finish GetLoadDocOffline");
                }
                return _oResp;

            });
        }




        /// <summary>
        /// Obtener un docuemnto por tipo y id
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="sBoffice"></param>
        /// <param name="sDocType"></param>
        /// <param name="sId"></param>
        /// <param name="sOriginDoc"></param>
        /// <param name="sLang"></param>
        /// <returns></returns>
        public Task<TInfo_Anonymous_DTO> GetLoadDocOfflineDetail(string sKey, string sBoffice, string sDocType, string sId, string sOriginDoc, string sLang = "ES")
        {
            return Task.Run(() =>
            {

                // Resets the shared response for this call, as GetLoadDocOffline does.
                this._oResp = new TInfo_Anonymous_DTO();
                OnTraza("init GetLoadDocOfflineDetail");
                try
                {
                    //validaciones
                    if (THelperValidate.TIsNullOrEmpty(sDocType))
                    {
                        _oResp.InternalServerError_EN(5008, "Param \"docType\" is required"); 
                    }
                    else if (THelperValidate.TIsNullOrEmpty(sId))
                    {
                        _oResp.InternalServerError_EN(5009, "errNoId"); 
                    }



                    if (_oResp.IsOK)
                    {
                        try
                        {
                            // Branch office, document type and document number together select the
                            // document.
                            var sSQLWhere = " SELECT * FROM CCCDocument WHERE WHBOFF = '" + TSqlText(sBoffice) + "'" +
                              "  AND WHDOCTY = '" + TSqlText(sDocType) + "' AND WHINVO = '" + TSqlText(sId) + "' ";
                            System.ValueTuple<int, string, List<TSale_Model>> oResult = TGetSaleList(sSQLWhere);
                            if (oResult.Item1 != 0)
                            {
                                _oResp.NotFound_EN(5004, "NodocumentData");
                            }
                            else
                            {
                                // Only the first returned row is used; if several rows share these
                                // keys, the rest are ignored.
                                Sales sSale = THelperJson.TDeserializeObjectOrDefault<Sales>(THelper_Encrypt_Compress.TDecrypting(oResult.Item3[0].JsonSale));
                                SimplitPOS.Model.DocumentDetail.Sales sales = new SimplitPOS.Model.DocumentDetail.Sales();
                                // If deserialization yields null, Data is never assigned and the
                                // response carries no document.
                                if (!THelperValidate.TIsNull(sSale))
                                {
                                    sales.id = sSale.numberD;
                                    sales.salesType = sSale.salesType;
                                    sales.bOffice = sSale.bOffice;
                                    sales.clientId = sSale.clientId;
                                    sales.clientName = sSale.clientName;
                                    sales.id3 = sSale.id3;
                                    sales.phone = sSale.clientPhone;
                                    sales.address1 = sSale.clientAddress1;
                                    sales.address2 = sSale.clientAddress2;
                                    sales.sellerId = sSale.sellerId;
                                    sales.storageId = sSale.storageId;
                                    sales.operationId = sSale.operationId;
                                    sales.discount1 = sSale.discount1;
                                    sales.discount2 = sSale.discount2;
                                    sales.cancelE = sSale.cancelE;
                                    sales.invoiceNumber = sSale.invoiceNumber;
                                    sales.invoiceType = sSale.invoiceType;
                                    // The Z, P and fiscal numbers come from the database row, not
                                    // from the decrypted JSON.
                                    sales.numZ = oResult.Item3[0].NumberZ;
                                    sales.numP = oResult.Item3[0].NumberP;
                                    sales.numF = oResult.Item3[0].NumberF;
                                    // Each sale line is mapped to a detail line whose key is the
                                    // MD5 hex of its itemId. qtySa repeats qty, lot and control
                                    // quantities start at zero, and oType is the requested
                                    // document type. oLine is parsed as an integer, so a
                                    // non-numeric line number throws and is reported as 5011. Each
                                    // tax row copies the parent line's itemId and oLine.
                                    sales.saleDetail = sSale.saleDetail.Select<SalesDetail, SimplitPOS.Model.DocumentDetail.SalesDetail>((Func<SalesDetail, SimplitPOS.Model.DocumentDetail.SalesDetail>)(detail => new SimplitPOS.Model.DocumentDetail.SalesDetail()
                                    {
                                        isServ = detail.isServ,
                                        id = detail.itemId,
                                        key = GetMD5(detail.itemId),
                                        isUnit = detail.isUnit,
                                        qty = detail.qty,
                                        qtyBo = detail.qtyBo,
                                        qtySa = detail.qty,
                                        qtyLot = 0.0M,
                                        qtyCtrl = 0.0M,
                                        exist = detail.existen,
                                        priceDoc = detail.price,
                                        discount = detail.discount,
                                        priceCurrency = detail.priceCurrency,
                                        storageId = detail.storageId,
                                        name = detail.itemName,
                                        descrip2 = detail.descrip2,
                                        descrip3 = detail.descrip3,
                                        descrip4 = detail.descrip4,
                                        descrip5 = detail.descrip5,
                                        descrip6 = detail.descrip6,
                                        descrip7 = detail.descrip7,
                                        descrip8 = detail.descrip8,
                                        descrip9 = detail.descrip9,
                                        descrip10 = detail.descrip10,
                                        isLot = detail.isLot,
                                        ulNumber = detail.ulNumber,
                                        lotNumber = detail.lotNumber,
                                        isSer = detail.isSeri,
                                        isComp = detail.isCom,
                                        oLine = int.Parse(detail.oLine),
                                        oNumber = detail.oNumber,
                                        oType = sDocType,
                                        typePvp = detail.typePvp,
                                        detSeri = detail.detSeri,
                                        idServer = detail.idServer,
                                        itemTax = detail.itemTax.Select<SimplitPOS.Model.SalesModel.TaxItf, SimplitPOS.Model.DocumentDetail.TaxItf>((Func<SimplitPOS.Model.SalesModel.TaxItf, SimplitPOS.Model.DocumentDetail.TaxItf>)(tax => new SimplitPOS.Model.DocumentDetail.TaxItf()
                                        {
                                            itemId = detail.itemId,
                                            taxsId = tax.taxsId,
                                            amount = tax.taxAmount,
                                            oLine = int.Parse(detail.oLine),
                                            isPercent = tax.isPercent,
                                            taxType = tax.taxType
                                        })).ToList()
                                    })).ToList();
                                    // Copies every payment field, renaming originalAmount to
                                    // amountO.
                                    sales.detItPag = sSale.detItPag.Select<DetItPag, SimplitPOS.Model.DocumentDetail.DetItPag>((Func<DetItPag, SimplitPOS.Model.DocumentDetail.DetItPag>)(pay => new SimplitPOS.Model.DocumentDetail.DetItPag()
                                    {
                                        payType = pay.payType,
                                        id = pay.id,
                                        name = pay.name,
                                        name1 = pay.name1,
                                        amount = pay.amount,
                                        amountO = pay.originalAmount,
                                        tip = pay.tip,
                                        tax = pay.tax,
                                        retenT = pay.retenT,
                                        account = pay.account,
                                        lotNumber = pay.lotNumber,
                                        affiliate = pay.affiliate,
                                        terminal = pay.terminal,
                                        dateE = pay.dateE,
                                        refere = pay.refere,
                                        trace = pay.trace,
                                        IdCurrency = pay.idCurrency,
                                        Factor = pay.factor,
                                        codTaxs = pay.codTaxs,
                                        taxAmount = pay.taxAmount,
                                        isPercent = pay.isPercent
                                    })).ToList();
                                    // The empty-list branch of the first test is excluded by the
                                    // second, so this runs only for FAMIN documents with at least
                                    // one payment. In that case the full payment list is replaced
                                    // by one holding only each payment's id and currency. For
                                    // example, a FAMIN sale with two payments returns two entries,
                                    // each with only id and IdCurrency set.
                                    if ((sDocType == "FAMIN" || THelperValidate.TIsNullOrEmpty<DetItPag>((IEnumerable<DetItPag>)sSale.detItPag)) && !THelperValidate.TIsNullOrEmpty<DetItPag>((IEnumerable<DetItPag>)sSale.detItPag))
                                        sales.detItPag = sSale.detItPag.Select<DetItPag, SimplitPOS.Model.DocumentDetail.DetItPag>((System.Func<DetItPag, SimplitPOS.Model.DocumentDetail.DetItPag>)(pay => new SimplitPOS.Model.DocumentDetail.DetItPag()
                                        {
                                            id = pay.id,
                                            IdCurrency = pay.idCurrency
                                        })).ToList();
                                    // Data is set only after all mappings succeed, so an exception
                                    // above leaves Data unset.
                                    _oResp.Data = sales;
                                }
                            }
                        }
                        catch(Exception ex)
                        {
                            _oResp.InternalServerError_EN(5011, "errNoKey");
                        }
                    }



                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(3002, "tryError");
                    OnTraza("Error GetLoadDocOfflineDetail: " + ex.Message);
                }
                finally
                {
                    OnTraza("finish GetLoadDocOfflineDetail");
                }
                return _oResp;

            });
        }

        #endregion


        #region Private Method



        /// <summary>
        /// Consulta de documentos
        /// </summary>
        /// <param name="sSql"></param>
        /// <returns></returns>
        public (int, string, List<TSale_Model>) TGetSaleList(string sSql)
        {
            // The defaults describe success: code 0, an empty message and an empty list, returned
            // unchanged if nothing fails.
            var iError = 0;
            var sMessage = "";
            var l = new List<TSale_Model>();
            try
            {

                var o = new TDBMSQLite();
                // Runs the given SQL against the fixed sale-history database and maps each row to
                // TSale_Model.
                l = o.GetList<TSale_Model>(THelperApp._DBGarnoVioHistorySale, sSql, false, ExtBDSqlite._Memory); //db en ram, no conviene ponerlo en ram, ya que se pierde data sensible al perder la conexion con el cliente
                // The database layer's error code and message are copied first, so a query failure
                // is what gets returned.
                TSetError(o.Error, o.Mensaje, ref iError, ref sMessage); //esto es para que haga la misma validacion dentro de este metodo, si ocurre un error no continua, evita repetir mas validaciones al usarlo 
                if (o.Error == 0)
                {
                    // The empty-result check runs only when the query succeeded, so 6004 never
                    // hides a database error.
                    if (THelperValidate.TIsNullOrEmpty<TSale_Model>((IEnumerable<TSale_Model>)l))
                    {
                        TSetError(6004, "This local sales file does not exist!", ref iError, ref sMessage);
                    }
                }
                o = null;
            }
            catch (Exception ex)
            {
                // An exception overrides any earlier code with 3002 and the exception message.
                TSetError(3002, ex.Message, ref iError, ref sMessage);
            }
            finally
            {
            }
            // Callers test Item1 against zero and read Item3 only on success.
            return (iError, sMessage, l);
        }


        /// <summary>
        /// Writes the code and text into the caller's variables, so the last call made wins.
        /// </summary>
        private static void TSetError(int iCode, string sText, ref int iError, ref string sMessage)
        {
            iError = iCode;
            sMessage = sText;
        }


        /// <summary>
        /// Doubles each single quote for use inside a quoted SQL literal, so O'Neil becomes
        /// O''Neil. A null input returns null, which string concatenation then treats as an empty
        /// string.
        /// </summary>
        private static string TSqlText(string sValue)
        {
            return sValue?.Replace("'", "''");
        }



        #endregion

    }



}
