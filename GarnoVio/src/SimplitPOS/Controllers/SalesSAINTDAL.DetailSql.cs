/*
 * Builds MySQL script text for the detail lines of a sale by filling SalesQuery templates through
 * string replacement. TSalesDetSAINT2TSql fills the TranDetailBilling template once per entry of
 * oSales.salesDetail. After each filled template it appends the text fragments returned by the
 * SAINTModel helpers for combos, special payments and formulas. TSalesDetSAINT2TSqlUpd first
 * appends a header fragment. Then, for each line, it appends the filled update template, the same
 * kinds of fragments and a guarded insert, and it ends with one DELETE for removed lines. Both
 * methods produce text only when the SqlTypeConnect parameter equals MySqlServer, and they return
 * an empty string otherwise.
 */
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.SimplitPOS.DAL;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.Query;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Http;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesSAINTDAL : TBaseProyectDAL
    {
        public string TSalesDetSAINT2TSql(Sales oSales)
        {
            // The value placed in @iTransId comes from the connection's GetValueResult lookup on
            // salesId and is fetched once, so every line of this call shares it.
            var idSales = m_oPConnect.GetValueResult(6, oSales.salesId);
            StringBuilder mySqlBuilder = new StringBuilder();
            // Zero-based counter shared with the lambda; it is read for @iLine and passed to the
            // special-payment, combo and formula helpers before being incremented at the end of
            // each iteration.
            int idCounter = 0;
            // These fragment strings are declared outside the lambda so the closure can assign
            // them; each one is appended after the line's statement.
            string sPartTrans = "";
            string salpagspctbrl = "", opersal = "";
            string sSerie = "";
            // Only the MySqlServer connection type is handled; for any other setting the loop is
            // skipped and the method returns an empty string.
            if (DataBases.MySqlServer == parameterDAL.TGetParametersValue(ref m_oPConnect, ParametersConfigNames.SqlTypeConnect))
            {
                // salesDetail must be non-null because ForEach is called on it; the lambda runs
                // once per line in list order and updates the shared locals above.
                oSales.salesDetail.ForEach(oSaDe => {
                    // Cleared at the start of every line so a combo fragment built for an earlier
                    // line is not appended to this one.
                    sPartTrans = "";
                    // A null expiration date becomes empty text so the later ToString call for
                    // @iExpirationDate has a value to work on.
                    if (THelperValidate.TIsNull(oSaDe.expirationDate)) { oSaDe.expirationDate = ""; }
                    // A new detail id is requested inside the loop for every line; the same id is
                    // passed to the serial, special-payment, combo and formula helpers, so they
                    // all receive the id placed in @sTransDetId.
                    string sIdTransDe = SAINTModel.numeratorTransTypeDAL.TGetValue(ref m_oPConnect, 1057);
                    // Values are placed by plain text substitution: item name, storage id and item
                    // id go through TEscapeSqlText, the description fields through TStringQuery,
                    // and the remaining values are inserted as their ToString text with no quoting
                    // added here.
                    string sQuery = SalesQuery.TranDetailBilling;
                    sQuery = sQuery.Replace("@sTransDetId", sIdTransDe);
                    sQuery = sQuery.Replace("@iTransId", idSales);
                    sQuery = sQuery.Replace("@sItemName", TEscapeSqlText(oSaDe.itemName));
                    sQuery = sQuery.Replace("@iLine", idCounter.ToString());
                    // In this method the auxiliary date field gets the fixed text 101010, while
                    // the update method fills it with the current date.
                    sQuery = sQuery.Replace("@iDateAux", "101010");
                    sQuery = sQuery.Replace("@sStorageId", TEscapeSqlText(oSaDe.storageId));
                    sQuery = sQuery.Replace("@iQty", oSaDe.qty.ToString());
                    sQuery = sQuery.Replace("@iPrice", oSaDe.price.ToString());
                    sQuery = sQuery.Replace("@iPriceO", oSaDe.priceO.ToString());
                    sQuery = sQuery.Replace("@iCost", oSaDe.cost.ToString());
                    sQuery = sQuery.Replace("@iIsServ", oSaDe.isServ.ToString());
                    sQuery = sQuery.Replace("@iIsUnit", oSaDe.isUnit.ToString());
                    sQuery = sQuery.Replace("@iDisRef", oSaDe.discount.ToString());
                    sQuery = sQuery.Replace("@sItemId", TEscapeSqlText(oSaDe.itemId));
                    sQuery = sQuery.Replace("@iAmount", oSaDe.amount.ToString());
                    sQuery = sQuery.Replace("@iTaxAmount", oSaDe.taxAmount.ToString());
                    sQuery = sQuery.Replace("@iTaxAmountO", oSaDe.taxAmountO.ToString());
                    sQuery = sQuery.Replace("@iIsExempt", oSaDe.isExempt.ToString());
                    sQuery = sQuery.Replace("@iIsLot", oSaDe.isLot.ToString());
                    sQuery = sQuery.Replace("@iIsSeri", oSaDe.isSeri.ToString());
                    sQuery = sQuery.Replace("@iIsCom", oSaDe.isCom.ToString());
                    sQuery = sQuery.Replace("@iExpirationDate", oSaDe.expirationDate.ToString());
                    sQuery = sQuery.Replace("@iDescrip1", TStringQuery(oSaDe.descrip1));
                    sQuery = sQuery.Replace("@iDescrip2", TStringQuery(oSaDe.descrip2));
                    sQuery = sQuery.Replace("@iDescrip3", TStringQuery(oSaDe.descrip3));
                    sQuery = sQuery.Replace("@iDescrip4", TStringQuery(oSaDe.descrip4));
                    sQuery = sQuery.Replace("@iDescrip5", TStringQuery(oSaDe.descrip5));
                    sQuery = sQuery.Replace("@iDescrip6", TStringQuery(oSaDe.descrip6));
                    sQuery = sQuery.Replace("@iDescrip7", TStringQuery(oSaDe.descrip7));
                    sQuery = sQuery.Replace("@iDescrip8", TStringQuery(oSaDe.descrip8));
                    sQuery = sQuery.Replace("@iDescrip9", TStringQuery(oSaDe.descrip9));
                    sQuery = sQuery.Replace("@iDescrip10", TStringQuery(oSaDe.descrip10));
                    sQuery = sQuery.Replace("@iLotNumber", oSaDe.lotNumber);
                    sQuery = sQuery.Replace("@iUlNumber", oSaDe.ulNumber.ToString());
                    sQuery = sQuery.Replace("@iOType", oSaDe.oType);
                    sQuery = sQuery.Replace("@iONumber", oSaDe.oNumber);
                    sQuery = sQuery.Replace("@iOLine", oSaDe.oLine.ToString());
                    sQuery = sQuery.Replace("@iTypePVP", oSaDe.typePvp.ToString());
                    sQuery = sQuery.Replace("@iRefer", oSaDe.refere.ToString());
                    sQuery = sQuery.Replace("@iQtyBO", oSaDe.qtyBo.ToString());
                    sQuery = sQuery.Replace("@iBoxName", oSaDe.boxName);
                    sQuery = sQuery.Replace("@iVolWeight", oSaDe.volumeWeight.ToString());
                    sQuery = sQuery.Replace("@iWeight", oSaDe.weight.ToString());
                    sQuery = sQuery.Replace("@iPriceCurre", oSaDe.priceCurrency.ToString());
                    sQuery = sQuery.Replace("@iIsExist", oSaDe.isExist.ToString());
                    sQuery = sQuery.Replace("@iOgTable", oSaDe.ogTable.ToString());
                    sQuery = sQuery.Replace("@iCodInst", oSaDe.codInst.ToString());

                    // When oPersonDAL.iIntExc is 0, both exemption tokens become empty SQL
                    // strings; otherwise this method leaves them in the text untouched.
                    if (oPersonDAL.iIntExc == 0)
                    {
                        sQuery = sQuery.Replace("@sNoExcTax", "''");
                        sQuery = sQuery.Replace("@sNoExcTax2", "''");
                    }
                    // Same rule for the two non-taxed tokens, keyed on oPersonDAL.iIntGra instead.
                    if (oPersonDAL.iIntGra == 0)
                    {
                        sQuery = sQuery.Replace("@sNoGrav", "''");
                        sQuery = sQuery.Replace("@sNoGrav2", "''");
                    }
                    // A line that carries idServer puts it in @siIdServer and NULL in @iIdServer.
                    // A line without one gets an empty SQL string in @iIdServer and NULL in
                    // @siIdServer, so the two tokens are always filled in opposite ways.
                    if (!oSaDe.idServer.TIsNullOrEmpty())
                    {
                        sQuery = sQuery.Replace("@iIdServer", "NULL");
                        sQuery = sQuery.Replace("@siIdServer", oSaDe.idServer);
                    }
                    else
                    {
                        sQuery = sQuery.Replace("@iIdServer", "''");
                        sQuery = sQuery.Replace("@siIdServer", "NULL");
                    }
                    // Lot lines are recognised by comparing isLot with a value from
                    // GetValueResult; the serial check below is reached only when the line is not
                    // a lot line.
                    if (oSaDe.isLot == m_oPConnect.GetValueResult(6, 94))
                    {
                        sQuery = sQuery.Replace("@iLotNumber", oSaDe.lotNumber);
                    }
                    else
                    {
                        // For serial lines, the serial value comes from numeratorSeriDAL when
                        // salesType is "N" and from loteseriDAL for any other type. It is kept
                        // only when the helper reports result 0. sSerie is declared outside the
                        // loop, so it keeps its last assigned value across lines.
                        if (oSaDe.isSeri == m_oPConnect.GetValueResult(6, 95))
                        {
                            if (oSales.salesType == "N")
                            {
                                var (resul, msje, serie) = SAINTModel.numeratorSeriDAL.TGetValue(ref m_oPConnect, sIdTransDe, oSaDe);
                                if (resul == 0)
                                {
                                    sSerie = serie;
                                }

                            }
                            else
                            {
                                var (resul, msje, serie) = SAINTModel.loteseriDAL.TGetValue(ref m_oPConnect, sIdTransDe, oSaDe);
                                if (resul == 0)
                                {
                                    sSerie = serie;
                                }
                            }
                        }
                    }
                    // The special-payment fragment is requested only for sales types S, SC, SD,
                    // SE, SF and SO, and it is stored only on result 0; in every other case
                    // salpagspctbrl keeps whatever it already held.
                    if (oSales.salesType == "S" || oSales.salesType == "SC" || oSales.salesType == "SD" || oSales.salesType == "SE" || oSales.salesType == "SF" || oSales.salesType == "SO")
                    {
                        var (resul, msje, salpagspctbrlx) = SAINTModel.SalPagSpcDAL.TGetValue(ref m_oPConnect, sIdTransDe, oSaDe, idCounter);
                        if (resul == 0)
                        {
                            salpagspctbrl = salpagspctbrlx;
                        }
                    }
                    // Compound lines are matched by comparing isCom with a GetValueResult value.
                    // They get their component fragment from tComboDAL, built from oSaDe.part, the
                    // sale, the line counter and the storage id.
                    if (oSaDe.isCom == m_oPConnect.GetValueResult(6, 98))
                    {
                        var (result, msjeU, SQueryPart) = SAINTModel.tComboDAL.TStringSQL(sIdTransDe, oSaDe.part, oSales, idCounter, oSaDe.storageId);
                        if (result == 0) { sPartTrans = SQueryPart; }
                    }
                    // A line with a formula gets its fragment from tFormulaDAL; on a non-zero
                    // result opersal is left unchanged.
                    if (!oSaDe.itemFormula.TIsNullOrEmpty())
                    {
                        var (result, msjeU, SQueryFormula) = SAINTModel.tFormulaDAL.tFormulaSQL(sIdTransDe, oSaDe.itemFormula, oSales, idCounter, oSaDe.storageId);
                        if (result == 0) { opersal = SQueryFormula; }
                    }
                    // detSeri must be non-null here because its Length is read. With serial
                    // details, the serial value goes into @siIdTransDe for type "N" and into
                    // @iIdTransDe for other types, and the other token becomes empty text.
                    if ((oSaDe.detSeri.Length > 0))
                    {
                        if (oSales.salesType == "N")
                        {
                            sQuery = sQuery.Replace("@iIdTransDe", "");
                            sQuery = sQuery.Replace("@siIdTransDe", sSerie);
                        }
                        else
                        {
                            sQuery = sQuery.Replace("@iIdTransDe", sSerie);
                            sQuery = sQuery.Replace("@siIdTransDe", "");
                        }
                    }
                    // Replace does nothing once a token is gone, so these three calls only fill
                    // tokens the branches above left in place. A line without serial details ends
                    // up with NULL in both id tokens, and any remaining @iLotNumber becomes an
                    // empty SQL string.
                    sQuery = sQuery.Replace("@iIdTransDe", "NULL");
                    sQuery = sQuery.Replace("@siIdTransDe", "NULL");
                    sQuery = sQuery.Replace("@iLotNumber", "''");
                    // Each line contributes its statement followed by its combo, special-payment
                    // and formula fragments, in that order.
                    mySqlBuilder.Append($"{sQuery}{sPartTrans}{salpagspctbrl}{opersal}");
                    // Advancing the counter here gives the next line the following @iLine value
                    // and helper index.
                    idCounter = idCounter + 1;
                });
            }

            // The result is empty when the connection type is not MySqlServer or the sale has no
            // detail lines.
            return mySqlBuilder.ToString();
        }
        /// <summary>
        /// Builds the script for an edited sale. It starts with a header fragment from
        /// tRecordsVersUpd. For each line it adds the filled update template, its helper fragments
        /// and an insert that runs only if the row is missing. It ends with one DELETE for the ids
        /// in salesDeletedRows. Unlike the insert method, this method takes the detail id from
        /// numeratorTransTypeDAL once per call and shares it across all lines.
        /// </summary>
        public string TSalesDetSAINT2TSqlUpd(Sales oSales)
        {
            StringBuilder mySqlBuilder = new StringBuilder();
            int idCounter = 0;
            string sPartTrans = "";
            string salpagspctbrl = "", opersal = "";
            string sSerie = "";
            // iIdTransact is looked up from idProject before the connection type is checked, so
            // this lookup happens even when no script is produced.
            int iIdTransact = DALGeneral.GenericDAL.GetValueResult(ref m_oPConnect, 21, oSales.idProject);
            if (DataBases.MySqlServer == parameterDAL.TGetParametersValue(ref m_oPConnect, ParametersConfigNames.SqlTypeConnect))
            {
                // Overwrites the caller's oSales.idProject with the looked-up transaction id; the
                // DELETE at the end reads idProject, so it targets this id.
                oSales.idProject = iIdTransact;
                // The header fragment is built from salesNumber, the current time passed twice,
                // and salesId prefixed with "s", so salesId 42 gives "s42". It is appended before
                // any detail line.
                string sIdTranx = SAINTModel.tRecordsVersUpd.TSecEntUpdate(oSales.salesNumber, DateTime.Now, DateTime.Now, $"s{oSales.salesId}");
                string sIdTransDe = SAINTModel.numeratorTransTypeDAL.TGetValue(ref m_oPConnect, 1057);
                mySqlBuilder.Append(sIdTranx);
                // Lines are visited in list order, and the lambda assigns the fragment and serial
                // locals declared above.
                oSales.salesDetail.ForEach(oSaDe =>
                {
                    sPartTrans = "";
                    // The update template uses its own token names (for example @sIdWhouse,
                    // @iQtyPrimary, @iBLote), which differ from those of the insert template
                    // filled further down.
                    string sQuery = SalesQuery.TranDetailBillingUpd;
                    sQuery = sQuery.Replace("@iIdTransact", iIdTransact.ToString());
                    // Every upper-case D in salesDetId becomes lower-case before escaping, so
                    // "D15" becomes "d15"; a null salesDetId throws here because Replace is called
                    // on it.
                    sQuery = sQuery.Replace("@sId", TEscapeSqlText(oSaDe.salesDetId.Replace("D", "d")));
                    sQuery = sQuery.Replace("@sItemName", TEscapeSqlText(oSaDe.itemName));
                    sQuery = sQuery.Replace("@iLine", idCounter.ToString());
                    // The auxiliary date is the current date as six digits: two-digit year, month
                    // and day.
                    sQuery = sQuery.Replace("@iDateAux", DateTime.Now.ToString("yyMMdd"));
                    sQuery = sQuery.Replace("@sIdWhouse", TEscapeSqlText(oSaDe.storageId));
                    sQuery = sQuery.Replace("@iQtyPrimary", oSaDe.qty.ToString());
                    sQuery = sQuery.Replace("@iPrice", oSaDe.price.ToString());
                    sQuery = sQuery.Replace("@iPriceOtherCurr", oSaDe.priceO.ToString());
                    sQuery = sQuery.Replace("@iCost", oSaDe.cost.ToString());
                    sQuery = sQuery.Replace("@iBService", oSaDe.isServ.ToString());
                    sQuery = sQuery.Replace("@iIsUnit", oSaDe.isUnit.ToString());
                    sQuery = sQuery.Replace("@iDisRef", oSaDe.discount.ToString());
                    sQuery = sQuery.Replace("@sIdItem", TEscapeSqlText(oSaDe.itemId));
                    sQuery = sQuery.Replace("@iAmount", oSaDe.amount.ToString());
                    sQuery = sQuery.Replace("@iTaxAmount", oSaDe.taxAmount.ToString());
                    sQuery = sQuery.Replace("@iTaxAmountOtherCurr", oSaDe.taxAmountO.ToString());
                    sQuery = sQuery.Replace("@iBExento", oSaDe.isExempt.ToString());
                    sQuery = sQuery.Replace("@iBLote", oSaDe.isLot.ToString());
                    sQuery = sQuery.Replace("@iBSerie", oSaDe.isSeri.ToString());
                    sQuery = sQuery.Replace("@iBCompound", oSaDe.isCom.ToString());
                    sQuery = sQuery.Replace("@iDateExpirationLote", oSaDe.expirationDate.ToString());
                    sQuery = sQuery.Replace("@iLoteNumber", oSaDe.lotNumber);
                    sQuery = sQuery.Replace("@iDescrip1", TStringQuery(oSaDe.descrip1));
                    sQuery = sQuery.Replace("@iDescrip2", TStringQuery(oSaDe.descrip2));
                    sQuery = sQuery.Replace("@iDescrip3", TStringQuery(oSaDe.descrip3));
                    sQuery = sQuery.Replace("@iDescrip4", TStringQuery(oSaDe.descrip4));
                    sQuery = sQuery.Replace("@iDescrip5", TStringQuery(oSaDe.descrip5));
                    sQuery = sQuery.Replace("@iDescrip6", TStringQuery(oSaDe.descrip6));
                    sQuery = sQuery.Replace("@iDescrip7", TStringQuery(oSaDe.descrip7));
                    sQuery = sQuery.Replace("@iDescrip8", TStringQuery(oSaDe.descrip8));
                    sQuery = sQuery.Replace("@iDescrip9", TStringQuery(oSaDe.descrip9));
                    sQuery = sQuery.Replace("@iDescrip10", TStringQuery(oSaDe.descrip10));
                    sQuery = sQuery.Replace("@iNumberLote", oSaDe.lotNumber);
                    sQuery = sQuery.Replace("@iULNumber", oSaDe.ulNumber.ToString());
                    sQuery = sQuery.Replace("@iTypeOrigin", oSaDe.oType);
                    sQuery = sQuery.Replace("@iNumberOrigin", oSaDe.oNumber);
                    sQuery = sQuery.Replace("@iLineOrigin", oSaDe.oLine.ToString());
                    sQuery = sQuery.Replace("@iTypePVP", oSaDe.typePvp.ToString());
                    sQuery = sQuery.Replace("@iRefer", oSaDe.refere.ToString());
                    sQuery = sQuery.Replace("@iQtyBO", oSaDe.qtyBo.ToString());
                    sQuery = sQuery.Replace("@iBoxName", oSaDe.boxName);
                    sQuery = sQuery.Replace("@iVolumeWeight", oSaDe.volumeWeight.ToString());
                    sQuery = sQuery.Replace("@iWeight", oSaDe.weight.ToString());
                    // In the update statement the currency price token is emptied rather than
                    // filled from priceCurrency; the insert copy below does use priceCurrency.
                    sQuery = sQuery.Replace("@iPriceCurrency", "");
                    sQuery = sQuery.Replace("@iIsExist", oSaDe.isExist.ToString());
                    sQuery = sQuery.Replace("@iOgTable", oSaDe.ogTable.ToString());
                    // A null codInst becomes an empty SQL string instead of throwing on ToString.
                    sQuery = sQuery.Replace("@iCodInst", oSaDe.codInst == null ? "''" : oSaDe.codInst.ToString());

                    if (oPersonDAL.iIntExc == 0)
                    {
                        sQuery = sQuery.Replace("@sNoExcTax", "''");
                        sQuery = sQuery.Replace("@sNoExcTax2", "''");
                    }
                    if (oPersonDAL.iIntGra == 0)
                    {
                        sQuery = sQuery.Replace("@sNoGrav", "''");
                        sQuery = sQuery.Replace("@sNoGrav2", "''");
                    }
                    // Here the server-id tokens depend on salesDetId rather than idServer. An
                    // empty salesDetId puts idServer in @siIdServer and NULL in @iIdServer.
                    // Otherwise @iIdServer gets an empty SQL string and @siIdServer gets NULL.
                    if (oSaDe.salesDetId.TIsNullOrEmpty())
                    {
                        sQuery = sQuery.Replace("@iIdServer", "NULL");
                        sQuery = sQuery.Replace("@siIdServer", oSaDe.idServer);
                    }
                    else
                    {
                        sQuery = sQuery.Replace("@iIdServer", "''");
                        sQuery = sQuery.Replace("@siIdServer", "NULL");
                    }
                    // The lot, serial, special-payment, combo, formula and serial-id handling
                    // below follows the same rules as in the insert method, but uses the single
                    // sIdTransDe of this call.
                    if (oSaDe.isLot == m_oPConnect.GetValueResult(6, 94))
                    {
                        sQuery = sQuery.Replace("@iLotNumber", oSaDe.lotNumber);
                    }
                    else
                    {
                        if (oSaDe.isSeri == m_oPConnect.GetValueResult(6, 95))
                        {
                            if (oSales.salesType == "N")
                            {
                                var (resul, msje, serie) = SAINTModel.numeratorSeriDAL.TGetValue(ref m_oPConnect, sIdTransDe, oSaDe);
                                if (resul == 0)
                                {
                                    sSerie = serie;
                                }

                            }
                            else
                            {
                                var (resul, msje, serie) = SAINTModel.loteseriDAL.TGetValue(ref m_oPConnect, sIdTransDe, oSaDe);
                                if (resul == 0)
                                {
                                    sSerie = serie;
                                }
                            }
                        }
                    }
                    if (oSales.salesType == "S" || oSales.salesType == "SC" || oSales.salesType == "SD" || oSales.salesType == "SE" || oSales.salesType == "SF" || oSales.salesType == "SO")
                    {
                        var (resul, msje, salpagspctbrlx) = SAINTModel.SalPagSpcDAL.TGetValue(ref m_oPConnect, sIdTransDe, oSaDe, idCounter);
                        if (resul == 0)
                        {
                            salpagspctbrl = salpagspctbrlx;
                        }
                    }
                    if (oSaDe.isCom == m_oPConnect.GetValueResult(6, 98))
                    {
                        var (result, msjeU, SQueryPart) = SAINTModel.tComboDAL.TStringSQL(sIdTransDe, oSaDe.part, oSales, idCounter, oSaDe.storageId);
                        if (result == 0) { sPartTrans = SQueryPart; }
                    }
                    if (!oSaDe.itemFormula.TIsNullOrEmpty())
                    {
                        var (result, msjeU, SQueryFormula) = SAINTModel.tFormulaDAL.tFormulaSQL(sIdTransDe, oSaDe.itemFormula, oSales, idCounter, oSaDe.storageId);
                        if (result == 0) { opersal = SQueryFormula; }
                    }
                    if ((oSaDe.detSeri.Length > 0))
                    {
                        if (oSales.salesType == "N")
                        {
                            sQuery = sQuery.Replace("@iIdTransDe", "");
                            sQuery = sQuery.Replace("@siIdTransDe", sSerie);
                        }
                        else
                        {
                            sQuery = sQuery.Replace("@iIdTransDe", sSerie);
                            sQuery = sQuery.Replace("@siIdTransDe", "");
                        }
                    }
                    sQuery = sQuery.Replace("@iIdTransDe", "NULL");
                    // Unlike the insert method, a leftover @siIdTransDe becomes empty text here
                    // rather than NULL.
                    sQuery = sQuery.Replace("@siIdTransDe", "");
                    sQuery = sQuery.Replace("@iLotNumber", "''");
                    // A second, insert-shaped copy is filled for the same line, with iIdTransact
                    // as transaction id and the current date, so that the row can be inserted if
                    // it is missing.
                    string sInsertTrans = SalesQuery.TranDetailBilling;
                    sInsertTrans = sInsertTrans.Replace("@sTransDetId", sIdTransDe);
                    sInsertTrans = sInsertTrans.Replace("@iTransId", iIdTransact.ToString());
                    sInsertTrans = sInsertTrans.Replace("@sItemName", TEscapeSqlText(oSaDe.itemName));
                    sInsertTrans = sInsertTrans.Replace("@iLine", idCounter.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iDateAux", DateTime.Now.ToString("yyMMdd"));
                    sInsertTrans = sInsertTrans.Replace("@sStorageId", TEscapeSqlText(oSaDe.storageId));
                    sInsertTrans = sInsertTrans.Replace("@iQty", oSaDe.qty.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iPrice", oSaDe.price.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iPriceO", oSaDe.priceO.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iCost", oSaDe.cost.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iIsServ", oSaDe.isServ.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iIsUnit", oSaDe.isUnit.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iDisRef", oSaDe.discount.ToString());
                    sInsertTrans = sInsertTrans.Replace("@sItemId", TEscapeSqlText(oSaDe.itemId));
                    sInsertTrans = sInsertTrans.Replace("@iAmount", oSaDe.amount.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iTaxAmount", oSaDe.taxAmount.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iTaxAmountO", oSaDe.taxAmountO.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iIsExempt", oSaDe.isExempt.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iIsLot", oSaDe.isLot.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iIsSeri", oSaDe.isSeri.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iIsCom", oSaDe.isCom.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iExpirationDate", oSaDe.expirationDate.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iLotNumber", oSaDe.lotNumber);
                    sInsertTrans = sInsertTrans.Replace("@iDescrip1", TStringQuery(oSaDe.descrip1));
                    sInsertTrans = sInsertTrans.Replace("@iDescrip2", TStringQuery(oSaDe.descrip2));
                    sInsertTrans = sInsertTrans.Replace("@iDescrip3", TStringQuery(oSaDe.descrip3));
                    sInsertTrans = sInsertTrans.Replace("@iDescrip4", TStringQuery(oSaDe.descrip4));
                    sInsertTrans = sInsertTrans.Replace("@iDescrip5", TStringQuery(oSaDe.descrip5));
                    sInsertTrans = sInsertTrans.Replace("@iDescrip6", TStringQuery(oSaDe.descrip6));
                    sInsertTrans = sInsertTrans.Replace("@iDescrip7", TStringQuery(oSaDe.descrip7));
                    sInsertTrans = sInsertTrans.Replace("@iDescrip8", TStringQuery(oSaDe.descrip8));
                    sInsertTrans = sInsertTrans.Replace("@iDescrip9", TStringQuery(oSaDe.descrip9));
                    sInsertTrans = sInsertTrans.Replace("@iDescrip10", TStringQuery(oSaDe.descrip10));
                    sInsertTrans = sInsertTrans.Replace("@iLotNumber", oSaDe.lotNumber);
                    sInsertTrans = sInsertTrans.Replace("@iUlNumber", oSaDe.ulNumber.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iOType", oSaDe.oType);
                    sInsertTrans = sInsertTrans.Replace("@iONumber", oSaDe.oNumber);
                    sInsertTrans = sInsertTrans.Replace("@iOLine", oSaDe.oLine.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iTypePVP", oSaDe.typePvp.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iRefer", oSaDe.refere.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iQtyBO", oSaDe.qtyBo.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iBoxName", oSaDe.boxName);
                    sInsertTrans = sInsertTrans.Replace("@iVolWeight", oSaDe.volumeWeight.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iWeight", oSaDe.weight.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iPriceCurre", oSaDe.priceCurrency.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iIsExist", oSaDe.isExist.ToString());
                    // ogTable and codInst fall back to an empty SQL string when null instead of
                    // throwing on ToString.
                    sInsertTrans = sInsertTrans.Replace("@iOgTable", oSaDe.ogTable == null ? "''" : oSaDe.ogTable.ToString());
                    sInsertTrans = sInsertTrans.Replace("@iCodInst", oSaDe.codInst == null ? "''" : oSaDe.codInst.ToString());

                    // Only the text from the first "(" onward is kept and used as the VALUES part
                    // of the guarded insert below; if the filled template had no "(", IndexOf
                    // would return -1 and Substring would throw.
                    var r = sInsertTrans.IndexOf("(");
                    var sInsertUpdate = sInsertTrans.Substring(r);


                    mySqlBuilder.Append($"{sQuery}{sPartTrans}{salpagspctbrl}{opersal} IF((SELECT COUNT(*) FROM d_trans_de WHERE TRANS_ID = {oSaDe.idTransact} and ID='{TEscapeSqlText(oSaDe.salesDetId)}') = 0) THEN/**/" +
                                        $"INSERT INTO d_trans_de VALUES {sInsertUpdate}; END IF; /**/");
                    // Advances the zero-based counter used for @iLine and the helper calls of the
                    // next line.
                    idCounter = idCounter + 1;
                });
                // The DELETE is added only when salesDeletedRows has entries; Any throws if the
                // collection is null.
                if (oSales.salesDeletedRows.Any())
                {
                    // Each deleted id is escaped, wrapped in single quotes and joined with commas,
                    // so rows a and b'c give ID IN ('a','b\'c'). trans_id is idProject, which was
                    // set to iIdTransact earlier in this method.
                    mySqlBuilder.Append($"/**/DELETE FROM d_trans_de WHERE trans_id={oSales.idProject} AND ID IN ({String.Join(",", oSales.salesDeletedRows.Select(item => "\'" + TEscapeSqlText($"{item}") + "\'"))});/**/"
                        );
                }
            }
            // Empty when the connection type is not MySqlServer; otherwise it holds the header,
            // the per-line statements and the optional DELETE, in that order.
            return mySqlBuilder.ToString();
        }
        /// <summary>
        /// Puts a backslash before every backslash, single quote and double quote. Backslashes are
        /// doubled first so the escapes added afterwards are not doubled again: a\b'c becomes
        /// a\\b\'c. Null comes back as null, and String.Replace with a null replacement removes the
        /// token from the template.
        /// </summary>
        private static string TEscapeSqlText(string sValue)
        {
            if (sValue == null) { return null; }
            return sValue.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"");
        }
    }
}
