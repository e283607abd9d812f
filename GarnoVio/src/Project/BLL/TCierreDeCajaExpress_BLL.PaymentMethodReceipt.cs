/*
 * Builds the fixed-width text lines of a payment-method section for an express cash-close receipt.
 * Local helpers append to one shared list: rule lines, then one description/amount row followed by
 * a rule for each model item. The caller receives the list.
 */
using System;
using System.Collections.Generic;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.BLL
{
    public partial class TCierreDeCajaExpress_BLL
    {
        public List<string> ReceiptFormatCloseExpress_MetPag(List<TCloseExpress_MetPag_Model> header,
            decimal TotalCashMoney,
            decimal TotalCashChecks,
            int pPageWidth)
        {
            List<string> Lines = new List<string>();

            // Fills a whole line of pPageWidth characters with a single fill character.
            void AddDoubleLine()
            {
                Lines.Add("".PadLeft(pPageWidth, (char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83871)));
            }

            void AddLine()
            {
                Lines.Add("".PadLeft(pPageWidth, (char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83875)));
            }

            void AddTitle(string pTitle)
            {
                // Cuts the title to at most pPageWidth characters, then pads it on the right so
                // every title line has the full width.
                Lines.Add(pTitle.Substring(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83879), pTitle.Length <= pPageWidth ?
                    pTitle.Length :
                    pPageWidth).PadRight(pPageWidth, (char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83883)));
            }

            void AddSaledMetPag(String pDescripcion, decimal pAmount)
            {
                // Integer division, so any remainder of the page width is dropped from the column
                // size.
                int thirdSize = pPageWidth / A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83887);
                pDescripcion = pDescripcion.Substring(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83891), pDescripcion.Length <= thirdSize ?
                    pDescripcion.Length :
                    thirdSize);
                // The description is left-aligned and the formatted amount right-aligned, each in
                // a column thirdSize wide, so the row is 2 × thirdSize long.
                pDescripcion = pDescripcion.PadRight(thirdSize, (char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83895)) +
                   pAmount.ToString(A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(4148186)).PadLeft(thirdSize, (char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83899));

                Lines.Add(pDescripcion);
            }

            void AddMetPag(TCloseExpress_MetPag_Model item)
            {
                // Names that contain this marker text print OriginalAmount instead of Amount.
                if (item.Name.Contains(A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(18510)))
                {
                    AddSaledMetPag(item.Name, item.OriginalAmount);
                }
                else
                {
                    AddSaledMetPag(item.Name, item.Amount);
                }

                AddLine();
            }

            AddDoubleLine();
            AddLine();

            // With a null header, only the two opening rule lines are returned.
            if (header != null)
                header.ForEach(AddMetPag);

            return Lines;
        }
    }
}
