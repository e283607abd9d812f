using System;
using System.Collections.Generic;
using System.IO;

namespace GarnoVio.SimplitPOS
{
    /// <summary>
    /// A plain INI file ("[Section]" lines, then "Key=Value" lines): SalesDAL.InitCom stores the
    /// scale/printer port there. WriteIni sets a key of a section, adding the section, the key or
    /// the file (and its folder) when missing.
    /// </summary>
    public class TIni
    {
        private readonly string _sPath;

        public TIni(string sPath)
        {
            _sPath = sPath;
        }

        public void WriteIni(string sKey, string sSection, string sValue)
        {
            var lLines = File.Exists(_sPath) ? new List<string>(File.ReadAllLines(_sPath)) : new List<string>();
            int nSection = lLines.FindIndex(l => l.Trim().Equals("[" + sSection + "]", StringComparison.OrdinalIgnoreCase));
            if (nSection < 0)
            {
                lLines.Add("[" + sSection + "]");
                lLines.Add(sKey + "=" + sValue);
            }
            else
            {
                int nEnd = lLines.FindIndex(nSection + 1, l => l.TrimStart().StartsWith("["));
                if (nEnd < 0) nEnd = lLines.Count;
                int nKey = lLines.FindIndex(nSection + 1, nEnd - nSection - 1, l => l.Split('=')[0].Trim().Equals(sKey, StringComparison.OrdinalIgnoreCase));
                if (nKey < 0) lLines.Insert(nEnd, sKey + "=" + sValue);
                else lLines[nKey] = sKey + "=" + sValue;
            }
            string sDir = Path.GetDirectoryName(_sPath);
            if (!string.IsNullOrEmpty(sDir)) Directory.CreateDirectory(sDir);
            File.WriteAllLines(_sPath, lLines);
        }
    }
}
