/*
 * Turns a point-of-sale sale into a SAFACT electronic-invoice document for the spooler. It copies
 * the header, line and payment fields from the sale, then adds values read from SQL Server: the
 * unique number, the client's extra data, the fiscal ID, the invoice taxes and a correlative
 * record. Credit notes also get the tax-authority response of the invoice they refer to. Each
 * query template is filled by replacing numbered placeholders with values escaped by SqlText, and
 * most lookups check the base class's shared IsOK flag. A failed check returns the result with an
 * internal-server-error status and without Data.
 */
using System;
using System.Collections.Generic;
using GarnoVio.Spooler.DTO;
using GarnoVio.Spooler.DTO.FE.CO;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using GarnoVio.Project.BLL;
using GarnoVio.SimplitPOS.Controllers;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.Query;
using SAFACT = GarnoVio.Spooler.DTO.FE.CO.SAFACT;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesDAL : TBase_GarnoVioProject
    {
        #region Simplit To Spooler FE
        /// <summary>
        /// Returns a result whose Info carries the status and trace entries; Data holds the
        /// finished SAFACT only when every step before the end succeeds.
        /// </summary>
        public TClassGeneric_DTO<TInfoEstatus_DTO, SAFACT> SimplitToSpoolerFE(Sales simplitSale, string sKey, string numeroD)
        {
            var oResult = new TClassGeneric_DTO<TInfoEstatus_DTO, SAFACT>();
            var oSAFACT = new SAFACT();
            var oITEMFAC = new ITEMFAC();
            var oSASEPRFAC = new SASEPRFAC();
            var oSAIPAVTA = new SAIPAVTA();
            var lITEMFAC = new List<ITEMFAC>();
            var lSAIPAVTA = new List<SAIPAVTA>();
            var lSASEPRFAC = new List<SASEPRFAC>();
            var oSACLIECOL = new Osacliecol();
            var serviceTime = 0;

            // The connection descriptor built from sKey is reused by every query below, including
            // the one in GetHaciendaResp.
            var cnx = TFuncSP.StringCnxToObject(sKey);

            try
            {
                var jsonRequest = THelperJson.TSerializeObjectOrDefault(simplitSale, nameof(simplitSale));
                ImpTraza("SimplitToSpoolerFE-400-\n" + jsonRequest);

                // Status starts as OK; each failure branch overwrites it with an internal server
                // error before returning early.
                oResult.Info.OK();
                oResult.Info.Traza("SimplitToSpoolerFE-410", false);
                oResult.Info.Traza("SimplitToSpoolerFE-210" + THelperJson.TSerializeObjectOrDefault(simplitSale, nameof(simplitSale)), false);

                var odbms = new TDBMSQLite();
                odbms.Error = 0;
                if (odbms.Error == 0)
                {
                    ImpTraza("01-Sales");
                    // The GetNroUnico template takes the document number in {0}, the sales type in
                    // {1} and the branch in {2}; the fiscal-tax query further down uses the same
                    // three keys.
                    var query = SalesQuery.GetNroUnico;
                    query = query.Replace("{0}", SqlText(numeroD));
                    query = query.Replace("{1}", SqlText(simplitSale.salesType));
                    query = query.Replace("{2}", SqlText(simplitSale.bOffice));
                    object cod = Get_Scalar_SqlServer(cnx, query, false);
                    if (IsOK)
                    {
                        // The scalar is converted to an int, so the database value must be
                        // numeric.
                        oSAFACT.NroUnico = Convert.ToInt32(cod);
                        ImpTraza("02-NU");
                    }
                    else
                    {
                        oResult.Info.InternalServerError("Falla al Obtener el NROUNICO", TTypeError.InternalServerError, "");
                        return oResult;
                    };
                    ImpTraza("03-NU");


                    oResult.Info.Traza("SimplitToSpoolerFE-220", false);
                    oSAFACT.NumeroD = numeroD;

                    oSAFACT.TipoFac = simplitSale.salesType;
                    oSAFACT.CodUsua = simplitSale.userId;
                    oSAFACT.Descrip = simplitSale.clientName;
                    oSAFACT.CodSucu = simplitSale.bOffice;
                    oSAFACT.ID3 = simplitSale.id3;
                    oSAFACT.CodVend = simplitSale.sellerId;
                    oSAFACT.DescVend = simplitSale.sellerName;
                    oSAFACT.Monto = simplitSale.amount;
                    oSAFACT.MtoTotal = simplitSale.totalAmount;
                    // Any cash-back is added to the cash paid, so cancelE 50 with cashBack 10 is
                    // stored as 60.
                    oSAFACT.CancelE = simplitSale.cancelE + simplitSale.cashBack;
                    oSAFACT.CancelT = simplitSale.cancelT;
                    oSAFACT.Contado = simplitSale.counted;
                    oSAFACT.Credito = simplitSale.credit;
                    oSAFACT.TExento = simplitSale.exempt;
                    oSAFACT.Descuentos = simplitSale.discount1 + simplitSale.discount2;
                    oSAFACT.Email = simplitSale.clientEmail;
                    oSAFACT.FechaV = simplitSale.expDate;
                    oSAFACT.CodClie = simplitSale.clientId;
                    oSAFACT.TGravable = simplitSale.taxable;
                    oSAFACT.MontoImp = simplitSale.taxAmount;

                    // Only type "N" becomes "FACT"; every other type, "NC" included, becomes
                    // "REMI".
                    if (oSAFACT.TipoFac == "N")
                    {
                        oSAFACT.Tipo = "FACT";
                    }
                    else
                    {
                        oSAFACT.Tipo = "REMI";
                    }

                    ImpTraza("04-FC");
                    // A credit note needs its source invoice: the unique number of the first
                    // loaded document, found by that document's own number and type plus the
                    // sale's branch, is used to fetch the tax-authority response. An empty
                    // loadDocument list throws here, and the outer catch reports the error.
                    if (oSAFACT.TipoFac == "NC")
                    {
                        var queryNote = SalesQuery.GetNroUnico;
                        queryNote = queryNote.Replace("{0}", SqlText(simplitSale.loadDocument[0]?.oNumberD));
                        queryNote = queryNote.Replace("{1}", SqlText(simplitSale.loadDocument[0]?.oType));
                        queryNote = queryNote.Replace("{2}", SqlText(simplitSale.bOffice));
                        object NroUnicoFactura = Get_Scalar_SqlServer(cnx, queryNote, false);
                        // If the lookup returned null, ToString throws and the outer catch handles
                        // it; an empty response aborts the conversion with an error instead of
                        // sending a note without a reference.
                        string haciendaResp = GetHaciendaResp(cnx, NroUnicoFactura.ToString());
                        if (!THelperValidate.TIsNullOrEmpty(haciendaResp))
                        {
                            DevDet devDet = new DevDet();
                            devDet.Fecha = simplitSale.dateE;
                            devDet.HaciendaRespuesta = haciendaResp;
                            devDet.NumeroD = simplitSale.loadDocument[0]?.oNumberD;
                            oSAFACT.DevDet = devDet;
                        }
                        else
                        {
                            oResult.Info.InternalServerError("Falla obteniendo la respuesta de hacienda asociada al documento", TTypeError.InternalServerError, "");
                            return oResult;
                        }
                    }

                    ImpTraza("05-FC");

                    oResult.Info.Traza("SimplitToSpoolerFE-230", false);

                    // The emission date is the current local time, not the sale's date; address,
                    // phone, notes and the other cancel amounts are blanked or zeroed.
                    oSAFACT.FechaE = DateTime.Now;
                    oSAFACT.Direc1 = "";
                    oSAFACT.Direc2 = "";
                    oSAFACT.Telef = "";
                    oSAFACT.CancelC = 0;
                    oSAFACT.CancelI = 0;
                    oSAFACT.CancelA = 0;
                    oSAFACT.NumeroR = "";
                    oSAFACT.DescripExt = "";
                    oSAFACT.RetenIVA = 0;
                    oSAFACT.Notas1 = "";
                    oSAFACT.Notas2 = "";
                    oSAFACT.Notas3 = "";


                    oResult.Info.Traza("SimplitToSpoolerFE-240", false);

                    // Each sale line becomes its own ITEMFAC instance. The client ID is copied
                    // into Cedula only for lines whose itemBarcode is "02"; all other lines get an
                    // empty string.
                    THelperLinq.TForEach(simplitSale.saleDetail, sl =>
                    {
                        oITEMFAC = new ITEMFAC();
                        oITEMFAC.Cantidad = sl.quantity;
                        oITEMFAC.CodProd = sl.barCode;
                        oITEMFAC.Departamento = sl.department;
                        oITEMFAC.Descrip = sl.shortName;
                        oITEMFAC.Precio1 = sl.price;
                        oITEMFAC.SubTotalG = sl.subtotal;
                        oITEMFAC.MontoTax = sl.taxAmount;
                        oITEMFAC.TipoImp = sl.taxCode;
                        oITEMFAC.Cedula = sl.itemBarcode == "02" ? sl.clientID : "";
                        oITEMFAC.CantDec = sl.decQuantity;
                        lITEMFAC.Add(oITEMFAC);
                    });
                    ImpTraza("09-FC");
                    oResult.Info.Traza("SimplitToSpoolerFE-250", false);

                    // Each payment line becomes an SAIPAVTA, with its number and reference
                    // converted to strings.
                    THelperLinq.TForEach(simplitSale.detItPag, sl =>
                    {
                        oSAIPAVTA = new SAIPAVTA();
                        oSAIPAVTA.FormaPag = sl.payNumber.TToStringOrEmpty();
                        oSAIPAVTA.MtoPago = sl.payAmount;
                        oSAIPAVTA.ReferFPag = sl.payReference.TToStringOrEmpty();
                        lSAIPAVTA.Add(oSAIPAVTA);
                    });

                    oResult.Info.Traza("SimplitToSpoolerFE-260", false);
                    // The item list is attached only after every line has been mapped.
                    oSAFACT.ITEMFAC = lITEMFAC;
                    ImpTraza("11-FC");

                    var queryClient = SalesQuery.GetClientAdic;
                    queryClient = queryClient.Replace("{0}", SqlText(simplitSale.clientId));
                    // Client extra data is looked up by the sale's client ID; a failed query
                    // aborts the conversion.
                    Osacliecol col = Get_Object_SqlServer<Osacliecol>(cnx, queryClient, false, false);
                    if (IsOK)
                    {
                        oSAFACT.oSACLIECol = col;
                    }
                    else
                    {
                        oResult.Info.InternalServerError("Falla al realizar la consulta de Osacliecol", TTypeError.InternalServerError, "");
                        return oResult;
                    }


                    ImpTraza("18-FC");

                    oSAFACT.oPConf = new Opconf();
                    // The fiscal ID comes from the first OPCONF row for the branch, trimmed on
                    // both sides; the scalar is cast to string, and IsOK is not checked after this
                    // lookup.
                    oSAFACT.oPConf.idFiscal = (string)Get_Scalar_SqlServer(cnx, "SELECT TOP 1 RTRIM(LTRIM(ID_Fiscal)) AS ID_FISCAL FROM OPCONF WHERE CODSUCU = '" + SqlText(simplitSale.bOffice) + "'", false);

                    ImpTraza("19-FC");

                    var query2 = SalesQuery.GetSATAXVTA;
                    query2 = query2.Replace("{0}", SqlText(numeroD));
                    query2 = query2.Replace("{1}", SqlText(simplitSale.salesType));
                    query2 = query2.Replace("{2}", SqlText(simplitSale.bOffice));
                    // These are the taxes stored for this invoice under the same number, type and
                    // branch keys used for the unique number.
                    List<TAX> leTaxesFactura = Get_List_SqlServer<TAX>(cnx, query2, false, false);
                    if (IsOK)
                    {
                        oSAFACT.TAXES = leTaxesFactura;
                    }
                    else
                    {
                        oResult.Info.InternalServerError("Falla trayendo los impuestos de la factura", TTypeError.InternalServerError, "");
                        return oResult;
                    }

                    string getCorrelSis;

                    getCorrelSis = SalesQuery.GetCorrelSis;

                    // The correlative template's {0} gets "Contin" for credit notes and
                    // "StaDoming" for every other type, and {2} gets the branch. For example, a
                    // sale of type "N" at a given branch fills it as StaDoming plus that branch.
                    if (simplitSale.salesType == "NC")
                    {
                        getCorrelSis = getCorrelSis.Replace("{0}", "Contin");
                    }
                    else
                    {
                        getCorrelSis = getCorrelSis.Replace("{0}", "StaDoming");
                    }
                    getCorrelSis = getCorrelSis.Replace("{2}", SqlText(simplitSale.bOffice));
                    Correlsis correlsis = Get_Object_SqlServer<Correlsis>(cnx, getCorrelSis, false, false);
                    ImpTraza("20-FC");
                    if (IsOK)
                    {
                        oSAFACT.Correlsis = correlsis;
                    }
                    else
                    {
                        oResult.Info.InternalServerError("Falla trayendo el Correlsis", TTypeError.InternalServerError, "");
                        return oResult;
                    }

                    oResult.Info.Traza("SimplitToSpoolerFE-270", false);

                    // Data is set only here, so every early return leaves it unset.
                    oResult.Data = oSAFACT;
                    ImpTraza("23-FC");

                }
            }
            catch (Exception ex)
            {
                // The exception message goes into the trace, while the status message holds only
                // the fixed code.
                oResult.Info.Traza("SimplitToSpoolerFE-280~" + ex.Message, false);
                oResult.Info.InternalServerError("SimplitToSpoolerFE-271", TTypeError.InternalServerError, "");
            }
            finally
            {
                // oSAFACT is never null here, so the document is always traced, even one that is
                // only partly filled after a failure.
                var jsonSAFACT = oSAFACT == null ? null : THelperJson.TSerializeObjectOrDefault(oSAFACT, nameof(simplitSale));
                ImpTraza("25-FC~" + jsonSAFACT);
            }
            return oResult;
        }

        /// <summary>
        /// Returns the tax-authority response stored for the given unique number, or an empty
        /// string when the query fails or throws; the caller treats the empty string as a failure.
        /// </summary>
        private string GetHaciendaResp(TDatosConex_DTO cnx, string NroUnicoFactura)
        {
            string respuesta = "";


            try
            {
                string queryHaciendaResponse = SalesQuery.GetHaciendaResp;
                queryHaciendaResponse = queryHaciendaResponse.Replace("{0}", SqlText(NroUnicoFactura));
                object fetchedRespuesta = Get_Scalar_SqlServer(cnx, queryHaciendaResponse, false);
                if (IsOK)
                {
                    // If the scalar is null, ToString throws; the empty catch below swallows it
                    // and the method returns the empty string.
                    respuesta = fetchedRespuesta.ToString();
                }
            }
            catch (Exception)
            {
            }

            return respuesta;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil; a null value stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        #endregion
    }

}
