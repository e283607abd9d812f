/*
 * Builds one SQL statement for a sale detail line by filling the marks in the
 * SalesQuery.TranDetailBilling template with the detail's values, then appends it to the shared
 * cQueryRenglon buffer. It works through fields shared with the rest of the partial class:
 * utilityGlobal is raised once per written line, and nCounterDetail supplies the line number. The
 * fields seri005, lot005, nctrl1454Descrip and cdiscountDescrip are filled as side effects of
 * serial, lot and discount handling. For some sales types it also queues one CTRL1454 INSERT per
 * discount, leaving @cCustomer and @cDocumentNum as named parameters.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.SimplitPOS;
using Newtonsoft.Json;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesSAINTDAL : TBaseProyectDAL
    {
        /// <summary>
        /// Writes nothing for a detail unless isExist ends up "S". Such a detail leaves
        /// utilityGlobal, the buffers and the shared serial and lot fields untouched.
        /// </summary>
        private void AddSaleDetail(SalesModel.SalesDetail detail)
        {
            // A without value of "N" forces the detail to be written even if isExist came in empty
            // or as another value.
            if (detail.without == "N")
            {
                detail.isExist = "S";
            }
            if (detail.isExist == "S")
            {
                // The counter is raised before substitution, so the first written line gets 1 in
                // its #6 mark and in lineC, the second gets 2, and so on.
                utilityGlobal += 1;
                if (THelperValidate.TIsNull(detail.expirationDate))
                {
                    // A null date would make the later ToString call at the #53 mark throw, so it
                    // becomes an empty string here.
                    detail.expirationDate = "";
                }
                if (detail.formulaType == "E")
                {
                    // Zeroing the price before substitution means the #2 mark receives "0" for
                    // these details.
                    detail.price = 0;
                }
                var cRenglon = SalesQuery.TranDetailBilling;
                // itemName must not be null here, since Replace is called on it directly; its
                // single quotes are doubled, so O'Neil becomes O''Neil.
                cRenglon = cRenglon.Replace("#Y", detail.itemName.Replace("'", "''"));
                // The one-digit marks leave the two-digit ones (#80, #60, #44, #25...) to their own lines.
                cRenglon = Regex.Replace(cRenglon, @"#8(?!\d)", nCounterDetail.ToString());
                // The number written into the statement is also stored back on the detail as line,
                // so the object and the SQL agree.
                detail.line = nCounterDetail;
                cRenglon = Regex.Replace(cRenglon, @"#6(?!\d)", utilityGlobal.ToString());
                detail.lineC = utilityGlobal;
                cRenglon = cRenglon.Replace("#X", NowDate.ToString());
                // Invariant culture keeps the decimal point a dot, so a quantity of 2.5 is written
                // as 2.5 and not 2,5 on a server with a comma culture.
                cRenglon = Regex.Replace(cRenglon, @"#4(?!\d)", detail.qty.ToString(System.Globalization.CultureInfo.InvariantCulture));
                cRenglon = Regex.Replace(cRenglon, @"#2(?!\d)", detail.price.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // Plain Replace is used from here on because these marks are two digits long and
                // have no longer mark of the same prefix handled by a shorter pattern.
                cRenglon = cRenglon.Replace("#15", detail.priceO.ToString(System.Globalization.CultureInfo.InvariantCulture));
                cRenglon = cRenglon.Replace("#16", detail.cost.ToString(System.Globalization.CultureInfo.InvariantCulture));
                cRenglon = cRenglon.Replace("#23", detail.isServ.ToString());
                cRenglon = cRenglon.Replace("#25", detail.isUnit.ToString());
                cRenglon = cRenglon.Replace("#29", detail.discount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // When itemId is null, EscapeSqlText returns null, and string.Replace with a null
                // replacement removes the #Z mark instead of failing.
                cRenglon = cRenglon.Replace("#Z", EscapeSqlText(detail.itemId));
                cRenglon = cRenglon.Replace("#W", "0000002");
                cRenglon = cRenglon.Replace("#40", detail.amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                cRenglon = cRenglon.Replace("#44", detail.taxAmount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                cRenglon = cRenglon.Replace("#45", detail.taxAmountO.ToString(System.Globalization.CultureInfo.InvariantCulture));
                cRenglon = cRenglon.Replace("#46", detail.isExempt.ToString());
                cRenglon = cRenglon.Replace("#47", detail.isLot.ToString());
                cRenglon = cRenglon.Replace("#48", detail.isSeri.ToString());
                cRenglon = cRenglon.Replace("#49", detail.isCom.ToString());
                cRenglon = cRenglon.Replace("#53", EscapeSqlText(detail.expirationDate.ToString()));
                cRenglon = cRenglon.Replace("#54", EscapeSqlText(detail.descrip1));
                cRenglon = cRenglon.Replace("#55", EscapeSqlText(detail.descrip2));
                cRenglon = cRenglon.Replace("#56", EscapeSqlText(detail.descrip3));
                cRenglon = cRenglon.Replace("#57", EscapeSqlText(detail.descrip4));
                cRenglon = cRenglon.Replace("#58", EscapeSqlText(detail.descrip5));
                cRenglon = cRenglon.Replace("#59", EscapeSqlText(detail.descrip6));
                cRenglon = cRenglon.Replace("#60", EscapeSqlText(detail.descrip7));
                cRenglon = cRenglon.Replace("#61", EscapeSqlText(detail.descrip8));
                cRenglon = cRenglon.Replace("#62", EscapeSqlText(detail.descrip9));
                cRenglon = cRenglon.Replace("#63", EscapeSqlText(detail.descrip10));
                cRenglon = cRenglon.Replace("#64", EscapeSqlText(detail.lotNumber));
                cRenglon = cRenglon.Replace("#65", detail.ulNumber.ToString());
                cRenglon = cRenglon.Replace("#68", EscapeSqlText(detail.oType));
                cRenglon = cRenglon.Replace("#26", EscapeSqlText(detail.oNumber));
                cRenglon = cRenglon.Replace("#66", EscapeSqlText(detail.oLine));
                cRenglon = cRenglon.Replace("#67", detail.typePvp.ToString());
                cRenglon = cRenglon.Replace("#69", EscapeSqlText(detail.refere));
                cRenglon = cRenglon.Replace("#71", detail.qtyBo.ToString(System.Globalization.CultureInfo.InvariantCulture));
                cRenglon = cRenglon.Replace("#72", EscapeSqlText(detail.boxName));
                cRenglon = cRenglon.Replace("#73", detail.volumeWeight.ToString(System.Globalization.CultureInfo.InvariantCulture));
                cRenglon = cRenglon.Replace("#74", detail.weight.ToString(System.Globalization.CultureInfo.InvariantCulture));
                cRenglon = cRenglon.Replace("#75", detail.priceCurrency.ToString(System.Globalization.CultureInfo.InvariantCulture));
                cRenglon = cRenglon.Replace("#76", detail.isExist.ToString());
                cRenglon = cRenglon.Replace("#78", detail.ogTable.ToString());
                cRenglon = cRenglon.Replace("#79", detail.codInst.ToString());
                // When orders are in use, the #80 and #82 marks are not filled by this method.
                if (nUseOrder == 0)
                {
                    cRenglon = cRenglon.Replace("#80", "0");
                    cRenglon = cRenglon.Replace("#82", "0");
                }
                // The serial lookup runs only when serials are enabled and the detail is flagged
                // "S"; with serials disabled, the #83 and #84 marks become 0 instead.
                if (nUseSerial == 0)
                {
                    cRenglon = cRenglon.Replace("#83", "0");
                    cRenglon = cRenglon.Replace("#84", "0");
                }
                else if (detail.isSeri == "S")
                {
                    // Sales type "P" uses GetSeri005 and every other type uses GetSeri007; both
                    // feed the same seri005 field.
                    if (salesData.salesType == "P")
                    {
                        var result = serialProcedureSaint.GetSeri005(
                            parameters, detail);
                        // Item1 of 0 is taken as success. On any other value, seri005 keeps
                        // whatever it held from an earlier detail.
                        if (result.Item1 == 0)
                        {
                            seri005 = result.Item3;
                        }
                    }
                    else
                    {
                        var result = serialProcedureSaint.GetSeri007(
                            parameters, detail);
                        if (result.Item1 == 0)
                        {
                            seri005 = result.Item3;
                        }
                    }
                }
                // Lot lookup and discount rows are produced only for these six sales types.
                if (salesData.salesType == "E" ||
                    salesData.salesType == "O" ||
                    salesData.salesType == "G" ||
                    salesData.salesType == "S" ||
                    salesData.salesType == "K" ||
                    salesData.salesType == "M")
                {
                    // The lot lookup receives the current nCounterDetail, and its Item3 replaces
                    // lot005 only when Item1 is 0.
                    var result = serialProcedureSaint.GetLot005(parameters,
                        detail, nCounterDetail);
                    if (result.Item1 == 0)
                    {
                        lot005 = result.Item3;
                    }
                    if (!THelperValidate.TIsNullOrEmpty(detail.idServer))
                    {
                        cRenglon = cRenglon.Replace("#W", "'00003'");
                        cRenglon = cRenglon.Replace("#68", detail.idServer);
                    }
                    else
                    {
                        cRenglon = cRenglon.Replace("#W", "'00002'");
                        cRenglon = cRenglon.Replace("#68", "'0000000001'");
                    }
                    if (!THelperValidate.TIsNullOrEmpty(detail.discountExist))
                    {
                        detail.discountExist.ForEach(e =>
                        {
                            // The counter is raised before use, so each discount gets its own
                            // number. It is padded to six digits by the format 000001; a counter
                            // of 7 becomes 000007.
                            nctrl1454Descrip++;
                            // Type "3" is split into TIP_CAL 2 and TIP_AJUST 3, while any other
                            // type, such as "1", goes into both columns unchanged.
                            var rowsDiscount = $@"INSERT INTO CTRL1454 (
                                                        REG_CTRL,
                                                        REG_NUM,
                                                        DESCRIP,
                                                        TIP_CAL,
                                                        UTI_LINEA,
                                                        MON_TOTAL,
                                                        TIP_AJUST,
                                                        FEC_DWLD,
                                                        NUM_RENG,
                                                        NOM_USUARIO,
                                                        FEC_ULT_ACT,
                                                        CODIGO_CLI,
                                                        NUMERO_D,
                                                        TIPO)
                                                        VALUES ('CTC','{nctrl1454Descrip:000001}',
                                                        '{e.code?.Replace("'", "''")}','{(e.type == "3" ? "2" : EscapeSqlText(e.type))}',
                                                        '{e.simple}','{e.amount.ToString(System.Globalization.CultureInfo.InvariantCulture)}','{(e.type == "3" ? "3" : EscapeSqlText(e.type))}',
                                                        '{NowDate}',
                                                        '000001','{cNameUser }','{NowDate}',@cCustomer,
                                                        @cDocumentNum,'0');";
                            // Discount rows go to a separate buffer from the detail statement, so
                            // they can be run apart from cQueryRenglon.
                            cdiscountDescrip.Append(rowsDiscount);
                        });
                    }
                    var isCostOff = THelperValidate.TIsNullOrEmpty(detail.isOffCnv);
                    if (detail.detSeri.Length > 0)
                    {
                        if (salesData.salesType == "P")
                        {
                            cRenglon = cRenglon.Replace("#X", "''");
                            cRenglon = cRenglon.Replace("#44", seri005);
                        }
                        else
                        {
                            cRenglon = cRenglon.Replace("#X", seri005);
                            cRenglon = cRenglon.Replace("#44", "'*'");
                        }
                    }
                    cRenglon = cRenglon.Replace("#X", "0");
                    cRenglon = cRenglon.Replace("#44", "'*'");
                    cRenglon = cRenglon.Replace("#46", "0");
                }
                // A NUL character follows each detail statement, marking where one line's SQL ends
                // and the next begins in the buffer.
                cQueryRenglon.Append(cRenglon);
                cQueryRenglon.Append("\x00");
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; a null input
        /// returns null rather than an empty string.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
