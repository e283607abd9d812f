// Stand-in for the PosDfiscalCom / TheFactoryHKA helper library of the fiscal-printer maker (not
// served by any registry). Plain stand-in: only what Spooler/SeWoo/PA/THelperTF.cs calls. The
// result codes carry the numbers of their message keys (code N answers key "SWN" in THelperTF),
// and the message lookup answers the key itself, since the maker's message file is not here.
namespace TheFactoryHKA
{
    public enum ResultCode
    {
        THFHKA_E_NOEXISTPORT = 512,
        THFHKA_E_NOCONECTED = 513,
        THFHKA_E_BAD_SYNTAX = 514,
        THFHKA_E_PRINTERBUSY = 515,
        THFHKA_E_REGISTRATIONMACHINENOTACTIVE = 516,
        THFHKA_E_CONTINGENCY = 517,
        THFHKA_E_NOTCONTINGENCY = 518,
        THFHKA_E_NOPAPER = 519,
        THFHKA_OPEN = 520,
        THFHKA_E_NOOPEN = 521,
        THFHKA_E_NOPRINTER = 522,
        THFHKA_E_NOEXIST_MULTIPLEFILE = 523,
        THFHKA_E_MIGRATEST = 524,
        THFHKA_E_INTERVAL_NOTELAPSED = 525,
        THFHKA_E_INVALIDBAUDRATE = 526,
        THFHKA_E_INVALID_INTERVAL = 527,
        THFHKA_E_INVALID_USERPASS = 528,
        THFHKA_E_FILE_NOT_EXIST = 529,
        THFHKA_E_INITIALIZING = 530,
        THFHKA_E_ALREADYOPEN = 531,
        THFHKA_E_INVALID_FIELDLEN = 532,
        THFHKA_E_INVALID_FORMAT = 533,
        THFHKA_E_EXCEPTION = 534
    }
}

namespace PosDfiscalCom
{
    public static class Utils
    {
        public static string cRetXML(string sKey) => sKey;
    }
}
