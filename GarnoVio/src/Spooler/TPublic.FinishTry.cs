/*
 * These are the finishing steps that run after a fiscal printer or point-of-sale operation ends.
 * Most mSetFinishTry methods write the sequence number, code and HTTP status into the caller's
 * parameters through InfoEstatus, add a trace entry and then call mContinueInvoice with the kind
 * of operation. The invoice variant also stores the Z, invoice and fiscal numbers in shared
 * instance fields, updates the sale records and removes or moves them depending on IsOffline and
 * the status. mPrintVoucher builds an insert statement from card-terminal JSON stored on the
 * merchant record. It hands that statement to fPrintInvoice, which prints if needed, runs the SQL
 * when online and saves the merchant record.
 */
using static System.Net.Mime.MediaTypeNames;
using System.Net.NetworkInformation;
using System.Net.Http;
using Newtonsoft.Json;
using System;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.Spooler.TayDef;
using GarnoVio.Spooler.DTO;
using System.Data.SqlClient;
using System.Net;
using GarnoVio.Project;
using GarnoVio.Project.Model;

namespace GarnoVio.Spooler
{
    public partial class TPublic : TBase_ExecScript_DAL
    {
        /// <summary>
        /// Finishes a fiscal invoice attempt. The three numbers go into the instance fields first
        /// because the later Tran_Exec_Tfhka call reads NumeroP, NumeroF and NumeroZ from those
        /// fields rather than from the parameters.
        /// </summary>
        private void mSetFinishTryFiscal(int iNumSeq, string strCode, HttpStatusCode HTTP, string strCodSucu, string pstrNroZ, string pstrNroFactu, string pstrNroFiscalSQL, ref TEnvTransFiscal_ExecTransFiscal pParameters)
        {
            NumeroZ = pstrNroZ;
            NumeroP = pstrNroFactu;
            NumeroF = pstrNroFiscalSQL;

            // The same numbers are written twice: to the trace record keyed by NewKey and to the
            // sale keyed by Key.
            var value = THelperApp.TUpdateSaleTraceIF(NewKey, NumeroP, NumeroF, NumeroZ, iNumSeq, strCode, strCodSucu);
            value = THelperApp.TUpdateSaleIF(Key, NumeroP, NumeroF, NumeroZ, iNumSeq, strCodSucu);
            // The stored fiscal number is deleted only when one was supplied.
            if (!pstrNroFiscalSQL.TIsNullOrEmpty())
            {
                value = THelperApp.TDeleteNumF(pstrNroFiscalSQL);
            }
            // From here on a timeout is treated as NotFound. InfoEstatus, the printer event and
            // the delete branches below all see NotFound, so a timed-out sale counts as not OK.
            if (HTTP == HttpStatusCode.RequestTimeout)
            {
                HTTP = HttpStatusCode.NotFound;
            }
            pParameters.Info.InfoEstatus(iNumSeq, strCode, HTTP, TTypeError.INFO);
            // A nonzero error after InfoEstatus sends processing on with the NUMERO_FISCAL
            // continuation.
            if (pParameters.Info.Error != 0)
            {
                mContinueInvoice(APP_CONTINUE_INVOICE.NUMERO_FISCAL, strCodSucu);
            }
            if (!IsOffline)
            {
                // Printer event only when online: PRINT_TICKET_FISCAL for an OK status, otherwise
                // PRINT_TICKET_NO_FISCAL, cast to short for the call.
                Tran_Exec_Tfhka(
                    (short)((HTTP == HttpStatusCode.OK)
                    ? (int)TYPE_PRINTER_FISCAL_EVENT.PRINT_TICKET_FISCAL
                    : (int)TYPE_PRINTER_FISCAL_EVENT.PRINT_TICKET_NO_FISCAL),
                    NumeroD, TipoFac, CodSucu, NumeroP, NumeroF, NumeroZ);
            }
            // Online and OK deletes the sale; offline and not OK deletes it; offline and OK moves
            // it before deleting. Online and not OK leaves the sale record in place.
            if (!IsOffline && HTTP == HttpStatusCode.OK)
            {
                value = THelperApp.TDeleteSale(Key, (bool)(User_Exist_NaturalPerson));
            }
            else
            if (IsOffline && HTTP != HttpStatusCode.OK)
            {
                value = THelperApp.TDeleteSale(Key, (bool)(User_Exist_NaturalPerson));
            }
            else
            if (IsOffline && HTTP == HttpStatusCode.OK)
            {
                value = THelperApp.TMoveAndDeleteSale(Key);
            }
            // The queue entry for Key is deleted after every branch, including the one that keeps
            // the sale.
            value = THelperApp.TDeleteSaleQueueIF(Key);
        }

