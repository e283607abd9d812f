/*
 * Renders a TCortCtaV2 record as text for a 43-column receipt, with each line ended by a carriage
 * return. FormatCortCtaV2 writes a fixed heading, the date, the optional card and the agent, then
 * one row per item, and finally a totals block whose lines depend on includeTotal and isRest. The
 * item matching codServ is kept out of the rows, and its amount is taken off TOTAL and shown on
 * its own line. The CompleteSpace helpers supply the padding runs.
 */
using System;
using System.Threading;
using System.Globalization;
using System.Linq;

using GarnoVio.Package;    
using GarnoVio.Package.DAL;
using GarnoVio.Spooler.DTO;

namespace GarnoVio.Spooler
{
	public partial class TPublic : TBase_ExecScript_DAL
	{       
        /// <summary>
        /// Returns the receipt text. It also rewrites item.item inside obj for any name it
        /// shortens. An empty codServ prints every item as a row.
        /// </summary>
        public string FormatCortCtaV2(TCortCtaV2 obj, string name = "FICHA", bool isRest = false, string codServ = "")
        {
            // This sets the culture for the whole current thread, not just this call, so every
            // "#0.00" amount here uses the es-CO number format.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-CO");
            String discount = "";
            String discAmount = "";
            String tableData;
            String header;
            Decimal sAmount;
            // sAmount stays 0 unless an item matches codServ, so TOTAL then shows obj.amount
            // unchanged.
            sAmount = 0;
            //Construye la cabecera
            header = CompleteSpace(30) + "\r";
            header = header + CompleteSpace(4) + "NIT: 900.000.000-0" + CompleteSpace(10) + "\r";

            header = header + CompleteSpace(1) + "\r";
            //construye la descripcion
            header = header + "FECHA: " + obj.date.ToString("yyyy-MM-dd HH:mm:ss") + "\r";
            // The card line appears only when indexCard has content, labelled by name, which
            // defaults to FICHA.
            if (!THelperValidate.TIsNullOrEmpty(obj.indexCard))
            {
                header = header + name + ": " + obj.indexCard + "\r";
            }
            header = header + "AGENTE: " + obj.seller + "\r";
            header = header + CompleteSpace(43) + "\r";
            header = header + "DESCRIPCION" + CompleteSpace(21)+ "\r";
            header = header + CompleteSpace(43) + "\r";
            //construye los detalles de la descripcion
            foreach (var item in obj.item)
            {
                String amount = item.amount.ToString("#0.00");
                // Under the "#" format a zero quantity becomes an empty string, so that row starts
                // with "#: ".
                String qty = item.qty.ToString("#");
                // With a five-character amount and qty 2, linea is 43 - 5 - 1 = 37. A 40-character
                // name is cut to 34 characters plus "..." so it fills exactly 37.
                int linea = 43 - amount.Length - qty.Length;
                if (item.item.Length > linea)
                {
                    item.item = item.item.Substring(0, linea-3);
                    item.item = item.item + "...";
                }
                if (codServ != "")
                {
                    // If several items share itemId codServ, the last one sets discount and
                    // discAmount. Every matching item is left out of the rows.
                    if (codServ == "" || codServ == item.itemId)
                    {
                        sAmount = item.amount;
                        discount = item.item;
                        discAmount = amount;
                        continue;
                    }
                }
                // The padding is 43 minus the quantity, name and amount widths. For the example
                // above it is 43 - 1 - 37 - 5 = 0. A negative width makes Enumerable.Range throw
                // ArgumentOutOfRangeException.
                tableData =
                    header
                        +"\r"
                        + "#" + qty
                        + ": "
                        + item.item
                        + CompleteSpace(43 - qty.Length -(item.item.Length > linea ? linea : item.item.Length)-amount.Length)
                        + amount
                        + "\r";
                
                header = tableData;
            }
            //Construye la cabecera de los datos fiscales
            if (obj.includeTotal)
            {
                // TOTAL excludes the held-back item, which is then printed under it with its own
                // formatted amount.
                var nAmount = obj.amount - sAmount;
                var amounts = nAmount.ToString("#0.00");
                var taxAmounts = obj.taxAmount.ToString("#0.00");
                var totals = obj.totalAmount.ToString("#0.00");
                header =
                    header
                    + CompleteSpace(43)
                    + "\r";
                header =
                    header
                    + "TOTAL"
                    + CompleteSpace(43 - amounts.Length)
                    + amounts
                    + "\r";

                if (discount != "")
                {
                    header =
                        header
                        + discount
                        + ": "
                        + CompleteSpace(43 - discount.Length - discAmount.Length)
                        + discAmount
                        + "\r";
                }

                header =
                    header
                    + "IVA"
                    + CompleteSpace(43 - taxAmounts.Length)
                    + taxAmounts
                    + "\r";
                header =
                    header
                    + "TOTAL COBRADO"
                    + CompleteSpace(43 - totals.Length)
                    + totals
                    + "\r";

                // amountCalculated is printed as given, with no number formatting.
                if (!THelperValidate.TIsNullOrEmpty(obj.amountCalculated))
                {
                    header =
                        header
                        + "VLR. RECIBIDO"
                        + CompleteSpace(43 - obj.amountCalculated.Length)
                        + obj.amountCalculated
                        + "\r";
                }

            }
            else
            {
                // isRest prints the same block without the IVA and TOTAL COBRADO lines. If neither
                // flag is set, no totals appear.
                if (isRest)
                {
                    var nAmount = obj.amount - sAmount;
                    var amounts = nAmount.ToString("#0.00");
                    var taxAmounts = obj.taxAmount.ToString("#0.00");
                    var totals = obj.totalAmount.ToString("#0.00");
                    header =
                        header
                        + CompleteSpace(43)
                        + "\r";
                    header =
                        header
                        + "TOTAL"
                        + CompleteSpace(43 - amounts.Length)
                        + amounts
                        + "\r";

                    if (discount != "")
                    {
                        header =
                            header
                            + discount
                            + ": "
                            + CompleteSpace(43 - discount.Length - discAmount.Length)
                            + discAmount
                            + "\r";
                    }                    

                    if (!THelperValidate.TIsNullOrEmpty(obj.amountCalculated))
                    {
                        header =
                            header
                            + "VLR. RECIBIDO"
                            + CompleteSpace(43 - obj.amountCalculated.Length)
                            + obj.amountCalculated 
                            +"\r";
                    }
                }
            }
            return header;
        }

        /// <summary>
        /// Returns 40 - n copies of schar, so n = 40 gives an empty string and any n above 40
        /// throws.
        /// </summary>
        public string CompleteSpace_40(int n, char schar = ' ') {
            return new string(Enumerable.Range(1, 40-n).Select(i => schar).ToArray());
        }

        /// <summary>
        /// Builds the same string as CompleteSpace_40.
        /// </summary>
        public string CompleteSpace_40V2(int n, char schar = ' ')
        {
            return new string(Enumerable.Range(1, 40 - n).Select(i => schar).ToArray());
        }

        /// <summary>
        /// Returns n copies of schar. n = 0 yields an empty string, and a negative n throws.
        /// </summary>
        public string CompleteSpace(int n, char schar = ' ')
        {
            return new string(Enumerable.Range(1, n).Select(i => schar).ToArray());
        }
    } 
}
