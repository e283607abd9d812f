using System;
using System.IO;

namespace GarnoVio
{
    /// <summary>
    /// Shared constants of the POS jobs (cash box, sales, fingerprint capture, denominations): result codes,
    /// booleans as numbers, placeholders of the encrypted-row SQL, texts, and counts.
    /// </summary>
    public static class TConstant
    {
        public const int COD_OK = 0;
        public const int COD_ERROR = 1;
        public const int FALSE = 0;
        public const int TRUE = 1;
        public const bool FALSE_BOOL = false;
        public const bool TRUE_BOOL = true;
        public const int NumeroCero = 0;
        public const int _Error = 1;
        /// <summary>Starting error value of THelperApp checks, changed once the record is found.</summary>
        public const int _Exis = -1;
        public const int iCantPag = 1;
        public const int iCantReg = 1;
        public const int iYesI = 1;
        /// <summary>SqlWay value that selects the JSON call of the ERP API.</summary>
        public const int iWayWS = 1;

        // Placeholders of the encrypted-row SQL (ROW_ID, ROW_JSON) that the callers replace with values.
        public const string BD_ROW_ID = "@ROW_ID";
        public const string BD_ROW_ID_VALUE = "@ROW_ID_VALUE";
        public const string BD_ROW_JSON = "@ROW_JSON";

        public const string POS_OFFLINE = "BDE";
        public const string pDateProperty = "yyyy-MM-dd HH:mm:ss";
        public const string pLog3Name = "Log3";
        public const string pLog3Path = "LOG";
        public static string FILELOG = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LOG", "FingerPrint");

        public const string MSG_PREFIX_EXCEPTION = "Exception: ";
        public const string MSG_RESOURCE_CREATED = "Resource created";
        public const string MSG_USER_NON_EXISTS = "The user does not exist";
        public const string MSG_CLIENT_NOT_EXIST = "The client does not exist";
        public const string MSG_EMPTY_PARAMETERS = "Empty parameters";
        public const string MSG_EXIST_EMPTY_PARAMETERS = "There are empty parameters";
        public const string MSG_ERROR_CONNECTION = "Connection error";
        public const string MSG_ERROR_VALIDATE = "Validation error";
        public const string MSG_CAP_FINGER_NOT_CONNECTION = "The fingerprint reader is not connected";
        public const string MSG_CAP_FINGER_PRINT_ADD_OR_VALIDATE = "Place the finger to register or validate";
        public const string MSG_CAP_FINGER_PRINT_MATCH = "The fingerprint matches";
        public const string MSG_CAP_FINGER_PRINT_NOT_MATCH = "The fingerprint does not match";
        public const string MSG_CAP_FINGER_VALIDATE = "Fingerprint validated";
        public const string MSG_FINGERPRINT_CAP_REGISTER = "Fingerprint registered";
        public const string MSG_FINGERPRINT_CAP_VALIDATE = "Fingerprint validation";

        /// <summary>Payment-method ids of the card payments (NAPAS).</summary>
        public static class CodeCard
        {
            public const string DEBITCARDNAPAS = "TDD";
            public const string CREDITCARDNAPAS = "TDC";
        }

        /// <summary>Order of the card payment instruments in the ERP (SAINT).</summary>
        public static class SaintPaymentInstrument
        {
            public const int DebitCardSaint = 1;
            public const int CreditCardSaint = 2;
        }
    }
}
