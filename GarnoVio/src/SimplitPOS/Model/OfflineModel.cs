/*
 * Plain data classes that hold lists of records: OfflineModel gathers one list per kind of record,
 * using Generic for both the storage and seller entries and its own class for clients, operation
 * types, payments, categories, items and offers. Every class shown has an empty constructor and
 * property pairs over private fields, so instances start with default values and are filled by
 * assigning properties. The only computed value is Payment_Offline.urlImage, whose getter builds
 * its result from a stored value rather than returning it as set.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using GarnoVio.Package;

namespace GarnoVio.SimplitPOS.Model
{
    #region GLOBAL
    /// <summary>
    /// Nothing here guards the lists, so a consumer must handle any of the eight being null.
    /// </summary>
    public class OfflineModel
    {
        private List<Generic> _storage;
        private List<Generic> _seller;
        private List<Client_Offline> _client;
        private List<OperationType_Offline> _operationType;
        private List<Payment_Offline> _payment;
        private List<Category_Offline> _category;
        private List<Item_Offline> _item;
        private List<Offert_Offline> _offer;

        /// <summary>
        /// Leaves every list null rather than empty, so reading storage or item before assigning it
        /// gives null.
        /// </summary>
        public OfflineModel()
        {
        }

        public List<Generic> storage { get => _storage; set => _storage = value; }
        public List<Generic> seller { get => _seller; set => _seller = value; }
        public List<Client_Offline> client { get => _client; set => _client = value; }
        public List<OperationType_Offline> operationType { get => _operationType; set => _operationType = value; }
        public List<Payment_Offline> payment { get => _payment; set => _payment = value; }
        public List<Category_Offline> category { get => _category; set => _category = value; }
        public List<Item_Offline> item { get => _item; set => _item = value; }
        public List<Offert_Offline> offer { get => _offer; set => _offer = value; }
    }

    /// <summary>
    /// Shared shape for the storage and seller lists: a string id and name plus an integer type,
    /// the same id, name and trailing type pattern the other classes repeat.
    /// </summary>
    public class Generic
    {
        private string _id;
        private string _name;
        private int _type;

        public Generic()
        {
        }

        public string id { get => _id; set => _id = value; }
        public string name { get => _name; set => _name = value; }
        public int type { get => _type; set => _type = value; }
    }

    #endregion

    #region CLIENT
    /// <summary>
    /// Flags such as active, isCredit and isRetention are ints, not bool, so truth tests compare
    /// numbers; creditLimit and balance are float while Payment_Offline uses decimal, and C# will
    /// not mix the two without an explicit cast.
    /// </summary>
    public class Client_Offline
    {
        private string _id;
        private string _name;
        private string _iD3;
        private int _idType3;
        private int _idType;
        private int _active;
        private string _address1;
        private string _address2;
        private string _phone;
        private string _email;
        private int _clientType;
        private int _pvpType;
        private int _isCredit;
        private float _creditLimit;
        private int _creditDays;
        private float _balance;
        private int _isRetention;
        private int _type;

        public Client_Offline()
        {
        }

        public string id { get => _id; set => _id = value; }
        public string name { get => _name; set => _name = value; }
        public string iD3 { get => _iD3; set => _iD3 = value; }
        public int idType3 { get => _idType3; set => _idType3 = value; }
        public int idType { get => _idType; set => _idType = value; }
        public int active { get => _active; set => _active = value; }
        public string address1 { get => _address1; set => _address1 = value; }
        public string address2 { get => _address2; set => _address2 = value; }
        public string phone { get => _phone; set => _phone = value; }
        public string email { get => _email; set => _email = value; }
        public int clientType { get => _clientType; set => _clientType = value; }
        public int pvpType { get => _pvpType; set => _pvpType = value; }
        public int isCredit { get => _isCredit; set => _isCredit = value; }
        public float creditLimit { get => _creditLimit; set => _creditLimit = value; }
        public int creditDays { get => _creditDays; set => _creditDays = value; }
        public float balance { get => _balance; set => _balance = value; }
        public int isRetention { get => _isRetention; set => _isRetention = value; }
        public int type { get => _type; set => _type = value; }
    }
    #endregion

    #region Operation Type
    /// <summary>
    /// Every descriptive field, range included, is kept as a raw string with no parsing or
    /// validation.
    /// </summary>
    public class OperationType_Offline
    {
        private string _id;
        private string _name;
        private string _tclass;
        private string _opType;
        private string _range;
        private int _type;

        public OperationType_Offline()
        {
        }

        public string id { get => _id; set => _id = value; }
        public string name { get => _name; set => _name = value; }
        public string tclass { get => _tclass; set => _tclass = value; }
        public string opType { get => _opType; set => _opType = value; }
        public string range { get => _range; set => _range = value; }
        public int type { get => _type; set => _type = value; }
    }

    #endregion

    #region Payment
    public class Payment_Offline
    {
        private string _id;
        private string _name;
        private string _tclass;
        private decimal _tax;
        private int _difDays;
        private decimal _retBase;
        private decimal _retIva;
        private int _insType;
        /// <summary>
        /// Starts as an empty string, not null, so a freshly built payment goes through the
        /// decrypting branch of urlImage unless null is assigned.
        /// </summary>
        private string _urlImage = "";
        private int _type;
        /// <summary>
        /// Each Payment_Offline creates its own GeneralConfig when constructed; only the urlImage
        /// getter uses it.
        /// </summary>
        private CalvoTia.Config.GeneralConfig helper = new CalvoTia.Config.GeneralConfig();


        public Payment_Offline()
        {
        }

        public string id { get => _id; set => _id = value; }
        public string name { get => _name; set => _name = value; }
        public string tclass { get => _tclass; set => _tclass = value; }
        public decimal tax { get => _tax; set => _tax = value; }
        public int difDays { get => _difDays; set => _difDays = value; }
        public decimal retBase { get => _retBase; set => _retBase = value; }
        public decimal retIva { get => _retIva; set => _retIva = value; }
        public int insType { get => _insType; set => _insType = value; }
        /// <summary>
        /// Set and get differ: set stores the value as given, while get decrypts it with
        /// THelper_Encrypt_Compress.TDecrypting and puts helper.GetDomain() in front. Reading the
        /// property and assigning the result back would store the already prefixed plain text,
        /// which the next read would decrypt again. When the stored value is null, concatenating
        /// null leaves only the domain string.
        /// </summary>
        public string urlImage { get => helper.GetDomain() + (_urlImage == null ? null : THelper_Encrypt_Compress.TDecrypting(_urlImage)); set => _urlImage = value; }
        public int type { get => _type; set => _type = value; }
    }

    #endregion
}
