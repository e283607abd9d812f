/*
 * Turns a multi-line text block into a list of TIF_Fac_Model records, each tagged Tipo "DEV".
 * Every non-empty line is cut on the "ZZ", " Z" and "(" markers into positional fields. The
 * segment after "ZZ08" yields the subtotal, the total and the payment methods. The segment after
 * "ZZ07" yields the detail items, whose quantities come from "ZZ085" segments. Each section has
 * its own empty catch, so a failed section leaves its fields at their defaults and a failed line
 * is dropped. The returned code changes only when the outer handler catches an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using GarnoVio.Project.Model;

using System.IO.Ports;

namespace GarnoVio.Project
{
    public static partial class THelperApp
    {
        public static (int r, string m, List<TIF_Fac_Model> f) TDev(this string sLine)
        {
            // Starts as Error.SinError and changes only in the outer catch, so a call whose lines
            // all fail still returns this code with an empty or partial list.
            int r = (int)Error.SinError;
            string m = "";
            List<TIF_Fac_Model> o = new List<TIF_Fac_Model>();

            try
            {
                string[] sLines = sLine.TLines();
                // A five-line input whose third line contains "Z 0" returns the empty list at
                // once, with the initial code and an empty message.
                if (sLines.Length == 5)
                {
                    if (sLines[2].Contains("Z 0"))
                    {
                        return (r, m, o);
                    }
                }

                foreach (string sL in sLines)
                {
                    // A line whose TNewReplace(0, " ") result is empty is skipped, so no model is
                    // created for it.
                    string sLineHeader = sL.TNewReplace(0, " ");
                    if (sLineHeader.Length > 0)
                    {
                        try
                        {
                            // Fields are positional: 1 is the record number and its date, 2 the
                            // serial, 3 Rif, 4 RS, 5 Ref, 6 the invoice number and 7 the invoice
                            // date and time. A line with fewer than seven fields throws here and
                            // the per-line catch drops it.
                            string[] sList = sL.Split(new String[] { "ZZ", " Z", "(" }, StringSplitOptions.RemoveEmptyEntries);
                            if (sList.Length > 0)
                            {
                                int c = 0;
                                TIF_Fac_Model f = new TIF_Fac_Model();
                                // The same field gives both NumFact and Dev.Fecha. The date is its
                                // first three space-separated tokens joined with "/" and read by
                                // Convert.ToDateTime under the current culture.
                                f.Dev.NumFact = sList[1].TNewReplace(0, "Z", " ");
                                try
                                {
                                    string sFH = sList[1].TNewReplace(0, "Z", " ");
                                    string[] lFH = sFH.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                                    f.Dev.Fecha = Convert.ToDateTime(lFH[0] + "/" + lFH[1] + "/" + lFH[2]);
                                }
                                catch
                                {
                                }
                                f.Dev.Serial = sList[2].TNewReplace(0, "Z", " ");
                                f.Rif = sList[3].TNewReplace(0, "Z", " ");
                                f.RS = sList[4].TNewReplace(0, "Z");
                                f.Ref = sList[5].TNewReplace(0, "Z", " ");
                                f.Tipo = "DEV";
                                f.NumFact = sList[6].TNewReplace(0, "Z", " ");
                                try
                                {
                                    // The first 10 characters are the date and the rest is the
                                    // time. A field shorter than 10 characters throws, which
                                    // leaves FechaHora at its default.
                                    string sF = sList[7].Substring(0, 10).TNewReplace(0, "Z", " ");
                                    string sH = sList[7].Substring(10, sList[7].Length - 10).TNewReplace(0, "Z", " ");
                                    string[] lF = sF.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                                    f.FechaHora = Convert.ToDateTime(lF[0] + "/" + lF[1] + "/" + lF[2] + " " + sH);
                                }
                                catch
                                {
                                }
                                // "ZZ085" begins with "ZZ08", so this split also cuts at every
                                // "ZZ085". If no "ZZ08" exists, lSub[1] throws outside the inner
                                // try and the whole line is dropped.
                                string[] lSub = sL.Split(new String[] { "ZZ08" }, StringSplitOptions.RemoveEmptyEntries);
                                string[] lItem = lSub[1].Split(new String[] { "ZZ", " Z", "(" }, StringSplitOptions.RemoveEmptyEntries);

                                int cIni = 0;
                                try
                                {
                                    // Amounts are whole cents, so "12345" gives 123.45.
                                    f.SubTotal = Convert.ToDecimal(lItem[1].TNewReplace(0, "Z", "(", ")", " ")) / 100;
                                    string sBase = "";
                                    if (lSub.Length >= 2)
                                    {
                                        lItem = lSub[1].Split(new String[] { "ZZ", " Z", "(" }, StringSplitOptions.RemoveEmptyEntries);
                                        sBase = lItem[0].TNewReplace(0);
                                    }
                                    else
                                        sBase = lItem[2].TNewReplace(0);

                                    string total = "";
                                    // When the base field contains "Total", the total is read from
                                    // piece 3 and the payment scan starts at piece 3. Otherwise
                                    // the total is piece 2 and the scan starts at piece 0.
                                    if (sBase.Contains("Total"))
                                    {
                                        cIni = 1;
                                        if (lSub.Length >= 2)
                                        {
                                            cIni = 3;
                                            total = lItem[3].TNewReplace(0, "Total", "Z", "(", ")", " ");
                                        }
                                        else
                                        {
                                            total = lItem[4].TNewReplace(0, "Total", "Z", "(", ")", " ");
                                        }
                                    }
                                    else
                                    {
                                        total = lItem[2].TNewReplace(0, "Total", "Z", "(", ")", " ");
                                    }
                                    // If any step above throws, Total and possibly SubTotal keep
                                    // their defaults, and cIni keeps whatever value it was last
                                    // given.
                                    f.Total = Convert.ToDecimal(total) / 100;
                                }
                                catch
                                {
                                }
                                #region "Medios"
                                try
                                {
                                    // Pieces from index cIni on are payment entries until one
                                    // contains "5555" or "TOTAL". Characters 1 to 11 give MetPag
                                    // and characters 12 onward give Monto in cents. A 20-character
                                    // piece gives Substring(1, 11) and Substring(12, 8). An
                                    // exception stops the scan but keeps the entries already
                                    // added.
                                    foreach (string li in lItem)
                                    {
                                        if (c >= cIni)
                                        {
                                            string l00 = li.TNewReplace(0, " ");
                                            if (l00.Contains("5555"))
                                                break;
                                            else if (l00.Contains("TOTAL"))
                                                break;

                                            if (l00.Length > 0)
                                            {
                                                f.LisMetPag.Add(new TIF_MetPag_Model() { MetPag = li.Substring(1, 11).TNewReplace(0), Monto = Convert.ToDecimal(li.Substring(12, li.Length - 12).TNewReplace(0, "Total", "Z", "(", ")", " ")) / 100 });
                                            }
                                        }
                                        c++;
                                    }
                                }
                                catch
                                {
                                }
                                #endregion "Medios"
                                #region "Det"
                                // c is reused as the piece index for the detail scan, and q counts
                                // the items whose quantity line has been matched.
                                c = 0;
                                int q = 0;
                                try
                                {
                                    // Details come from the segment after the first "ZZ07". Its
                                    // first two pieces are skipped and the scan stops at a piece
                                    // containing "TOTAL".
                                    string[] sDet = sL.Split(new String[] { "ZZ07" }, StringSplitOptions.RemoveEmptyEntries);
                                    string[] sLineDet = sDet[1].Split(new String[] { "ZZ", " Z", "(" }, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (string li in sLineDet)
                                    {
                                        if (c >= 2)
                                        {
                                            if (li.Contains("TOTAL"))
                                                break;
                                            string l00 = li.TNewReplace(0, " ");
                                            if (l00.Length > 0)
                                            {
                                                // A piece becomes an item only if its last character
                                                // survives TNewReplace(0, " "). A piece whose last
                                                // character reduces to nothing is instead treated as
                                                // the quantity line of the item after it.
                                                char[] ar = li.ToCharArray();
                                                string arn = ar[ar.Length - 1].ToString();
                                                l00 = arn.TNewReplace(0, " ");
                                                if (l00.Length > 0)
                                                {
                                                    TIF_FacDet_Model d = new TIF_FacDet_Model();
                                                    // Fixed columns: the item code is characters 7 to 19
                                                    // and the amount starts at column 23. Exento is true
                                                    // if "Z" appears anywhere in the piece. By default
                                                    // Cant is 1 and Precio equals Total.
                                                    d.Item = li.Substring(7, 13).TNewReplace(0, "Z", " ");
                                                    d.Exento = li.Contains("Z");
                                                    d.Cant = 1;
                                                    d.Total = Convert.ToDecimal(li.Substring(23, li.Length - 23).TNewReplace(0, "Total", "Z", "(", ")", " ")) / 100;
                                                    d.Precio = d.Total;
                                                    try
                                                    {
                                                        // When the previous piece ends in a character that
                                                        // reduces to nothing and does not start with '0', q
                                                        // selects the q-th segment after "ZZ085". Its first
                                                        // field is the unit price in cents. For example,
                                                        // Total 30.00 and Precio 10.00 give Cant 3, with
                                                        // Convert.ToInt32 rounding any fraction. A zero
                                                        // price throws on the division, leaving Precio 0 and
                                                        // Cant 1.
                                                        ar = sLineDet[c - 1].ToCharArray();
                                                        arn = ar[ar.Length - 1].ToString();
                                                        l00 = arn.TNewReplace(0, " ");
                                                        if (l00.Length == 0 && ar[0] != '0')
                                                        {
                                                            q++;
                                                            string[] sLineBefore = sL.Split(new String[] { "ZZ085" }, StringSplitOptions.RemoveEmptyEntries);
                                                            string[] sAmount = sLineBefore[q].Split(new String[] { "ZZ", " Z", "(" }, StringSplitOptions.RemoveEmptyEntries);
                                                            string sAm = sAmount[0].TNewReplace(0, "Total", "Z", "(", ")", " ");
                                                            d.Precio = Convert.ToDecimal(sAm) / 100;
                                                            d.Cant = Convert.ToInt32(d.Total / d.Precio);
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    f.LisItem.Add(d);
                                                }
                                            }
                                        }
                                        c++;
                                    }
                                    // CantArt counts detail entries, not the sum of their
                                    // quantities.
                                    f.CantArt = f.LisItem.Count;

                                }
                                catch
                                {
                                }
                                #endregion "Det"
                                // The model is added even when some sections failed and left their
                                // fields unset.
                                o.Add(f);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Reached only by failures outside the per-line handler, such as in TLines.
                r = (int)Error.Error;
                m = e.Message;
            }
            // The list holds every model built before any outer failure, so a returned error code
            // can come with partial results.
            return (r, m, o);
        }
    }
}
