/*
 * Converts a point-of-sale sale into the spooler's invoice document, and separately sends a
 * Colombian electronic invoice. SimplitToSpooler reads the spooler configuration from a local
 * SQLite store and copies the sale header. It builds one item entry and one tax entry per detail
 * line, writes the payment lines into a shared text report, and negates tax amounts for cancelled
 * sales. Status and trace travel in the returned DTO rather than as exceptions.
 * Facturacion_Electronica loads configuration 16 for the credentials, builds the document through
 * SimplitToSpoolerFE, and hands it to the factory only when that step succeeded. The private parse
 * helpers turn text fields into numbers and read bad input as zero.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GarnoVio.Package;
using static GarnoVio.Package.THelperJson;
using static GarnoVio.Package.THelperValidate;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using GarnoVio.Package.DTO;
using GarnoVio.Project.BLL;
using GarnoVio.Spooler.DTO;
using GarnoVio.PerSimplitPos.Model;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.PerPelvavexPos.Model;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesDAL : TBase_GarnoVioProject
    {
        /// <summary>
        /// Errors never reach the caller as exceptions. Any exception is caught and turned into an
        /// internal-server-error status, and in that case Data.safact is not assigned. This
        /// includes an empty configuration list at list[0] and a detail number that decimal.Parse
        /// or double.Parse rejects.
        /// </summary>
        public TClassGeneric_DTO<TInfoEstatus_DTO, FactModel> SimplitToSpooler(Sales simplitSale, string sKey)
        {
            var tClassGeneric_DTO = new TClassGeneric_DTO<TInfoEstatus_DTO, FactModel>();
            var sAFACT = new SAFACT();
            // The detail loop captures these two working objects. For each line it fills them,
            // adds them to the lists, then replaces them with fresh instances, so every list entry
            // is a separate object; the first line uses the ones created here.
            var sAITEMFAC = new SAITEMFAC();
            var sASEPRFAC = new SASEPRFAC();
            var sAIPAVTA = new SAIPAVTA();
            PrintJson printJson = new PrintJson();
            var lstItemFac = new List<SAITEMFAC>();
            var lstIpaVta = new List<SAIPAVTA>();
            var lstSeriales = new List<SASEPRFAC>();
            bool _bDebug = true;
            string strCnxDB = TFuncSP.GetCnx(sKey);
            try
            {
                tClassGeneric_DTO.Info.OK();
                tClassGeneric_DTO.Info.Traza("Simplit => Salespooler", _bDebug);
                tClassGeneric_DTO.Info.Traza("JSON Entrada: " + THelperJson.TSerializeObjectOrDefault(simplitSale), _bDebug);
                TDBMSQLite tDBMSQLite = new TDBMSQLite();
                // Only the first configuration row is used, deserialized below into conf.
                List<TblConfigSpooler> list = tDBMSQLite.GetList<TblConfigSpooler>(TFuncSP._sBD, _bDebug, ExtBDSqlite.db);
                // An Error of 0 means the SQLite read succeeded; any other value skips the whole
                // conversion and returns an error status.
                if (tDBMSQLite.Error == 0)
                {
                    // The card lot from lotSitef takes priority over lotVpos. When both are empty,
                    // SPTipoProv and SPLote keep their defaults.
                    if (!TIsNullOrEmpty(simplitSale.lotSitef))
                    {
                        sAFACT.SPTipoProv = 1;
                        sAFACT.SPLote = simplitSale.lotSitef;
                    }
                    else if (!TIsNullOrEmpty(simplitSale.lotVpos))
                    {
                        sAFACT.SPTipoProv = 2;
                        sAFACT.SPLote = simplitSale.lotVpos;
                    }
                    TConf conf = THelperJson.TDeserializeObjectOrDefault<TConf>(list[0].JsonConfig);
                    tClassGeneric_DTO.Info.Traza("TINY => IsRapido", _bDebug);
                    sAFACT.NewKey = simplitSale.NewKey;
                    sAFACT.NumeroD = simplitSale.numberD;
                    sAFACT.TipoFac = simplitSale.salesType;
                    sAFACT.CodUsua = simplitSale.userId;
                    sAFACT.CodEsta = simplitSale.stageId;
                    sAFACT.Descrip = simplitSale.clientName;
                    sAFACT.ID3 = simplitSale.id3;
                    sAFACT.CodVend = simplitSale.sellerId;
                    sAFACT.DescVend = simplitSale.sellerName;
                    sAFACT.Monto = simplitSale.amount;
                    sAFACT.MtoTotal = simplitSale.totalAmount;
                    // Cash-back is folded into the cash amount, e.g. cancelE 100 and cashBack 5
                    // give CancelE 105.
                    sAFACT.CancelE = simplitSale.cancelE + simplitSale.cashBack;
                    sAFACT.CancelT = simplitSale.cancelT;
                    sAFACT.Contado = simplitSale.counted;
                    sAFACT.Credito = simplitSale.credit;
                    sAFACT.TExento = simplitSale.exempt;
                    sAFACT.Descuentos = simplitSale.discount1 + simplitSale.discount2;
                    sAFACT.CodSucu = simplitSale.bOffice;
                    sAFACT.Direc1 = simplitSale.clientAddress1;
                    sAFACT.Direc2 = simplitSale.clientAddress2;
                    sAFACT.CodClie = simplitSale.clientId;
                    sAFACT.DescripClie = simplitSale.clientName;
                    // The IGTF amount is the sum of the taxable bases of the sale-tax entries with
                    // itemRate 3, or zero when there is none.
                    sAFACT.IGTFAmount = ((simplitSale.saleTax.Count((TaxSale tax) => tax.itemRate == 3) > 0) ? simplitSale.saleTax.Where((TaxSale tax) => tax.itemRate == 3).Sum((TaxSale tax) => tax.taxable) : 0m);
                    // Only NEG maps to Tipo N; every other type, including FAC and DEV, maps to C.
                    if (sAFACT.TipoFac == "NEG")
                    {
                        sAFACT.Tipo = "N";
                    }
                    else
                    {
                        sAFACT.Tipo = "C";
                    }
                    // For a return, the original invoice number, partial number and date are
                    // attached as return details.
                    if (sAFACT.TipoFac == "DEV")
                    {
                        Devol devol = new Devol();
                        devol.NumeroF = simplitSale.numF;
                        devol.NumeroP = simplitSale.numP;
                        devol.Fecha = simplitSale.dateE;
                        sAFACT.DevDet = devol;
                    }
                    tClassGeneric_DTO.Info.Traza("TINY => Construyendo Documento", _bDebug);
                    // The issue date is the server clock at conversion time, not a date taken from
                    // the sale.
                    sAFACT.FechaE = DateTime.Now;
                    sAFACT.Telef = "";
                    sAFACT.CancelC = _Zero;
                    sAFACT.CancelI = _Zero;
                    sAFACT.CancelA = _Zero;
                    sAFACT.NroUnico = 0;
                    sAFACT.NumeroR = "";
                    sAFACT.DescripExt = "";
                    sAFACT.TGravable = simplitSale.amount;
                    sAFACT.RetenIVA = _Zero;
                    sAFACT.Notas1 = "";
                    sAFACT.Notas2 = "";
                    sAFACT.Notas3 = "";
                    tClassGeneric_DTO.Info.Traza("TINY => Creando ITEMFAC", _bDebug);
                    // Each detail line yields one SAITEMFAC and one SAIPAVTA, at the same index in
                    // their lists.
                    THelperLinq.TForEach(simplitSale.saleDetail, delegate (SalesDetail detail)
                    {
                        // The FAC branch fills Total, dimensions and weight, and accumulates
                        // MtoExento. The other branch fills TotalIva, PrecioPla, NumeroP and
                        // MontoIvaPGA instead, and takes the tax group from the line.
                        if (simplitSale.salesType == "FAC")
                        {
                            bool hasNoVoucher = TIsNullOrEmpty(detail.itemVoucher);
                            string itemCodigo = detail.itemCodigo;
                            // The item code joins the product code, XGL and the voucher, e.g. A12
                            // with no voucher gives A12XGL0 and with voucher 7 gives A12XGL7.
                            string voucher = (hasNoVoucher ? "0" : detail.itemVoucher);
                            sAITEMFAC.CodItem = string.Concat(itemCodigo, "XGL", voucher);
                            sAITEMFAC.DescItem = detail.itemNombre;
                            sAIPAVTA.CodMone = "BSF";
                            int itemAlicuota = detail.itemAlicuota;
                            string monto;
                            // Rate code 1 is treated as taxed, taking its amount from itemTasaya
                            // and its tax code from itemTasa. Any other code is treated as exempt,
                            // with the amount from itemTotalBi.
                            if (itemAlicuota == 1)
                            {
                                monto = detail.itemTasaya;
                                // The round trip through double and N2 text rounds to two decimals
                                // under the current culture. For example, 15.456 in a dot-decimal
                                // culture becomes 15.46. Empty or invalid text throws here and
                                // aborts the conversion through the catch.
                                monto = double.Parse(monto).ToString("N2");
                                sAIPAVTA.Monto = decimal.Parse(monto);
                                sAIPAVTA.CodIva = detail.itemTasa;
                                sAIPAVTA.CodGrupo = "GRA";
                                sAIPAVTA.MontoGR = decimal.Parse(monto);
                                // MontoRG is the amount times the factor parsed from the
                                // document's TotaliZAdor, rounded to two decimals away from zero,
                                // e.g. 10.25 times 1.5 is 15.375, which becomes 15.38.
                                sAIPAVTA.MontoRG = Math.Round(decimal.Parse(monto) * THelperNetCore.TParseDecimal(sAFACT.TotaliZAdor), 2, MidpointRounding.AwayFromZero);
                            }
                            else
                            {
                                monto = detail.itemTotalBi;
                                monto = double.Parse(monto).ToString("N2");
                                sAIPAVTA.Monto = decimal.Parse(monto);
                                sAIPAVTA.CodIva = "EXENTO";
                                sAIPAVTA.CodGrupo = "EXENTO";
                                sAIPAVTA.MontoEX = decimal.Parse(monto);
                            }
                            // Every FAC line adds its amount here, whether taxed or exempt, so
                            // after the loop MtoExento is the sum over all FAC lines.
                            sAFACT.MtoExento += decimal.Parse(monto);
                            // This is overwritten on each line, so the seller of the last detail
                            // line is the one that remains.
                            sAFACT.VENDEDOR = detail.itemVendedor;
                            long? id = detail.id;
                            // The item's document number is the detail id as text, or empty when
                            // the id is null.
                            sAITEMFAC.NumeroD = ((!id.HasValue) ? "" : id.Value.ToString());
                            sAIPAVTA.CodMoneOri = "BSF";
                            // Unlike TParseDecimal, decimal.Parse throws on empty or invalid text,
                            // so a missing net total fails the whole sale.
                            sAITEMFAC.Total = decimal.Parse(detail.itemTotalNeto);
                            sAIPAVTA.MontoOri = decimal.Parse(monto);
                            sAITEMFAC.PrecioOri = decimal.Parse(detail.itemPrecioNeto);
                            sAITEMFAC.Cantidad = detail.itemCantidad;
                            sAITEMFAC.DescuentoP = TParseDecimal(detail.itemDesc1porciento);
                            sAITEMFAC.CByBarras = detail.itemCodigo;
                            sAITEMFAC.Costo = TParseDecimal(detail.itemCosto);
                            sAITEMFAC.Precio = decimal.Parse(detail.itemPrecioNeto);
                            sAITEMFAC.PorcDesc = TParseDecimal(detail.itemDesc1porciento);
                            sAITEMFAC.MontoDesk = TParseDecimal(detail.itemDescUnitario);
                            sAITEMFAC.Largo = detail.itemLargo;
                            sAITEMFAC.Ancho = detail.itemAncho;
                            sAITEMFAC.Alto = detail.itemAlto;
                            sAITEMFAC.Renglon = TParseShort(detail.itemRenglon);
                            sAITEMFAC.ItemPeso = TParseInt(detail.itemPeso);
                            sAITEMFAC.Serial = detail.itemSerial;
                            sAITEMFAC.Pcompra = TParseDecimal(detail.itemPrecioCompra);
                            sAITEMFAC.Barras = detail.itemBarraAlt;
                            sAITEMFAC.BlockTara = detail.itemBarraAlt;
                            sAITEMFAC.Marca = detail.itemMarca;
                            sAITEMFAC.Red_Des = decimal.Parse(detail.itemDescUnitario);
                            sAITEMFAC.MontoIva = decimal.Parse(detail.itemTasaya);
                            // CodGrupO is a different field from CodGrupo set above; on FAC lines
                            // it is always FRA.
                            sAIPAVTA.CodGrupO = "FRA";
                            lstItemFac.Add(sAITEMFAC);
                            lstIpaVta.Add(sAIPAVTA);
                            sAITEMFAC = new SAITEMFAC();
                            sAIPAVTA = new SAIPAVTA();
                        }
                        else
                        {
                            sAITEMFAC.NumeroD = detail.itemNumeroD;
                            bool hasNoVoucher = TIsNullOrEmpty(detail.itemVoucher);
                            string itemCodigo = detail.itemCodigo;
                            string voucher = (hasNoVoucher ? "0" : detail.itemVoucher);
                            sAITEMFAC.CodItem = string.Concat(itemCodigo, "XGL", voucher);
                            sAITEMFAC.DescItem = detail.itemNombre;
                            sAIPAVTA.CodMone = "BSF";
                            int itemAlicuota = detail.itemAlicuota;
                            string monto;
                            if (itemAlicuota == 1)
                            {
                                monto = detail.itemTasaya;
                                monto = double.Parse(monto).ToString("N2");
                                sAIPAVTA.Monto = decimal.Parse(monto);
                                sAIPAVTA.CodIva = detail.itemTasa;
                                sAIPAVTA.CodGrupo = "GRA";
                                sAIPAVTA.MontoGR = decimal.Parse(monto);
                                sAIPAVTA.MontoRG = Math.Round(decimal.Parse(monto) * THelperNetCore.TParseDecimal(sAFACT.TotaliZAdor), 2, MidpointRounding.AwayFromZero);
                            }
                            else
                            {
                                monto = detail.itemTotalBi;
                                monto = double.Parse(monto).ToString("N2");
                                sAIPAVTA.Monto = decimal.Parse(monto);
                                sAIPAVTA.CodIva = "EXENTO";
                                sAIPAVTA.CodGrupo = "EXENTO";
                                sAIPAVTA.MontoEX = decimal.Parse(monto);
                            }
                            sAFACT.VENDEDOR = detail.itemVendedor;
                            long? id = detail.id;
                            // NumeroD ends up as the detail id text, replacing the itemNumeroD
                            // value assigned at the start of this branch.
                            sAITEMFAC.NumeroD = ((!id.HasValue) ? "" : id.Value.ToString());
                            sAIPAVTA.CodMoneOri = "BSF";
                            sAITEMFAC.TotalIva = decimal.Parse(detail.itemTotalNeto);
                            sAIPAVTA.MontoOri = decimal.Parse(monto);
                            sAITEMFAC.PrecioOri = decimal.Parse(detail.itemPrecioNeto);
                            sAITEMFAC.Cantidad = detail.itemCantidad;
                            sAITEMFAC.DescuentoP = TParseDecimal(detail.itemDesc1porciento);
                            sAITEMFAC.CByBarras = detail.itemCodigo;
                            sAITEMFAC.Costo = TParseDecimal(detail.itemCosto);
                            sAITEMFAC.Precio = decimal.Parse(detail.itemPrecioNeto);
                            sAITEMFAC.PrecioPla = TParseDouble(detail.itemPrecioBase);
                            sAITEMFAC.PorcDesc = TParseDecimal(detail.itemDesc1porciento);
                            sAITEMFAC.MontoDesk = TParseDecimal(detail.itemDescUnitario);
                            sAITEMFAC.Renglon = TParseShort(detail.itemRenglon);
                            sAITEMFAC.Serial = detail.itemSerial;
                            sAITEMFAC.NumeroP = detail.itemNroParcial;
                            sAITEMFAC.Barras = detail.itemBarraAlt;
                            sAITEMFAC.Marca = detail.itemMarca;
                            sAITEMFAC.MontoIvaPGA = decimal.Parse(detail.itemTasaya);
                            sAITEMFAC.Red_Des = decimal.Parse(detail.itemDescUnitario);
                            // On non-FAC lines this group comes from the detail line instead of
                            // being fixed.
                            sAIPAVTA.CodGrupO = detail.itemCodGrupO;
                            lstItemFac.Add(sAITEMFAC);
                            lstIpaVta.Add(sAIPAVTA);
                            sAITEMFAC = new SAITEMFAC();
                            sAIPAVTA = new SAIPAVTA();
                        }
                    });
                    tClassGeneric_DTO.Info.Traza("TINY => Creando items Formas de Pago", _bDebug);
                    THelperLinq.TForEach(simplitSale.detItPag, delegate (DetItPag payment)
                    {
                        // With no external payment, the printed amount is monto, falling back to
                        // mtoAbonar when monto is 0. With an external payment, it is that
                        // payment's accredited denomination text.
                        string text = "";
                        if (TIsNull(payment.pagoExt))
                        {
                            text = payment.monto.ToString();
                            if (payment.monto == 0)
                            {
                                text = payment.mtoAbonar.ToString();
                            }
                        }
                        else
                        {
                            text = payment.pagoExt.denomAcredit;
                        }
                        // Each line is fixed-width: the payment form is padded to 12, the trimmed
                        // currency to 10, and the amount right-aligned in 11; longer values are
                        // not cut. The builder is an instance field that is not cleared here, so
                        // lines from repeated calls on the same instance accumulate.
                        AddReportLine($" {payment.formaPago.PadRight(12)}: {payment.moneda.Trim().PadRight(10)}{text.PadLeft(11)}");
                    });
                    tClassGeneric_DTO.Info.Traza("TINY => Creando items Saleas", _bDebug);
                    sAFACT.ITEMFAC = lstItemFac;
                    // SERIALES receives an empty list, because this method builds no serial
                    // entries.
                    sAFACT.SERIALES = lstSeriales;
                    sAFACT.IPAVTA = lstIpaVta;
                    // A positive CancelT turns every tax entry negative, e.g. Monto 10 and MontoEX
                    // 10 both become -10.
                    if (sAFACT.CancelT > _Zero)
                    {
                        ImpTraza("TINY => antes de Anulaciones\n" + (sAFACT?.IPAVTA == null ? null : THelperJson.TSerializeObjectOrDefault(sAFACT.IPAVTA)));
                        THelperLinq.TForEach(THelperLinq.TToList<SAIPAVTA>(sAFACT.IPAVTA), delegate (SAIPAVTA ipaVta)
                        {
                            ipaVta.Monto = -ipaVta.Monto;
                            ipaVta.MontoEX = -ipaVta.MontoEX;
                            ipaVta.MontoGR = -ipaVta.MontoGR;
                            ipaVta.MontoIVA = -ipaVta.MontoIVA;
                            ipaVta.MontoRG = -ipaVta.MontoRG;
                            ipaVta.MontoOri = -ipaVta.MontoOri;
                        });
                        // With Fabricante 1, Monto is negated a second time and ends positive,
                        // while the other amounts stay negative: Monto goes 10, then -10, then 10.
                        if (conf.Fabricante == 1)
                        {
                            THelperLinq.TForEach(THelperLinq.TToList<SAIPAVTA>(sAFACT.IPAVTA), delegate (SAIPAVTA ipaVta)
                            {
                                ipaVta.Monto = -ipaVta.Monto;
                            });
                        }
                    }
                    tClassGeneric_DTO.Info.Traza("Envuelo el DTO para el Spooler. Lo retorno", _bDebug);
                    printJson.Fact = sAFACT;
                    printJson.Config = conf;
                    printJson.Conex_SAINT = "";
                    // The document is attached to the result only on this path. If the
                    // configuration read failed, an error status is returned instead.
                    tClassGeneric_DTO.Data.safact = sAFACT;
                }
                else
                {
                    tClassGeneric_DTO.Info.InternalServerError("(Simplit => Saint: configuracion del spooler no disponible", TTypeError.SAINT, "");
                }
            }
            catch (Exception ex)
            {
                // The exception message goes only to the trace; the status carries a fixed prefix.
                tClassGeneric_DTO.Info.Traza("Excepcion Simplit => Saint. " + ex.Message, _bDebug);
                tClassGeneric_DTO.Info.InternalServerError("(Simplit => Saint: ", TTypeError.SAINT, "");
            }
            return tClassGeneric_DTO;
        }

        /// <summary>
        /// Returns only a status. On success, that status is whatever PutTransaccion reports.
        /// </summary>
        public TInfoEstatus_DTO Facturacion_Electronica(string sKey, Sales sales, string numeroD)
        {
            TInfoEstatus_DTO tInfoEstatus_DTO = new TInfoEstatus_DTO();
            try
            {
                GarnoVio.Spooler.DTO.FE.CO.PrintJson printJson = new GarnoVio.Spooler.DTO.FE.CO.PrintJson();
                ConfigSpDAL configSpDAL = new ConfigSpDAL(sKey);
                // Configuration 16 holds the Colombian electronic-invoice settings.
                var data = configSpDAL.GetConfigSP(16, "", true).Result.Data;

                // If c or its colombia section is null, the credential reads below throw
                // NullReferenceException. The catch then reports it with the exception message.
                GarnoVio.PerSimplitPos.Model.ConfigSpModel.Conf c = THelperJson.TDeserializeObjectOrDefault<GarnoVio.PerSimplitPos.Model.ConfigSpModel.Conf>(data, false);
                printJson.Config = new GarnoVio.Spooler.DTO.FE.CO.TConf();
                printJson.Config.Empresa = c.colombia.userFE;
                printJson.Config.Pass = c.colombia.passFE;
                var factura1 = SimplitToSpoolerFE(sales, sKey, numeroD);
                // On failure the error status is set here, and the IsOK check below then skips
                // sending.
                if (factura1.Info.IsOK)
                {
                    printJson.Fact = factura1.Data;
                }
                else
                {
                    tInfoEstatus_DTO.InternalServerError($"SimplitToSpoolerFE => No me Encotro el Cliente por el numero de Rif {factura1.Mensaje}", TTypeError.SAINT, "");
                }
                if (tInfoEstatus_DTO.IsOK)
                {
                    printJson.Conex_SAINT = TFuncSP.GetStrCnxDB(sKey);
                    // The using block disposes the factory after its single transaction.
                    // PutTransaccion replaces the status object, so its result is what the caller
                    // sees.
                    using (GarnoVio.Spooler.FE.CO.TheFactory theFactory = new GarnoVio.Spooler.FE.CO.TheFactory())
                    {
                        tInfoEstatus_DTO = theFactory.PutTransaccion(printJson, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here use SAINT_Fact_Spooler, unlike the SAINT type used by the
                // conversion in SimplitToSpooler.
                tInfoEstatus_DTO.InternalServerError(ex.Message, TTypeError.SAINT_Fact_Spooler, "");
            }
            return tInfoEstatus_DTO;
        }

        /// <summary>
        /// This int constant is compared with decimal amounts and assigned to decimal fields
        /// through implicit conversion.
        /// </summary>
        private const int _Zero = 0;

        // Text report of the payment lines of the sale being converted.
        private readonly System.Text.StringBuilder sReportLines = new System.Text.StringBuilder();

        /// <summary>
        /// Appends one payment line, with a line terminator, to the shared report builder.
        /// </summary>
        private void AddReportLine(string sLine) => sReportLines.AppendLine(sLine);

        // Item fields arrive as text with a dot as decimal separator; an empty or invalid value reads as 0.
        private static decimal TParseDecimal(object value) =>
            decimal.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : 0m;

        /// <summary>
        /// Like TParseDecimal, this parses with the invariant culture and NumberStyles.Any, so
        /// 1,234.5 reads as 1234.5 and null or empty reads as 0.
        /// </summary>
        private static double TParseDouble(object value) =>
            double.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : 0d;

        /// <summary>
        /// This uses the default integer style under the current culture, so 3.5 or a value beyond
        /// the int range reads as 0.
        /// </summary>
        private static int TParseInt(object value) =>
            int.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), out var n) ? n : 0;

        /// <summary>
        /// A value outside the short range, such as 40000, fails TryParse and reads as 0, as does
        /// null, empty or a decimal value.
        /// </summary>
        private static short TParseShort(object value) =>
            short.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), out var n) ? n : (short)0;
    }
}
