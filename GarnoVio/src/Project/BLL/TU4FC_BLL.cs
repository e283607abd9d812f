/*
 * Reads a JSON list of document numbers from the application folder and asks TPublic.U4FC to write
 * each requested document or range to a text file. It then parses that file into TIF_Fac_Model
 * documents and stores them in SQL Server. GetU4FC and GetU4FC_SaveFact are the entry points. Each
 * runs on a started Task, checks the JSON, sets the shared text encoding, and calls InvokeU4FC or
 * InvokeU4FC_SaveFact once per number or range, collecting one status per call in the response
 * Data. InvokeU4FC writes each document as a header, lines, payments and computed totals in one
 * batch per document. InvokeU4FC_SaveFact replaces the contents of ifTTSI_Trans with summary rows.
 * The encoding field must be assigned before either Invoke method reads its file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.UTIL;
using GarnoVio.Project.Model;
using GarnoVio.Spooler;

namespace GarnoVio.Project.BLL
{

    /// <summary>
    /// 
    /// TU4FC_BLL
    /// -Clase de gestión del BLL
    /// 
    /// </summary>

    public class TU4FC_BLL : TBase_GarnoVioProject
    {
        #region Members

        /// <summary>
        /// Tax rate applied to each non-exempt line in InvokeU4FC. It is converted to decimal at
        /// each use, so 0.16 becomes 0.16m and a 30.00 line carries 4.80 of tax.
        /// </summary>
        private const double U4FC_TASA_IVA = 0.16;

        /// <summary>
        /// Encoding used to read the output files. It stays null until GetU4FC or GetU4FC_SaveFact
        /// assigns it, so the Invoke methods depend on one of those having run first on this
        /// instance.
        /// </summary>
        private System.Text.Encoding _oTextEncoding_UTFiscal = null;

        private string sFechaFiscalOffSet = Constantes.U4FC_sFechaF_minus4;

        /// <summary>Key the fiscal spooler asks for in each extraction command (setting "U4FC_FirewallKey").</summary>
        private string FirewallKey { get { return THelperApp.GetAppsetting("U4FC_FirewallKey"); } }

        #endregion

        #region Contructors

        /// <summary>
        /// 
        /// Constructor
        /// 
        /// </summary>
        /// 
        public TU4FC_BLL() : base() { }
        public TU4FC_BLL(string sKey) : base(sKey) { }
        public TU4FC_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        ~TU4FC_BLL() { }

        #endregion

        #region Methods

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted T-SQL literal; for example
        /// O'Neil becomes O''Neil. Null input returns null, which C# concatenation turns into an
        /// empty string.
        /// </summary>
        private static string SqlText(string sValue)
        {
            return sValue?.Replace("'", "''");
        }

        private void LogException(string sMensaje) { }

        /// <summary>
        /// Fetches a range of documents of one kind and rewrites ifTTSI_Trans with one summary row
        /// per document whose Total is above zero. Every failure, including any thrown exception,
        /// is reported through the returned status rather than thrown. A blank start or end stops
        /// before TPublic.U4FC is called.
        /// </summary>
        public TInfoEstatus_DTO InvokeU4FC_SaveFact(string sDirectory, string sCmd, string sStart, string sEnd)
        {
            TInfoEstatus_DTO oResp = new TInfoEstatus_DTO();

            try
            {
                if (sStart.TIsNullOrEmpty())
                    oResp.InternalServerError("Nro. Comprobante inicia en blanco", TTypeError.NECESITA_CODIGO, "");
                else if (sEnd.TIsNullOrEmpty())
                    oResp.InternalServerError("Nro. Comprobante finaliza en blanco", TTypeError.TYPE_YEAR_INCORRECT, "");
                else
                {
                    // Quotes are stripped and the number is left-padded to
                    // Constantes.U4FC_ncRifPrefix characters with Constantes.chequeoInicial.
                    // PadLeft never shortens a string, so a longer number passes through
                    // unchanged.
                    sStart = sStart.Replace("'", "").PadLeft(Constantes.U4FC_ncRifPrefix, Constantes.chequeoInicial);
                    sEnd = sEnd.Replace("'", "").PadLeft(Constantes.U4FC_ncRifPrefix, Constantes.chequeoInicial);
                    // The same parameter string drives the call and also names its output file, so
                    // the file read below is the one built for this exact command and range.
                    string sParams = $"/{FirewallKey}/{sCmd}{sStart}{sEnd}";
                    string sPatch = $"{sDirectory}G_{sParams}.txt";
                    TPublic oU4FC = new TPublic();
                    // The status from TPublic.U4FC replaces the fresh response. When it is not OK,
                    // nothing is read or written.
                    oResp = oU4FC.U4FC(sParams, sPatch);

                    if (oResp.IsOK)
                    {
                        // A missing or blank file after a successful call is reported as an error,
                        // not treated as zero documents.
                        string sContenido = THelperApp.TFileRead(sPatch, _oTextEncoding_UTFiscal);
                        if (sContenido == null || sContenido.Trim().Length == 0)
                        {
                            oResp.InternalServerError($"No se puede obtener el archivo en la respuesta {sStart}-{sEnd}", TTypeError.NECESITA_CONTRIBUYENTE, "");
                        }
                        else
                        {
                            (int iCodError, string sError, List<TIF_Fac_Model> lstData) tupla = (0, "", new List<TIF_Fac_Model>());
                            // Only the two known commands are parsed. Any other value leaves the
                            // empty default tuple and fails the response, so the branches that
                            // follow do nothing.
                            if (sCmd == Constantes.U4FC_NF)
                                tupla = THelperApp.TFact(sContenido);
                            else if (sCmd == Constantes.U4FC_NDV)
                                tupla = THelperApp.TDev(sContenido);
                            else
                            {
                                oResp.InternalServerError("Error Interno, Tipo de Documento U4FC incorrecto", TTypeError.NECESITA_CONTRATO, "");
                            }
                            // A nonzero parser code discards the parsed list and reports the
                            // requested range in place of the parser's own message.
                            if (oResp.IsOK && tupla.iCodError != 0)
                            {
                                tupla.sError = $"ErrorInterno: {sStart}-{sEnd}";
                                oResp.InternalServerError(tupla.sError, TTypeError.NECESITA_CERTIFICADO, "");
                            }
                            else if (oResp.IsOK && tupla.iCodError == 0)
                            {
                                // Documents with a Total of zero or less are dropped. If none
                                // remain, the table is left as it is and the response stays OK.
                                var documents = tupla.lstData.Where(x => x.Total > 0).ToList();

                                if (documents.Count > Constantes.iZero)
                                {
                                    // The whole table is emptied on each call that finds
                                    // documents. When both a fac range and a dev range produce
                                    // documents, only the rows of the later call remain.
                                    string sSQL = $"Delete From ifTTSI_Trans";
                                    // The base status is set with OK() before the statement, so
                                    // the IsOK check below reflects this delete.
                                    OK();
                                    Tran_Exec_SqlServer(BD, sSQL, Globals.ValReturn);
                                    if (!IsOK)
                                    {
                                        oResp.InternalServerError("Problemas al limpiar ifTTSI_Trans", TTypeError.NECESITA_CLIENTE, "");
                                    }
                                    else
                                    {
                                        // A failed insert records an error naming that document,
                                        // and the loop moves on to the next document instead of
                                        // stopping.
                                        foreach (var item in documents)
                                        {
                                            // Text values pass through SqlText, and the timestamp
                                            // uses the format in MensajeU4FC.U4FC_FECHA_STR.
                                            // Numbers use the invariant culture, so the decimal
                                            // separator is a dot, e.g. 12.5 rather than 12,5.
                                            sSQL = " Insert Into ifTTSI_Trans (Rs, Ref, Tipo, NumFact, FechaHora, CantArt, SubTotal, Total) Values ('"
                                                 + SqlText(item.RS) + "', '"
                                                 + SqlText(item.Ref) + "', '"
                                                 + SqlText(item.Tipo) + "', '"
                                                 + SqlText(item.NumFact) + "', '"
                                                 + item.FechaHora.ToString(MensajeU4FC.U4FC_FECHA_STR) + "', '"
                                                 + item.CantArt.ToString(CultureInfo.InvariantCulture) + "', '"
                                                 + item.SubTotal.ToString(CultureInfo.InvariantCulture) + "', '"
                                                 + item.Total.ToString(CultureInfo.InvariantCulture) + "') ";
                                            int iRet = Tran_Exec_SqlServer(BD, sSQL, Globals.ValReturn);
                                            if (!IsOK)
                                            {
                                                oResp.InternalServerError($"Problems to Processing {item.NumFact}", TTypeError.NECESITA_EMPRESA, "");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception in the steps above overwrites the status with a generic failure.
                // This includes a null field in a parsed document.
                oResp.InternalServerError("Invoke U4FC Fail", TTypeError.NECESITA_EQUIPO, "");
            }

            return oResp;
        }

        /// <summary>
        /// 
        /// InvokeU4FC
        /// 
        /// </summary>
        /// <param name="sDirectory"></param>
        /// <param name="sCmd"></param>
        /// <param name="sStart"></param>
        /// <param name="sEnd"></param>
        /// <param name="FechaE"></param>
        /// <param name="codSucu"></param>
        /// <param name="codUbic"></param>
        /// <returns>
        /// </returns>
        public TInfoEstatus_DTO InvokeU4FC(string sDirectory, string sCmd, string sStart, string sEnd,
                                       DateTime FechaE, string codSucu, string codUbic)
        {
            // GetU4FC calls this with one number as both start and end. Each document found is
            // written as a full sale: header in vGlPvPosCtrl, memo in iftt_memo, lines in
            // vPvPosFactT, non-cash payments in vPvPosFormaPagoT, then totals. Errors and
            // exceptions come back in the returned status.
            TInfoEstatus_DTO oResp = new TInfoEstatus_DTO();

            try
            {
                if (sStart.TIsNullOrEmpty())
                    oResp.InternalServerError("Nro. Comprobante inicia en blanco", TTypeError.NECESITA_CONTRIBUYENTE, "");
                else if (sEnd.TIsNullOrEmpty())
                    oResp.InternalServerError("Nro. Comprobante finaliza en blanco", TTypeError.TYPE_YEAR_INCORRECT, "");
                else
                {
                    sStart = sStart.Replace("'", "").PadLeft(Constantes.U4FC_ncRifPrefix, Constantes.chequeoInicial);
                    sEnd = sEnd.Replace("'", "").PadLeft(Constantes.U4FC_ncRifPrefix, Constantes.chequeoInicial);

                    string sParams = $"/{FirewallKey}/{sCmd}{sStart}{sEnd}";
                    string sPatch = $"{sDirectory}G_{sParams}.txt";

                    // Any earlier output file for the same parameters is deleted first, so a call
                    // that writes nothing cannot leave an old file behind to be read.
                    if ( File.Exists(sPatch) ) File.Delete(sPatch);

                    TPublic oU4FC = new TPublic();
                    oResp = oU4FC.U4FC(sParams, sPatch);

                    if (oResp.IsOK)
                    {
                        string sContenido = THelperApp.TFileRead(sPatch, _oTextEncoding_UTFiscal);
                        if (sContenido == null || sContenido.Trim().Length == 0)
                        {
                            oResp.InternalServerError($"No se puede obtener el archivo en la respuesta {sStart}-{sEnd}", TTypeError.NECESITA_CONTRIBUYENTE, "");
                        }
                        else
                        {
                            (int iCodError, string sError, List<TIF_Fac_Model> lstData) tupla = (0, "", new List<TIF_Fac_Model>());
                            // As in InvokeU4FC_SaveFact, an unknown command leaves the empty
                            // default tuple and fails the response.
                            if (sCmd == Constantes.U4FC_NF)
                                tupla = THelperApp.TFact(sContenido);
                            else if (sCmd == Constantes.U4FC_NDV)
                                tupla = THelperApp.TDev(sContenido);
                            else
                            {
                                oResp.InternalServerError("Error Interno, Tipo de Documento U4FC incorrecto", TTypeError.NECESITA_CONTRIBUYENTE, "");
                            }
                            if (oResp.IsOK && tupla.iCodError != 0)
                            {
                                tupla.sError = $"ErrorInterno: {sStart}-{sEnd}";
                                oResp.InternalServerError(tupla.sError, TTypeError.NECESITA_CONTRIBUYENTE, "");
                            }
                            else if (oResp.IsOK && tupla.iCodError == 0)
                            {
                                // Running figures for one document. They are declared outside the
                                // loop because the ForEach lambdas below add to them, and they are
                                // reset at the top of each iteration.
                                string sSQL = "";
                                string sDetalle = "";
                                string sPagos = "";
                                decimal nTotal = 0;
                                decimal nBase = 0;
                                decimal nExento = 0;
                                decimal nTotalVenta = 0;
                                decimal nIva = 0;
                                decimal nTotalNeto;
                                nTotalNeto = 0;
                                decimal nMonto = 0;
                                decimal nMontoIva = 0;
                                int iRenglon = Constantes.iZero;
                                decimal nEfectivoBs = 0;
                                decimal nEfectivoUsd = 0;
                                decimal nOtrosPagos = 0;

                                // Only documents with a Total above zero are written, each in its
                                // own batch with its own Tran_Exec_SqlServer call.
                                var documents = tupla.lstData.Where(x => x.Total > 0).ToList();

                                foreach (var item in documents)
                                {
                                    // Reset per document so no amount carries over from the
                                    // previous one. nMonto and nMontoIva need no reset because
                                    // each line assigns them before use.
                                    sSQL = "";
                                    sDetalle = "";
                                    sPagos = "";
                                    nTotal = 0;
                                    nBase = 0;
                                    nExento = 0;
                                    nTotalVenta = 0;
                                    nIva = 0;
                                    nTotalNeto = 0;
                                    iRenglon = Constantes.iZero;
                                    nEfectivoBs = 0;
                                    nOtrosPagos = 0;
                                    nEfectivoUsd = 0;

                                    // NumFact and Rif are trimmed and quote-escaped once. A null
                                    // value throws here and ends in the generic failure status.
                                    string sNumFact = SqlText(item.NumFact.Trim());
                                    string sRif = SqlText(item.Rif.Trim());

                                    // Variables del documento
                                    sSQL = " Declare @NumeroD VarChar(20), @Tipo Char(1), @CodTienda VarChar(10), @CodUbicacion VarChar(10) ";
                                    // The batch declares its T-SQL variables once and fills the
                                    // identifying ones first. Every insert and update after that
                                    // refers to the same document, store and client.
                                    sSQL += " Declare @CodCliente VarChar(20), @Fecha DateTime, @NumeroF VarChar(20) ";
                                    sSQL += " Declare @Total Decimal(19,4), @Exento Decimal(19,4), @Base Decimal(19,4), @Iva Decimal(19,4), @Neto Decimal(19,4) ";
                                    sSQL += " Declare @Venta Decimal(19,4), @EfectivoBs Decimal(19,4), @OtrosPagos Decimal(19,4), @EfectivoUsd Decimal(19,4) ";
                                    sSQL += " Set @NumeroD = '" + sNumFact + "'; ";
                                    // Tipo is '0' for the NF command and '1' otherwise. Only NDV
                                    // reaches here as the other value, because an unknown command
                                    // fails earlier.
                                    sSQL += " Set @Tipo = '" + (sCmd == Constantes.U4FC_NF ? "0" : "1") + "'; ";
                                    sSQL += " Set @CodTienda = '" + SqlText(codSucu) + "'; ";
                                    sSQL += " Set @CodUbicacion = '" + SqlText(codUbic) + "'; ";
                                    sSQL += " Set @CodCliente = '" + sRif + "'; ";
                                    // The date comes from the caller's FechaE, not from the
                                    // document's own timestamp. SQL Server reads the yyyyMMdd form
                                    // the same way under any language setting.
                                    sSQL += " Set @Fecha = '" + FechaE.ToString("yyyyMMdd") + "'; ";

                                    // Encabezado
                                    sSQL += " Insert Into vGlPvPosCtrl ";
                                    // The header row is inserted with zero amounts and status 'C'.
                                    // The updates at the end of the batch fill in the real figures
                                    // once all lines are summed.
                                    sSQL += "   ( NumeroD, TipoVenta, CodTienda, CodUbicacion, CodCliente, Fecha, [Status], ";
                                    sSQL += "     MontoExento, BaseImponible, Iva, SendMetodo, SendUsuario ) ";
                                    sSQL += " Values ";
                                    sSQL += "   ( @NumeroD, @Tipo, @CodTienda, @CodUbicacion, @CodCliente, @Fecha, 'C', ";
                                    sSQL += "     0, 0, 0, 'TU4FC', 'System' ); ";
                                    // @NumeroF repeats the document number, so the memo row
                                    // carries it in both NumeroD and NumeroF.
                                    sSQL += " Set @NumeroF = '" + sNumFact + "'; ";
                                    sSQL += " Insert Into iftt_memo ";
                                    sSQL += "   ( NumeroD, NumeroF, Tipo, CodTienda, CodCliente, Fecha, [Status], SendMetodo, SendUsuario ) ";
                                    sSQL += " Values ";
                                    sSQL += "   ( @NumeroD, @NumeroF, @Tipo, @CodTienda, @CodCliente, @Fecha, 'C', 'TU4FC', 'System' ); ";

                                    // Renglones
                                    item.LisItem.ForEach(oItem =>
                                    {
                                        // iRenglon counts up from its per-document reset value,
                                        // giving each line its position within the document.
                                        iRenglon += 1;
                                        // Worked example: Precio 10 and Cant 3 give nMonto 30. For
                                        // a taxed line, nMontoIva is 30 × 0.16 = 4.8; an exempt
                                        // line gets 0 tax.
                                        nMonto = oItem.Precio * oItem.Cant;
                                        nMontoIva = !oItem.Exento ? nMonto * Convert.ToDecimal(U4FC_TASA_IVA) : 0;
                                        sDetalle += " Insert Into vPvPosFactT ";
                                        sDetalle += "   ( NumeroD, CodCliente, CodTienda, [Status], Renglon, ";
                                        sDetalle += "     Cantidad, PrecioU, Neto, IVA, ";
                                        sDetalle += "     Exento, PrecioL, CodItem, Um, Fecha ) ";
                                        sDetalle += " Values ( @NumeroD, @CodCliente, @CodTienda, 'C', " + iRenglon.ToString() + ", ";
                                        // Amounts go as quoted invariant-culture literals that SQL
                                        // Server converts to the column types. The unit price also
                                        // fills PrecioL.
                                        sDetalle = sDetalle + "'" + oItem.Cant.ToString(CultureInfo.InvariantCulture) + "', '" + oItem.Precio.ToString(CultureInfo.InvariantCulture) + "', '"
                                                 + nMonto.ToString(CultureInfo.InvariantCulture) + "', '" + nMontoIva.ToString(CultureInfo.InvariantCulture) + "', ";
                                        sDetalle = sDetalle + "'" + (oItem.Exento ? 1 : 0).ToString() + "', '" + oItem.Precio.ToString(CultureInfo.InvariantCulture) + "', ";
                                        // Quotes in the item code are replaced with a typographic
                                        // apostrophe rather than doubled, so the stored code
                                        // differs from the parsed one wherever it contained a
                                        // quote.
                                        sDetalle += "'" + oItem.Item.Replace("'", "’").Trim() + "', ";
                                        sDetalle += " 'UN', @Fecha ); ";
                                        // Continuing the example with an exempt line of 5: nTotal
                                        // 35, nExento 5, nBase 30, nIva 4.8. nTotalVenta always
                                        // equals nTotal because both add every nMonto.
                                        nTotal += nMonto;
                                        if (oItem.Exento)
                                        {
                                            nExento += nMonto;
                                        }
                                        else
                                        {
                                            nBase += nMonto;
                                            nIva += nMonto * Convert.ToDecimal(U4FC_TASA_IVA);
                                        }
                                        nTotalVenta += nMonto;
                                    });

                                    // Formas de pago
                                    item.LisMetPag.ForEach(oMP =>
                                    {
                                        // The two cash method codes,
                                        // Constantes.U4FC_MP_Efectivo_BS and
                                        // Constantes.U4FC_MP_Efectivo_USD, are only summed and get
                                        // no payment row. Every other method is summed into
                                        // nOtrosPagos and gets its own vPvPosFormaPagoT row.
                                        if (oMP.MetPag.Trim() == Constantes.U4FC_MP_Efectivo_BS)
                                        {
                                            nEfectivoBs += oMP.Monto;
                                            // The return only ends this lambda call, so ForEach
                                            // moves on to the next payment.
                                            return;
                                        }
                                        if (oMP.MetPag.Trim() == Constantes.U4FC_MP_Efectivo_USD)
                                        {
                                            nEfectivoUsd += oMP.Monto;
                                            return;
                                        }
                                        nOtrosPagos += oMP.Monto;
                                        sPagos = sPagos + " Insert Into vPvPosFormaPagoT ( NumeroD, CodCliente, CodTienda, Monto, CodFormaPago, [Status] ) "
                                               + " Values ( @NumeroD, @CodCliente, @CodTienda, '" + oMP.Monto.ToString(CultureInfo.InvariantCulture) + "', '"
                                               + SqlText(oMP.MetPag.Trim()) + "', 'C' ); ";
                                    });

                                    // Line and payment inserts come after the header and memo
                                    // inserts and before the totals, so those rows exist when the
                                    // updates run.
                                    sSQL = sSQL + sDetalle + "\n" + sPagos + "\n";
                                    // Neto adds the tax to both bases: 30 + 5 + 4.8 = 39.8 in the
                                    // example.
                                    nTotalNeto = nBase + nExento + nIva;

                                    // Totales
                                    sSQL += " Set @Total = '" + nTotal.ToString(CultureInfo.InvariantCulture) + "'; ";
                                    sSQL += " Set @Exento = '" + nExento.ToString(CultureInfo.InvariantCulture) + "'; ";
                                    sSQL += " Set @Base = '" + nBase.ToString(CultureInfo.InvariantCulture) + "'; ";
                                    sSQL += " Set @Iva = '" + nIva.ToString(CultureInfo.InvariantCulture) + "'; ";
                                    sSQL += " Set @Neto = '" + nTotalNeto.ToString(CultureInfo.InvariantCulture) + "'; ";
                                    sSQL += " Set @Venta = '" + nTotalVenta.ToString(CultureInfo.InvariantCulture) + "'; ";
                                    sSQL += " Set @EfectivoBs = '" + nEfectivoBs.ToString(CultureInfo.InvariantCulture) + "'; ";
                                    sSQL += " Set @OtrosPagos = '" + nOtrosPagos.ToString(CultureInfo.InvariantCulture) + "'; ";
                                    sSQL += " Set @EfectivoUsd = '" + nEfectivoUsd.ToString(CultureInfo.InvariantCulture) + "'; ";
                                    // The header receives the exempt, base and tax amounts, with
                                    // Neto stored in BaseCosto, Venta in BaseVenta and Total in
                                    // BaseCr. Rows are matched on document number, store and
                                    // client.
                                    sSQL += " Update vGlPvPosCtrl Set ";
                                    sSQL += "        MontoExento = @Exento, BaseImponible = @Base, Iva = @Iva, ";
                                    sSQL += "        BaseCosto = @Neto, BaseVenta = @Venta, BaseCr = @Total ";
                                    sSQL += "  Where NumeroD = @NumeroD And CodTienda = @CodTienda And CodCliente = @CodCliente; ";
                                    // The memo receives the totals. The three payment sums go to
                                    // Cambio (@EfectivoUsd), Redondeo (@EfectivoBs) and Propina
                                    // (@OtrosPagos).
                                    sSQL += " Update iftt_memo Set ";
                                    sSQL += "        Monto = @Total, IVA = @Iva, Neto = @Neto, Exento = @Exento, ";
                                    sSQL += "        TT_BaseImponible = @Base, TT_BaseImpExe = @Exento, TT_MontoIVA = @Iva, ";
                                    sSQL += "        Cambio = @EfectivoUsd, Redondeo = @EfectivoBs, Propina = @OtrosPagos ";
                                    sSQL += "  Where NumeroD = @NumeroD And CodTienda = @CodTienda And CodCliente = @CodCliente; ";

                                    // The base status is reset before each document's batch. A
                                    // failure records an error naming the whole requested range,
                                    // and the loop continues with the next document.
                                    OK();
                                    Tran_Exec_SqlServer(BD, sSQL, Globals.ValReturn);
                                    if (!IsOK)
                                    {
                                        oResp.InternalServerError($"Problems to Processing {sStart}-{sEnd}", TTypeError.NECESITA_MARCA, "");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, including a failed file read or decode, replaces the status with
                // this generic failure.
                oResp.InternalServerError("Invoke U4FC Fail", TTypeError.NECESITA_ARCHIVO_U4FC, "");
            }

            return oResp;
        }

        /// <summary>
        /// 
        /// GetU4FC
        /// 
        /// </summary>
        /// <param name="FechaE"></param>
        /// <param name="codSucu"></param>
        /// <param name="codUbic"></param>
        /// <returns>
        /// </returns>
        public Task<TInfo_Anonymous_DTO> GetU4FC(DateTime FechaE, string codSucu, string codUbic)
        {
            // Creates a cold Task and starts it before returning. The caller gets work already
            // scheduled on the current task scheduler and awaits the filled response.
            Task<TInfo_Anonymous_DTO> oResp = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // _oResp is an instance member, not a local. The task fills the object held by
                // this instance and returns that same object.
                _oResp = new TInfo_Anonymous_DTO();
                // The request file is a JSON TU4FC_Model in the application's base directory,
                // holding the arrays fac and dev of document numbers.
                string sPathFactFile = AppDomain.CurrentDomain.BaseDirectory + Constantes.U4FC;
                TU4FC_Model oU4FC = new TU4FC_Model();
                // A missing file, blank content, or both arrays null or empty sets an error and
                // skips processing. One non-empty array is enough to continue.
                if (File.Exists(sPathFactFile))
                {
                    string sJsonDates = THelperFile.FileRead(sPathFactFile);
                    if (!sJsonDates.TIsNullOrEmpty())
                    {
                        oU4FC = sJsonDates.TDeserializeObjectOrDefault<TU4FC_Model>();
                        if (oU4FC.fac == null || oU4FC.fac.Length == Constantes.iZero)
                        {
                            if (oU4FC.dev == null || oU4FC.dev.Length == Constantes.iZero)
                            {
                                _oResp.NotFound_EN(MensajeU4FC.NORECORDS);
                            }
                        }
                    }
                    else
                    {
                        _oResp.InternalServerError_EN(MensajeU4FC.FILE_NO_FOUND);
                    }
                }
                else
                {
                    _oResp.InternalServerError_EN(MensajeU4FC.IMAGE_NO_FOUND);
                }

                try
                {
                    if (_oResp.IsOK)
                    {
                        #region Processing

                        // Code-page encodings are registered before GetEncoding so a code-page
                        // encoding can be resolved. The exception fallbacks make unmappable
                        // characters raise an error instead of being silently replaced.
                        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
                        // The encoding is stored on the instance before any Invoke call, because
                        // InvokeU4FC reads its output file with it.
                        _oTextEncoding_UTFiscal = System.Text.Encoding.GetEncoding(Constantes.U4FC_TextEncoding,
                                                                                               System.Text.EncoderFallback.ExceptionFallback,
                                                                                               System.Text.DecoderFallback.ExceptionFallback);

                        // This path is joined to the output file name by plain concatenation in
                        // InvokeU4FC.
                        string sDir = THelperApp.TCreateDirectoryU4FC();
                        List<TInfoEstatus_DTO> lstRespUtf8 = new List<TInfoEstatus_DTO>();

                        // Each number in fac, then each in dev, is fetched separately with the
                        // same value as start and end. A null array is treated as empty, and one
                        // status per call is added in that order.
                        foreach (string sFact in oU4FC.fac ?? Array.Empty<string>())
                        {
                            lstRespUtf8.Add(InvokeU4FC(sDir, Constantes.U4FC_NF, sFact, sFact, FechaE, codSucu, codUbic));
                        }
                        foreach (string sDev in oU4FC.dev ?? Array.Empty<string>())
                        {
                            lstRespUtf8.Add(InvokeU4FC(sDir, Constantes.U4FC_NDV, sDev, sDev, FechaE, codSucu, codUbic));
                        }

                        // The per-document statuses go into Data while _oResp itself stays OK.
                        // Callers must inspect the list to find individual failures.
                        _oResp.Data = lstRespUtf8;
                        #endregion
                    }
                }
                catch (Exception e)
                {
                    // Exceptions raised here, such as an encoding that cannot be resolved, end in
                    // the ERROR_INTERNO_U4FC status.
                    LogException(MensajeU4FC.SYSTEM_ERROR + e.Message);
                    _oResp.InternalServerError_EN(MensajeU4FC.ERROR_INTERNO_U4FC);
                }
                return _oResp;
            });
            oResp.Start();
            return oResp;
        }

        /// <summary>
        /// Uses the same checks and setup as GetU4FC, but reads fac and dev as ranges and passes
        /// them to InvokeU4FC_SaveFact.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetU4FC_SaveFact()
        {
            Task<TInfo_Anonymous_DTO> oResp = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();

                string sPathFactFile = AppDomain.CurrentDomain.BaseDirectory + Constantes.U4FC;
                TU4FC_Model oU4FC = new TU4FC_Model();
                if (File.Exists(sPathFactFile))
                {
                    string sJsonDates = THelperFile.FileRead(sPathFactFile);
                    if (!sJsonDates.TIsNullOrEmpty())
                    {
                        oU4FC = sJsonDates.TDeserializeObjectOrDefault<TU4FC_Model>();
                        if (oU4FC.fac == null || oU4FC.fac.Length == Constantes.iZero)
                        {
                            if (oU4FC.dev == null || oU4FC.dev.Length == Constantes.iZero)
                            {
                                _oResp.NotFound_EN(MensajeU4FC.NORECORDS);
                            }
                        }
                    }
                    else
                    {
                        _oResp.InternalServerError_EN(MensajeU4FC.FILE_NO_FOUND);
                    }
                }
                else
                {
                    _oResp.InternalServerError_EN(MensajeU4FC.IMAGE_NO_FOUND);
                }

                try
                {
                    if (_oResp.IsOK)
                    {
                        #region Processing
                        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
                        _oTextEncoding_UTFiscal = System.Text.Encoding.GetEncoding(Constantes.U4FC_TextEncoding,
                                                                                               System.Text.EncoderFallback.ExceptionFallback,
                                                                                               System.Text.DecoderFallback.ExceptionFallback);

                        string sDir = THelperApp.TCreateDirectoryU4FC();
                        List<TInfoEstatus_DTO> lstRespUtf8 = new List<TInfoEstatus_DTO>();
                        // A range is processed only when its array has exactly Constantes.iTwo
                        // entries, with the Constantes.iZero entry as start and the
                        // Constantes.iOne entry as end. For example, a fac of ["100","150"]
                        // becomes one call for that span. An array of any other length is skipped
                        // without an error.
                        if (oU4FC.fac?.Length == Constantes.iTwo)
                        {
                            lstRespUtf8.Add(InvokeU4FC_SaveFact(sDir, Constantes.U4FC_NF, oU4FC.fac[Constantes.iZero], oU4FC.fac[Constantes.iOne]));
                        }
                        // The dev result follows the fac result in Data. If neither array has the
                        // required length, Data is an empty list and the response still stays OK.
                        if (oU4FC.dev?.Length == Constantes.iTwo)
                        {
                            lstRespUtf8.Add(InvokeU4FC_SaveFact(sDir, Constantes.U4FC_NDV, oU4FC.dev[Constantes.iZero], oU4FC.dev[Constantes.iOne]));
                        }

                        _oResp.Data = lstRespUtf8;
                        #endregion
                    }
                }
                catch (Exception e)
                {
                    // Any exception in setup or in the calls above ends in the ERROR_INTERNO_U4FC
                    // status, replacing whatever Data would have held.
                    LogException(MensajeU4FC.SYSTEM_ERROR + e.Message);
                    _oResp.InternalServerError_EN(MensajeU4FC.ERROR_INTERNO_U4FC);
                }
                return _oResp;
            });
            oResp.Start();
            return oResp;
        }

        #endregion
    }
}
