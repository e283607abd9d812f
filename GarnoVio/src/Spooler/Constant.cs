using GarnoVio.Package;

namespace GarnoVio.Spooler
{
    /// <summary>
    /// Constants of the fiscal-printer base class (TBase_IF). Each value is taken from its name and its
    /// use there: model names are the keys of the model switches, ITOP_nR is the limit n, the printer
    /// states are the texts the state switch compares, and the trace levels only decide whether a
    /// trace line gets its time.
    /// </summary>
    public static class Constant
    {
        public const string sCultura = "en-US";
        public const string sEmpty = "";
        // The non-fiscal line prefix and close are those TBase_TheFactory.FactNoFiscal sends.
        public const string sPrefijo = "@5/000000************";
        public const string COMM_CLOSE_NF = "@86//";

        // Printer states as read into Estado[PRINT].
        public const short PRINT = 1;
        public const string sOK = "OK";
        public const string sBUSY = "BUSY";
        public const string sERROR = "ERROR";
        public const string sREADY = "READY";

        public const int TRAZA_NIVEL_ERROR = 1;
        public const int TRAZA_NIVEL_MEDIO = 2;
        public const int TRAZA_NIVEL_DEBUG = 3;
        public const int TRAZA_NIVEL_TP = 4;

        public const int ERROR_BADREQUEST = (int)TTypeError.BadRequest;
        public const int ERROR_UNAUTHORIZED = (int)TTypeError.Forbidden;
        public const int INGEONLY1 = 1;
        public const int MAX_LEN_NUMP = 21;

        // Printer models (ModeloImp).
        public const string IMP_TALLY_T2_17 = "TALLY T2-17";
        public const string IMP_TALLY_T2_170 = "TALLY T2-170";
        public const string IMP_TALLY_T2_30 = "TALLY T2-30";
        public const string IMP_TALLY_T2_270 = "TALLY T2-270";
        public const string IMP_TALLY_T2_300 = "TALLY T2-300";
        public const string IMP_TALLY_T2_5 = "TALLY T2-5";
        public const string IMP_TMHKA_SP300 = "HKA SP300";
        public const string IMP_TMHKA_DISPLAY = "HKA DISPLAY";
        public const string IMP_TMHKA_THERMAL = "HKA THERMAL";
        public const string IMP_XP58 = "XP58";
        public const string IMP_TM_BIXOLON = "BIXOLON";
        public const string IMP_TM_BIXOLON_T = "BIXOLON T";
        public const string IMP_TM_EPSON_FPGEN = "EPSON FPGEN";
        public const string IMP_SRIHKA_BEMATECH = "BEMATECH";

        // Amount limits (Topes).
        public const long ITOP_5R = 5;
        public const long ITOP_10R = 10;
        public const long ITOP_25R = 25;
        public const long ITOP_35R = 35;
        public const long ITOP_50R = 50;
        public const long ITOP_80R = 80;
        public const long ITOP_999999999999999999R = 999999999999999999;
        public const long VFITEM = 999999999999999999;
    }
}
