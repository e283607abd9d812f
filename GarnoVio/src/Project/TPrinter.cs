using System.Text;

namespace GarnoVio.Project
{
    /// <summary>
    /// ESC/POS text commands of the non-fiscal tickets (cash close): alignment, bold, italic,
    /// double size, line feed and paper cut.
    /// </summary>
    public class TPrinter
    {
        private const string ESC = "\u001B";
        private const string GS = "\u001D";

        public static TPrinter TInit()
        {
            return new TPrinter();
        }

        public string AlignLeft() => ESC + "a\u0000";
        public string AlignCenter() => ESC + "a\u0001";
        public string TextBold(string sText) => ESC + "E\u0001" + sText + ESC + "E\u0000";
        public string TextItalic(string sText) => ESC + "4" + sText + ESC + "5";
        public string TextSizeBig(string sText) => GS + "!\u0011" + sText + GS + "!\u0000";
        public string FeedLine(int nLines) => ESC + "d" + (char)nLines;
        public string FormatCut() => GS + "V\u0000";
    }

    /// <summary>
    /// Ticket of the express cash close: a business line, the header lines (a label and, when
    /// given, its amount right-aligned) and the body lines, joined into one printer message.
    /// </summary>
    public class TCierreDeCajaExpress_Print
    {
        private readonly int _nWidth;
        private readonly System.Collections.Generic.List<string> _lstBody = new System.Collections.Generic.List<string>();

        /// <param name="bIsWide">true: 48-column paper; false: 40 columns.</param>
        public TCierreDeCajaExpress_Print(bool bIsWide)
        {
            _nWidth = bIsWide ? 48 : 40;
            Header = new System.Collections.Generic.List<string>();
        }

        public string Business { get; set; }
        public System.Collections.Generic.List<string> Header { get; set; }

        public void TAddHeaderLine(string sLine)
        {
            Header.Add(sLine);
        }

        public void TAddHeaderLine(string sLabel, decimal nAmount)
        {
            string sAmount = nAmount.ToString("N2");
            Header.Add(sLabel + sAmount.PadLeft(System.Math.Max(1, _nWidth - VisibleLength(sLabel))));
        }

        public void TAddBodyLine(string sLine)
        {
            _lstBody.Add(sLine);
        }

        public string TGetMessagePrinter()
        {
            var oText = new StringBuilder();
            if (!string.IsNullOrEmpty(Business))
            {
                oText.Append(Business).Append('\n');
            }
            foreach (string sLine in Header)
            {
                oText.Append(sLine).Append('\n');
            }
            foreach (string sLine in _lstBody)
            {
                oText.Append(sLine).Append('\n');
            }
            return oText.ToString();
        }

        /// <summary>Length of the printed text, without the ESC/POS commands.</summary>
        private static int VisibleLength(string sLine)
        {
            return System.Text.RegularExpressions.Regex.Replace(sLine ?? "", "\u001B.[\\u0000-\\u00FF]?|\u001D.[\\u0000-\\u00FF]?", "").Length;
        }
    }

    /// <summary>
    /// Text of the daily closing report (40 columns): headers, separators, line breaks and
    /// label/amount lines, kept in Lines in printing order.
    /// </summary>
    public class TPublic_FormatClosingDay
    {
        private const int Width = 40;
        private readonly StringBuilder _oLine = new StringBuilder();

        public System.Collections.Generic.List<string> Lines { get; } = new System.Collections.Generic.List<string>();

        public void TFormat_DocCommonHeader(string sText)
        {
            _oLine.Append(sText);
        }

        public void TFormat_DocSummary(string sLabel, decimal nAmount)
        {
            string sAmount = nAmount.ToString("N2");
            string sText = (sLabel ?? "");
            if (sText.Length > Width - sAmount.Length - 1)
            {
                sText = sText.Substring(0, Width - sAmount.Length - 1);
            }
            _oLine.Append(sText.PadRight(Width - sAmount.Length)).Append(sAmount);
        }

        public void TFormat_DocSummary(string sLabel, int nCount)
        {
            string sCount = nCount.ToString();
            _oLine.Append((sLabel ?? "").PadRight(Width - sCount.Length)).Append(sCount);
        }

        public void TFormat_DoAddLineBreak()
        {
            Lines.Add(_oLine.ToString());
            _oLine.Clear();
        }

        public void TFormat_DoAddSeparator()
        {
            if (_oLine.Length > 0)
            {
                TFormat_DoAddLineBreak();
            }
            Lines.Add(new string('-', Width));
        }
    }
}
