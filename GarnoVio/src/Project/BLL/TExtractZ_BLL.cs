/*
 * Reads Z reports from a printer through TPublic.TExtractZ, maps them into TExtractZ_Model rows
 * and either loads them into SQL Server or keeps them compressed and encrypted in a local store.
 * Post_ExtractZ validates the request and runs TOffLine. TOnLine and TDirectSyncSQLite both feed
 * TheFactoryVE, which chains SetData, TInsertTable_SAZRP and, for offline loads, a local copy.
 * Every method returns a (code, reference) tuple filled by a local TSetError closure, and catches
 * exceptions as Application_Exception. The SQL status (IsOK, Mensaje, MensajeDev) and the response
 * object _oResp are shared state inherited from the base type.
 */
using TfhkaNet.IF.VE;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;
using GarnoVio.Spooler;

#region *************************** Folder Visibility ***************************
namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Business logic for Z report extraction; the BD connection, Tran_Exec_SqlServer,
    /// Get_DataSet_SqlServer, the IsOK, Mensaje and MensajeDev status and the _oResp response used
    /// below all come from the base type.
    /// </summary>
    public class TExtractZ_BLL : TBase_GarnoVioProject
    {
        public TExtractZ_BLL()
            : base()
        { }

        public TExtractZ_BLL(string sKey) : base(sKey) { }
        public TExtractZ_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        /// <summary>Validation state of the request, set by the controller; valid when not set.</summary>
        public Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary ModelState { get; set; } = new Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary();

        /// <summary>
        /// Turns the Z reports of one printer (read from it, or given as stored rows) into SAZRP
        /// rows and loads them into SQL Server. Offline loads also keep the source data in the
        /// local store, marked as synced.
        /// </summary>
        private (int, string) TheFactoryVE(string sCnx, string sModel, string sNAH, List<ReportData> oData, List<TReportZ_Model> oDataTAZ, bool bOffLine, string sStationId, int nTimeout)
        {
            // Each step returns a tuple whose first item is a result code; the first non-Ok code
            // is passed straight back, so later steps never run on a failed result.
            var oSet = SetData(sModel, sNAH, oData, oDataTAZ);
            if (oSet.Item1 != TResult.Ok)
            {
                return (oSet.Item1, oSet.Item2);
            }

            // SetData's third item holds the rows; an empty list makes TInsertTable_SAZRP return
            // Invalid_Entity, which ends the chain here.
            var oInsert = TInsertTable_SAZRP(sCnx, oSet.Item3);
            if (oInsert.Item1 != TResult.Ok)
            {
                return oInsert;
            }

            // Online callers stop after the SQL Server load; the local copy below is written only
            // when bOffLine is set.
            if (!bOffLine)
            {
                return oInsert;
            }

            // LastZ is the highest NroZ among the rows just loaded, and the stored Json is
            // SetData's serialized report list, compressed and encrypted; IsSync is true because
            // the same data has just reached SQL Server. The Count check keeps Max from running on
            // an empty list.
            return THelperApp.TInsertExtractZ(new TExtractZ_OffLine_Model
            {
                DateRecords = DateTime.Now,
                StationId = sStationId,
                Model = sModel,
                NAH = sNAH,
                LastZ = oSet.Item3.Count == 0 ? 0 : oSet.Item3.Max(x => x.NroZ),
                Json = THelper_Encrypt_Compress.TCompress_Encrypt(oSet.Item4),
                IsSync = true
            });
        }

        /// <summary>Answer of the REST call: the code, the reference text, the protocol flag and the data.</summary>
        private TInfo_Anonymous_DTO Json_DTO(int nResult, string sReference, string sProtocol, object oData)
        {
            // Only a success code marks the response OK; on failure the status already set on the
            // shared _oResp (bad request or internal server error) is kept, while Data is
            // overwritten either way.
            if (nResult == TResult.Ok)
            {
                _oResp.OK();
            }
            _oResp.Data = new { result = nResult, reference = sReference, protocol = sProtocol, data = oData };
            return _oResp;
        }

        /// <summary>
        /// Builds SAZRP rows from one of two sources: ReportData rows, when present, are copied
        /// into a fresh TReportZ_Model list that replaces oDataTAZ; otherwise the given oDataTAZ is
        /// used as is. Returns the code, the error text, the rows and the report list as Json.
        /// </summary>
        public (int, string, List<TExtractZ_Model>, string) SetData(string @sModel, string @sNAH, List<ReportData> oData, List<TReportZ_Model> oDataTAZ)
        {
            int nResult = TResult.Ok;
            string sReference = string.Empty;
            List<TExtractZ_Model> oDataReturn = new List<TExtractZ_Model>();
            string Json = string.Empty;
            DateTime? DateIn = DateTime.Now;
            // Defaults written into each row: AntCF starts at zero, and AntNF and AntNC at their
            // NotAntique enum values.
            int? AntCF = 0;
            int? AntNF = (int)AntiqueNF.NotAntique;
            int? AntNC = (int)AntiqueNC.NotAntique;

            // Records the failure code and text that the returned tuple carries in its first two
            // items.
            void TSetError(int nCode, string sMessage)
            {
                nResult = nCode;
                sReference = sMessage;
            }

            try
            {
                // ReportData takes priority: a non-empty oData discards whatever oDataTAZ held.
                if (THelperValidate.TIsNullOrEmpty(oData) == false)
                {
                    oDataTAZ = new List<TReportZ_Model>();

                    // Field-by-field copy. The debit amounts, NumberOfLastNonFiscal,
                    // NumberOfLastDebitNote and LastInvoiceDate are copied here, so they reach the
                    // Json, but no row field below receives them.
                    foreach (ReportData item in oData)
                    {
                        TReportZ_Model oModel = new TReportZ_Model();
                        oModel.NumberOfLastZReport = item.NumberOfLastZReport;
                        oModel.ZReportDate = item.ZReportDate;
                        oModel.GeneralRate1Sale = item.GeneralRate1Sale;
                        oModel.ReducedRate2Sale = item.ReducedRate2Sale;
                        oModel.AdditionalRate3Sale = item.AdditionalRate3Sale;
                        oModel.FreeSalesTax = item.FreeSalesTax;
                        oModel.GeneralRate1Tax = item.GeneralRate1Tax;
                        oModel.ReducedRate2Tax = item.ReducedRate2Tax;
                        oModel.AdditionalRate3Tax = item.AdditionalRate3Tax;
                        oModel.GeneralRateDevolution = item.GeneralRateDevolution;
                        oModel.ReducedRateDevolution = item.ReducedRateDevolution;
                        oModel.AdditionalRateDevolution = item.AdditionalRateDevolution;
                        oModel.FreeTaxDebit = item.FreeTaxDebit;
                        oModel.GeneralRateTaxDevolution = item.GeneralRateTaxDevolution;
                        oModel.ReducedRateTaxDevolution = item.ReducedRateTaxDevolution;
                        oModel.AdditionalRateTaxDevolution = item.AdditionalRateTaxDevolution;
                        oModel.NumberOfLastInvoice = item.NumberOfLastInvoice;
                        oModel.NumberOfLastCreditNote = item.NumberOfLastCreditNote;
                        oModel.ReducedRateTaxDebit = item.ReducedRateTaxDebit;
                        oModel.ReducedRateDebit = item.ReducedRateDebit;
                        oModel.GeneralRateTaxDebit = item.GeneralRateTaxDebit;
                        oModel.GeneralRateDebit = item.GeneralRateDebit;
                        oModel.NumberOfLastNonFiscal = item.NumberOfLastNonFiscal;
                        oModel.NumberOfLastDebitNote = item.NumberOfLastDebitNote;
                        oModel.FreeTaxDevolution = item.FreeTaxDevolution;
                        oModel.LastInvoiceDate = item.LastInvoiceDate;
                        oModel.AdditionalRateDebit = item.AdditionalRateDebit;
                        oModel.AdditionalRateTaxDebit = item.AdditionalRateTaxDebit;
                        oModel.IgtfRateSales = item.IgtfRateSales;
                        oModel.IgtfRateTaxSales = item.IgtfRateTaxSales;
                        oModel.IgtfRateTaxDevolution = item.IgtfRateTaxDevolution;
                        oModel.IgtfRateDevolution = item.IgtfRateDevolution;

                        oDataTAZ.Add(oModel);

                        oModel = null;
                    }
                }

                //Generate Json
                Json = THelperJson.TSerializeObjectOrDefault(oDataTAZ);

                // The Json is produced before the rows are built, so it still reflects the full
                // report list if a row fails. If oData is empty and oDataTAZ is null, this loop
                // throws, and the catch turns that into Application_Exception.
                foreach (var item in oDataTAZ)
                {
                    // Sales map to TVen*, returns to TDev*, their taxes to VImp* and DImp*, and
                    // the IGTF bases and taxes to the *IGTF fields. Example: a report with
                    // NumberOfLastZReport 120 and NumberOfLastInvoice 4500 gives NroZ 120 and
                    // UltCF 4500, with UltNF, Tipo and Cambio set from Number.Zero and Bsf from
                    // Number.One.
                    oDataReturn.Add(new TExtractZ_Model()
                    {
                        Id = (int)Db.Id.Inc,
                        Model = sModel,
                        NAH = sNAH,
                        NroZ = item.NumberOfLastZReport,
                        DateZ = item.ZReportDate,

                        TVenEx = item.FreeSalesTax,
                        TVenA = item.GeneralRate1Sale,
                        TVenB = item.ReducedRate2Sale,
                        TVenC = item.AdditionalRate3Sale,
                        VImpA = item.GeneralRate1Tax,
                        VImpB = item.ReducedRate2Tax,
                        VImpC = item.AdditionalRate3Tax,

                        TDevEx = item.FreeTaxDevolution,
                        TDevA = item.GeneralRateDevolution,
                        TDevB = item.ReducedRateDevolution,
                        TDevC = item.AdditionalRateDevolution,
                        DImpA = item.GeneralRateTaxDevolution,
                        DImpB = item.ReducedRateTaxDevolution,
                        DImpC = item.AdditionalRateTaxDevolution,

                        AntCF = AntCF,
                        UltCF = item.NumberOfLastInvoice,

                        AntNF = AntNF,
                        UltNF = (int)Number.Zero,

                        Bsf = (int)Number.One,
                        DateIn = DateTime.Now,
                        Tipo = (int)Number.Zero,
                        AntNC = AntNC,
                        UltNC = item.NumberOfLastCreditNote,
                        Cambio = (int)Number.Zero,
                        Error = false,
                        /*IGTF*/
                        TVenBaseIGTF = item.IgtfRateSales,
                        TDevBaseIGTF = item.IgtfRateDevolution,
                        TVenIGTF = item.IgtfRateTaxSales,
                        TDevIGTF = item.IgtfRateTaxDevolution,
                    });
                }
            }
            catch (Exception ex)
            {
                // The rows built before the failure are still returned, so callers must check the
                // code before using them.
                TSetError((int)TypeWarning.Application_Exception, ex.Message);
            }
            return (nResult, sReference, oDataReturn, Json);
        }

        //TExtractZ_Model
        public (int, string) TInsertTable_SAZRP(string @sCnx, IEnumerable<TExtractZ_Model> oData)
        {
            // Loads the rows in stages. Empty input fails with Invalid_Entity before the database
            // is touched. Otherwise two setup scripts run, the rows are bulk copied, and then the
            // duplicate cleanup and the insert script run. A failed stage skips every later one.
            int nResult = TResult.Ok;
            string sReference = string.Empty;

            void TSetError(int nCode, string sMessage)
            {
                nResult = nCode;
                sReference = sMessage;
            }

            try
            {
                if (THelperValidate.TIsNullOrEmpty(oData))
                {
                    TSetError((int)TypeWarning.Invalid_Entity, THelperMessage.ExtractZNotFoundPrint);
                    return (nResult, sReference);
                }
                else
                {
                    //Drop Procedure SQLServer Update
                    Tran_Exec_SqlServer(@sCnx, THelperApp.TCreateSpUpdateSAZRP);

                    //Create table SQLServer GarnoVio_SAZRP
                    Tran_Exec_SqlServer(@sCnx, THelperApp.TCreateTable_SAZRP);

                    //Check Error
                    if (IsOK == false)
                    {
                        // IsOK is read once, after both setup scripts; the reference joins the
                        // base type's message and its developer detail with a colon.
                        TSetError((int)TypeWarning.Runtime_Exception, Mensaje + ": " + MensajeDev);
                        return (nResult, sReference);
                    }
                    else
                    {
                        //Insert Data SAZRP
                        using (var oData_DAL = new TBulkCopy_DAL())
                        {
                            // The list becomes a DataTable that is bulk copied to the destination
                            // named by THelperApp.TClassName; the outcome is read from the DAL's
                            // Error property, not from an exception.
                            oData_DAL.SqlBulkCopy(THelperConvert.TConvertListToDataTableOrDefault<TExtractZ_Model>(oData), @sCnx, THelperApp.TClassName);
                            // The bulk copy's success (Returns_1) and warning (Returns_2) codes both
                            // count as done; any other code stops the duplicate cleanup and insert.
                            if (THelperValidate.TIn(oData_DAL.Error, (int)TypeReturns.Returns_1, (int)TypeReturns.Returns_2) == false)
                            {
                                // Only the DAL's developer detail is kept as the reference text.
                                TSetError((int)TypeWarning.Runtime_Exception, oData_DAL.MensajeDev);
                            }
                            oData_DAL.Dispose();
                        }
                        // The duplicate cleanup runs before the insert script, and neither runs
                        // when the bulk copy failed; IsOK is checked once, after both scripts.
                        if (nResult == TResult.Ok)
                        {
                            //Clear Duplicate
                            Tran_Exec_SqlServer(@sCnx, THelperApp.TClearDuplicateZ);

                            //Insert Data SQLServer GarnoVio_SAZRP
                            Tran_Exec_SqlServer(@sCnx, THelperApp.TInsertTable_SAZRP);

                            //Check Error
                            if (IsOK == false)
                            {
                                TSetError((int)TypeWarning.Runtime_Exception, Mensaje + ": " + MensajeDev);
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any stage end up here, so the caller always gets a tuple rather
                // than a throw.
                TSetError((int)TypeWarning.Application_Exception, ex.Message);
            }
            return (nResult, sReference);
        }

        //TExtractZ_Model
        public (int, string) TInsertTableHistorical_SAZRP(string @sCnx, IEnumerable<TExtractZ_Model> oData)
        {
            // Same staged load as TInsertTable_SAZRP, but with one setup script
            // (GarnoVioHistoricalSAZRP) and no duplicate cleanup or insert script after the bulk
            // copy, so the load ends when the copy finishes.
            int nResult = TResult.Ok;
            string sReference = string.Empty;

            void TSetError(int nCode, string sMessage)
            {
                nResult = nCode;
                sReference = sMessage;
            }

            try
            {
                if (THelperValidate.TIsNullOrEmpty(oData))
                {
                    TSetError((int)TypeWarning.Invalid_Entity, THelperMessage.ExtractZNotFoundPrint);
                    return (nResult, sReference);
                }
                else
                {
                    //Create table SQLServer GarnoVioHistorical_SAZRP
                    Tran_Exec_SqlServer(@sCnx, THelperApp.GarnoVioHistoricalSAZRP);

                    //Check Error
                    if (IsOK == false)
                    {
                        TSetError((int)TypeWarning.Runtime_Exception, Mensaje + ": " + MensajeDev);
                        return (nResult, sReference);
                    }
                    else
                    {
                        //Insert Data SAZRP
                        using (var oData_DAL = new TBulkCopy_DAL())
                        {
                            // Uses the same TClassName destination and accepted codes (Returns_1 or
                            // Returns_2) as the non-historical load.
                            oData_DAL.SqlBulkCopy(THelperConvert.TConvertListToDataTableOrDefault<TExtractZ_Model>(oData), @sCnx, THelperApp.TClassName);
                            if (THelperValidate.TIn(oData_DAL.Error, (int)TypeReturns.Returns_1, (int)TypeReturns.Returns_2) == false)
                            {
                                TSetError((int)TypeWarning.Runtime_Exception, oData_DAL.MensajeDev);
                            }
                            oData_DAL.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TSetError((int)TypeWarning.Application_Exception, ex.Message);
            }
            return (nResult, sReference);
        }

        /// <summary>
        /// Reads the printer and writes its reports to the local store through
        /// THelperApp.TInsertExtractZ. A first TExtractZ call with an empty model and NAH
        /// identifies the printer. A second call, starting from the last Z already stored locally
        /// for that model and NAH, fetches the reports.
        /// </summary>
        public (int, string) TOffLine(TPostExtractZ_Model obj)
        {
            int nResult = TResult.Ok;
            string sReference = "";

            void TSetError(int nCode, string sMessage)
            {
                nResult = nCode;
                sReference = sMessage;
            }

            // One TPublic instance serves both TExtractZ calls; finally drops the reference on
            // every path.
            var oPublic = new TPublic();

            try
            {
                //TExtractZ
                var oFactoryVE = oPublic.TExtractZ("", "", LastZ: (int)Number.Zero, timeout: (int)Number.Zero, IsReturnMockup: false);
                // The first call's code becomes the method's result; Item3 (model) and Item4 (NAH)
                // must both be non-empty to go on, with a distinct message for each.
                TSetError(oFactoryVE.Item1, oFactoryVE.Item2);
                if (nResult == TResult.Ok)
                {
                    if (THelperValidate.TIsNullOrEmpty(oFactoryVE.Item3))
                    {
                        TSetError((int)TypeWarning.Invalid_Entity, THelperMessage.ErrorModelPrintBrand);
                    }
                    else if (THelperValidate.TIsNullOrEmpty(oFactoryVE.Item4))
                    {
                        TSetError((int)TypeWarning.Invalid_Entity, THelperMessage.ErrorArchitectureFiscalPrinter);
                    }
                    else
                    {
                        int nLastZ = (int)Number.Zero;
                        //Get last ExtractZ
                        var oLastZ = THelperApp.TGetLastExtractZ(ModelPrinter: oFactoryVE.Item3, NAH: oFactoryVE.Item4);
                        // DataNull from the local store is treated as nothing stored yet, so
                        // reading starts from zero; any other failure ends the method at once.
                        if (oLastZ.Item1 != TResult.Ok)
                        {
                            if (oLastZ.Item1 == (int)TypeResult.DataNull)
                            {
                                nLastZ = (int)Number.Zero;
                            }
                            else
                            {
                                TSetError((int)TypeWarning.Runtime_Exception, oLastZ.Item2);
                                return (nResult, sReference);
                            }
                        }
                        else
                        {
                            nLastZ = (int)oLastZ.Item3.LastZ;
                        }

                        //Get TReportZ 
                        oFactoryVE = oPublic.TExtractZ(oFactoryVE.Item3,
                            oFactoryVE.Item4,
                            LastZ: nLastZ,
                            timeout: oFactoryVE.Item5,
                            IsReturnMockup: false
                            );

                        // The second call replaces oFactoryVE, so Item3 to Item7 below come from
                        // it; its Item5 becomes the stored LastZ. Example: a locally stored LastZ
                        // of 57 makes the second call start from 57.
                        TSetError(oFactoryVE.Item1, oFactoryVE.Item2);
                        if (nResult == TResult.Ok)
                        {
                            //Info ExtractZ
                            var oData_ = THelperApp.TInsertExtractZ(
                                new TExtractZ_OffLine_Model()
                                {
                                    DateRecords = DateTime.Now,
                                    StationId = obj.stationId,
                                    Model = oFactoryVE.Item3,
                                    NAH = oFactoryVE.Item4,
                                    LastZ = oFactoryVE.Item5,
                                    Json = THelperValidate.TIsNullOrEmpty(oFactoryVE.Item6) ? THelper_Encrypt_Compress.TCompress_Encrypt(THelperJson.TSerializeObjectOrDefault(oFactoryVE.Item7)) :
                                    THelper_Encrypt_Compress.TCompress_Encrypt(THelperJson.TSerializeObjectOrDefault(oFactoryVE.Item6))
                                });

                            // The stored Json is the ReportData list (Item6) when it has entries,
                            // else the TReportZ_Model list (Item7), serialized and then compressed
                            // and encrypted; IsSync is not set in this model.
                            if (oData_.Item1 != TResult.Ok)
                            {
                                TSetError((int)TypeWarning.Runtime_Exception, oData_.Item2);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                TSetError((int)TypeWarning.Application_Exception, ex.Message);
            }
            finally
            {
                oPublic = null;
            }
            return (nResult, sReference);
        }

        /// <summary>
        /// Reads the printer and loads straight into SQL Server on BD. After identifying the
        /// printer it creates the SAZRP table, reads the last Z already loaded, fetches reports
        /// from that number and hands them to TheFactoryVE, which also writes a local copy when
        /// obj.offLine is set.
        /// </summary>
        public (int, string) TOnLine(TPostExtractZ_Model obj)
        {
            int nResult = TResult.Ok;
            string sReference = "";

            void TSetError(int nCode, string sMessage)
            {
                nResult = nCode;
                sReference = sMessage;
            }

            var oPublic = new TPublic();

            try
            {
                //TExtractZ
                var oFactoryVE = oPublic.TExtractZ("", "", LastZ: (int)Number.Zero, timeout: (int)Number.Zero, IsReturnMockup: false);
                TSetError(oFactoryVE.Item1, oFactoryVE.Item2);
                if (nResult == TResult.Ok)
                {
                    if (THelperValidate.TIsNullOrEmpty(oFactoryVE.Item3))
                    {
                        TSetError((int)TypeWarning.Invalid_Entity, THelperMessage.ErrorModelPrintBrand);
                    }
                    else if (THelperValidate.TIsNullOrEmpty(oFactoryVE.Item4))
                    {
                        TSetError((int)TypeWarning.Invalid_Entity, THelperMessage.ErrorArchitectureFiscalPrinter);
                    }
                    else
                    {
                        //Create table SQLServer ExtractZ_SAZRP
                        var oCreateTable_SAZRP = Tran_Exec_SqlServer(BD, THelperApp.TCreateTable_SAZRP);
                        // Table creation is checked before the last-Z query runs; a failure
                        // reports the base type's message and detail.
                        if (IsOK == false)
                        {
                            TSetError((int)TypeWarning.Runtime_Exception, Mensaje + ": " + MensajeDev);
                        }
                        else
                        {
                            //Get LastZ SQLServer ExtractZ_SAZRP
                            var oLastZ = Get_DataSet_SqlServer(BD, THelperApp.TLastZ.Replace("@model", oFactoryVE.Item4?.Replace("'", "''")));
                            // The query text comes from replacing the @model token with Item4,
                            // with every single quote doubled as SQL string literals require: A'B
                            // becomes A''B. IsOK here reflects the query, not the earlier table
                            // creation.
                            if (IsOK)
                            {
                                // Unlike TOffLine, an empty result is an error rather than a start
                                // from zero. Otherwise nLastZ is the cell picked by the TResult
                                // table, row and item indexes, parsed from its string form; a
                                // non-numeric value throws and ends as Application_Exception.
                                if (THelperValidate.TIsNullOrEmptyDataSet(oLastZ))
                                {
                                    TSetError((int)TypeWarning.Invalid_Entity, THelperMessage.ErrorLastZPrinter);
                                }
                                else
                                {
                                    //Convert LastZ
                                    var nLastZ = Convert.ToInt32(oLastZ.Tables[TResult.TblIndex].Rows[TResult.RowIndex].ItemArray[TResult.ItemArray].ToString());

                                    //Get TReportZ 
                                    oFactoryVE = oPublic.TExtractZ(oFactoryVE.Item3,
                                       oFactoryVE.Item4,
                                       LastZ: nLastZ,
                                       timeout: oFactoryVE.Item5,
                                        IsReturnMockup: false
                                        );

                                    // Item6 (ReportData) and Item7 (TReportZ_Model list) both go
                                    // to TheFactoryVE, where SetData prefers Item6 when it has
                                    // entries.
                                    TSetError(oFactoryVE.Item1, oFactoryVE.Item2);
                                    if (nResult == TResult.Ok)
                                    {
                                        //POST
                                        var oData_POST = TheFactoryVE(BD, oFactoryVE.Item3,
                                            oFactoryVE.Item4,
                                            oFactoryVE.Item6,
                                            oFactoryVE.Item7,
                                            obj.offLine,
                                            obj.stationId,
                                            oFactoryVE.Item5);
                                        // TheFactoryVE's code and reference become this method's
                                        // result.
                                        TSetError(oData_POST.Item1, oData_POST.Item2);
                                    }
                                }
                            }
                            else
                            {
                                TSetError((int)TypeWarning.Runtime_Exception, Mensaje + ": " + MensajeDev);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                TSetError((int)TypeWarning.Application_Exception, ex.Message);
            }
            finally
            {
                oPublic = null;
            }
            return (nResult, sReference);
        }

        /// <summary>
        /// Loads a report list sent in the request, with no printer call: the Json in obj.extractZ
        /// is deserialized into TReportZ_Model rows, and ReportData is passed as null, so SetData
        /// uses those rows directly.
        /// </summary>
        public (int, string) TDirectSyncSQLite(TPostExtractZ_Model obj)
        {
            int nResult = TResult.Ok;
            string sReference = "";

            void TSetError(int nCode, string sMessage)
            {
                nResult = nCode;
                sReference = sMessage;
            }

            try
            {

                // With obj.offLine set, TheFactoryVE writes the same data back to the local store
                // marked as synced after the SQL Server load.
                var oData = TheFactoryVE(BD,
                    obj.extractZ.Model,
                    obj.extractZ.NAH,
                    null,
                    THelperJson.TDeserializeListObjectOrDefault<TReportZ_Model>(obj.extractZ.Json),
                    obj.offLine,
                    obj.stationId,
                    Database.None);

                TSetError(oData.Item1, oData.Item2);
            }
            catch (Exception ex)
            {
                TSetError((int)TypeWarning.Application_Exception, ex.Message);
            }
            return (nResult, sReference);
        }

        #region ********** REST POST (JSON) **********
        /// <summary>
        /// Returns a task that is created cold and started before returning, so the work runs on
        /// the current task scheduler while the caller awaits it. Invalid model state yields the
        /// parsed validation errors; otherwise TOffLine runs and its code shapes the answer.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Post_ExtractZ(TPostExtractZ_Model obj)
        {
            Task<TInfo_Anonymous_DTO> Response = new Task<TInfo_Anonymous_DTO>(() =>
            {
                int nResult = TResult.Ok;
                string sReference = string.Empty;

                // Besides recording the code, a failure marks the shared _oResp as internal server
                // error, a status that Json_DTO then leaves in place.
                void TSetError(int nCode, string sMessage)
                {
                    nResult = nCode;
                    sReference = sMessage;
                    if (nCode != TResult.Ok)
                    {
                        _oResp.InternalServerError_EN(sMessage);
                    }
                }

                List<Error_DTO> olistErrors = new List<Error_DTO>();
                Error_DTO oError;

                // ModelState starts as an empty dictionary, so the request counts as valid unless
                // the controller adds errors.
                if (!ModelState.IsValid)
                {
                    _oResp.BadRequest_EN();
                    olistErrors = new List<Error_DTO>();
                    var ErrorList = (from item in ModelState.Values
                                     from error in item.Errors
                                     select error.ErrorMessage).ToList();

                    foreach (var sError in ErrorList)
                    {
                        oError = new Error_DTO();
                        // Each validation message is expected as status:messageDev:message.
                        // Example: "400:Name:Required" gives status 400, messageDev Name and
                        // message Required. Text after a third colon is dropped. A message with
                        // fewer parts or a non-numeric status throws before Add, is left out of
                        // the list and switches the response to internal server error.
                        string[] cad = sError.Split(':');
                        try
                        {
                            oError.status = Convert.ToInt32(cad[0]);
                            oError.messageDev = cad[1];
                            oError.message = cad[2];
                            olistErrors.Add(oError);
                        }
                        catch (Exception ex)
                        {
                            _oResp.InternalServerError_EN(ex);
                        }
                    }

                    // The code DataNull and the C_Fail protocol go out with the error list; since
                    // the code is not Ok, the bad request status stays unless a parse failure
                    // replaced it.
                    return Json_DTO(TResult.DataNull, sReference, THelperProtocol.C_Fail, olistErrors);
                }
                else
                {
                    // On success the data field carries TOffLine's whole (code, reference) tuple.
                    var oData = TOffLine(obj);
                    TSetError(oData.Item1, oData.Item2);
                    if (nResult == TResult.Ok)
                    {
                        return Json_DTO(TResult.Ok, sReference, THelperProtocol.C_Success, oData);
                    }

                    // On failure a single Error_DTO carries TResult.Fail and the reference text as
                    // both the developer and user messages.
                    olistErrors = new List<Error_DTO>();
                    oError = new Error_DTO();
                    oError.status = TResult.Fail;
                    oError.messageDev = sReference;
                    oError.message = sReference;
                    olistErrors.Add(oError);
                    return Json_DTO(TResult.DataNull, sReference, THelperProtocol.C_Success, olistErrors);
                }
            });
            // A task built with the constructor does not run until started; without this call an
            // awaiting caller would wait forever.
            Response.Start();
            return Response;
        }
    #endregion
}
#endregion
}
