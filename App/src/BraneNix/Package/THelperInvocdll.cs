/*
 * Calls a native Help.dll entry point through P/Invoke with server, user, password and database
 * strings, then breaks its text reply into parts. ValidateLicSAINT first splits on each candidate
 * separator in turn. Failing that, it scans the reply from its end to pick a split character. It
 * returns the parts only when the part count and one part's trimmed length match values read from
 * PayloadReader. Otherwise it returns a fixed array of blank strings, and it does so on any
 * exception too.
 */
using System;
using System.Runtime.InteropServices;
using App.Data;

namespace BraneNix.Package
{
    public static class THelperInvocdll
    {
        /// <summary>
        /// ANSI marshalling converts the .NET strings to narrow strings. SetLastError keeps the
        /// native error code readable through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("Help.dll", EntryPoint = "VerificarDatos", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern string TDllImport_SAINT_Vd(string sServer, string sUser, string sPass, string sDb);

        [DllImport("Help.dll", EntryPoint = "VerificarUsuario", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern string TDllImport_SAINT_User(string sServer, string sUser, string sPass, string sDb, string sUserSaint);

        public static string[] ValidateLicSAINT(string sServer, string sUser, string sPass, string sDb)
        {
            string sResult = "";

            string[] aParts = new string[PayloadReader.ReadInt(7366)];
            aParts[PayloadReader.ReadInt(7370)] = "";
            aParts[PayloadReader.ReadInt(7374)] = "";

            // aEmpty is the blank-string array handed back on each rejecting path, so callers get
            // an array rather than null.
            string[] aEmpty = new string[PayloadReader.ReadInt(7378)];
            aEmpty[PayloadReader.ReadInt(7382)] = "";
            aEmpty[PayloadReader.ReadInt(7386)] = "";

            // Separators are tried in order. Split takes each string's characters, so a
            // multi-character entry splits on any one of them, not on the whole string.
            string[] aSeparators = new string[PayloadReader.ReadInt(7390)];
            aSeparators[PayloadReader.ReadInt(7394)] = StringResources.ReadString(1);
            aSeparators[PayloadReader.ReadInt(7398)] = StringResources.ReadString(31027);

            try
            {
                sResult = TDllImport_SAINT_Vd(sServer, sUser, sPass, sDb);
                // A null, blank or too-short reply is rejected before any parsing.
                if (sResult == null || sResult.Trim().Length <= PayloadReader.ReadInt(7402))
                {
                    return aEmpty;
                }

                // The loop stops at the first separator that gives the expected part count. If
                // none does, aParts keeps the result of the last separator tried.
                for (int i = PayloadReader.ReadInt(7406); i < aSeparators.Length; i += PayloadReader.ReadInt(7414))
                {
                    string sSeparator = aSeparators[i];
                    aParts = sResult.Split(sSeparator.ToCharArray());
                    if (aParts.Length == PayloadReader.ReadInt(7410))
                    {
                        break;
                    }
                }

                if (aParts.Length == PayloadReader.ReadInt(7418))
                {
                    // After a successful separator split, the chosen part must have an exact
                    // trimmed length, or the reply is rejected.
                    if (aParts[PayloadReader.ReadInt(7466)].Trim().Length != PayloadReader.ReadInt(7470))
                    {
                        return aEmpty;
                    }
                    return aParts;
                }

                // A short reply skips the end scan and the final checks and returns whatever
                // aParts holds.
                if (sResult.Length < PayloadReader.ReadInt(7422))
                {
                    return aParts;
                }

                char[] aChars = sResult.ToCharArray();
                int iLength = aChars.Length;
                // Characters are read backwards at index iLength - iOffset. Up to the first limit
                // each must parse as a number, or the scan stops. Between the two limits a digit
                // stops the scan and a non-digit goes on. Only a scan that gets past both reaches
                // the fixed offset whose character becomes the split character.
                for (int iOffset = PayloadReader.ReadInt(7426); iOffset <= iLength; iOffset += PayloadReader.ReadInt(7450))
                {
                    if (iOffset <= PayloadReader.ReadInt(7430))
                    {
                        if (iOffset <= PayloadReader.ReadInt(7434))
                        {
                            try
                            {
                                Convert.ToInt16(aChars[iLength - iOffset].ToString());
                                continue;
                            }
                            catch (Exception)
                            {
                                break;
                            }
                        }
                        try
                        {
                            Convert.ToInt16(aChars[iLength - iOffset].ToString());
                            break;
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                    if (iOffset == PayloadReader.ReadInt(7438))
                    {
                        char[] aSplitChars = new char[PayloadReader.ReadInt(7442)];
                        aSplitChars[PayloadReader.ReadInt(7446)] = aChars[iLength - iOffset];
                        // Splitting on that single character replaces the result of the separator
                        // attempts.
                        aParts = sResult.Split(aSplitChars);
                        break;
                    }
                }

                // The final check repeats the part count and trimmed-length test. A scan that
                // stopped early without splitting is judged on the separator result.
                if (aParts.Length != PayloadReader.ReadInt(7454))
                {
                    return aEmpty;
                }
                if (aParts[PayloadReader.ReadInt(7458)].Trim().Length == PayloadReader.ReadInt(7462))
                {
                    return aParts;
                }
                return aEmpty;
            }
            catch (Exception)
            {
                // Any exception, including one from the native call or from marshalling, returns
                // aEmpty instead of propagating.
                return aEmpty;
            }
        }
    }
}
