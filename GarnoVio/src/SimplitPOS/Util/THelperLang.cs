using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Util
{
    /// <summary>Picks a text by key and language from a key → language → text dictionary (ConstAPI.Message.MensajeDict).</summary>
    public static class THelperLang
    {
        /// <summary>A language without the text falls back to "ES"; an unknown key gives the key itself.</summary>
        public static string GetMessage(Dictionary<string, Dictionary<string, string>> oDict, string sKey, string lang = "ES")
        {
            if (oDict == null || sKey == null || !oDict.TryGetValue(sKey, out var texts))
                return sKey;
            if (lang != null && texts.TryGetValue(lang.ToUpper(), out var text))
                return text;
            return texts.TryGetValue("ES", out var es) ? es : sKey;
        }
    }
}
