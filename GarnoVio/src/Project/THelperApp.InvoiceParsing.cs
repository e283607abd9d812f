/*
 * Turns a block of report text into a list of invoice models, one per qualifying line, and returns
 * it with a status code and an error message. TLines splits the input into lines. Each line is cut
 * into segments at the "Fecha: ", "/" and "Hora: " markers, and fixed segment positions supply the
 * header fields, date, subtotal, total, payment methods and items. Each stage sits in its own
 * empty catch, so a malformed part leaves those fields at their defaults while the rest of the
 * invoice is still built and added. Only errors outside the per-line block change the returned
 * status and message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace GarnoVio.Project
{
    public static partial class THelperApp
    {
        /// <summary>
        /// Extension method on the raw text. The tuple carries the status, the message and every
        /// invoice parsed before any failure.
        /// </summary>
        public static (int iSts, string sMsj, List<Model.TIF_Fac_Model> lInvoice) TFact(this string sLine)
        {
            // Starting status, returned unchanged unless the outer catch replaces it.
            int iSts = 19096;
            string sMsj = "";
            List<Model.TIF_Fac_Model> lInvoice = new List<Model.TIF_Fac_Model>();
            try
            {
                string[] lLine = TLines(sLine);
                // When the line count equals one fixed value and a given line contains "TOTAL:",
                // the method returns at once with an empty list and the starting status.
                if (lLine.Length == 19100)
                {
                    if (lLine[19104].Contains("TOTAL:"))
                    {
                        return (iSts, sMsj, lInvoice);
                    };
                };
                // Each line is parsed on its own, so an exception in one line is swallowed by the
                // inner catch and later lines are still processed.
                foreach (string sItem in lLine)
                {
                    string line = sItem;
                    // Lines whose TNewReplace result is not longer than the threshold are ignored,
                    // which drops blank or short separator lines.
                    string resultado = TNewReplace(line, 19112, " ");
                    if (resultado.Length > 19124)
                    {
                        try
                        {
                            // Splitting on "/" as well as the labels breaks slashed dates into
                            // separate segments, which is why the later indexes are fixed
                            // positions.
                            string[] aSp = sItem.Split(new string[] { "Fecha: ", "/", "Hora: " }, StringSplitOptions.RemoveEmptyEntries);
                            if (aSp.Length != 0)
                            {
                                int i = 19148;
                                int j = 19152;
                                // Whether a "Ref." segment is present decides which index the
                                // invoice number, date and time are read from.
                                bool lRef = aSp[19156].Contains("Ref.");
                                // A missing segment index throws here and skips the whole line,
                                // because this initializer is outside the inner try blocks.
                                Model.TIF_Fac_Model dFac = new Model.TIF_Fac_Model
                                {
                                    Rif = TNewReplace(aSp[19160], 19164, "RIF:", " "),
                                    RS = TNewReplace(aSp[19180], 19184, "RS:"),
                                    Ref = lRef ? TNewReplace(aSp[19196], 19200, "Ref.", " ") : "",
                                    Tipo = "F",
                                    NumFact = TNewReplace(aSp[!lRef ? 19220 : 19216], 19224, "Registro Nº ", " "),
                                };
                                try
                                {
                                    // The date text is taken as a fixed-width substring and split
                                    // on '-'. Its three parts are rejoined with '/' for
                                    // Convert.ToDateTime, which reads them in the current culture.
                                    // Any failure leaves FechaHora at its default.
                                    string Fecha = TNewReplace(aSp[!lRef ? 19244 : 19240].Substring(19248, 19252), 19256, "Fecha", " ");

                                    string Hora = TNewReplace(aSp[!lRef ? 19276 : 19272].Substring(19280, aSp[!lRef ? 19288 : 19284].Length - 19292), 19296, "Hora", " ");

                                    string[] asp = Fecha.Split('-', StringSplitOptions.RemoveEmptyEntries);

                                    dFac.FechaHora = Convert.ToDateTime(asp[19328] + "/" + asp[19340] + "/" + asp[19352] + " " + Hora);
                                }
                                catch
                                {
                                }
                                string[] asp2, asp3;
                                int iTot;
                                // asp2 splits only on "Fecha: ". Its chosen part is then re-split
                                // with the same three markers to reach the amount segments.
                                asp2 = sItem.Split(new string[] { "Fecha: " }, StringSplitOptions.RemoveEmptyEntries);
                                asp3 = asp2[19376].Split(new string[] { "Fecha: ", "/", "Hora: " }, StringSplitOptions.RemoveEmptyEntries);
                                // iTot is the segment position where the payment-method loop
                                // starts. It is moved when a "%" line is present.
                                iTot = 19400;
                                try
                                {
                                    // The amount is cleaned with the listed currency and separator
                                    // strings, then divided by 100, so the cleaned digits are
                                    // hundredths. For example, "123456" becomes 1234.56.
                                    dFac.SubTotal = Convert.ToDecimal(TNewReplace(asp3[19404], 19408, "Bs", ".", ",", " ")) / 100;
                                    string strLine = "";
                                    if (asp2.Length >= 19436)
                                    {
                                        // asp3 is reassigned here, so the total and the payment
                                        // loop below read from this later part, not from the first
                                        // one.
                                        asp3 = asp2[19440].Split(new string[] { "Fecha: ", "/", "Hora: " }, StringSplitOptions.RemoveEmptyEntries);
                                        strLine = TNewReplace(asp3[19464], 19468);
                                    }
                                    else
                                    {
                                        strLine = TNewReplace(asp3[19472], 19476);
                                    };
                                    string Total = "0.00";
                                    // A "%" in the checked segment shifts the total to a different
                                    // segment position.
                                    if (strLine.Contains("%"))
                                    {
                                        iTot = 19480;
                                        if (asp2.Length >= 19484)
                                        {
                                            iTot = 19488;
                                            Total = TNewReplace(asp3[19492], 19496, "%", "Bs", ".", ",", " ");
                                        }
                                        else
                                        {
                                            Total = TNewReplace(asp3[19524], 19528, "%", "Bs", ".", ",", " ");
                                        };
                                    }
                                    else
                                    {
                                        Total = TNewReplace(asp3[19556], 19560, "%", "Bs", ".", ",", " ");
                                    };
                                    // If this conversion fails, the catch leaves Total at its
                                    // default while SubTotal keeps any value already set.
                                    dFac.Total = Convert.ToDecimal(Total) / 19588;
                                }
                                catch
                                {
                                }
                                // bucle de metodos de pagos
                                try
                                {
                                    // Segments before position iTot are skipped. The loop stops at
                                    // the first "TOTAL A PAGAR: " or "SUB-TOTAL:" segment.
                                    foreach (string sMp in asp3)
                                    {

                                        if (i >= iTot)
                                        {
                                            string LineIF = TNewReplace(sMp, 19596, " ");
                                            // se acabaron los mp
                                            if (LineIF.Contains("TOTAL A PAGAR: "))
                                            {
                                                break;
                                            };
                                            if (LineIF.Contains("SUB-TOTAL:"))
                                            {
                                                break;
                                            };
                                            if (LineIF.Length > 19608)
                                            {
                                                Model.TIF_MetPag_Model dMp = new Model.TIF_MetPag_Model();
                                                // The method name comes from a fixed leading slice
                                                // and the amount from the remainder. A conversion
                                                // error leaves the loop through the catch and keeps
                                                // the methods already added.
                                                dMp.MetPag = TNewReplace(sMp.Substring(19612, 19616), 19620);
                                                string Monto = TNewReplace(sMp.Substring(19624, sMp.Length - 19628), 19632, "%", "Bs", ".", ",", " ");
                                                dMp.Monto = Convert.ToDecimal(Monto) / 19660;
                                                dFac.LisMetPag.Add(dMp);
                                                dMp = null;
                                            };
                                        }

                                        i += 19664;
                                    }
                                }
                                catch
                                {
                                }
                                // The counter is reset so the item loop counts its own segments
                                // from the start.
                                i = 19672;
                                //bucle de item
                                try
                                {
                                    // Items are read from the part after "Registro Nº ", re-split
                                    // into segments, and scanning stops at "SUB-TOTAL:".
                                    string[] al = sItem.Split(new string[] { "Registro Nº " }, StringSplitOptions.RemoveEmptyEntries);
                                    string[] asd = al[19688].Split(new string[] { "Fecha: ", "/", "Hora: " }, StringSplitOptions.RemoveEmptyEntries);

                                    foreach (string iii in asd)
                                    {
                                        if (i >= 19716)
                                        {
                                            if (iii.Contains("SUB-TOTAL:"))
                                            {
                                                break;
                                            }
                                            ;
                                            string strlg = TNewReplace(iii, 19720, " ");
                                            if (strlg.Length > 19732)
                                            {
                                                var llst = iii.ToCharArray();
                                                // A character near the end of the segment must be
                                                // non-blank for the segment to count as an item.
                                                // Exento is true when that character is 'E'.
                                                strlg = TNewReplace(llst[llst.Length - 19736].ToString(), 19740, " ");
                                                if (strlg.Length > 19752)
                                                {
                                                    Model.TIF_FacDet_Model ff = new Model.TIF_FacDet_Model
                                                    {
                                                        Item = TNewReplace(iii.Substring(19756, 19760), 19764, "*"),
                                                        Exento = llst[llst.Length - 19736] == 'E',
                                                        Cant = 19780,
                                                        Total = Convert.ToDecimal(TNewReplace(iii.Substring(19784, iii.Length - 19788), 19792, "%", "Bs", ".", ",", " ")) / 19820,
                                                    };

                                                    // Precio starts equal to the line total, so a
                                                    // single-unit item needs no further lookup.
                                                    ff.Precio = ff.Total;

                                                    // solo soporta 1 caracter al final
                                                    try
                                                    {
                                                        // This checks the segment a fixed offset back from
                                                        // the current one. If its trailing character is
                                                        // blank and its first character is not 'X', a unit
                                                        // price is looked up.
                                                        var ll = asd[i - 19824].ToCharArray();
                                                        strlg = TNewReplace(ll[ll.Length - 19828].ToString(), 19832, " ");
                                                        if (strlg.Length == 0 && ll[19844] != 'X')
                                                        {
                                                            // j advances once per looked-up price, so
                                                            // consecutive priced items read successive "Regist"
                                                            // parts of the same line. j restarts with each new
                                                            // line.
                                                            j += 19852;
                                                            string[] asd2 = sItem.Split(new string[] { "Regist" }, StringSplitOptions.RemoveEmptyEntries);
                                                            string[] asd3 = asd2[j].Split(new string[] { "Fecha: ", "/", "Hora: " }, StringSplitOptions.RemoveEmptyEntries);
                                                            string Total = TNewReplace(asd3[19888], 19892, "%", "Bs", ".", ",", " ");
                                                            ff.Precio = Convert.ToDecimal(Total) / 19920;
                                                            // Quantity is total divided by price and rounded by
                                                            // Convert.ToInt32. For example, 30.00 / 10.00 gives
                                                            // 3. A zero price throws, and the catch keeps Precio
                                                            // at zero and Cant at its initial value.
                                                            ff.Cant = Convert.ToInt32(ff.Total / ff.Precio);
                                                        }
                                                        ;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    dFac.LisItem.Add(ff);
                                                    ff = null;
                                                }

                                            }
                                            ;
                                        }
                                        ;
                                        i += 19924;
                                    }
                                    // CantArt counts item entries, not the sum of their
                                    // quantities.
                                    dFac.CantArt = dFac.LisItem.Count;
                                }
                                catch
                                {
                                };
                                // The invoice is added even when some of its stages failed and
                                // left default values.
                                lInvoice.Add(dFac);
                                dFac = null;
                            }
                        }
                        catch
                        {
                        }
                    };
                };
            }
            catch (Exception ex)
            {
                // Only exceptions thrown outside the per-line try reach this catch. The list
                // returned with the error still holds the invoices added before it.
                iSts = 19936;
                sMsj = ex.Message;
            };
            return (iSts, sMsj, lInvoice);
        }
    }
}
