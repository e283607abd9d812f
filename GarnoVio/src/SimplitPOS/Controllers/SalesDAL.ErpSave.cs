/*
 * Turns a SalesModel.Sales, its salesDetail lines and detItPag payments, into flat row lists
 * (invoice items, serial rows, payment rows or warehouse rows) and hands them, mostly serialized
 * with toJson, to CalvoTiaAPI to save invoices, transfers, reservations and changed sales. The
 * item builders number rows from a local counter advanced by TConstant.iCantReg per detail, copy
 * price and description fields, and take tax data from the first itemTax entry, falling back to a
 * blank code. The fSaveSa overloads choose between a JSON call and a long positional call from the
 * confSimplitPOS.SqlWay setting. The reference-document overload checks external records through
 * several BL lookups before building rows, reuses fMakeItemFac with the counter passed by ref, and
 * drops to the reduced overload when no reference is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoVio.SimplitPOS.Model;
using System.Data;
using GarnoVio.Package.LINQ;
using GarnoVio.PerSimplitPos.Model;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.Controllers;
using System.IO;
using GarnoVio.Spooler.DTO;
using GarnoVio.Project.BLL;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesDAL : TBase_GarnoVioProject
    {
        /// <summary>
        /// Builds invoice rows for the POS save. The SAFACT instance only holds the document number
        /// and type, which the serial rows copy. Details are numbered from cantReg, so three
        /// details get iCantReg, 2×iCantReg and 3×iCantReg.
        /// </summary>
        public ResultAdapter fSavePos(SalesModel.Sales psale)
        {
            int cantReg = 0;
            GarnoVio.Spooler.DTO.FE.CO.SAFACT fac = new GarnoVio.Spooler.DTO.FE.CO.SAFACT();
            fac.NumeroD = psale.numberD;
            fac.TipoFac = psale.salesType;
            List<SAITEMFAC> lsItemFac = new List<SAITEMFAC>();
            List<SASEPRFAC> lssasprefac = new List<SASEPRFAC>();
            psale.salesDetail.ForEach(c =>
            {
                SAITEMFAC itemfac = new SAITEMFAC();
                cantReg += TConstant.iCantReg; itemfac.NroLinea = cantReg;
                itemfac.EsServ = c.isServ;
                itemfac.CodItem = c.itemId;
                itemfac.Descrip1 = c.itemName;
                itemfac.Cantidad = c.qty;
                itemfac.Precio = c.price;
                itemfac.PriceO = c.priceO;
                itemfac.Descto = c.discount;
                itemfac.TotalItem = c.amount;
                itemfac.Descrip2 = c.descrip2 ?? "";
                itemfac.Descrip3 = c.descrip3 ?? "";
                itemfac.EsExento = c.isExempt;
                itemfac.NroLote = c.lotNumber;
                itemfac.DEsSeri = c.isSeri;
                itemfac.Numerod = psale.numberD; itemfac.TipoFac = psale.salesType;
                itemfac.existen = c.existen;
                // Tax fields come only from the first itemTax entry; any further entries are
                // ignored. Exempt lines (isExempt not 0) get a blank tax code and type 0, and
                // MtoTax is not set.
                if (c.isExempt == 0)
                {
                    // A null or empty itemTax makes the index throw; the catch then gives the same
                    // blank code and type 0 as an exempt line, and MtoTax stays unset.
                    try
                    {
                        itemfac.MtoTax = c.itemTax[0].taxAmount;
                        itemfac.CodTaxs = c.itemTax[0].taxsId;
                        itemfac.TipoIVA = c.itemTax[0].taxType;
                    }
                    catch (Exception e)
                    {
                        itemfac.CodTaxs = "";
                        itemfac.TipoIVA = 0;
                    }
                }
                else
                {
                    itemfac.CodTaxs = "";
                    itemfac.TipoIVA = 0;
                }

                itemfac.Refere = c.refere ?? "";
                itemfac.PuestoI = c.iSpot;

                lsItemFac.Add(itemfac);

                // A serialized line (isSeri 1) yields one SASEPRFAC per detSeri entry, each
                // sharing the item's NroLinea so the serials can be tied back to their line.
                if (c.isSeri == 1)
                {
                    c.detSeri.TForEach(cl =>
                    {
                        SASEPRFAC sasprefac = new SASEPRFAC();
                        sasprefac.CodItem = c.itemId;
                        sasprefac.NroLinea = itemfac.NroLinea;
                        sasprefac.CodUbic = c.storageId;
                        sasprefac.NroSerial = cl;
                        sasprefac.NumeroD = fac.NumeroD;
                        sasprefac.TipoFac = fac.TipoFac;
                        lssasprefac.Add(sasprefac);
                    });
                }
            });

            List<SAIPAVTA> lssaipavta = new List<SAIPAVTA>();
            psale.detItPag.ForEach(c =>
            {
                SAIPAVTA saipavta = new SAIPAVTA();
                saipavta.Monto = c.amount;
                saipavta.CodPago = c.id;
                saipavta.NroPag = 0;
                saipavta.CodTaxs = c.codTaxs;
                // Cash is detected by text: the payment id, upper-cased, must equal EFECTIVO, so
                // efectivo or Efectivo also count; any other id is non-cash.
                saipavta.isCash = c.id.ToString().ToUpper() == "EFECTIVO";
                lssaipavta.Add(saipavta);
            });

            // The payment number comes from the global configuration's iPag.liPag list rather than
            // from the request.
            TConf oConf = CalvoTiaAPI.gConf;
            lssaipavta.ForEach(cpay =>
            {
                iPagT ipag = new iPagT();
                try
                {
                    // Takes the first active entry whose CodIP matches the payment code; when the
                    // lookup throws, the catch sets Nro to 0.
                    ipag = oConf.iPag.liPag.TWhereIf(x => x.CodIP == cpay.CodPago && x.Active).TToList()[0];
                    cpay.NroPag = ipag.Nro;
                    cpay.DescripPag = ipag.Descrip;
                }
                catch
                {
                    ipag.Nro = 0;
                }
                // Final NroPag rule: a matched entry with Nro 3 gives 3; Nro 0 or less, or an
                // inactive entry, gives 1. A failed lookup therefore always ends at 1.
                cpay.NroPag = ipag.Nro <= 0 ? 1 : !ipag.Active ? 1 : ipag.Nro;
            });

            // Header, items, payments and serials go out as four JSON strings in one call, and its
            // ResultAdapter is returned unchanged.
            return CalvoTiaAPI.fSaveSaFac(psale.toJson(), lsItemFac.toJson(), lssaipavta.toJson(), lssasprefac.toJson());
        }

        /// <summary>
        /// Full invoice save. Configuration and local user are reloaded from the root through
        /// fGetDataConfFromRoot into local objects, and PathRoute and PathOut are set on the way.
        /// With pOption "T" the document number is left empty on item and serial rows; any other
        /// value, the default "F" included, keeps numberD.
        /// </summary>
        public ResultAdapter fSaveSa(Sales oSales,string pOption = "F")
        {
            TConf oConf = new TConf();
            LocalUser oUser = new LocalUser();
            PathRoute = Path.Combine(Directory.GetCurrentDirectory(), TConstant.pLog3Path);
            PathOut = TCF.fProperties(TConstant.pLog3Name, oConf.confLog3.Path, oConf.confLog3.Debug);
            CalvoTiaAPI.fGetDataConfFromRoot(ref oConf, ref oUser, GDatos.GKA1, PathOut);

            ResultAdapter result = new ResultAdapter();
            List<ITEMFAC> lsItemFac = new List<ITEMFAC>();
            List<SASEPRFAC> lsSaSerPervFac = new List<SASEPRFAC>();
            int cantReg = 0;
            oSales.salesDetail.ForEach(c =>
            {
                ITEMFAC itemfac = new ITEMFAC();
                cantReg += TConstant.iCantReg; itemfac.NROLNFAC = cantReg;

                itemfac.ESSER = c.isServ;
                itemfac.CODITEM = c.itemId;
                itemfac.DESCRIP1 = c.itemName;
                itemfac.CANTIDAD = c.qty;
                itemfac.PRECIO = c.price;
                itemfac.PRECIOO = c.priceO;
                itemfac.DESCTO = c.discount;
                itemfac.TOTITEM = c.amount;

                itemfac.DESCRIP2 = c.descrip2 ?? "";
                itemfac.DESCRIP3 = c.descrip3 ?? "";
                itemfac.ESEXENTO = c.isExempt;
                itemfac.NROLOTE = c.lotNumber;
                itemfac.DESERI = c.isSeri;
                // The blank number for option T applies to rows only; the header still goes out
                // with oSales.numberD in both calls below.
                itemfac.NUMEROD = pOption != "T"? oSales.numberD : string.Empty; itemfac.TIPOFAC = oSales.salesType;
                if (c.isExempt == 0)
                {
                    try
                    {
                        // Unlike the other builders, this one also copies the tax's amount and
                        // taxable base into MONTOIMP and TGRAVABLE.
                        itemfac.MTOTAX = c.itemTax[0].taxAmount;
                        itemfac.CODTAXS = c.itemTax[0].taxsId;
                        itemfac.TIPOIVA = c.itemTax[0].taxType;
                        itemfac.MONTOIMP = c.itemTax[0].amount;
                        itemfac.TGRAVABLE = c.itemTax[0].taxable;
                    }
                    catch (Exception e)
                    {
                        itemfac.CODTAXS = "";
                        itemfac.TIPOIVA = 0;
                    }
                }
                else
                {
                    itemfac.CODTAXS = "";
                    itemfac.TIPOIVA = 0;
                }

                itemfac.REFERE = c.refere ?? "";
                // NROLNFAC is overwritten here with the counter advanced once more, so the value
                // set at the top of the loop does not survive. With the counter at 0 and a step s,
                // the first item gets s+1 and the second 2s+2.
                itemfac.NROLNFAC = ++cantReg;
                itemfac.PUESTOI = c.iSpot;

                lsItemFac.Add(itemfac);

                itemfac = new ITEMFAC();

                if (c.isSeri == 1)
                {
                    // After this step cantItems equals detSeri.Count, so the loop below makes one
                    // serial row per entry. The adjusted count stays on the caller's detail
                    // object.
                    if (c.cantItems == 0 || c.cantItems != c.detSeri.Count)
                        c.cantItems = c.detSeri.Count;

                    for (int i = 0; c.cantItems > i; i++)
                    {
                        string ls = "",
                        Nroserial = "";
                        if (c.detSeri.Count > i)
                            ls = c.detSeri[i];
                        // An entry may carry extra text after a ### marker; only the part before
                        // the first marker is kept, so ABC###x becomes ABC. Entries without a
                        // marker are used whole.
                        if (ls.Contains("###"))
                            Nroserial = ls.Split("###")[0];
                        else
                            Nroserial = ls;

                        SASEPRFAC sasprefac = new SASEPRFAC();
                        sasprefac.CodItem = c.itemId;
                        // The serial row takes the local counter, so it carries the NROLNFAC
                        // just assigned above.
                        sasprefac.NroLinea = cantReg;
                        sasprefac.CodUbic = c.storageId;
                        sasprefac.NroSerial = Nroserial;
                        sasprefac.NumeroD = pOption != "T" ? oSales.numberD : string.Empty;
                        sasprefac.TipoFac = oSales.salesType;
                        // Serial rows on this path also carry the client id, which fSavePos does
                        // not set.
                        sasprefac.CODCLIENTE = oSales.cliId;
                        lsSaSerPervFac.Add(sasprefac);
                    }
                    
                }
            });

            List<SAIPAVTA> lssaipavta = new List<SAIPAVTA>();
            oSales.detItPag.ForEach(c =>
            {
                SAIPAVTA saipavta = new SAIPAVTA();
                saipavta.Monto = c.amount;
                saipavta.CodPago = c.id;
                // This path gives every payment the fixed TConstant.iCantPag instead of the
                // configuration lookup done in fSavePos.
                saipavta.NroPag = TConstant.iCantPag;
                saipavta.CodTaxs = c.codTaxs;
                saipavta.isCash = c.id.ToString().ToUpper() == "EFECTIVO";
                lssaipavta.Add(saipavta);
            });

            // SqlWay 2 sends the four JSON payloads; any other value uses the positional overload,
            // which flattens the header. Flags become 1 or 0, the date is formatted with
            // pDateProperty, and iPtjePV and pIvta are passed divided by 100. An empty nControl
            // makes the control number "00-" plus newNumber (123 gives 00-123) and the invoice
            // number numberD; otherwise nControl and newInvoiceNo are sent. A null nControl is not
            // equal to string.Empty, so it takes the second branch.
            return oConf.confSimplitPOS.SqlWay == 2 ? CalvoTiaAPI.fSaveSaFac(oSales.toJson(), lsItemFac.toJson(), lssaipavta.toJson(), lsSaSerPervFac.toJson()) :
                   CalvoTiaAPI.fSaveSaFac(oSales.numberD, oSales.numberC, oSales.salesType, oSales.iSpot, oSales.idS, oSales.ibloq, oSales.cliId, oSales.yasumed ? 1 : 0, oSales.saleDate.ToString(TConstant.pDateProperty), oSales.totalAmount, oSales.totalSales, oSales.iPtjePV / 100, oSales.pIvta / 100, oSales.iPVta, oSales.iIVTA, oSales.iDESCTGEN, oSales.iDESCPProm, oSales.itemCouNum, lsItemFac.toJson(), lssaipavta.toJson(), lsSaSerPervFac.toJson(), oSales.descrip1, oSales.descrip2, oSales.converted ? 1 : 0, oSales.newNumber, oSales.nControl == string.Empty ? "00-" + oSales.newNumber : oSales.nControl, oSales.nControl == string.Empty ? oSales.numberD : oSales.newInvoiceNo, oSales.occasional, oSales.cName, oSales.cPhone, oSales.cEmail, oSales.cAddress, oSales.cContact);
        }

        /// <summary>
        /// Reduced save: item rows carry only their line number, so item data beyond that is not
        /// sent on this path.
        /// </summary>
        public ResultAdapter fSaveSa(Sales oSales)
        {
            ResultAdapter result = new ResultAdapter();
            List<ITEMFAC> lsItemFac = new List<ITEMFAC>();
            // Only the running counter is used here, so with three details the rows carry line
            // numbers iCantReg, 2×iCantReg and 3×iCantReg.
            int cantReg = 0;
            oSales.salesDetail.ForEach(c =>
            {
                ITEMFAC itemfac = new ITEMFAC();
                cantReg += TConstant.iCantReg; itemfac.NROLNFAC = cantReg;

                lsItemFac.Add(itemfac);
            });


            List<SAIPAVTA> lssaipavta = new List<SAIPAVTA>();
            // Payments are mapped as in the full save: fixed iCantPag, tax code copied and cash
            // flagged by the EFECTIVO text.
            oSales.detItPag.ForEach(c =>
            {
                SAIPAVTA saipavta = new SAIPAVTA();
                saipavta.Monto = c.amount;
                saipavta.CodPago = c.id;
                saipavta.NroPag = TConstant.iCantPag;
                saipavta.CodTaxs = c.codTaxs;
                saipavta.isCash = c.id.ToString().ToUpper() == "EFECTIVO";
                lssaipavta.Add(saipavta);
            });

            // The transport choice reads the global CalvoTiaAPI.gConf and compares it with
            // TConstant.iWayWS, unlike the full save, which reads a freshly loaded configuration.
            // Neither call here carries serial rows.
            if (CalvoTiaAPI.gConf.confSimplitPOS.SqlWay == TConstant.iWayWS)
            {
                return CalvoTiaAPI.fSaveSaFac(oSales.toJson(), lsItemFac.toJson(), lssaipavta.toJson());
            }
            else
            {
                // Same positional mapping as the full save, including the nControl rule, but
                // without the serial list.
                result = CalvoTiaAPI.fSaveSaFac(oSales.numberD, oSales.numberC, oSales.salesType, oSales.iSpot, oSales.idS, oSales.ibloq, oSales.cliId, oSales.yasumed ? 1 : 0, oSales.saleDate.ToString(TConstant.pDateProperty), oSales.totalAmount, oSales.totalSales, oSales.iPtjePV / 100, oSales.pIvta / 100, oSales.iPVta, oSales.iIVTA, oSales.iDESCTGEN, oSales.iDESCPProm, oSales.itemCouNum, lsItemFac.toJson(), lssaipavta.toJson(), oSales.descrip1, oSales.descrip2, oSales.converted ? 1 : 0, oSales.newNumber, oSales.nControl == string.Empty ? "00-" + oSales.newNumber : oSales.nControl, oSales.nControl == string.Empty ? oSales.numberD : oSales.newInvoiceNo, oSales.occasional, oSales.cName, oSales.cPhone, oSales.cEmail, oSales.cAddress, oSales.cContact);
                return result;
            }
        }

        /// <summary>
        /// Save tied to a reference document. With a non-empty nHReference it picks one of three
        /// checks: a transfer code on the first detail leads to credit-note checks, a saDoc with
        /// non-zero valDoc together with onlyQuotation leads to a sales-document check, and
        /// otherwise the reference is looked up as an invplaca record. Failed checks do not stop
        /// the save: they add ITEMFAC rows whose first condSeri entry has status false and a
        /// message, and those rows are sent with the rest.
        /// </summary>
        public ResultAdapter fSaveSa(SalesModel.Sales oSales, bool onlyQuotation)
        {
            // A null or empty nHReference skips all checks and delegates to the reduced overload.
            if (oSales.nHReference != string.Empty && oSales.nHReference != null)
            {
                SalesDAL sale = new SalesDAL();
                ResultAdapter result = new ResultAdapter();
                List<ITEMFAC> lsItemFac = new List<ITEMFAC>();
                int cantReg = 0;
                bool CreditNote = false;
                // The document code is saDoc.codigo, or the first detail's nPreDoc when there is
                // no saDoc. This line and the next test read the first detail, so salesDetail must
                // hold at least one entry.
                var lsd = oSales.saDoc == null ? oSales.salesDetail.FirstOrDefault().nPreDoc : oSales.saDoc.codigo;
                if (oSales.salesDetail.FirstOrDefault().codTrans != null && oSales.salesDetail.FirstOrDefault().codTrans != string.Empty)
                {
                    // Looks up the transfer document for the branch. A result of 1 means it was
                    // found; anything else ends in the NO EXISTE COD TRANS rows.
                    result = new alm110_BL().GetDatos(string.Empty, new List<alm110>(), string.Empty, oSales.branchId, lsd);
                    if (result.result == 1)
                    {
                        // A Signo of 0 in the first row marks a credit note; any other sign falls
                        // to the branch that asks the user for one.
                        CreditNote = result.dataSet.Tables[0].Rows[0]["Signo"].toInt() == 0 ? true : false;
                        if (CreditNote)
                        {
                            //Buscar el numeros de documentos
                            var NumeroD = result.dataSet.Tables[0].Rows[0]["nroDocOrig"];
                            // Follows the chain: nroDocOrig is resolved through SQ014 with sucDesp
                            // into a numeroD, and the serial rows of that document are then read
                            // with SasaprefacBL.
                            result = new SQ014_BL().GetDatos(string.Empty, new List<sq014>(), string.Empty, oSales.sucDesp, NumeroD.toStr());
                            NumeroD = result.dataSet.Tables[0].Rows[0]["numeroD"];

                            result = new SasaprefacBL().GetDatos(string.Empty, new List<sasaprefac>(), string.Empty, NumeroD.toStr());
                            if (result.result.toInt() == 1)
                            {
                                oSales.salesDetail.ForEach(c =>
                                {
                                    // Only serialized details are handled here; a detail with
                                    // isSeri 0 gets no item row on this path.
                                    if (c.isSeri != 0)
                                    {
                                        // Serial rows are narrowed to this item and then to the
                                        // original document, and the matches with the detail's own
                                        // serial are counted.
                                        var d = (from DataRow dr in result.dataSet.Tables[0].Rows
                                                 where dr["codItem"].toStr() == c.itemId
                                                 select dr).ToList();
                                        var d2 = d.Where(dr => dr["numeroD"].toStr() == NumeroD.toStr()).Select(dr => dr["nroSerial"]);
                                        if (d2 != null)
                                        {
                                            var i = d2.Where(dr => dr.toStr() == c.serial).ToList();
                                            if (i.Count > 0)
                                            {
                                                // The serial must appear at least qty times in the
                                                // reference: one match with qty 1 builds the row,
                                                // while one match with qty 2 adds the quantity error
                                                // row instead.
                                                if (i.Count >= c.qty)
                                                {
                                                    ITEMFAC itemfac = new ITEMFAC();
                                                    cantReg += TConstant.iCantReg; itemfac.NROLNFAC = cantReg;
                                                    itemfac.ESSER = c.isServ;
                                                    itemfac.CODITEM = c.itemId;
                                                    itemfac.DESCRIP1 = c.itemName;
                                                    itemfac.CANTIDAD = c.qty;
                                                    itemfac.PRECIO = c.price;
                                                    itemfac.PRECIOO = c.priceO;
                                                    itemfac.DESCTO = c.discount;
                                                    itemfac.TOTITEM = c.amount;
                                                    itemfac.DESCRIP2 = c.descrip2 ?? "";
                                                    itemfac.DESCRIP3 = c.descrip3 ?? "";
                                                    itemfac.ESEXENTO = c.isExempt;
                                                    itemfac.NROLOTE = c.lotNumber;
                                                    // DESERI takes cantItems when it is set, else the
                                                    // isSeri flag.
                                                    itemfac.DESERI = c.cantItems == 0 ? c.isSeri : c.cantItems;
                                                    itemfac.NUMEROD = oSales.numberD; itemfac.TIPOFAC = oSales.salesType;
                                                    if (c.isExempt == 0)
                                                    {
                                                        try
                                                        {
                                                            itemfac.MTOTAX = c.itemTax[0].taxAmount;
                                                            itemfac.CODTAXS = c.itemTax[0].taxsId;
                                                            itemfac.TIPOIVA = c.itemTax[0].taxType;
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            // On this path a missing tax falls back to code IVAG
                                                            // with type 2, not to the blank code used by the
                                                            // other builders.
                                                            itemfac.CODTAXS = "IVAG";
                                                            itemfac.TIPOIVA = 2;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        itemfac.CODTAXS = "";
                                                        itemfac.TIPOIVA = 0;
                                                    }

                                                    itemfac.REFERE = c.refere ?? "";
                                                    itemfac.PUESTOI = c.iSpot;

                                                    lsItemFac.Add(itemfac);
                                                }
                                                else
                                                {
                                                    ITEMFAC itemfac = new ITEMFAC();
                                                    // Error rows carry only the message and status in
                                                    // their first condSeri entry; no item code or line
                                                    // number is set and the counter does not move.
                                                    itemfac.condSeri[0].mensaj = "CANTIDAD DE ARTICULOS ES MAYOR A LA DEL DOCUMENTO REFERENCIA";
                                                    itemfac.condSeri[0].status = false;
                                                    lsItemFac.Add(itemfac);
                                                }
                                            }
                                            else
                                            {
                                                ITEMFAC itemfac = new ITEMFAC();
                                                itemfac.condSeri[0].mensaj = "EL NRO SERIAL INGRESADO NO SE ENCUENTRA EN EL DOCUMENTO REFERENCIA";
                                                itemfac.condSeri[0].status = false;
                                                lsItemFac.Add(itemfac);
                                            }
                                        }
                                    }
                                });
                            }
                        }
                        else
                        {
                            // These messages are set on result, but the value returned at the end
                            // comes from fSaveSaFac, so the caller sees them only through the
                            // error rows built below.
                            result.result = 0;
                            result.mensaje = "DEBE UTILIZAR UNA NOTA DE CREDITO";
                            result.lErrores.Add(new ErrorAdapter { message = "DEBE UTILIZAR UNA NOTA DE CREDITO" });

                            oSales.salesDetail.ForEach(c =>
                            {
                                ITEMFAC itemfac = new ITEMFAC();
                                itemfac.condSeri[0].mensaj = "DEBE UTILIZAR UNA NOTA DE CREDITO";
                                itemfac.condSeri[0].status = false;
                                lsItemFac.Add(itemfac);
                            });
                        }
                    }
                    else
                    {
                        result.result = 0;
                        result.mensaje = "NO EXISTE COD TRANS";

                        oSales.salesDetail.ForEach(c =>
                        {
                            ITEMFAC itemfac = new ITEMFAC();
                            itemfac.condSeri[0].mensaj = "NO EXISTE COD TRANS";
                            itemfac.condSeri[0].status = false;
                            lsItemFac.Add(itemfac);
                        });
                    }
                }
                else if (oSales.saDoc != null && oSales.saDoc.valDoc != 0 && onlyQuotation)
                {
                    #region Relacion de Documentos de ventas

                    // Checks the sales document by its numeric type valDoc, cast to int, and its
                    // code.
                    result = new sadocumsaBL().GetDatos(string.Empty, new List<sadocumsa>(), string.Empty, ((int)oSales.saDoc.valDoc).toStr(), oSales.saDoc.codigo);
                    if (result.result.toInt() == 1)
                    {
                        oSales.salesDetail.ForEach(c =>
                        {
                            // Each detail is checked for existence, and a first-column value of 1
                            // marks a known item. result is replaced on every iteration. If the
                            // lookup itself does not return 1, the detail adds no row at all.
                            result = new iItemBL().GetDatos(string.Empty, new List<iitem>(), c.itemId);
                            if (result.result.toInt() == 1)
                            {
                                if (result.dataSet.Tables[0].Rows[0][0].toInt() == 1)
                                {
                                    // fMakeItemFac advances cantReg through ref, so line numbers
                                    // keep climbing across details. cantItems is set after the row
                                    // is built and so does not reach it.
                                    ITEMFAC itemfac = sale.fMakeItemFac(ref cantReg, c, oSales);
                                    c.cantItems = c.detSeri.Count;
                                    lsItemFac.Add(itemfac);
                                }
                                else
                                {
                                    result.lErrores.Add(new ErrorAdapter { message = "EL CODIGO DE ITEM :" + c.itemId + " NO EXISTE EN EL SISTEMA" });
                                    result.result = 0;
                                    ITEMFAC itemfac = new ITEMFAC();
                                    itemfac.condSeri[0].mensaj = "EL CODIGO DE ITEM : " + c.itemId + " NO EXISTE EN EL SISTEMA";
                                    itemfac.condSeri[0].status = false;
                                    lsItemFac.Add(itemfac);
                                    // return leaves only the lambda; ForEach goes on with the next
                                    // detail.
                                    return;
                                }
                            }
                        });
                    }
                    else
                    {
                        result.lErrores.Add(new ErrorAdapter { message = "NO EXISTE LA SERIE INDICADA EN EL SISTEMA" });
                        result.result = 0;
                        oSales.salesDetail.ForEach(c =>
                        {
                            ITEMFAC itemfac = new ITEMFAC();
                            itemfac.condSeri[0].mensaj = "NO EXISTE LA SERIE INDICADA EN EL SISTEMA";
                            itemfac.condSeri[0].status = false;
                            lsItemFac.Add(itemfac);
                        });
                    }
                    #endregion
                }
                else
                {
                    #region Relacion de Documentos de Invplaca

                    // Same per-item checks as the sales-document branch, after confirming that
                    // nHReference exists as an invplaca record.
                    result = new invplacaBL().GetDatos(string.Empty, new List<invplaca>(), string.Empty, oSales.nHReference);
                    if(result.result.toInt() == 1)
                    {
                        oSales.salesDetail.ForEach(c =>
                        {
                            result = new iItemBL().GetDatos(string.Empty, new List<iitem>(),c.itemId);
                            if (result.result.toInt() == 1)
                            {
                                if (result.dataSet.Tables[0].Rows[0][0].toInt() == 1)
                                {
                                    ITEMFAC itemfac = sale.fMakeItemFac(ref cantReg, c, oSales);
                                    c.cantItems = c.detSeri.Count;
                                    lsItemFac.Add(itemfac);
                                }
                                else
                                {
                                    result.lErrores.Add(new ErrorAdapter { message = "EL CODIGO DE ITEM :" + c.itemId + " NO EXISTE EN EL SISTEMA" });
                                    result.result = 0;
                                    ITEMFAC itemfac = new ITEMFAC();
                                    itemfac.condSeri[0].mensaj = "EL CODIGO DE ITEM : " + c.itemId + " NO EXISTE EN EL SISTEMA";
                                    itemfac.condSeri[0].status = false;
                                    lsItemFac.Add(itemfac);
                                    return;
                                }
                            }
                        });
                    }
                    else
                    {
                        result.lErrores.Add(new ErrorAdapter { message = "NO EXISTE LA SERIE INDICADA EN EL SISTEMA" });
                        result.result = 0;
                        oSales.salesDetail.ForEach(c =>
                        {
                            ITEMFAC itemfac = new ITEMFAC();
                            itemfac.condSeri[0].mensaj = "NO EXISTE LA SERIE INDICADA EN EL SISTEMA";
                            itemfac.condSeri[0].status = false;
                            lsItemFac.Add(itemfac);
                        });
                    }
                    #endregion
                }

                // Payment rows are built the same way for all three branches.
                List<SAIPAVTA> lssaipavta = new List<SAIPAVTA>();
                oSales.detItPag.ForEach(c =>
                {
                    SAIPAVTA saipavta = new SAIPAVTA();
                    saipavta.Monto = c.amount;
                    saipavta.CodPago = c.id;
                    saipavta.NroPag = TConstant.iCantPag;
                    saipavta.CodTaxs = c.codTaxs;
                    saipavta.isCash = c.id.ToString().ToUpper() == "EFECTIVO";
                    lssaipavta.Add(saipavta);
                });

                // As in the reduced save, gConf decides between the JSON call and the positional
                // call. Neither sends serial rows, and the returned ResultAdapter replaces the one
                // built during the checks.
                if (CalvoTiaAPI.gConf.confSimplitPOS.SqlWay == TConstant.iWayWS)
                {
                    return CalvoTiaAPI.fSaveSaFac(oSales.toJson(), lsItemFac.toJson(), lssaipavta.toJson());
                }
                else
                {
                    result = CalvoTiaAPI.fSaveSaFac(oSales.numberD, oSales.numberC, oSales.salesType, oSales.iSpot, oSales.idS, oSales.ibloq, oSales.cliId, oSales.yasumed ? 1 : 0, oSales.saleDate.ToString(TConstant.pDateProperty), oSales.totalAmount, oSales.totalSales, oSales.iPtjePV / 100, oSales.pIvta / 100, oSales.iPVta, oSales.iIVTA, oSales.iDESCTGEN, oSales.iDESCPProm, oSales.itemCouNum, lsItemFac.toJson(), lssaipavta.toJson(), oSales.descrip1, oSales.descrip2, oSales.converted ? 1 : 0, oSales.newNumber, oSales.nControl == string.Empty ? "00-" + oSales.newNumber : oSales.nControl, oSales.nControl == string.Empty ? oSales.numberD : oSales.newInvoiceNo, oSales.occasional, oSales.cName, oSales.cPhone, oSales.cEmail, oSales.cAddress, oSales.cContact);
                    return result;
                }
            }
            else
            {
                return fSaveSa(oSales);
            }
        }

        /// <summary>
        /// Envío de mensajes a la tabla de Mensajería para el área de PostVenta.
        /// </summary>
        public ResultAdapter fSaveMsgPostVenta(string pcliId, string pcliName)
        {
            // Passes the client id and name straight to CalvoTiaAPI and returns its result.
            return CalvoTiaAPI.fSaveMsgPostVenta(pcliId, pcliName);
        }

        #region Traslado rápido

        /// <summary>
        /// Builds transfer rows. Tax comes from taxTCode and taxType on the detail rather than from
        /// itemTax, and every row is typed F.
        /// </summary>
        public ResultAdapter fPutTrans(Sales psale)
        {
            List<ITEMTRANS> lsItemTrans = new List<ITEMTRANS>();
            int cantReg = 0;
            psale.salesDetail.ForEach(c =>
            {
                ITEMTRANS itemFN = new ITEMTRANS();
                cantReg += TConstant.iCantReg; itemFN.NROLINEA = cantReg;
                itemFN.ESSERV = c.isServ;
                itemFN.CODITEM = c.itemId;
                itemFN.DESCRIP1 = c.itemName;
                itemFN.CANTIDAD = c.qty;
                itemFN.PRECIO = c.price;
                itemFN.PRECIOO = c.priceO;
                itemFN.DESCTO = c.discount;
                itemFN.TOTITEM = c.amount;
                itemFN.CODTAXS = c.taxTCode ?? ""; itemFN.TPIMP = c.taxType;
                itemFN.DESCRIP2 = c.descrip2 ?? "";
                itemFN.DESCRIP3 = c.descrip3 ?? "";
                itemFN.ESEXENTO = c.isExempt;
                itemFN.NROLOTE = c.lotNumber;
                itemFN.DESERI = c.isSeri;
                itemFN.NUMEROD = psale.numberD;
                itemFN.TIPODOC = "F";
                itemFN.REFERE = c.refere ?? "";
                itemFN.PUESTOI = c.iSpot;
                itemFN.NROLINRET = c.nroLinRet;
                itemFN.CANTIDADREC = c.cantidadRet;

                // A row is kept only when the SQ016 lookup for the serial, document number and
                // item returns TConstant.iYesI. The counter has already advanced, so skipped
                // details leave gaps: with three details and the second rejected, the rows carry
                // lines s and 3s for a step s. The BL object is disposed after each detail.
                using (SQ016_BL SQ016_BL = new SQ016_BL())
                    if (TConstant.iYesI == SQ016_BL.GetOne("CODITEM,ISERIAL", "WHERE NROD = @nroD AND ISERIAL = @iSeri AND CODITEM=@cCode", c.serial, psale.numberD, c.itemId).toInt())
                        lsItemTrans.Add(itemFN);

                itemFN = new ITEMTRANS();
            });

            // Only the sale and the kept rows are sent.
            return CalvoTiaAPI.fPutTrans(psale.toJson(), lsItemTrans.toJson());
        }

        #endregion

        #region Reservado para Pre Cobro

        /// <summary>
        /// Builds a reservation for later collection, with one SQ017 row per detail plus an SQ013
        /// header, sent through fPutSQ. The document code comes from the PREV to FAC relation for
        /// the branch, or is empty when that call returns null.
        /// </summary>
        public ResultAdapter fPutReserv(SalesModel.Sales psale)
        {
            var lsItemFac = new List<SQ017>();
            List<SQ017> lsItemFac1 = new List<SQ017>();
            SQ013 SQ013 = new SQ013();
            SQ014 SQ014 = new SQ014();
            string piCodDoc = CalvoTiaAPI.fGetRelations("PREV", "FAC", psale.branchId, 2) ?? string.Empty;
            int cantReg = 0;

            psale.salesDetail.ForEach(c =>
            {
                SQ017 itemFN = new SQ017();
                // Quantities sent, cancelled, entered and adjusted start at zero, unit cost is
                // zero, and the original price equals the current price.
                cantReg += TConstant.iCantReg; itemFN.NROLINEA = cantReg;
                itemFN.codigo = psale.numberD;
                itemFN.codItem = c.itemId;
                itemFN.precio = c.price;
                itemFN.cantidad = c.qty;
                itemFN.total = c.amount;
                itemFN.precioO = c.priceO;
                itemFN.cantEnviada = 0;
                itemFN.codDoc = piCodDoc;
                itemFN.cantAnulada = 0;
                itemFN.precioOrig = c.price;
                itemFN.cantIngresada = 0;
                itemFN.cantAjuste = 0;
                itemFN.cosUnit = 0;
                lsItemFac.Add(itemFN);

                itemFN = new SQ017();
                itemFN.NROLINEA = cantReg;

                // Serialized details have cantItems aligned with detSeri.Count on the caller's
                // object before the sale is serialized below.
                if (c.isSeri == 1)
                {
                    if (c.cantItems == 0 || c.cantItems != c.detSeri.Count)
                        c.cantItems = c.detSeri.Count;
                }
            });
            // The header holds the total, descrip3 as its observation, and fixed rProva and kFlex1
            // values. The fourth argument is null and lsItemFac1 is sent as an empty list.
            SQ013.monto = psale.totalAmount;
            SQ013.oBS = psale.descrip3;
            SQ013.rProva = " ";
            SQ013.kFlex1 = "00";
            return CalvoTiaAPI.fPutSQ(psale.toJson(), SQ013.toJson(), lsItemFac.toJson(),null, lsItemFac1.toJson());
        }
        #endregion

        /// <summary>
        /// Rebuilds a sale for CalvoTiaAPI.fMutathSales. Payment rows here carry only amount, code
        /// and iCantPag, with no tax code or cash flag. Line numbers step by one per detail, not by
        /// iCantReg.
        /// </summary>
        public ResultAdapter fMutathSales(Sales pSales)
        {
            List<ITEMFAC> lsitem = new List<ITEMFAC>();
            List<SAIPAVTA> lspay = new List<SAIPAVTA>();
            List<string> lserial = new List<string>();
            lspay = pSales.detItPag.ConvertAll(cdetpay =>
            {
                return new SAIPAVTA
                {
                    Monto = cdetpay.amount,
                    CodPago = cdetpay.id,
                    NroPag = TConstant.iCantPag,
                };
            });

            int itemLine = 0;

            var rs = new List<SasaprefacM>();
            pSales.salesDetail.ForEach(citem =>
            {
                itemLine++;

                // A zero quantity becomes 1 on the caller's detail object as well as on the row.
                if (citem.qty == 0)
                    citem.qty = 1;

                #region Productos

                if (!citem.isServ)
                {
                    ITEMFAC titem = new ITEMFAC();
                    titem.ESSER = citem.isServ;
                    titem.CODITEM = citem.itemId;
                    titem.DESCRIP1 = citem.itemName;
                    titem.CANTIDAD = citem.qty;
                    titem.PRECIO = citem.price;
                    titem.PRECIOO = citem.priceO;
                    titem.DESCTO = citem.discount;
                    titem.TOTITEM = citem.amount;
                    titem.DESCRIP2 = citem.descrip2 ?? string.Empty;
                    titem.DESCRIP3 = citem.descrip3 ?? string.Empty;
                    titem.ESEXENTO = citem.isExempt;
                    titem.NROLOTE = citem.lotNumber;
                    titem.DESERI = citem.isSeri;
                    titem.NUMEROD = pSales.numberD;
                    titem.TIPOFAC = pSales.salesType;
                    titem.CODTAXS = citem.taxTCode ?? string.Empty;
                    titem.MTOTAX = citem.taxIva;
                    titem.TPIMP = citem.taxType;
                    titem.REFERE = citem.refere ?? string.Empty;
                    titem.PUESTOI = citem.iSpot;
                    titem.NROLNFAC = itemLine;
                    lsitem.Add(titem);

                    #region Serial

                    if (citem.isSeri == 1)
                    {
                        itemLine++;

                        citem.detSeri.ForEach(cdetser =>
                        {

                            rs.Add(new SasaprefacM
                            {
                                CODITEM = citem.itemId,
                                CODUBIC = citem.storageId,
                                NROLINEA = itemLine,
                                NROSERIAL = cdetser,
                                NUMERODOCUMENTO = pSales.numberD,
                                TIPOFACTURA = pSales.salesType,
                                CODCLIENTE = pSales.cliId
                            });
                        });
                    }

                    #endregion
                }

                #endregion

                #region Servicios

                else
                {
                    // Service rows are built the same way as product rows but never produce serial
                    // rows, whatever isSeri holds.
                    ITEMFAC titem = new ITEMFAC();
                    titem.ESSER = citem.isServ;
                    titem.CODITEM = citem.itemId;
                    titem.DESCRIP1 = citem.itemName;
                    titem.CANTIDAD = citem.qty;
                    titem.PRECIO = citem.price;
                    titem.PRECIOO = citem.priceO;
                    titem.DESCTO = citem.discount;
                    titem.TOTITEM = citem.amount;
                    titem.DESCRIP2 = citem.descrip2 ?? string.Empty;
                    titem.DESCRIP3 = citem.descrip3 ?? string.Empty;
                    titem.ESEXENTO = citem.isExempt;
                    titem.NROLOTE = citem.lotNumber;
                    titem.DESERI = citem.isSeri;
                    titem.NUMEROD = pSales.numberD;
                    titem.TIPOFAC = pSales.salesType;
                    titem.CODTAXS = citem.taxTCode ?? string.Empty;
                    titem.MTOTAX = citem.taxIva;
                    titem.TPIMP = citem.taxType;
                    titem.REFERE = citem.refere ?? string.Empty;
                    titem.PUESTOI = citem.iSpot;
                    titem.NROLNFAC = itemLine;
                    lsitem.Add(titem);
                }

                #endregion
            });

            // Ready-made salesItem rows are appended after the generated ones without renumbering.
            pSales.salesItem.ForEach(citem =>
            {
                lsitem.Add(citem);
            });

            // salesPayment entries are added to detItPag after lspay was built, so they are not in
            // lspay; they change only the sale object sent as the first argument.
            pSales.salesPayment.ForEach(cpay =>
            {
                pSales.detItPag.Add(cpay);
            });

            return CalvoTiaAPI.fMutathSales(pSales.toJson(),
                                                                                  lsitem.toJson(),
                                                                                  lspay.toJson(),
                                                                                  rs.toJson());
        }

        /// <summary>
        /// Saves a reservation with the given reference. Warehouse rows take each detail's own
        /// lineNum, cantAjuste equals the quantity, the total is totalOriginal and the document
        /// code is the sale type.
        /// </summary>
        public ResultAdapter fSaveReservation(Sales psale,string pReference)
        {
            List<SQ017> lsItemWh = new List<SQ017>();

            psale.salesDetail.ForEach(cProd =>
            {
                lsItemWh.Add(new SQ017
                {
                    codigo = psale.numberD,
                    NROLINEA = cProd.lineNum,
                    codItem = cProd.itemId,
                    cantidad = cProd.qty,
                    cantAjuste = cProd.qty,
                    total = cProd.totalOriginal,
                    precio = cProd.price,
                    precioO = cProd.priceO,
                    precioOrig = cProd.price,
                    cantIngresada = 0,
                    cantEnviada = 0,
                    cosUnit = 0,
                    codDoc = psale.salesType,
                    cantAnulada = 0
                });

            });

            // If iPtjePV holds a fraction, the int cast drops it, so 12.5 is sent as 12. The
            // observation text is fixed, two contact fields go empty, and the last payload is an
            // empty string serialized.
            return CalvoTiaAPI.fSaveReservation(psale.numberD, psale.cliId, psale.branchId, psale.saleDate, psale.iSpot,
                psale.totalAmount, psale.totalSales, psale.iPVta, psale.iIVTA, (int)psale.iPtjePV, psale.ibloq, psale.idS,
                pReference, psale.descrip1, psale.descrip2, "SE RESERVO POR MOVIL", psale.occasional, psale.cName, "", "", lsItemWh.toJson(),
                "".toJson());
        }

        /// <summary>
        /// Same as the other reservation overload, with an empty reference.
        /// </summary>
        public ResultAdapter fSaveReservation(Sales psale)
        {
            List<SQ017> lsItemWh = new List<SQ017>();

            psale.salesDetail.ForEach(cProd =>
            {
                lsItemWh.Add(new SQ017
                {
                    codigo = psale.numberD,
                    NROLINEA = cProd.lineNum,
                    codItem = cProd.itemId,
                    cantidad = cProd.qty,
                    cantAjuste = cProd.qty,
                    total = cProd.totalOriginal,
                    precio = cProd.price,
                    precioO = cProd.priceO,
                    precioOrig = cProd.price,
                    cantIngresada = 0,
                    cantEnviada = 0,
                    cosUnit = 0,
                    codDoc = psale.salesType,
                    cantAnulada = 0
                });

            });

            return CalvoTiaAPI.fSaveReservation(psale.numberD, psale.cliId, psale.branchId, psale.saleDate, psale.iSpot,
                psale.totalAmount, psale.totalSales, psale.iPVta, psale.iIVTA, (int)psale.iPtjePV, psale.ibloq, psale.idS,
                string.Empty, psale.descrip1, psale.descrip2, "SE RESERVO POR MOVIL", psale.occasional, psale.cName, "", "", lsItemWh.toJson(),
                "".toJson());
        }

        #region Métodos de Apoyo

        /// <summary>
        /// Shared item builder for the reference checks. The caller's counter is advanced by
        /// iCantReg through ref and becomes NROLNFAC, so from 0 with step s the first call returns
        /// line s and the caller then holds s. Unlike the full save, it sets no MONTOIMP or
        /// TGRAVABLE.
        /// </summary>
        ITEMFAC fMakeItemFac(ref int cantReg, SalesDetail pDet,Sales pSales)
        {
            ITEMFAC itemfac = new ITEMFAC();
            cantReg += TConstant.iCantReg; 
            itemfac.ESSER = pDet.isServ;
            itemfac.CODITEM = pDet.itemId;
            itemfac.DESCRIP1 = pDet.itemName;
            itemfac.CANTIDAD = pDet.qty;
            itemfac.PRECIO = pDet.price;
            itemfac.PRECIOO = pDet.priceO;
            itemfac.DESCTO = pDet.discount;
            itemfac.TOTITEM = pDet.amount;
            itemfac.DESCRIP2 = pDet.descrip2 ?? "";
            itemfac.DESCRIP3 = pDet.descrip3 ?? "";
            itemfac.ESEXENTO = pDet.isExempt;
            itemfac.NROLOTE = pDet.lotNumber;
            itemfac.DESERI = pDet.isSeri;
            itemfac.NUMEROD = pSales.numberD; itemfac.TIPOFAC = pSales.salesType;
            // Tax comes from the first itemTax entry; an exempt detail, or an index that throws,
            // gets a blank code and type 0.
            if (pDet.isExempt == 0)
            {
                try
                {
                    itemfac.MTOTAX = pDet.itemTax[0].taxAmount;
                    itemfac.CODTAXS = pDet.itemTax[0].taxsId;
                    itemfac.TIPOIVA = pDet.itemTax[0].taxType;
                }
                catch (Exception e)
                {
                    itemfac.CODTAXS = "";
                    itemfac.TIPOIVA = 0;
                }
            }
            else
            {
                itemfac.CODTAXS = "";
                itemfac.TIPOIVA = 0;
            }

            itemfac.REFERE = pDet.refere ?? "";
            itemfac.PUESTOI = pDet.iSpot;
            itemfac.NROLNFAC = cantReg;

            return itemfac;
        }
        #endregion
    }
}
