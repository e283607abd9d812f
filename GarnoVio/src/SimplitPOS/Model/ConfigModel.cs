/*
 * Defines the POS terminal's settings as a tree of plain property classes, with Conf as the root
 * holding flags, lists and nested objects for sitef, SolvaTia, the offline database, fingerprint,
 * Zelle, Zinli, Peru and Colombia documents and cash box behavior. Many defaults are read from
 * application settings through AppSettingsShared.GetKeyValue when an instance is built, so each
 * new object reflects the settings at that moment. When Newtonsoft.Json fills an instance, values
 * present in the payload replace those defaults and absent ones keep them.
 */
using System.Collections.Generic;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;

// ReSharper disable InconsistentNaming
// ReSharper disable IdentifierTypo

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Settings payload for the POS terminal; nested types hold the sitef, SolvaTia, offline
    /// database and country options.
    /// </summary>
    public class ConfigModel
    {
        /// <summary>Fingerprint setting: the PIN that authorizes without a fingerprint.</summary>
        public class ConfigFingerPrint
        {
            /// <summary>
            /// Has no default, so it stays null when the payload omits it.
            /// </summary>
            public string fingerPin { get; set; }
        }

        /// <summary>
        /// Each new instance, including one created by the deserializer, runs every property
        /// initializer below and so calls GetKeyValue once per initialized setting.
        /// </summary>
        public class Conf
        {
            /// <summary>Text of a configuration whose value is one string (e.g. (REPORTECIERREV2), spliced into the closing report SQL by CashBoxDAL).</summary>
            public string conf { get; set; }
            /// <summary>
            /// Full DateTime values; an hour left unset holds DateTime.MinValue.
            /// </summary>
            public System.DateTime initialHour { get; set; }
            public System.DateTime finalHour { get; set; }
            public bool controlTurn { get; set; }
            public bool isExpress { get; set; }
            /// <summary>
            /// Flags built as GetKeyValue(key) != "0" are on for any returned value except the
            /// exact string "0", so "1" or "yes" both give true and only "0" turns them off.
            /// </summary>
            public bool useImages { get; set; } = AppSettingsShared.GetKeyValue("UseImages") != "0";
            public bool isVpos { get; set; }
            public bool canSeeExist { get; set; }
            public bool isSaintSearch { get; set; }
            /// <summary>
            /// sitef, peru, colombia, restConfig, solvaTia and the fingerprint, Zelle and Zinli
            /// objects have no initializer, so readers must expect null when the payload leaves
            /// them out.
            /// </summary>
            public SitefConfigSp sitef { get; set; }
            /// <summary>
            /// Both e-mail arrays stay null, not empty, when absent.
            /// </summary>
            public string[] emails { get; set; }
            public string[] emailsCashier { get; set; }
            public bool noTaxBill { get; set; }
            public bool requestQty { get; set; }
            public bool isSheet { get; set; }
            public bool isSheetPwd { get; set; }
            /// <summary>
            /// Empty-string defaults here and in the nested classes keep these strings non-null
            /// when the payload leaves them out.
            /// </summary>
            public string sheetPwd { get; set; } = "";
            public string[] sheets { get; set; }
            public string country { get; set; } = "";
            public Peru peru { get; set; }
            public Colombia colombia { get; set; }
            public bool isConsig { get; set; }
            public int advancePayment { get; set; }
            public bool useAccountCut { get; set; }
            public int accountCutType { get; set; }
            /// <summary>
            /// Unlike the flags, this takes the settings text as is, so it holds whatever
            /// GetKeyValue returns for the key.
            /// </summary>
            public string accountCutFormat { get; set; } = AppSettingsShared.GetKeyValue("DefaultAccountCutFormat");
            public string accountCutPrinter { get; set; } = "";
            public bool useDispatch { get; set; }
            /// <summary>
            /// Starts at 1 rather than the decimal default of 0 when not supplied.
            /// </summary>
            public decimal volumetricDivider { get; set; } = 1;
            public bool isCommand { get; set; }
            public bool useSaintAuth { get; set; } = AppSettingsShared.GetKeyValue("UseSaintAuth") != "0";
            public bool searchItemOnEnter { get; set; } = AppSettingsShared.GetKeyValue("SearchItemOnEnter") != "0";

            public string serverImage { get; set; } =
                AppSettingsShared.GetKeyValue("SimplitPosImagesServerUrl");

            /// <summary>
            /// Stays null when the payload has no document list.
            /// </summary>
            public List<string> commandDocs { get; set; }
            public bool fastPay { get; set; } = AppSettingsShared.GetKeyValue("UseFastPay") != "0";
            public bool deliveryOrderOnCashBox { get; set; }
            public bool isCxcOnNe { get; set; }
            public bool allowAdvRefound { get; set; } = AppSettingsShared.GetKeyValue("AllowAdvRefound") != "0";
            public bool viewOnlyWithExist { get; set; } = AppSettingsShared.GetKeyValue("OnlyWithExist") != "0";
            public bool useCodClieInSheet { get; set; }
            public bool useImageForCategory { get; set; } = AppSettingsShared.GetKeyValue("UseImageForCategory") != "0";
            public bool useImageForPayment { get; set; } = AppSettingsShared.GetKeyValue("UseImageForPayment") != "0";
            public bool actFormulaOverUtility { get; set; }
            public RestConfig restConfig { get; set; }
            public bool useCashBackVpos { get; set; }
            public SolvaTiaConfigSP solvaTia { get; set; }
            public bool isIGTF { get; set; }
            // Fingerprint, Zelle and Zinli settings, the payment id and the manual movements and closing texts of the cash register.
            public ConfigFingerPrint configFingerPrint { get; set; }
            public GarnoVio.Project.Model.Zelle_DTO.ConfigZelle configZelle { get; set; }
            public GarnoVio.Project.Model.Zinli_DTO.ConfigZinli configZinli { get; set; }
            public string pagId { get; set; }
            /// <summary>
            /// extracts and income share the ExtractsV2 element type and both stay null when
            /// omitted.
            /// </summary>
            public List<GarnoVio.PelvavexPOS.Model.CashBoxModel.ExtractsV2> extracts { get; set; }
            public List<GarnoVio.PelvavexPOS.Model.CashBoxModel.ExtractsV2> income { get; set; }
            public string find_A { get; set; }
            public string aClosing { get; set; }
            // Working values of the cash box report (CashBoxDAL.PaymentInstruments): the server's pre-account amounts, the next payment order and whether income by payment affects the turn.
            [Newtonsoft.Json.JsonIgnore] public GarnoVio.Package.DTO.TClassGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, List<GarnoVio.PelvavexPOS.Model.CashBoxModel.GetSaintValues>> preaccountServer { get; set; } = new GarnoVio.Package.DTO.TClassGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, List<GarnoVio.PelvavexPOS.Model.CashBoxModel.GetSaintValues>>();
            /// <summary>
            /// Like preaccountServer, ignored by Newtonsoft.Json in both directions, so it starts
            /// at 0 on every new instance and changes only in code.
            /// </summary>
            [Newtonsoft.Json.JsonIgnore] public int countOrdenPayment { get; set; }
            /// <summary>
            /// Created eagerly, so cashBoxIncomeByPaymentAffects reads false instead of failing on
            /// null when the payload has no such object.
            /// </summary>
            public CashBoxMistakeAffectsTurn cashBoxMistakeAffectsTurn { get; set; } = new CashBoxMistakeAffectsTurn();
        }

        public class CashBoxMistakeAffectsTurn
        {
            public bool cashBoxIncomeByPaymentAffects { get; set; }
        }

        public class SolvaTiaConfigSP
        {
            public bool isSolvaTia { get; set; }
            /// <summary>
            /// Both key strings default to empty; nothing in this class ties them to isSolvaTia.
            /// </summary>
            public string publicKey { get; set; } = "";
            public string privateKey { get; set; } = "";
        }

        public class RestConfig
        {
            public bool isOffline { get; set; }
            /// <summary>
            /// Connection fields of the offline database default to empty strings and are not
            /// checked against isOffline here.
            /// </summary>
            public string sqlInstance { get; set; } = "";
            public string sqlUser { get; set; } = "";
            public string sqlPass { get; set; } = "";
        }

        public class SitefConfigSp
        {
            public bool isSitef { get; set; }
            public string ip { get; set; } = "";
            public string company { get; set; } = "";
        }


        //PERU

        public class Peru
        {
            /// <summary>
            /// Ticket and Boleta have identical members but read separate settings keys for their
            /// defaults, e.g. DefaultMaxAmountTicket versus DefaultMaxAmountBoleta.
            /// </summary>
            public Ticket ticket { get; set; }
            public Boleta boleta { get; set; }
        }

        public class Ticket
        {
            public bool active { get; set; }
            /// <summary>
            /// maxAmount, value and lenValue convert the settings text through the Decimal and Int
            /// extensions, so their defaults depend on how those handle the returned text.
            /// </summary>
            public decimal maxAmount { get; set; } = AppSettingsShared.GetKeyValue("DefaultMaxAmountTicket").Decimal();
            public int value { get; set; } = AppSettingsShared.GetKeyValue("DefaultValueTicket").Int();
            public int lenValue { get; set; } = AppSettingsShared.GetKeyValue("DefaultLenValueTicket").Int();
            public string prefix { get; set; } = AppSettingsShared.GetKeyValue("DefaultPrefixTicket");
            public string formatName { get; set; } = "";
        }

        public class Boleta
        {
            public bool active { get; set; }
            public decimal maxAmount { get; set; } = AppSettingsShared.GetKeyValue("DefaultMaxAmountBoleta").Decimal();
            public int value { get; set; } = AppSettingsShared.GetKeyValue("DefaultValueBoleta").Int();
            public int lenValue { get; set; } = AppSettingsShared.GetKeyValue("DefaultLenValueBoleta").Int();
            public string prefix { get; set; } = AppSettingsShared.GetKeyValue("DefaultPrefixBoleta");
            public string formatName { get; set; } = "";
        }

        public class Colombia
        {
            public bool isFE { get; set; }
            public bool isTestFE { get; set; }
            /// <summary>
            /// Nothing in this class ensures idProvFE matches an entry in provFEList.
            /// </summary>
            public List<GetGenericInfoI> provFEList { get; set; }
            public int idProvFE { get; set; }
            public string userFE { get; set; } = "";
            public string passFE { get; set; } = "";
            /// <summary>
            /// fact and devF share the Fact_Dev type, so each keeps its own counters and prefix
            /// while both take the same lenValue default from DefaultLenValueFactDev.
            /// </summary>
            public Fact_Dev fact { get; set; }
            public Fact_Dev devF { get; set; }
        }

        public class Fact_Dev
        {
            /// <summary>
            /// iniValue, finValue and value start at 0 unless supplied; no relation between them is
            /// enforced here.
            /// </summary>
            public int iniValue { get; set; }
            public int finValue { get; set; }
            public int value { get; set; }
            public int lenValue { get; set; } = AppSettingsShared.GetKeyValue("DefaultLenValueFactDev").Int();
            public string prefix { get; set; } = "";
        }

        //SP
        public class ConfigSpDocs
        {
            /// <summary>
            /// doc has no default and stays null when omitted; typeDoc and confirm fall back to 0
            /// and false.
            /// </summary>
            public string doc { get; set; }
            public int typeDoc { get; set; }
            public bool confirm { get; set; }
        }
    }
}