        /// <summary>
        /// StatusIF and StatusSQL on the merchant model act as done flags, so a repeated call skips
        /// a step that already succeeded. _Result starts as OK and only changes on a print failure
        /// or a failed merchant update.
        /// </summary>
        private TInfoEstatus_DTO fPrintInvoice(TMerchant_Model pMerchantModel, string strUpdateSaleByID, ref TEnvPrinting_ExecTransFiscal pParameters)
        {
            var _Result = new TInfoEstatus_DTO();
            _Result.OK();

            // Prints the voucher non-fiscally only while StatusIF is not yet true, then stores
            // whether that print succeeded.
            if (!pMerchantModel.StatusIF == true)
            {
                pParameters.Info = PrintNoFiscal(pMerchantModel.Voucher);
                pMerchantModel.StatusIF = pParameters.Info.IsOK;
            }

            // If printing was skipped, this tests whatever Info the caller already had in
            // pParameters.
            if (pParameters.Info.IsOK == true)
            {
                if (!IsOffline)
                {
                    // SQL runs only when online, StatusSQL is not yet true and a statement was
                    // built. mPrintAdvance passes an empty string, so it never reaches the
                    // database here.
                    if (!pMerchantModel.StatusSQL == true)
                    {
                        if (!strUpdateSaleByID.TIsNullOrEmpty())
                        {
                            // The statement is kept on the model before it runs, so the merchant
                            // update below saves it even if execution fails.
                            pMerchantModel.Sql = strUpdateSaleByID;
                            var value = Tran_Exec_SqlServer(
                                Conex_SAINT, strUpdateSaleByID, (bool)(User_Exist_NaturalPerson));
                            // StatusSQL takes the connection's IsOK result. A failure here does
                            // not change _Result.
                            pMerchantModel.StatusSQL = IsOK;
                        }
                    }
                }
            }
            else
            {
                // The print-failure message is the stringFiscal_Printing prefix followed by the
                // current message.
                _Result.InternalServerError(stringFiscal_Printing + _Result.Mensaje, TTypeError.INFO, "");
            }

            // Actualiza el registro de puntos de venta.
            if (THelperApp.TUpdateMerchant(pMerchantModel).Item1 != 0)
            {
                // Runs in every case so the updated flags are saved. A nonzero first item marks
                // the result as an error and adds stringProcess_Done to the message.
                _Result.InternalServerError(_Result.Mensaje + stringProcess_Done, TTypeError.INFO, "");
            }

            return _Result;
        }

