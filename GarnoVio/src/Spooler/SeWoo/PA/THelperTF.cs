/*
 * Turns numeric result codes from the fiscal printer libraries into message text, and keeps a
 * shared record of the last error plus a running trace. TValidResp switches on a code, picks a
 * message key, gets the text through Utils.cRetXML and writes code and text into a tuple via
 * setxResponseVal. SetError is the only public way to write the static Error, Message and Trace
 * values, which every caller in the process shares. Printer connection state sits here as public
 * statics that nothing in this class reads.
 */
using System;
using System.Collections.Concurrent;
using System.Management;
using System.IO.Ports;
using System.Diagnostics;
using DfiscalCom;
using PosDfiscalCom;
using TheFactoryHKA;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace GarnoVio.Spooler.SeWoo.PA
{
    public static class THelperTF
    {
        /// <summary>
        /// Starts null and is never assigned in this class, so it stays null until something
        /// outside it sets a value.
        /// </summary>
        public static DfiscalComClass ImpTF = null;
        //-- Variables apertura --
        public static long Count_Open_TheFactory = 0;
        /// <summary>
        /// Starts at 15; nothing inside this class reads or changes it.
        /// </summary>
        public static short Intent_Open_TheFactory = 15;
        private static bool _bSeWooIsOpen = false;
        /// <summary>
        /// Public get and set over the private flag, so any code can change the open state without
        /// checks.
        /// </summary>
        public static bool SeWooIsOpen { get => _bSeWooIsOpen; set => _bSeWooIsOpen = value; }
        /// <summary>
        /// Error, Message and Trace start at 0 and empty text until SetError runs.
        /// </summary>
        private static int _Error = 0;
        private static string _Message = "";
        private static string _Trace = "";
        /// <summary>
        /// The setters are private, so outside code can change Error, Message and Trace only
        /// through SetError, which updates them together.
        /// </summary>
        public static int Error { get => _Error; private set => _Error = value; }
        public static string Message { get => _Message; private set => _Message = value; }
        public static string Trace { get => _Trace; private set => _Trace = value; }


        /// <summary>
        /// Called as an extension, e.g. code.TValidResp(). In the returned tuple, Response is the
        /// code the message was chosen for and Meaning is its text. Erro is always the input code,
        /// even when an exception has replaced Response.
        /// </summary>
        public static (int Response, string Meaning, int Erro) TValidResp(this int nResp)
        {
            (int Response, string Meaning, int Erro) rRetVal = (Response: 0, Meaning: "", Erro: 0);
            try
            {
                // Codes 0 to 16 map by number to keys SW0 to SW16, and the ResultCode members map
                // to SW512 to SW533 in the order listed. Case labels must be distinct constants,
                // so none of those enum values can equal 0 to 16 or one another. The order of the
                // cases, such as 7 before 6, does not affect which branch runs.
                switch (nResp)
                {
                    case 0:
                        // Meaning is assigned in the argument and then again inside
                        // setxResponseVal with the same text. Example: an input of 0 gives (0,
                        // text for SW0, 0).
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW0"));
                        break;
                    case 1:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW1"));
                        break;

                    case 2:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW2"));
                        break;
                    case 3:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW3"));
                        break;
                    case 4:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW4"));
                        break;
                    case 5:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW5"));
                        break;
                    case 7:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW7"));
                        break;
                    case 6:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW6"));
                        break;
                    case 8:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW8"));
                        break;
                    case 9:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW9"));
                        break;
                    case 10:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW10"));
                        break;
                    case 11:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW11"));
                        break;
                    case 12:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW12"));
                        break;
                    case 13:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW13"));
                        break;
                    case 14:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW14"));
                        break;
                    case 15:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW15"));
                        break;
                    case 16:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW16"));
                        break;
                    // From here on, each library result code gets its own key, matched only on its
                    // numeric value.
                    case (int)ResultCode.THFHKA_E_NOEXISTPORT:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW512"));
                        break;

                    case (int)ResultCode.THFHKA_E_NOCONECTED:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW513"));
                        break;
                    case (int)ResultCode.THFHKA_E_BAD_SYNTAX:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW514"));
                        break;
                    case (int)ResultCode.THFHKA_E_PRINTERBUSY:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW515"));
                        break;
                    case (int)ResultCode.THFHKA_E_REGISTRATIONMACHINENOTACTIVE:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW516"));
                        break;
                    case (int)ResultCode.THFHKA_E_CONTINGENCY:                        
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW517"));
                        break;
                    case (int)ResultCode.THFHKA_E_NOTCONTINGENCY:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW518"));
                        break;
                    case (int)ResultCode.THFHKA_E_NOPAPER:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW519"));
                        break;

                    case (int)ResultCode.THFHKA_OPEN:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW520"));
                        break;

                    case (int)ResultCode.THFHKA_E_NOOPEN:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW521"));
                        break;

                    case (int)ResultCode.THFHKA_E_NOPRINTER:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW522"));
                        break;
                    case (int)ResultCode.THFHKA_E_NOEXIST_MULTIPLEFILE:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW523"));
                        break;
                    case (int)ResultCode.THFHKA_E_MIGRATEST:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW524"));
                        break;
                    case (int)ResultCode.THFHKA_E_INTERVAL_NOTELAPSED:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW525"));
                        break;
                    case (int)ResultCode.THFHKA_E_INVALIDBAUDRATE:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW526"));
                        break;
                    case (int)ResultCode.THFHKA_E_INVALID_INTERVAL:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW527"));
                        break;
                    case (int)ResultCode.THFHKA_E_INVALID_USERPASS:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW528"));
                        break;
                    case (int)ResultCode.THFHKA_E_FILE_NOT_EXIST:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW529"));
                        break;
                    case (int)ResultCode.THFHKA_E_INITIALIZING:

                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW530"));
                        break;
                    case (int)ResultCode.THFHKA_E_ALREADYOPEN:

                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW531"));
                        break;
                    case (int)ResultCode.THFHKA_E_INVALID_FIELDLEN:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW532"));
                        break;
                    case (int)ResultCode.THFHKA_E_INVALID_FORMAT:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW533"));
                        break;
                    // Any other code gets the generic SW534 text with the number appended. An
                    // unmatched code n yields that text followed by the digits of n, and Response
                    // stays n.
                    default:
                        setxResponseVal(ref rRetVal, nResp, rRetVal.Meaning = Utils.cRetXML("SW534") + nResp.ToString());
                        break;
                }
            }
            catch (Exception xe)
            {
                // An exception thrown anywhere in the switch sets Response to THFHKA_E_EXCEPTION
                // and Meaning to the exception message, while the returned Erro still carries the
                // original code.
                setxResponseVal(ref rRetVal, (int)ResultCode.THFHKA_E_EXCEPTION, xe.Message);

            }
            // Rebuilds the tuple so that the third item is nResp rather than the Erro field, which
            // nothing writes and so stays 0.
            return (rRetVal.Response, rRetVal.Meaning, nResp);
        }

        /// <summary>
        /// The defaults set Error to 0 and Message to empty text, but with bIsTrace true they still
        /// append "(0) " to Trace.
        /// </summary>
        public static void SetError(int nError = 0, string sMenssge = "", bool bIsTrace = true)
        {
            Error = nError;
            Message = sMenssge;
            // Entries are joined with no separator, and Trace is never cleared in this class.
            // Starting from an empty Trace, SetError(5, "a") then SetError(7, "b") leaves "(5)
            // a(7) b".
            if (bIsTrace)
                Trace = Trace + "(" + nError + ") " + sMenssge;
        }
        /// <summary>
        /// Writes through ref so that the caller's tuple changes in place; the Erro field is left
        /// as it was.
        /// </summary>
        private static void setxResponseVal(ref (int Response, string Meaning, int Erro) xrResp, int pnResponse, string psMeaning)
        {
            xrResp.Response = pnResponse;
            xrResp.Meaning = psMeaning;
        }


    }//Class
}//Ns
