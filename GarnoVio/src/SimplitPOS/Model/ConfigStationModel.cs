/*
 * Defines the data shapes for station configuration in the point-of-sale program. All of them are
 * plain classes nested in ConfigStationModel, holding a station's identity, flags, correlatives,
 * print routing, storage, hidden items and categories, devices and ticket titles. Apart from
 * GetItemByCat.urlImage, which decrypts and prefixes a domain on each read, no class has logic
 * beyond property access. Station, StationDetail, StationDetailV2, PostStation and PutStation
 * overlap heavily but differ in defaults and member types: assigned and active are bool in most of
 * them but string in PutStation. Several defaults are read from TInternalConfig when an object is
 * built, so they follow that configuration at construction time and not later.
 */
using System;
using System.Collections.Generic;
using GarnoVio.Package;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Model.ConfigStationModel;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Serves only as a container for the nested types. Its constructor does nothing, and no field
    /// or state is shared between the nested classes, so each instance stands alone.
    /// </summary>
    public class ConfigStationModel
    {
        public ConfigStationModel() { }

        /// <summary>
        /// The smallest station shape, holding only identity, owner and two flags, with no print,
        /// storage or correlative data.
        /// </summary>
        public class Station
        {
            /// <summary>
            /// These three strings stay null until set, while the two flags start false; a reader
            /// of id or name on a fresh object gets null, not an empty string.
            /// </summary>
            private string _id, _name, _idUser;
            private bool _assigned = false;
            private bool _active = false;
            public string id { set { _id = value; } get { return _id; } }
            public string name { set { _name = value; } get { return _name; } }
            public bool assigned { set { _assigned = value; } get { return _assigned; } }
            public bool active { set { _active = value; } get { return _active; } }
            public string idUser { set { _idUser = value; } get { return _idUser; } }
        }

        /// <summary>
        /// Station shape with the widest set of members. Its defaults come partly from field
        /// initializers and partly from the constructor. Its configPrint uses the list-per-document
        /// form ConfigPrintV2.
        /// </summary>
        public class StationDetailV2
        {
            /// <summary>
            /// Field initializers run before this body, so where both assign a member
            /// (useDigitalKeyBoard, requestQtyOnRead, consigTypePrint, useCashDrawer,
            /// formulaControl, the empty strings), the value set here is the one a new object
            /// starts with. configPrint, storage, itemHide, categoryHide and favs are not touched
            /// and stay null.
            /// </summary>
            public StationDetailV2()
            {
                id = "";
                name = "";
                idUser = "";
                address = "";
                terminalSitef = "";
                urlVpos = "";
                requestQtyOnRead = TInternalConfig.Config_station_requestQtyOnRead;
                // Any nonzero configured value becomes true and only zero becomes false: 2 gives
                // true, 0 gives false. The cash drawer and formula control lines below follow the
                // same rule.
                useDigitalKeyBoard = Convert.ToInt32(TInternalConfig.Config_station_useDigitalKeyBoard) != 0;
                consigPrinter = "";
                consigTypePrint = TInternalConfig.Config_station_typePrintConsig;
                ipOfflineTransaction = "";
                useCashDrawer = Convert.ToInt32(TInternalConfig.Config_station_opencashDrawer) != 0;
                ipMerchant = "";
                formulaControl = Convert.ToInt32(TInternalConfig.Config_station_formulaControl) != 0;
                // A fresh empty list per object, so two stations never share one commandList
                // unless a caller assigns the same list to both.
                commandList = new List<int>();
            }

            /// <summary>
            /// Each backing member is itself a private auto-property, and each public property only
            /// forwards to it with no check or conversion. The pattern repeats for every member of
            /// this class.
            /// </summary>
            private string _id { get; set; }
            public string id { set { _id = value; } get { return _id; } }

            private string _name { get; set; }
            public string name { set { _name = value; } get { return _name; } }

            private bool _assigned { get; set; }
            public bool assigned { set { _assigned = value; } get { return _assigned; } }

            private bool _active { get; set; }
            public bool active { set { _active = value; } get { return _active; } }

            private string _idUser { get; set; }
            public string idUser { set { _idUser = value; } get { return _idUser; } }

            private int _printer { get; set; }
            public int printer { set { _printer = value; } get { return _printer; } }

            private int _stationType { get; set; }
            public int stationType { set { _stationType = value; } get { return _stationType; } }

            private string _address { get; set; }
            public string address { set { _address = value; } get { return _address; } }

            /// <summary>
            /// The three correlative values are plain ints stored as given. Nothing here relates
            /// iCorrel to fCorrel or validates isCorrelSer.
            /// </summary>
            private int _isCorrelSer { get; set; }
            public int isCorrelSer { set { _isCorrelSer = value; } get { return _isCorrelSer; } }

            private int _iCorrel { get; set; }
            public int iCorrel { set { _iCorrel = value; } get { return _iCorrel; } }

            private int _fCorrel { get; set; }
            public int fCorrel { set { _fCorrel = value; } get { return _fCorrel; } }

            private string _terminalSitef { get; set; }
            public string terminalSitef { set { _terminalSitef = value; } get { return _terminalSitef; } }

            private string _urlVpos { get; set; }
            public string urlVpos { set { _urlVpos = value; } get { return _urlVpos; } }

            private int _isAutoLogin { get; set; }
            public int isAutoLogin { set { _isAutoLogin = value; } get { return _isAutoLogin; } }

            /// <summary>
            /// Set only by this initializer, since the constructor leaves it alone, so it reflects
            /// TInternalConfig at the moment the object is created.
            /// </summary>
            private int _daysAutoLogin { get; set; } = TInternalConfig.Config_station_daysAutoLogin;
            public int daysAutoLogin { set { _daysAutoLogin = value; } get { return _daysAutoLogin; } }

            /// <summary>
            /// Uses the V2 print shape, where each document kind holds a list of routes. It is null
            /// until assigned, so reading Factura from it needs a null check first.
            /// </summary>
            private ConfigStationModel.ConfigPrintV2 _configPrint { get; set; }
            public ConfigStationModel.ConfigPrintV2 configPrint { set { _configPrint = value; } get { return _configPrint; } }

            private int _status { get; set; }
            public int status { set { _status = value; } get { return _status; } }

            private int _tilesPerPage { get; set; }
            public int tilesPerPage { set { _tilesPerPage = value; } get { return _tilesPerPage; } }

            private ConfigStationModel.Storage _storage { get; set; }
            public ConfigStationModel.Storage storage { set { _storage = value; } get { return _storage; } }

            /// <summary>
            /// When never assigned this is default(DateTime), that is DateTime.MinValue, which
            /// callers can tell apart from a real assignment date.
            /// </summary>
            private DateTime _dateAssign { get; set; }
            public DateTime dateAssign { set { _dateAssign = value; } get { return _dateAssign; } }

            /// <summary>
            /// itemHide, categoryHide and favs all start null. Code that enumerates them must check
            /// for null, because an empty list is only present if one was assigned.
            /// </summary>
            private List<ConfigStationModel.ItemHide> _itemHide { get; set; }
            public List<ConfigStationModel.ItemHide> itemHide { set { _itemHide = value; } get { return _itemHide; } }

            private List<ConfigStationModel.CategoryHide> _categoryHide { get; set; }
            public List<ConfigStationModel.CategoryHide> categoryHide { set { _categoryHide = value; } get { return _categoryHide; } }

            private List<GenericInfoModel.GetGenericInfoType> _favs { get; set; }
            public List<GenericInfoModel.GetGenericInfoType> favs { set { _favs = value; } get { return _favs; } }

            /// <summary>
            /// useScale, isCorrPV and offlineTransaction start false by fixed value, not from
            /// TInternalConfig.
            /// </summary>
            private bool _useScale = false;
            public bool useScale { set { _useScale = value; } get { return _useScale; } }

            private bool _isCorrPV = false;
            public bool isCorrPV { set { _isCorrPV = value; } get { return _isCorrPV; } }

            private bool _useDigitalKeyBoard = TInternalConfig.Config_station_useDigitalKeyBoard != 0;
            public bool useDigitalKeyBoard { set { _useDigitalKeyBoard = value; } get { return _useDigitalKeyBoard; } }

            /// <summary>
            /// connectionType starts at 1 here, as in PutStation, while PostStation starts it at 0.
            /// </summary>
            private int _connectionType = 1;
            public int connectionType { set { _connectionType = value; } get { return _connectionType; } }

            private bool _offlineTransaction = false;
            public bool offlineTransaction { set { _offlineTransaction = value; } get { return _offlineTransaction; } }

            private bool _requestQtyOnRead = TInternalConfig.Config_station_requestQtyOnRead;
            public bool requestQtyOnRead { set { _requestQtyOnRead = value; } get { return _requestQtyOnRead; } }

            private string _consigPrinter = "";
            public string consigPrinter { set { _consigPrinter = value; } get { return _consigPrinter; } }

            private int _consigTypePrint = TInternalConfig.Config_station_typePrintConsig;
            public int consigTypePrint { set { _consigTypePrint = value; } get { return _consigTypePrint; } }

            private string _ipOfflineTransaction = "";
            public string ipOfflineTransaction { set { _ipOfflineTransaction = value; } get { return _ipOfflineTransaction; } }

            private bool _useCashDrawer = TInternalConfig.Config_station_opencashDrawer != 0;
            public bool useCashDrawer { set { _useCashDrawer = value; } get { return _useCashDrawer; } }

            private string _ipMerchant = "";
            public string ipMerchant { set { _ipMerchant = value; } get { return _ipMerchant; } }

            private bool _formulaControl = TInternalConfig.Config_station_formulaControl != 0;
            public bool formulaControl { set { _formulaControl = value; } get { return _formulaControl; } }

            private List<int> _commandList { get; set; }
            public List<int> commandList { set { _commandList = value; } get { return _commandList; } }

            // Whether the station is active in the licence list, and its print option (3 and 4 print advances on the consignment printer).
            public bool isActive { get; set; }
            public int printOption { get; set; }
        }

        /// <summary>
        /// Detail shape using the single-route ConfigPrint. Its string members start as empty
        /// strings through initializers instead of a constructor. It also carries a station-level
        /// useDispatch and a printers list.
        /// </summary>
        public class StationDetail
        {
            private string _id { get; set; } = "";
            public string id { set { _id = value; } get { return _id; } }

            private string _name { get; set; } = "";
            public string name { set { _name = value; } get { return _name; } }

            private bool _assigned { get; set; }
            public bool assigned { set { _assigned = value; } get { return _assigned; } }

            private bool _active { get; set; }
            public bool active { set { _active = value; } get { return _active; } }

            private string _idUser { get; set; } = "";
            public string idUser { set { _idUser = value; } get { return _idUser; } }

            private int _printer { get; set; }
            public int printer { set { _printer = value; } get { return _printer; } }

            private int _stationType { get; set; }
            public int stationType { set { _stationType = value; } get { return _stationType; } }

            private string _address { get; set; } = "";
            public string address { set { _address = value; } get { return _address; } }

            private int _isCorrelSer { get; set; }
            public int isCorrelSer { set { _isCorrelSer = value; } get { return _isCorrelSer; } }

            private int _iCorrel { get; set; }
            public int iCorrel { set { _iCorrel = value; } get { return _iCorrel; } }

            private int _fCorrel { get; set; }
            public int fCorrel { set { _fCorrel = value; } get { return _fCorrel; } }

            private string _terminalSitef { get; set; } = "";
            public string terminalSitef { set { _terminalSitef = value; } get { return _terminalSitef; } }

            private string _urlVpos { get; set; } = "";
            public string urlVpos { set { _urlVpos = value; } get { return _urlVpos; } }

            private int _isAutoLogin { get; set; }
            public int isAutoLogin { set { _isAutoLogin = value; } get { return _isAutoLogin; } }

            /// <summary>
            /// As in the other shapes, auto-login days default to
            /// TInternalConfig.Config_station_daysAutoLogin when the object is built.
            /// </summary>
            private int _daysAutoLogin { get; set; } = TInternalConfig.Config_station_daysAutoLogin;
            public int daysAutoLogin { set { _daysAutoLogin = value; } get { return _daysAutoLogin; } }

            /// <summary>
            /// One ConfigPrintDetail per document kind, not a list, so this shape can hold only one
            /// route for each kind.
            /// </summary>
            private ConfigStationModel.ConfigPrint _configPrint { get; set; }
            public ConfigStationModel.ConfigPrint configPrint { set { _configPrint = value; } get { return _configPrint; } }

            private int _status { get; set; }
            public int status { set { _status = value; } get { return _status; } }

            private int _tilesPerPage { get; set; }
            public int tilesPerPage { set { _tilesPerPage = value; } get { return _tilesPerPage; } }

            /// <summary>
            /// storage, itemHide, categoryHide and printers stay null until assigned; no
            /// initializer creates them.
            /// </summary>
            private ConfigStationModel.Storage _storage { get; set; }
            public ConfigStationModel.Storage storage { set { _storage = value; } get { return _storage; } }

            private DateTime _dateAssign { get; set; }
            public DateTime dateAssign { set { _dateAssign = value; } get { return _dateAssign; } }

            private List<ConfigStationModel.ItemHide> _itemHide { get; set; }
            public List<ConfigStationModel.ItemHide> itemHide { set { _itemHide = value; } get { return _itemHide; } }

            private List<ConfigStationModel.CategoryHide> _categoryHide { get; set; }
            public List<ConfigStationModel.CategoryHide> categoryHide { set { _categoryHide = value; } get { return _categoryHide; } }

            /// <summary>
            /// A station-level switch. In the V2 print form the same flag sits on each route in
            /// ConfigPrintDetailV2.
            /// </summary>
            private bool _useDispatch = false;
            public bool useDispatch { set { _useDispatch = value; } get { return _useDispatch; } }
            // Printers of the station (cleared before the station is stored).
            public List<string> printers { get; set; }
        }

        /// <summary>
        /// Category entry with an int isConfig marker kept as a number, not a bool, so any integer
        /// value passes through unchanged.
        /// </summary>
        public class ConfigCategory
        {
            private int _idCat;
            private string _name;
            private int _isConfig;

            public int idCat { set { _idCat = value; } get { return _idCat; } }
            public string name { set { _name = value; } get { return _name; } }
            public int isConfig { set { _isConfig = value; } get { return _isConfig; } }

        }

        /// <summary>
        /// Station shape that carries configuration entries as ConfigStation records plus the extra
        /// members listed below. Unlike StationDetailV2 it has no constructor, so every default
        /// comes from an initializer.
        /// </summary>
        public class PostStation
        {
            /// <summary>
            /// Only _ipOfflineTransaction, _consigPrinter and _ipMerchant start as empty strings;
            /// _id, _name, _idUser, _terminalSitef and _urlVpos are null until set.
            /// </summary>
            private string _id, _name, _idUser, _terminalSitef, _urlVpos, _ipOfflineTransaction = "", _consigPrinter = "", _ipMerchant = "";
            private bool _assigned = false;
            private bool _active = false;
            /// <summary>
            /// All these ints start at 0, including _connectionType. Their public properties below
            /// forward to them.
            /// </summary>
            private int _connectionType, _starttype, _fCorrel, _iCorrel, _isCorrelSer, _isAutoLogin, _consigTypePrint;
            public string id { set { _id = value; } get { return _id; } }
            public string name { set { _name = value; } get { return _name; } }
            public bool assigned { set { _assigned = value; } get { return _assigned; } }
            public bool active { set { _active = value; } get { return _active; } }
            public string idUser { set { _idUser = value; } get { return _idUser; } }
            /// <summary>
            /// stationType reads and writes _starttype; no member named stationType is stored
            /// separately.
            /// </summary>
            public int stationType { set { _starttype = value; } get { return _starttype; } }
            /// <summary>
            /// Null until set. Its entries hold idConfig as an int, while the ConfigStationPut
            /// entries used by PutStation hold it as a string.
            /// </summary>
            public List<ConfigStationModel.ConfigStation> configStation { set; get; }
            public string terminalSitef { set { _terminalSitef = value; } get { return _terminalSitef; } }
            public string urlVpos { set { _urlVpos = value; } get { return _urlVpos; } }
            public int isCorrelSer { set { _isCorrelSer = value; } get { return _isCorrelSer; } }
            public int iCorrel { set { _iCorrel = value; } get { return _iCorrel; } }
            public int fCorrel { set { _fCorrel = value; } get { return _fCorrel; } }
            public int isAutoLogin { set { _isAutoLogin = value; } get { return _isAutoLogin; } }
            public ConfigStationModel.Storage storage { set; get; }
            /// <summary>
            /// Defaults from TInternalConfig like the other shapes.
            /// </summary>
            public int daysAutoLogin { set; get; } = TInternalConfig.Config_station_daysAutoLogin;
            public ConfigStationModel.ConfigPrintV2 configPrint { set; get; }
            public DateTime dateAssign { set; get; }
            public bool useScale { set; get; } = false;
            public bool isCorrPV { set; get; } = false;
            public int connectionType { set { _connectionType = value; } get { return _connectionType; } }
            public bool offlineTransaction { set; get; } = false;
            /// <summary>
            /// requestQtyOnRead, useCashDrawer and formulaControl have no initializer here and
            /// start false. In PutStation and StationDetailV2 they start from TInternalConfig
            /// instead.
            /// </summary>
            public bool requestQtyOnRead { set; get; }
            public string consigPrinter { set { _consigPrinter = value; } get { return _consigPrinter; } }
            public int consigTypePrint { set { _consigTypePrint = value; } get { return _consigTypePrint; } }
            public string ipOfflineTransaction { set { _ipOfflineTransaction = value; } get { return _ipOfflineTransaction; } }
            public bool useCashDrawer { set; get; }
            public string ipMerchant { set { _ipMerchant = value; } get { return _ipMerchant; } }
            public bool formulaControl { set; get; }
            /// <summary>
            /// Starts as a fresh empty list, so it is never null unless a caller sets it to null.
            /// </summary>
            public List<int> commandList { set; get; } = new List<int>();
            // Members the station jobs (ConfigStationDAL) send with a station.
            public string machine { get; set; }
            public string ip { get; set; }
            public string port { get; set; }
            public string idDispatch { get; set; }
            public bool capitalNoMatch { get; set; }
            public bool scaleLyMatch { get; set; }
            public bool isDefault { get; set; }
            public bool isWeb { get; set; }
            public string idPrintWeb { get; set; }
            public string idAppointment { get; set; }
            public string dispatchMinVoucher { get; set; }
            public string dispatchCitasVoucher { get; set; }
            /// <summary>
            /// Null until assigned. When present, its isPreSales flag holds the pre-sale setting.
            /// </summary>
            public PreSales preSales { get; set; }
            public bool contingencies { get; set; }
            public bool isApiV3 { get; set; }
            public bool mixedPayment { get; set; }
            public bool printZero { get; set; }
            public bool selectLocation { get; set; }
            public bool sellOnPos { get; set; }
            /// <summary>
            /// A list of storages kept alongside the single storage member. Nothing here keeps the
            /// two consistent.
            /// </summary>
            public List<Storage> storages { get; set; }
            public int status { get; set; }
            public string dispatchMinValidate { get; set; }
        }



        /// <summary>
        /// Both members start as empty strings, but the setters accept null, so a reader cannot
        /// count on a non-null value after assignment.
        /// </summary>
        public class Storage
        {
            private string _id = "", _name = "";
            public string id { set { _id = value; } get { return _id; } }
            public string name { set { _name = value; } get { return _name; } }
        }

        /// <summary>
        /// A configuration entry pairing an int id and type with an item id string. It has no
        /// active flag, unlike ConfigStationPut.
        /// </summary>
        public class ConfigStation
        {
            private int _idConfig, _idConfigType;
            private string _itemId;
            public int idConfig { set { _idConfig = value; } get { return _idConfig; } }
            public int idConfigType { set { _idConfigType = value; } get { return _idConfigType; } }
            public string itemId { set { _itemId = value; } get { return _itemId; } }
        }

        /// <summary>
        /// Station shape whose assigned and active members are strings. It nests a StationDetail
        /// and carries its configuration as ConfigStationPut entries. Its defaults mirror
        /// StationDetailV2 through initializers.
        /// </summary>
        public class PutStation
        {
            /// <summary>
            /// _assigned and _active have no initializer and stay null until set. The other strings
            /// listed start empty.
            /// </summary>
            private string _name = "", _idUser = "", _assigned, _active, _terminalSitef = "", _urlVpos = "", _ipOfflineTransaction = "", _consigPrinter = "", _ipMerchant = "";
            /// <summary>
            /// The ints besides _daysAutoLogin start at 0. _daysAutoLogin takes the TInternalConfig
            /// value when the object is built.
            /// </summary>
            private int _printer, _station_type, _isCorrelSer, _iCorrel, _fCorrel, _isAutoLogin, _daysAutoLogin = TInternalConfig.Config_station_daysAutoLogin, _tilesPerPage;
            /// <summary>
            /// connectionType starts at 1 and default_correl at 0.
            /// </summary>
            private int _connectionType = 1, _default_correl, _consigTypePrint;
            /// <summary>
            /// _address has no initializer and is null until set. In StationDetail the same member
            /// starts as an empty string.
            /// </summary>
            private string _address;

            public string name { set { _name = value; } get { return _name; } }
            public string idUser { set { _idUser = value; } get { return _idUser; } }
            public string assigned { set { _assigned = value; } get { return _assigned; } }
            public string active { set { _active = value; } get { return _active; } }
            public int printer { set { _printer = value; } get { return _printer; } }
            public int stationType { set { _station_type = value; } get { return _station_type; } }
            public string address { set { _address = value; } get { return _address; } }
            /// <summary>
            /// Null until set. Its entries pair a string idConfig with a type and an active flag.
            /// </summary>
            public List<ConfigStationModel.ConfigStationPut> configStation { set; get; }
            public string terminalSitef { set { _terminalSitef = value; } get { return _terminalSitef; } }
            public string urlVpos { set { _urlVpos = value; } get { return _urlVpos; } }
            public int isCorrelSer { set { _isCorrelSer = value; } get { return _isCorrelSer; } }
            public int iCorrel { set { _iCorrel = value; } get { return _iCorrel; } }
            public int fCorrel { set { _fCorrel = value; } get { return _fCorrel; } }
            public int isAutoLogin { set { _isAutoLogin = value; } get { return _isAutoLogin; } }
            public int daysAutoLogin { set { _daysAutoLogin = value; } get { return _daysAutoLogin; } }
            public ConfigStationModel.Storage storage { set; get; }
            public ConfigStationModel.ConfigPrintV2 configPrint { set; get; }
            public DateTime dateAssign { set; get; }
            public int tilesPerPage { set { _tilesPerPage = value; } get { return _tilesPerPage; } }
            public bool useScale { set; get; } = false;
            public bool isCorrPV { set; get; } = false;
            public int default_correl { set { _default_correl = value; } get { return _default_correl; } }
            /// <summary>
            /// These four defaults read TInternalConfig the same way as StationDetailV2, so both
            /// shapes start with matching keyboard, quantity, cash drawer and formula settings.
            /// useDigitalKeyBoard, useCashDrawer and formulaControl are true for any nonzero
            /// configured value.
            /// </summary>
            public bool useDigitalKeyBoard { set; get; } = TInternalConfig.Config_station_useDigitalKeyBoard != 0;
            public int connectionType { set { _connectionType = value; } get { return _connectionType; } }
            public bool offlineTransaction { set; get; } = false;
            public bool requestQtyOnRead { set; get; } = TInternalConfig.Config_station_requestQtyOnRead;
            public string consigPrinter { set { _consigPrinter = value; } get { return _consigPrinter; } }
            public int consigTypePrint { set { _consigTypePrint = value; } get { return _consigTypePrint; } }
            public bool useCashDrawer { set; get; } = TInternalConfig.Config_station_opencashDrawer != 0;
            public string ipOfflineTransaction { set { _ipOfflineTransaction = value; } get { return _ipOfflineTransaction; } }
            public string ipMerchant { set { _ipMerchant = value; } get { return _ipMerchant; } }
            public bool formulaControl { set; get; } = TInternalConfig.Config_station_formulaControl != 0;
            public List<int> commandList { set; get; } = new List<int>();
            // Members the station jobs (ConfigStationDAL) send with a station.
            public string machine { get; set; }
            public string ip { get; set; }
            public string port { get; set; }
            public string idDispatch { get; set; }
            public bool capitalNoMatch { get; set; }
            public bool scaleLyMatch { get; set; }
            public bool isDefault { get; set; }
            public bool isWeb { get; set; }
            public string idPrintWeb { get; set; }
            public string idAppointment { get; set; }
            public string dispatchMinVoucher { get; set; }
            public string dispatchCitasVoucher { get; set; }
            public PreSales preSales { get; set; }
            public bool contingencies { get; set; }
            public bool isApiV3 { get; set; }
            public bool mixedPayment { get; set; }
            public bool printZero { get; set; }
            public bool selectLocation { get; set; }
            public bool sellOnPos { get; set; }
            /// <summary>
            /// A full StationDetail nested inside the put shape. It is null until assigned and is
            /// not kept in step with the flat members above.
            /// </summary>
            public StationDetail station { get; set; }
            /// <summary>
            /// Holds the same kind of value that PostStation names dispatchMinValidate, under a
            /// different name here.
            /// </summary>
            public string minimumValidateDispatch { get; set; }
            public bool showNumber { get; set; }
            public int typeSalesMovil { get; set; }
        }

        /// <summary>
        /// A configuration entry with a string idConfig and an active flag. Every member starts at
        /// its type's default: null, 0 and false.
        /// </summary>
        public class ConfigStationPut
        {
            private string _idConfig;
            private int _idConfigType;
            private bool _active;
            public string idConfig { set { _idConfig = value; } get { return _idConfig; } }
            public int idConfigType { set { _idConfigType = value; } get { return _idConfigType; } }
            public bool active { set { _active = value; } get { return _active; } }
        }

        /// <summary>
        /// Describes one device of a station. idStation links it to the station and PeriphericPath
        /// holds its path. Both are null until set.
        /// </summary>
        public class PostPeripheric
        {
            private string _idStation, _PeriphericPath;
            public string idStation { set { _idStation = value; } get { return _idStation; } }
            public string PeriphericPath { set { _PeriphericPath = value; } get { return _PeriphericPath; } }
            // Device (printer, scale, drawer, display) of a station.
            public string id { get; set; }
            public int typeDevice { get; set; }
            public string name { get; set; }
            public string model { get; set; }
            public string port { get; set; }
            /// <summary>
            /// baudRate, dataBits, stopBits and parity are plain ints stored as given. No
            /// conversion or range check happens in this class.
            /// </summary>
            public int baudRate { get; set; }
            public string functions { get; set; }
            public int dataBits { get; set; }
            public int stopBits { get; set; }
            public int parity { get; set; }
            public bool show { get; set; }
            public int printType { get; set; }
            /// <summary>
            /// The three paper counts are separate ints that all start at 0, so an unset object
            /// asks for zero copies of each kind.
            /// </summary>
            public int preQuotePaperCount { get; set; }
            public int paperCount { get; set; }
            public int copyPaperCount { get; set; }
            public bool fido { get; set; }
        }


        /// <summary>
        /// A simple id and name pair for a station type. id starts at 0 and name at null.
        /// </summary>
        public class StationType
        {
            private int _id;
            private string _name;
            public int id { set { _id = value; } get { return _id; } }
            public string name { set { _name = value; } get { return _name; } }
        }

        /// <summary>
        /// Lookup shape with string id and key plus int typeStation and status, all at type
        /// defaults until set.
        /// </summary>
        public class GetStationDetail
        {
            private string _id, _key;
            private int _typeStation, _status;
            public string id { set { _id = value; } get { return _id; } }
            public string key { set { _key = value; } get { return _key; } }
            public int typeStation { set { _typeStation = value; } get { return _typeStation; } }
            public int status { set { _status = value; } get { return _status; } }
        }

        /// <summary>
        /// Item of a category whose urlImage is stored encrypted and returned decrypted with a
        /// domain prefix. type and hide are ints kept as given.
        /// </summary>
        public class GetItemByCat
        {
            private string _id, _name;
            private int _type, _hide;
            /// <summary>
            /// Each instance builds its own GeneralConfig once. The urlImage getter reuses it on
            /// every read.
            /// </summary>
            private CalvoTia.Config.GeneralConfig _config = new CalvoTia.Config.GeneralConfig();
            private string _urlImage = "";
            public string id { set { _id = value; } get { return _id; } }
            public string name { set { _name = value; } get { return _name; } }
            public int type { set { _type = value; } get { return _type; } }
            public int hide { set { _hide = value; } get { return _hide; } }
            /// <summary>
            /// The setter stores the value as given. The getter does the work on each read, so
            /// repeated reads decrypt again each time.
            /// </summary>
            public string urlImage
            {
                set { _urlImage = value; }
                get
                {
                    // Concatenation puts the domain first. For a stored value X the result is
                    // GetDomain() + TDecrypting(X). When the stored value is null, the null
                    // operand adds nothing and the result is the domain alone.
                    return _config.GetDomain() + (_urlImage == null ? null : THelper_Encrypt_Compress.TDecrypting(_urlImage));
                }
            }
        }

        /// <summary>
        /// Printer entry with an int id, a name and a key string, all null or 0 until set.
        /// </summary>
        public class StationPrinterEncrypt
        {
            private int _id;
            private string _name, _key;
            public int id { set { _id = value; } get { return _id; } }
            public string name { set { _name = value; } get { return _name; } }
            public string key { set { _key = value; } get { return _key; } }
        }

        /// <summary>
        /// Printer entry whose id is a string and which carries a url, unlike the encrypted variant
        /// with its int id and key.
        /// </summary>
        public class StationPrinter
        {
            private string _id, _name, _url;
            public string id { set { _id = value; } get { return _id; } }
            public string name { set { _name = value; } get { return _name; } }
            public string url { set { _url = value; } get { return _url; } }
        }

        /// <summary>
        /// Holds only an ip string, null until set.
        /// </summary>
        public class StationPrinterV2
        {
            private string _ip;
            public string ip { set { _ip = value; } get { return _ip; } }
        }

        /// <summary>
        /// One route per document kind, with six kinds in all. Each property is null until
        /// assigned, so a reader must check the kind it needs.
        /// </summary>
        public class ConfigPrint
        {
            private ConfigPrintDetail _Factura, _Devolucion, _NotaDeEntrega, _DevNotaDeEntrega, _Pedido, _Presupuesto;
            public ConfigPrintDetail Factura { set { _Factura = value; } get { return _Factura; } }
            public ConfigPrintDetail Devolucion { set { _Devolucion = value; } get { return _Devolucion; } }
            public ConfigPrintDetail NotaDeEntrega { set { _NotaDeEntrega = value; } get { return _NotaDeEntrega; } }
            public ConfigPrintDetail DevNotaDeEntrega { set { _DevNotaDeEntrega = value; } get { return _DevNotaDeEntrega; } }
            public ConfigPrintDetail Pedido { set { _Pedido = value; } get { return _Pedido; } }
            public ConfigPrintDetail Presupuesto { set { _Presupuesto = value; } get { return _Presupuesto; } }
        }

        /// <summary>
        /// A single route holding an int output, an ip, and format and printer name arrays. The
        /// arrays stay null until set and are not copied on assignment.
        /// </summary>
        public class ConfigPrintDetail
        {
            private int _output;
            private string _ip;
            private string[] _formats, _printers;
            public int output { set { _output = value; } get { return _output; } }
            public string ip { set { _ip = value; } get { return _ip; } }
            public string[] formats { set { _formats = value; } get { return _formats; } }
            public string[] printers { set { _printers = value; } get { return _printers; } }

        }

        /// <summary>
        /// Same six document kinds as ConfigPrint, but each holds a list of routes, so one kind can
        /// go to several outputs. Every list is null until assigned.
        /// </summary>
        public class ConfigPrintV2
        {
            private List<ConfigPrintDetailV2> _Factura, _Devolucion, _NotaDeEntrega, _DevNotaDeEntrega, _Pedido, _Presupuesto;
            public List<ConfigPrintDetailV2> Factura { set { _Factura = value; } get { return _Factura; } }
            public List<ConfigPrintDetailV2> Devolucion { set { _Devolucion = value; } get { return _Devolucion; } }
            public List<ConfigPrintDetailV2> NotaDeEntrega { set { _NotaDeEntrega = value; } get { return _NotaDeEntrega; } }
            public List<ConfigPrintDetailV2> DevNotaDeEntrega { set { _DevNotaDeEntrega = value; } get { return _DevNotaDeEntrega; } }
            public List<ConfigPrintDetailV2> Pedido { set { _Pedido = value; } get { return _Pedido; } }
            public List<ConfigPrintDetailV2> Presupuesto { set { _Presupuesto = value; } get { return _Presupuesto; } }
        }

        /// <summary>
        /// A route in the list form. typeDoc records which document it is for, and useDispatch
        /// starts false. The formats and printers arrays are null until set.
        /// </summary>
        public class ConfigPrintDetailV2
        {
            private int _typeDoc, _output;
            private string _ip;
            private bool _useDispatch = false;
            private string[] _formats, _printers;
            public int typeDoc { set { _typeDoc = value; } get { return _typeDoc; } }
            public int output { set { _output = value; } get { return _output; } }
            public string ip { set { _ip = value; } get { return _ip; } }
            public bool useDispatch { set { _useDispatch = value; } get { return _useDispatch; } }
            public string[] formats { set { _formats = value; } get { return _formats; } }
            public string[] printers { set { _printers = value; } get { return _printers; } }

        }

        /// <summary>
        /// Hides items on stations. stations and items carry the array and list form, while
        /// stationId and hiddenItems carry the same idea as text. Nothing here keeps the two forms
        /// in step.
        /// </summary>
        public class CofigHideItem
        {
            private string[] _stations;
            private List<ItemHide> _items;
            private int _type;

            public string[] stations { set { _stations = value; } get { return _stations; } }
            public List<ItemHide> items { set { _items = value; } get { return _items; } }
            public int type { set { _type = value; } get { return _type; } }

            // Station and items (as text) to hide.
            public string stationId { get; set; }
            public string hiddenItems { get; set; }
        }

        /// <summary>
        /// An item to hide, given by its string id and an int type that starts at 0.
        /// </summary>
        public class ItemHide
        {
            private string _id;
            private int _type;

            public string id { set { _id = value; } get { return _id; } }
            public int type { set { _type = value; } get { return _type; } }

        }

        /// <summary>
        /// A category to hide, given only by its string id.
        /// </summary>
        public class CategoryHide
        {
            private string _id;
            public string id { set { _id = value; } get { return _id; } }
        }

        /// <summary>Header, footer and format lines of the station's ticket.</summary>
        public class TicketTitles
        {
            /// <summary>
            /// Three header lines and ten footer lines, all null until set, with no check of their
            /// length.
            /// </summary>
            public string header1 { get; set; }
            public string header2 { get; set; }
            public string header3 { get; set; }
            public string footer1 { get; set; }
            public string footer2 { get; set; }
            public string footer3 { get; set; }
            public string footer4 { get; set; }
            public string footer5 { get; set; }
            public string footer6 { get; set; }
            public string footer7 { get; set; }
            public string footer8 { get; set; }
            public string footer9 { get; set; }
            public string footer10 { get; set; }
            /// <summary>
            /// Date and time formats are chosen by int ids, which start at 0 until assigned.
            /// </summary>
            public int dateFormatId { get; set; }
            public int timeFormatId { get; set; }
            /// <summary>
            /// Null until assigned. When present it holds the order ticket's own headers and
            /// labels.
            /// </summary>
            public OrderTitles order { get; set; }
            /// <summary>
            /// Two separate flags for the QR code sides, both false by default.
            /// </summary>
            public bool qrAnverse { get; set; }
            public bool qrVerse { get; set; }
        }

        /// <summary>Header lines and labels of the station's order (command) ticket.</summary>
        public class OrderTitles
        {
            /// <summary>
            /// Three header lines and a comment, all null until set.
            /// </summary>
            public string header1 { get; set; }
            public string header2 { get; set; }
            public string header3 { get; set; }
            public string comment { get; set; }
            /// <summary>
            /// comandCuts and dispatchTypeCancel are ints kept as given; this class does not
            /// interpret them.
            /// </summary>
            public int comandCuts { get; set; }
            public int dispatchTypeCancel { get; set; }
            public string subTotalLabel { get; set; }
            public string tipLabel { get; set; }
        }

        /// <summary>Pre-sale setting of a station.</summary>
        public class PreSales
        {
            /// <summary>
            /// False by default, so a new PreSales object reads as not pre-sale.
            /// </summary>
            public bool isPreSales { get; set; }
        }

        /// <summary>
        /// Pairs a tiles-per-page count, which starts at 0, with a TicketTitles object that stays
        /// null until set.
        /// </summary>
        public class PutTitles
        {
            private int _tilesPerPage;
            public int tilesPerPage { set { _tilesPerPage = value; } get { return _tilesPerPage; } }
            // Titles of the station's ticket.
            public TicketTitles ticket { get; set; }
        }

        public class StationListRegistered
        {
            /// <summary>
            /// Both values are strings, and dateAct is not parsed into a date here, so its format
            /// is whatever the sender supplied.
            /// </summary>
            private string _codesta;
            private string _dateAct;

            public string codesta { set { _codesta = value; } get { return _codesta; } }
            public string dateAct { set { _dateAct = value; } get { return _dateAct; } }
        }
    }
}
