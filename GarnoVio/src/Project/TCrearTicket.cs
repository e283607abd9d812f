/*
 * Builds the text of a printed receipt line by line in one shared StringBuilder, fitting most
 * lines to MaxCar characters (35 unless changed). Callers call the Set methods in the order the
 * lines should appear and read the result through GetTicket. Every call appends and nothing
 * removes text, so the call order is the receipt's line order. Rule lines, wrapped text, two-ended
 * lines and totals all pad by counting spaces against MaxCar, while the four-argument SetAddArt
 * uses its own fixed column widths.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace GarnoVio.Project
{
    public class TCrearTicket
    {

        /// <summary>
        /// Set by SetExtremos and SetAddTot to the number of leading characters they drop from an
        /// over-long value.
        /// </summary>
        private int nExceso = 0;
        private StringBuilder stbLinea = new StringBuilder();

        /// <summary>
        /// Line width read by the rules, wrapping and padding; SetExtremos still splits at a
        /// literal 35, and the four-argument SetAddArt uses fixed columns.
        /// </summary>
        private int maxCar = 35;

        public TCrearTicket()
        {

        }

        private StringBuilder StbLinea { get => stbLinea; set => stbLinea = value; }
        public int MaxCar { get => maxCar; set => maxCar = value; }

        /// <summary>
        /// Returns everything appended so far without clearing it, so a later read repeats the
        /// earlier lines.
        /// </summary>
        public string GetTicket
        {
            get => StbLinea?.ToString();
        }

     

        /// <summary>
        /// Appends MaxCar dashes; with MaxCar at zero or below the loop never runs and an empty
        /// line is appended.
        /// </summary>
        public void SetGuion()
        {
            string sLinea = "";
            int n = 0;
            while (n < MaxCar)
            {
                sLinea += "-";
                n++;
            }

            StbLinea.AppendLine(sLinea);
        }

        /// <summary>
        /// Same as SetGuion but with asterisks.
        /// </summary>
        public void SetAsteriscos()
        {
            string sLinea = "";
            for (int n = 0; n < MaxCar; n++)
            {
                sLinea += "*";
            }

            StbLinea.AppendLine(sLinea);
        }

        /// <summary>
        /// Same as SetGuion but with equals signs.
        /// </summary>
        public void SetIgual()
        {
            string sLinea = "";
            int n = 0;
            while (n < MaxCar)
            {
                sLinea += "=";
                n++;
            }

            StbLinea.AppendLine(sLinea);
        }

        /// <summary>
        /// At width 35, "Item." and "Cost." take 10 characters together, so SetExtremos puts 25
        /// spaces between them.
        /// </summary>
        public void SetEncabezado()
        {
            SetExtremos("Item.", "Cost.");
        }

        /// <summary>
        /// Wraps text into left-aligned pieces of MaxCar characters. At width 35, 80 characters
        /// give lines of 35, 35 and 10, and exactly 70 gives two full lines because the loop stops
        /// once 35 remain. With null, the lifted comparison is false, so the else branch appends an
        /// empty line.
        /// </summary>
        public void SetIzq(string sValue)
        {
            if (sValue?.Length > MaxCar)
            {
                int n = 0;
                int ic = sValue.Length;
                while (ic > MaxCar)
                {
                    StbLinea.AppendLine(sValue.Substring(n, MaxCar));
                    n += MaxCar;
                    ic -= MaxCar;
                }

                StbLinea.AppendLine(sValue.Substring(n, sValue.Length - n));
            }
            else
            {
                StbLinea.AppendLine(sValue);
            }
        }

        /// <summary>
        /// Wraps like SetIzq, then pads the last piece with leading spaces so it ends at column
        /// MaxCar; "Total" at width 35 gets 30 spaces.
        /// </summary>
        public void SetDere(string sValue)
        {
            if (sValue?.Length > MaxCar)
            {
                int n = 0;
                int ic = sValue.Length;
                while (ic > MaxCar)
                {
                    StbLinea.AppendLine(sValue.Substring(n, MaxCar));
                    n += MaxCar;
                    ic -= MaxCar;
                }

                string sGap = "";
                int n2 = 0;
                while (n2 < (MaxCar - sValue.Substring(n, sValue.Length - n).Length))
                {
                    sGap += " ";
                    n2++;

                }

                StbLinea.AppendLine(sGap + sValue.Substring(n, sValue.Length - n));
            }
            else
            {
                string sGap = "";
                // For null, MaxCar - null is null and the comparison is false, so only a line
                // break is appended.
                while (sGap.Length < (MaxCar - sValue?.Length))
                    sGap += " ";
                StbLinea.AppendLine(sGap + sValue);

            }
        }

        /// <summary>
        /// Centres the last or only piece with (MaxCar - length) / 2 leading spaces, using integer
        /// division and adding no trailing spaces; 10 characters at width 35 get 12 spaces.
        /// </summary>
        public void SetCentrar(string sValue)
        {
            if (sValue?.Length > MaxCar)
            {
                int n = 0;
                int ic = sValue.Length;
                while (ic > MaxCar)
                {
                    StbLinea.AppendLine(sValue.Substring(n, MaxCar));
                    n += MaxCar;
                    ic -= MaxCar;
                }

                string sGap = "";
                int n2 = (MaxCar - sValue.Substring(n, sValue.Length - n).Length) / 2;
                for (int i = 0; i < n2; i++)
                {
                    sGap += " ";

                }

                StbLinea.AppendLine(sGap + sValue.Substring(n, sValue.Length - n));
            }
            else
            {
                string sGap = "";
                // This branch reads sValue.Length directly, so sValue must not be null here.
                int n2 = (MaxCar - sValue.Length) / 2;
                for (int i = 0; i < n2; i++)
                {
                    sGap += " ";

                }
                StbLinea.AppendLine(sGap + sValue);

            }

        }

        /// <summary>
        /// Puts sIzq at the left edge and sDer at the right edge of a line. When sIzq exceeds 35
        /// characters, it is cut into 35-character pieces. The first piece carries the gap and
        /// sDer, middle pieces stand alone, and the remainder goes on a final line. b records that
        /// sDer was written, so the single-line path below is skipped.
        /// </summary>
        public void SetExtremos(string sIzq, string sDer)
        {
            string sNc = "";

            string sD;
            string sStr = "";
            string sGap = "";
            int n = 0;

            bool b = false;
            if (sIzq.Length > 35)
            {
                if (sIzq.Length > 35)
                {
                    int nc = 0;
                    for (int ic = sIzq.Length; ic > 35; ic -= 35)
                    {
                        if (!b)
                        {
                            b = true;
                            sGap = "";
                            // The gap counts against MaxCar, so when MaxCar is below 35 plus the
                            // length of sDer, n is not positive and no spaces are added.
                            n = MaxCar - ((sIzq.Substring(nc, 35)).Length + sDer.Length);
                            for (int i = 0; i < n; i++)
                            {
                                sGap += " ";

                            }
                            sStr = sStr + sIzq.Substring(nc, 35) + sGap + sDer;
                            StbLinea.AppendLine(sStr);

                        }
                        else
                        {
                            StbLinea.AppendLine(sIzq.Substring(nc, 35));
                        }

                        nc += 35;
                    }
                    StbLinea.AppendLine(sIzq.Substring(nc, sIzq.Length - nc));


                }
                else
                {
                    sNc = sIzq;
                }
            }
            else
            {
                sNc = sIzq;
            }

            if (!b)
            {

                sStr = sNc;

                // sD keeps only the last 35 characters of sDer and is used only to size the gap;
                // the full sDer is still appended.
                if (sDer.Length > 35)
                {
                    nExceso = (sDer.Length) - 35;
                    sD = sDer.Remove(0, nExceso);
                }
                else
                {
                    sD = sDer;
                }

                // A zero or negative n leaves the gap empty, so texts that fill the width together
                // are joined with no space.
                n = MaxCar - (sNc.Length + sD.Length);
                sGap = "";
                for (int i = 0; i < n; i++)
                {
                    sGap += " ";

                }

                sStr = sStr + sGap + sDer;

                StbLinea.AppendLine(sStr);
            }
        }

        /// <summary>
        /// Writes a label and an amount on one line. The label keeps only its last 10 characters,
        /// and the amount gets two decimals in the current culture and is right-aligned at MaxCar.
        /// "Subtotal" with 12.5 gives 22 spaces before "12.50" at width 35. A null label reaches
        /// sNc.Length and throws.
        /// </summary>
        public void SetAddTot(string sValue, decimal dTotal)
        {

            string sNc;
            if (sValue?.Length > 10)
            {
                nExceso = sValue.Length - 10;
                sNc = sValue?.Remove(0, nExceso);
            }
            else
            {
                sNc = sValue;
            }

            string sTot = dTotal.ToString("F2");
            string sGap = "";
            int n = MaxCar - (sNc.Length + sTot.Length);
            for (int i = 0; i < n; i++)
            {
                sGap += " ";

            }

            sNc = sNc + sGap + sTot;

            StbLinea.AppendLine(sNc);

        }


        /// <summary>
        /// Formats the price with two decimals and passes it to SetExtremos, which puts it at the
        /// right edge and wraps long names.
        /// </summary>
        public void SetAddArt(string sArt, decimal dPrecio)
        {
            SetExtremos(sArt, dPrecio.ToString("F2"));
        }


        /// <summary>
        /// Writes an item row. The default ToString lengths of quantity, price and amount are
        /// checked first against 4, 14 and 12 characters. If any check fails, a blank line and a
        /// column caption are appended before the Exception is thrown, so both lines stay in the
        /// ticket.
        /// </summary>
        public void SetAddArt(string sArt, int nCant, decimal dPrecio, decimal dImporte)
        {
            if (nCant.ToString().Length <= 4)
            {
                if (dPrecio.ToString().Length <= 14)
                {
                    if (dImporte.ToString().Length <= 12)
                    {


                        string sNc = "";
                        string sGap = "";
                        bool b = false;
                        int n = 2;
                        // Names over 11 characters get a number block of right-aligned columns 10,
                        // 20 and 14 wide, 44 characters in all; quantity 3 gets 9 spaces before
                        // it.
                        if (sArt.Length > 11)
                        {
                            n = (10 - (nCant.ToString()).Length);
                            sGap = "";
                            for (int i = 0; i < n; i++)
                            {
                                sGap += " ";

                            }
                            sNc = sNc + sGap + nCant.ToString();
                            n = (20 - (dPrecio.ToString()).Length);
                            sGap = "";
                            for (int i = 0; i < n; i++)
                            {
                                sGap += " ";

                            }
                            sNc = sNc + sGap + dPrecio.ToString();
                            n = (14 - (dImporte.ToString()).Length);
                            sGap = "";
                            for (int i = 0; i < n; i++)
                            {
                                sGap += " ";

                            }
                            sNc = sNc + sGap + dImporte.ToString();
                            int nc = 0;
                            // Cuts the name into 30-character pieces and appends the number block
                            // after the first one. A name of 12 to 30 characters skips the loop,
                            // and because b stays false, its single line gets the block.
                            for (int ic = sArt.Length; ic > 30; ic -= 30)
                            {
                                if (!b)
                                {
                                    StbLinea.AppendLine(sArt.Substring(nc, 30) + sNc);
                                    b = true;
                                }
                                else
                                {
                                    StbLinea.AppendLine(sArt.Substring(nc, 30));
                                }

                                nc += 30;
                            }

                            StbLinea.AppendLine(sArt.Substring(nc, sArt.Length - nc) + (b ? "" : sNc));
                        }
                        else
                        {
                            // Short names are padded to 20 characters, then quantity, price and
                            // amount are right-aligned in 20, 10 and 12 columns, a 62-character
                            // row that does not read MaxCar.
                            int ic = 0;
                            while (ic < (20 - sArt.Length))
                            {
                                sGap += " ";
                                ic++;
                            }
                            sNc = sArt + sGap;

                            n = (20 - (nCant.ToString()).Length);
                            sGap = "";
                            for (int i = 0; i < n; i++)
                            {
                                sGap += " ";

                            }
                            sNc = sNc + sGap + nCant.ToString();

                            n = (10 - (dPrecio.ToString()).Length);
                            sGap = "";
                            for (int i = 0; i < n; i++)
                            {
                                sGap += " ";

                            }
                            sNc = sNc + sGap + dPrecio.ToString();

                            n = (12 - (dImporte.ToString()).Length);
                            sGap = "";
                            for (int i = 0; i < n; i++)
                            {
                                sGap += " ";

                            }
                            sNc = sNc + sGap + dImporte.ToString();
                            StbLinea.AppendLine(sNc);
                        }

                        // Returning here keeps valid rows from reaching the failure block below.
                        return;
                    }
                }
            }
            {
                StbLinea.AppendLine(" " );
                StbLinea.AppendLine("Qty  Unit price -=- Item Amount");
                throw new Exception("Not Valid");
            }
        }

        ~TCrearTicket()
        {
        }

    }
}
