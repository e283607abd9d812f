/*
 * Plain data holders for point-of-sale records kept offline: categories, items with their taxes,
 * parts with prices and quantities, offers with detail lines, stock per storage and serial
 * numbers. Each class pairs private backing fields with get/set properties and a parameterless
 * constructor, so instances can be created empty and then filled one property at a time. Only
 * Category_Offline does work in a getter: urlImage decrypts the stored value and puts a domain
 * from a per-instance GeneralConfig in front of it. Item_Offline holds a sequence of Tax_Offline,
 * and Offert_Offline holds a list of IteOffert_Offline; both collections stay null until assigned.
 */
using System;
using System.Collections.Generic;
using GarnoVio.Package;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Category record; every member except urlImage is a plain stored value, and the integer flags
    /// are ints rather than bools.
    /// </summary>
    public class Category_Offline
    {
        private int _id;
        private int _categoryFather;
        private int _level;
        private int _categoryType;
        private string _name;
        private float _discount;
        private int _dIsPurchase;
        private int _dIsSerial;
        private int _dIsLot;
        private int _dIsCommission;
        private int _dIsCorrelative;
        private int _digitsC;
        private int _dIsTable;
        private int _type;
        /// <summary>
        /// Starts as an empty string rather than null, so the getter's null branch is reached only
        /// when null is assigned explicitly.
        /// </summary>
        private string _urlImage = "";
        /// <summary>
        /// Each instance creates its own GeneralConfig, and urlImage calls its GetDomain on every
        /// read.
        /// </summary>
        private CalvoTia.Config.GeneralConfig config = new CalvoTia.Config.GeneralConfig();
        private string _dateImage;

        public Category_Offline() { }

        public int id { get => _id; set => _id = value; }
        public int categoryFather { get => _categoryFather; set => _categoryFather = value; }
        public int level { get => _level; set => _level = value; }
        public int categoryType { get => _categoryType; set => _categoryType = value; }
        public string name { get => _name; set => _name = value; }
        public float discount { get => _discount; set => _discount = value; }
        public int dIsPurchase { get => _dIsPurchase; set => _dIsPurchase = value; }
        public int dIsSerial { get => _dIsSerial; set => _dIsSerial = value; }
        public int dIsLot { get => _dIsLot; set => _dIsLot = value; }
        public int dIsCommission { get => _dIsCommission; set => _dIsCommission = value; }
        public int dIsCorrelative { get => _dIsCorrelative; set => _dIsCorrelative = value; }
        public int digitsC { get => _digitsC; set => _digitsC = value; }
        public int dIsTable { get => _dIsTable; set => _dIsTable = value; }
        public int type { get => _type; set => _type = value; }
        /// <summary>
        /// Reading gives back something different from what was written: the setter stores the
        /// value as given, while the getter returns the domain joined to the decrypted value.
        /// </summary>
        public string urlImage
        {
            get
            {
                // If the stored value is null, C# string concatenation treats the null as empty,
                // so the result is just the domain. Otherwise, with domain D and a decrypted path
                // P, the result is D followed directly by P. No separator is added, so D and P
                // must already join correctly.
                return config.GetDomain() + (_urlImage == null ? null : THelper_Encrypt_Compress.TDecrypting(_urlImage));
            }
            set => _urlImage = value;
        }
        public string dateImage { get => _dateImage; set => _dateImage = value; }
    }
    /// <summary>
    /// Links an item id to an int category id of the same type as Category_Offline.id, plus its
    /// taxes. The tax sequence is null until set, so callers must check it before enumerating.
    /// </summary>
    public class Item_Offline
    {
        private string _id;
        private int _categoryId;
        IEnumerable<Tax_Offline> _tax;
        public Item_Offline() { }

        public string id { get => _id; set => _id = value; }
        public int categoryId { get => _categoryId; set => _categoryId = value; }
        public IEnumerable<Tax_Offline> tax { get => _tax; set => _tax = value; }
    }
    /// <summary>
    /// isPercent is kept as an int, not a bool. amount is a decimal and carries no rule in this
    /// class tying it to that flag.
    /// </summary>
    public class Tax_Offline
    {
        private long _key;
        private string _taxsId;
        private decimal _amount;
        private int _isPercent;
        public Tax_Offline() { }

        public long key { get => _key; set => _key = value; }
        public string taxsId { get => _taxsId; set => _taxsId = value; }
        public decimal amount { get => _amount; set => _amount = value; }
        public int isPercent { get => _isPercent; set => _isPercent = value; }
    }
    /// <summary>
    /// Prices and cost are float while qty, qtyO and ext are decimal. C# has no implicit conversion
    /// between float and decimal, so any arithmetic mixing them needs an explicit cast.
    /// </summary>
    public class Part_Offline
    {
        private int _id;
        private string _itemId;
        private string _codProd;
        private string _itemName;
        private int _categoryId;
        private float _cost;
        private float _price1;
        private float _price2;
        private float _price3;
        private float _priceU;
        private float _priceU2;
        private float _priceU3;
        private decimal _qty;
        private decimal _qtyO;
        private decimal _ext;
        private int _isReten;
        private int _isLot;
        private int _isSer;
        private int _isWeight;

        public Part_Offline() { }

        public int id { get => _id; set => _id = value; }
        public string itemId { get => _itemId; set => _itemId = value; }
        public string codProd { get => _codProd; set => _codProd = value; }
        public string itemName { get => _itemName; set => _itemName = value; }
        public int categoryId { get => _categoryId; set => _categoryId = value; }
        public float cost { get => _cost; set => _cost = value; }
        public float price1 { get => _price1; set => _price1 = value; }
        public float price2 { get => _price2; set => _price2 = value; }
        public float price3 { get => _price3; set => _price3 = value; }
        public float priceU { get => _priceU; set => _priceU = value; }
        public float priceU2 { get => _priceU2; set => _priceU2 = value; }
        public float priceU3 { get => _priceU3; set => _priceU3 = value; }
        public decimal qty { get => _qty; set => _qty = value; }
        public decimal qtyO { get => _qtyO; set => _qtyO = value; }
        public decimal ext { get => _ext; set => _ext = value; }
        public int isReten { get => _isReten; set => _isReten = value; }
        public int isLot { get => _isLot; set => _isLot = value; }
        public int isSer { get => _isSer; set => _isSer = value; }
        public int isWeight { get => _isWeight; set => _isWeight = value; }
    }

    /// <summary>
    /// dateE and dateV are DateTime value types, so when never set they hold DateTime.MinValue
    /// rather than null. detail stays null until a list is assigned.
    /// </summary>
    public class Offert_Offline
    {
        private string _codOffer;
        private string _name;
        private string _stageId;
        private string _user;
        private int _type;
        private string _auth;
        private string _resp;
        private System.DateTime _dateE;
        private System.DateTime _dateV;
        private string _frequency;
        private List<IteOffert_Offline> _detail;

        public Offert_Offline() { }

        public string codOffer { get => _codOffer; set => _codOffer = value; }
        public string name { get => _name; set => _name = value; }
        public string stageId { get => _stageId; set => _stageId = value; }
        public string user { get => _user; set => _user = value; }
        public int type { get => _type; set => _type = value; }
        public string auth { get => _auth; set => _auth = value; }
        public string resp { get => _resp; set => _resp = value; }
        public DateTime dateE { get => _dateE; set => _dateE = value; }
        public DateTime dateV { get => _dateV; set => _dateV = value; }
        public string frequency { get => _frequency; set => _frequency = value; }
        public List<IteOffert_Offline> detail { get => _detail; set => _detail = value; }
    }
    /// <summary>
    /// since and until are decimal bounds on one detail line, but nothing here checks that since is
    /// at most until, or that amount and comission are non-negative.
    /// </summary>
    public class IteOffert_Offline
    {
        private string _id;
        private int _meassure;
        private decimal _amount;
        private decimal _comission;
        private decimal _since;
        private decimal _until;

        public IteOffert_Offline() { }
        public string id { get => _id; set => _id = value; }
        public int meassure { get => _meassure; set => _meassure = value; }
        public decimal amount { get => _amount; set => _amount = value; }
        public decimal comission { get => _comission; set => _comission = value; }
        public decimal since { get => _since; set => _since = value; }
        public decimal until { get => _until; set => _until = value; }
    }

    /// <summary>
    /// Stock figures for one storage id, with exist and exUnit kept as decimal so fractional
    /// quantities keep their exact value.
    /// </summary>
    public class Existen_Offline
    {
        private string _storageId;
        private decimal _exist;
        private decimal _exUnit;

        public Existen_Offline() { }

        public string storageId { get => _storageId; set => _storageId = value; }
        public decimal exist { get => _exist; set => _exist = value; }
        public decimal exUnit { get => _exUnit; set => _exUnit = value; }
    }

    /// <summary>
    /// Pairs a serial number with a storage id string, the same key type that Existen_Offline uses
    /// for storage.
    /// </summary>
    public class Serial_Offline
    {
        private string _serialNumber;
        private string _storageId;

        public Serial_Offline() { }

        public string serialNumber { get => _serialNumber; set => _serialNumber = value; }
        public string storageId { get => _storageId; set => _storageId = value; }
    }
}