        /// <summary>
        /// Builds the card-payment insert statement only while StatusSQL is false. Otherwise the
        /// string stays empty and fPrintInvoice skips the SQL step.
        /// </summary>
        private TInfoEstatus_DTO mPrintVoucher(TMerchant_Model pMerchantModel, ref TEnvPrinting_ExecTransFiscal pParameters)
        {
            string strUpdateSaleByID = "";
            bool strStatusSQL = pMerchantModel.StatusSQL;

            if (!strStatusSQL)
            {
                // If JsonMerchant does not deserialize or holds no JsonVpos, the statement stays
                // empty.
                TblVposData oVposData = THelperJson.TDeserializeObjectOrDefault<TblVposData>(pMerchantModel.JsonMerchant);
                if (!oVposData.TIsNull())
                {
                    if (!oVposData.JsonVpos.TIsNullOrEmpty())
                    {
                        // The statement starts from the VposQuery.TranInsertVpos template, and
                        // each placeholder is filled by plain text replacement.
                        strUpdateSaleByID = VposQuery.TranInsertVpos;

                        TVPOS_Response_DTO oNumResult = THelperJson.TDeserializeObjectOrDefault<TVPOS_Response_DTO>(oVposData.JsonVpos);
                        // The terminal response gets the current customer, branch, document number
                        // and type, and is marked Generada.
                        oNumResult.Cliente = Fact.DescripClie;
                        oNumResult.CodClie = Fact.CodClie;
                        oNumResult.CodSucu = CodSucu;
                        oNumResult.NumeroD = NumeroD;
                        oNumResult.TipoFact = TipoFac;
                        oNumResult.Estatus = (int)TEstatusVpos.Generada;
                        oNumResult.ID3 = Fact.ID3;

                        // string.Replace changes every occurrence and matches prefixes, so the
                        // order matters. For example, @keyToParentKey is replaced before @key; in
                        // the other order, "@keyToParentKey" would become the key followed by
                        // "ToParentKey".
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@numeroLote", SqlValue(oNumResult.numeroLote));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@fechaTransaccion", SqlValue(oNumResult.fechaTransaccion));
                        // The short date pattern "d" follows the current culture, so the text
                        // inserted depends on machine settings.
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@FechaReg", oVposData.FechaReg.ToString("d"));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@horaTransaccion", SqlValue(oNumResult.horaTransaccion));
                        // The raw JSON and voucher text have SAMSBEGIN replaced by SAMSEND and are
                        // inserted without SqlValue.
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@jsonVpos", oVposData.JsonVpos.Replace(SAMSBEGIN, SAMSEND));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@voucher", oVposData.Voucher.Replace(SAMSBEGIN, SAMSEND));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@codigoRespuesta", SqlValue(oNumResult.codRespuesta));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@mensajeRespuesta", SqlValue(oNumResult.mensajeRespuesta));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@numeroSecuencia", SqlValue(oNumResult.numSeq));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@personalIdCliente", SqlValue(oNumResult.cedula));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@tipoCuenta", SqlValue(oNumResult.tipoCuenta));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@tipoTarjeta", SqlValue(oNumResult.tipoTarjeta));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@fechaExpiracion", SqlValue(oNumResult.fechaExpiracion));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@existeCopiaVoucher", SqlValue(oNumResult.existeCopiaVoucher));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@terminalVirtual", SqlValue(oNumResult.terminalVirtual));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@tipoTransaccion", SqlValue(oNumResult.tipoTransaccion));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@numeroAutorizacion", SqlValue(oNumResult.numeroAutorizacion));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@codigoAfiliacion", SqlValue(oNumResult.codigoAfiliacion));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@tid", SqlValue(oNumResult.tid));
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@numeroReferencia", SqlValue(oNumResult.numeroReferencia));
                        // From here the values go in as they are, without SqlValue, so any quoting
                        // comes from the template text.
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@nombreAutorizador", oNumResult.nombreAutorizador);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@codigoAdquiriente", oNumResult.codigoAdquiriente);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@codigoEstablecimiento", Fact.CodEsta);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@tipoProducto", oNumResult.tipoProducto);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@bancoEmisorCheque", oNumResult.bancoEmisorCheque);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@numeroCuenta", oNumResult.numeroCuenta);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@numeroCheque", oNumResult.numeroCheque);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@numeroLote", oNumResult.numeroLote);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@archivoCierre", oNumResult.archivoCierre);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@keyToParentKey", pMerchantModel.Key);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@key", pMerchantModel.Key);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@Cliente", Fact.DescripClie);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@CodClie", Fact.CodClie);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@ID3", Fact.ID3);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@Estatus", oNumResult.Estatus.ToString());
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@CodSucu", CodSucu);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@NumeroD", NumeroD);
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@TipoFact", TipoFac);
                        // The closing user is always the literal "admin".
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@UsuaCier", "admin");
                        strUpdateSaleByID = strUpdateSaleByID.Replace("@MontoTrns", oNumResult.montoTransaccion);
                    }
                }
            }

            // Delegates in every case, even with an empty statement, so printing and the merchant
            // update still happen.
            return fPrintInvoice(pMerchantModel, strUpdateSaleByID, ref pParameters);
        }

        /// <summary>
        /// Advance payments carry no terminal data, so an empty statement is passed and
        /// fPrintInvoice does only the print and merchant steps.
        /// </summary>
        private TInfoEstatus_DTO mPrintAdvance(TMerchant_Model pMerchantModel, ref TEnvPrinting_ExecTransFiscal pParameters)
        {
            string strUpdateSaleByID = "";

            return fPrintInvoice(pMerchantModel, strUpdateSaleByID, ref pParameters);
        }

        /// <summary>
        /// Finishes a cancellation with the ANULAR continuation.
        /// </summary>
        private void mSetFinishTryAno(int iNumSeq, string strCode, HttpStatusCode nStatus, string strCodSucu, ref TEnvTransFiscal_ExecTransFiscal pParameters)
        {
            pParameters.Info.InfoEstatus(iNumSeq, strCode, nStatus, TTypeError.INFO);
            // Runs after InfoEstatus so that its message cannot overwrite the Cancellation text;
            // the same order is used in the other finishers.
            if (nStatus == HttpStatusCode.RequestTimeout)
            {
                pParameters.Info.Mensaje = Cancellation;
            }
            pParameters.Info.Traza(strCodSucu, (bool)(User_Exist_NaturalPerson));
            mContinueInvoice(APP_CONTINUE_INVOICE.ANULAR, strCodSucu);
        }

        /// <summary>
        /// Z finishing has no timeout override, passes an extra empty argument to InfoEstatus and
        /// continues with REIMPRIMIR.
        /// </summary>
        private void mSetFinishTryZ(int iNumSeq, string strCode, HttpStatusCode nStatus, string strCodSucu, ref TEnvTransFiscal_ExecTransFiscal pParameters)
        {
            pParameters.Info.InfoEstatus(iNumSeq, strCode, nStatus, TTypeError.INFO, "");

            pParameters.Info.Traza(strCodSucu, (bool)(User_Exist_NaturalPerson));
            mContinueInvoice(APP_CONTINUE_INVOICE.REIMPRIMIR, strCodSucu);
        }

        /// <summary>
        /// Only copies the sequence number and code into the parameters. There is no status, trace
        /// or continuation, and being static it reads no instance state.
        /// </summary>
        private static void mSetFinishTryPost(int iNumSeq, string strCode, ref TEnvPst_ExecTransFiscal pParameters)
        {
            pParameters.iNumSeq = iNumSeq;
            pParameters.strCode = strCode;
        }

        /// <summary>
        /// Query finishing, continuing with CONSULTAR.
        /// </summary>
        private void mSetFinishTrySearch(int iNumSeq, string strCode, HttpStatusCode nStatus, string strCodSucu, ref TEnvTransFiscal_ExecTransFiscal pParameters)
        {
            pParameters.Info.InfoEstatus(iNumSeq, strCode, nStatus, TTypeError.INFO);
            if (nStatus == HttpStatusCode.RequestTimeout)
            {
                pParameters.Info.Mensaje = Cancellation;
            }
            pParameters.Info.Traza(strCodSucu, (bool)(User_Exist_NaturalPerson));
            mContinueInvoice(APP_CONTINUE_INVOICE.CONSULTAR, strCodSucu);
        }

        /// <summary>
        /// Report finishing, continuing with REPORTE.
        /// </summary>
        private void mSetFinishTryReport(int iNumSeq, string strCode, HttpStatusCode nStatus, string strCodSucu, ref TEnvTransFiscal_ExecTransFiscal pParameters)
        {
            pParameters.Info.InfoEstatus(iNumSeq, strCode, nStatus, TTypeError.INFO);
            if (nStatus == HttpStatusCode.RequestTimeout)
            {
                pParameters.Info.Mensaje = Cancellation;
            }
            pParameters.Info.Traza(strCodSucu, (bool)(User_Exist_NaturalPerson));
            mContinueInvoice(APP_CONTINUE_INVOICE.REPORTE, strCodSucu);
        }

        /// <summary>
        /// The status lives one level deeper, in Info.Info, for this event-args type; continues
        /// with OTROS.
        /// </summary>
        private void mSetFinishTryGeneric(int iNumSeq, string strCode, HttpStatusCode nStatus, string strCodSucu, ref TOtherResult_TFHKAEventArgs pParameters)
        {
            pParameters.Info.Info.InfoEstatus(iNumSeq, strCode, nStatus, TTypeError.INFO);
            if (nStatus == HttpStatusCode.RequestTimeout)
            {
                pParameters.Info.Info.Mensaje = Cancellation;
            }
            pParameters.Info.Info.Traza(strCodSucu, (bool)(User_Exist_NaturalPerson));
            mContinueInvoice(APP_CONTINUE_INVOICE.OTROS, strCodSucu);
        }

        /// <summary>
        /// On timeout, fills numZ and the message. On any other status, Data is replaced by a fresh
        /// GetGenericInfoZ, discarding earlier data.
        /// </summary>
        private void mSetFinishTryGetInfoZ(int iNumSeq, string strCode, HttpStatusCode nStatus, string strCodSucu, ref TInfoZ_ExecTransFiscal pParameters)
        {
            pParameters.Info.Info.InfoEstatus(iNumSeq, strCode, nStatus, TTypeError.INFO);
            if (nStatus == HttpStatusCode.RequestTimeout)
            {
                pParameters.Info.Info.Mensaje = Cancellation;

                // GetInfoLastReportZ is always queried on timeout, even when NumeroZ will override
                // it. With NumeroZ 0 the counter is kept; with NumeroZ 57, numZ becomes 57.
                pParameters.Info.Data.numZ = GetInfoLastReportZ().Data.DailyClosureCounter;
                pParameters.Info.Data.message = pParameters.Info.Info.Mensaje;

                if (pParameters.NumeroZ != 0)
                {
                    pParameters.Info.Data.numZ = pParameters.NumeroZ;
                }
            }
            else
            {
                pParameters.Info.Data = new GenericInfoModel.GetGenericInfoZ();
            }

            // Trace and the Z continuation run for both branches.
            pParameters.Info.Info.Traza(strCodSucu, (bool)(User_Exist_NaturalPerson));
            mContinueInvoice(APP_CONTINUE_INVOICE.Z, strCodSucu);
        }
    }
}
