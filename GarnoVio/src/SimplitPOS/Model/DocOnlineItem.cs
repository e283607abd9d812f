/*
 * Holds one item record as a flat set of private fields, each behind a public property whose
 * getter returns the field and whose setter stores the incoming value unchanged. No member
 * computes, validates or links one value to another, so every field keeps whatever the last caller
 * assigned. A new instance carries the language defaults: zero for int and decimal, null for the
 * strings, the array, the object and the three lists, and DateTime.MinValue for the two dates.
 * Callers therefore own all consistency between related values, such as prices, quantities and
 * flags, and must create the lists before adding to them.
 */
namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Has only the implicit parameterless constructor, so an instance is filled one property at a
    /// time. No step checks all fields together, so a partly filled instance looks like a complete
    /// one except where a field still holds its default.
    /// </summary>
    public class DocOnlineItem
	{
	    private int _spLotOF;

	    /// <summary>
	    /// key and id are stored with no trimming or case folding, so "A1" and "a1 " stay distinct
	    /// values, and both stay null until assigned.
	    /// </summary>
	    private string _key;

	    private string _id;

	    private int _categoryId;

	    /// <summary>
	    /// name and the descrip strings have no length or content limits here and default to null,
	    /// not empty. Concatenating a null one yields an empty piece, but calling a method such as
	    /// Trim on it throws NullReferenceException.
	    /// </summary>
	    private string _name;

	    private string _descrip2;

	    private string _descrip3;

	    private string _refere;

	    private string _unity;

	    private string _unityPackage;

	    /// <summary>
	    /// quantityPackage is not tied to unityPackage or isPackage. Assigning one leaves the
	    /// others as they were.
	    /// </summary>
	    private decimal _quantityPackage;

	    /// <summary>
	    /// The price fields are independent storage: writing price1 leaves priceI1, price2 and
	    /// every other price untouched. For example, after setting price1 to 10.00m, priceI1 still
	    /// reads whatever was last stored there, or 0 on a fresh instance. A caller that keeps
	    /// prices in step must assign each one itself.
	    /// </summary>
	    private decimal _price1;

	    private decimal _priceI1;

	    private decimal _price2;

	    private decimal _priceU2;

	    private decimal _priceI2;

	    private decimal _price3;

	    private decimal _priceU3;

	    private decimal _priceI3;

	    private decimal _priceU;

	    private decimal _cost;

	    /// <summary>
	    /// Unlike the int members named is..., isExempt and isReten are held as decimal, so
	    /// comparisons against them use decimal values such as 0m and 1m. Nothing here restricts
	    /// them to those two values.
	    /// </summary>
	    private decimal _isExempt;

	    private decimal _isReten;

	    private decimal _exist;

	    private decimal _exUnity;

	    /// <summary>
	    /// These int members accept any int and are not confined to 0 and 1. A reader that tests
	    /// for equality with 1 treats 2 or -1 as unset, while one that tests for non-zero treats
	    /// them as set, so readers must agree on which test they use.
	    /// </summary>
	    private int _useServ;

	    private int _isComp;

	    private int _isCom;

	    private int _isSer;

	    private int _isLot;

	    private int _isImport;

	    private int _isOffer;

	    private int _isWeight;

	    private int _isPackage;

	    /// <summary>
	    /// weight is kept whether or not isWeight is set. Changing either one does not clear or
	    /// adjust the other.
	    /// </summary>
	    private decimal _weight;

	    private int _isEquipment;

	    private int _itemType;

	    private int _type;

	    private int _active;

	    /// <summary>
	    /// Defaults to DateTime.MinValue until assigned. The value keeps the Kind it was created
	    /// with, because the setter does no time-zone conversion.
	    /// </summary>
	    private System.DateTime _fechaActSAINT;

	    /// <summary>
	    /// urlImage and dateImage are assigned separately. An item can therefore carry a new URL
	    /// with an old dateImage, or the reverse, unless the caller sets both.
	    /// </summary>
	    private string _urlImage;

	    private System.DateTime _dateImage;

	    private string _brand;

	    /// <summary>
	    /// oType, oNumber, oLine and oLineC are stored with no check that they agree with one
	    /// another. An oLine of 0 on a fresh instance cannot be told apart from an explicit 0.
	    /// </summary>
	    private string _oType;

	    private string _oNumber;

	    private int _oLine;

	    private int _oLineC;

	    private string _storageId;

	    private string _descrip4;

	    private string _descrip5;

	    private string _descrip6;

	    private string _descrip7;

	    private string _descrip8;

	    private string _descrip9;

	    private string _descrip10;

	    /// <summary>
	    /// The quantity fields are separate decimals with no relation enforced among them. Decimal
	    /// keeps the scale it was given, so storing 1.50m returns 1.50m rather than 1.5m, which
	    /// shows when the value is formatted with ToString().
	    /// </summary>
	    private decimal _qty;

	    private decimal _qtyCtrl;

	    private decimal _qtySa;

	    private decimal _qtyBo;

	    private decimal _qtyLot;

	    private decimal _oQty;

	    private decimal _priceDoc;

	    private decimal _priceO;

	    /// <summary>
	    /// ulNumber is an int and lotNumber a string. Nothing ties either one to isLot, qtyLot or
	    /// spLotOF.
	    /// </summary>
	    private int _ulNumber;

	    private string _lotNumber;

	    private int _typePvp;

	    /// <summary>
	    /// Typed as object, so it accepts a value of any type, and assigning an int or decimal
	    /// boxes it. Reading it back needs a cast or pattern match to the exact stored type; for
	    /// instance, unboxing a stored int as long throws InvalidCastException.
	    /// </summary>
	    private object _idServer;

	    private string _serverName;

	    private decimal _discount;

	    private decimal _priceCurrency;

	    private int _isUnit;

	    /// <summary>
	    /// The array reference is kept as given. Changing an element through the caller's array, or
	    /// through the getter's result, changes what this item returns.
	    /// </summary>
	    private string[] _detSeri;

	    /// <summary>
	    /// The three lists start null and are never created inside this class. Calling Add on one
	    /// of them on a fresh instance throws NullReferenceException until a caller assigns a list.
	    /// </summary>
	    private System.Collections.Generic.List<TaxOnline> _taxList;

	    private System.Collections.Generic.List<DocTax> _itemTax;

	    private System.Collections.Generic.List<ExistOnline> _existList;

	    public int spLotOF
	    {
	        get
	        {
	            return this._spLotOF;
	        }
	        set
	        {
	            this._spLotOF = value;
	        }
	    }

	    public string key
	    {
	        get
	        {
	            return this._key;
	        }
	        set
	        {
	            this._key = value;
	        }
	    }

	    public string id
	    {
	        get
	        {
	            return this._id;
	        }
	        set
	        {
	            this._id = value;
	        }
	    }

	    public int categoryId
	    {
	        get
	        {
	            return this._categoryId;
	        }
	        set
	        {
	            this._categoryId = value;
	        }
	    }

	    public string name
	    {
	        get
	        {
	            return this._name;
	        }
	        set
	        {
	            this._name = value;
	        }
	    }

	    public string descrip2
	    {
	        get
	        {
	            return this._descrip2;
	        }
	        set
	        {
	            this._descrip2 = value;
	        }
	    }

	    public string descrip3
	    {
	        get
	        {
	            return this._descrip3;
	        }
	        set
	        {
	            this._descrip3 = value;
	        }
	    }

	    public string refere
	    {
	        get
	        {
	            return this._refere;
	        }
	        set
	        {
	            this._refere = value;
	        }
	    }

	    public string unity
	    {
	        get
	        {
	            return this._unity;
	        }
	        set
	        {
	            this._unity = value;
	        }
	    }

	    public string unityPackage
	    {
	        get
	        {
	            return this._unityPackage;
	        }
	        set
	        {
	            this._unityPackage = value;
	        }
	    }

	    public decimal quantityPackage
	    {
	        get
	        {
	            return this._quantityPackage;
	        }
	        set
	        {
	            this._quantityPackage = value;
	        }
	    }

	    public decimal price1
	    {
	        get
	        {
	            return this._price1;
	        }
	        set
	        {
	            this._price1 = value;
	        }
	    }

	    public decimal priceI1
	    {
	        get
	        {
	            return this._priceI1;
	        }
	        set
	        {
	            this._priceI1 = value;
	        }
	    }

	    public decimal price2
	    {
	        get
	        {
	            return this._price2;
	        }
	        set
	        {
	            this._price2 = value;
	        }
	    }

	    public decimal priceU2
	    {
	        get
	        {
	            return this._priceU2;
	        }
	        set
	        {
	            this._priceU2 = value;
	        }
	    }

	    public decimal priceI2
	    {
	        get
	        {
	            return this._priceI2;
	        }
	        set
	        {
	            this._priceI2 = value;
	        }
	    }

	    public decimal price3
	    {
	        get
	        {
	            return this._price3;
	        }
	        set
	        {
	            this._price3 = value;
	        }
	    }

	    public decimal priceU3
	    {
	        get
	        {
	            return this._priceU3;
	        }
	        set
	        {
	            this._priceU3 = value;
	        }
	    }

	    public decimal priceI3
	    {
	        get
	        {
	            return this._priceI3;
	        }
	        set
	        {
	            this._priceI3 = value;
	        }
	    }

	    public decimal priceU
	    {
	        get
	        {
	            return this._priceU;
	        }
	        set
	        {
	            this._priceU = value;
	        }
	    }

	    public decimal cost
	    {
	        get
	        {
	            return this._cost;
	        }
	        set
	        {
	            this._cost = value;
	        }
	    }

	    public decimal isExempt
	    {
	        get
	        {
	            return this._isExempt;
	        }
	        set
	        {
	            this._isExempt = value;
	        }
	    }

	    public decimal isReten
	    {
	        get
	        {
	            return this._isReten;
	        }
	        set
	        {
	            this._isReten = value;
	        }
	    }

	    public decimal exist
	    {
	        get
	        {
	            return this._exist;
	        }
	        set
	        {
	            this._exist = value;
	        }
	    }

	    public decimal exUnity
	    {
	        get
	        {
	            return this._exUnity;
	        }
	        set
	        {
	            this._exUnity = value;
	        }
	    }

	    public int useServ
	    {
	        get
	        {
	            return this._useServ;
	        }
	        set
	        {
	            this._useServ = value;
	        }
	    }

	    public int isComp
	    {
	        get
	        {
	            return this._isComp;
	        }
	        set
	        {
	            this._isComp = value;
	        }
	    }

	    public int isCom
	    {
	        get
	        {
	            return this._isCom;
	        }
	        set
	        {
	            this._isCom = value;
	        }
	    }

	    public int isSer
	    {
	        get
	        {
	            return this._isSer;
	        }
	        set
	        {
	            this._isSer = value;
	        }
	    }

	    public int isLot
	    {
	        get
	        {
	            return this._isLot;
	        }
	        set
	        {
	            this._isLot = value;
	        }
	    }

	    public int isImport
	    {
	        get
	        {
	            return this._isImport;
	        }
	        set
	        {
	            this._isImport = value;
	        }
	    }

	    public int isOffer
	    {
	        get
	        {
	            return this._isOffer;
	        }
	        set
	        {
	            this._isOffer = value;
	        }
	    }

	    public int isWeight
	    {
	        get
	        {
	            return this._isWeight;
	        }
	        set
	        {
	            this._isWeight = value;
	        }
	    }

	    public int isPackage
	    {
	        get
	        {
	            return this._isPackage;
	        }
	        set
	        {
	            this._isPackage = value;
	        }
	    }

	    public decimal weight
	    {
	        get
	        {
	            return this._weight;
	        }
	        set
	        {
	            this._weight = value;
	        }
	    }

	    public int isEquipment
	    {
	        get
	        {
	            return this._isEquipment;
	        }
	        set
	        {
	            this._isEquipment = value;
	        }
	    }

	    public int itemType
	    {
	        get
	        {
	            return this._itemType;
	        }
	        set
	        {
	            this._itemType = value;
	        }
	    }

	    public int type
	    {
	        get
	        {
	            return this._type;
	        }
	        set
	        {
	            this._type = value;
	        }
	    }

	    public int active
	    {
	        get
	        {
	            return this._active;
	        }
	        set
	        {
	            this._active = value;
	        }
	    }

	    public System.DateTime fechaActSAINT
	    {
	        get
	        {
	            return this._fechaActSAINT;
	        }
	        set
	        {
	            this._fechaActSAINT = value;
	        }
	    }

	    public string urlImage
	    {
	        get
	        {
	            return this._urlImage;
	        }
	        set
	        {
	            this._urlImage = value;
	        }
	    }

	    public System.DateTime dateImage
	    {
	        get
	        {
	            return this._dateImage;
	        }
	        set
	        {
	            this._dateImage = value;
	        }
	    }

	    public string brand
	    {
	        get
	        {
	            return this._brand;
	        }
	        set
	        {
	            this._brand = value;
	        }
	    }

	    public string oType
	    {
	        get
	        {
	            return this._oType;
	        }
	        set
	        {
	            this._oType = value;
	        }
	    }

	    public string oNumber
	    {
	        get
	        {
	            return this._oNumber;
	        }
	        set
	        {
	            this._oNumber = value;
	        }
	    }

	    public int oLine
	    {
	        get
	        {
	            return this._oLine;
	        }
	        set
	        {
	            this._oLine = value;
	        }
	    }

	    public int oLineC
	    {
	        get
	        {
	            return this._oLineC;
	        }
	        set
	        {
	            this._oLineC = value;
	        }
	    }

	    public string storageId
	    {
	        get
	        {
	            return this._storageId;
	        }
	        set
	        {
	            this._storageId = value;
	        }
	    }

	    public string descrip4
	    {
	        get
	        {
	            return this._descrip4;
	        }
	        set
	        {
	            this._descrip4 = value;
	        }
	    }

	    public string descrip5
	    {
	        get
	        {
	            return this._descrip5;
	        }
	        set
	        {
	            this._descrip5 = value;
	        }
	    }

	    public string descrip6
	    {
	        get
	        {
	            return this._descrip6;
	        }
	        set
	        {
	            this._descrip6 = value;
	        }
	    }

	    public string descrip7
	    {
	        get
	        {
	            return this._descrip7;
	        }
	        set
	        {
	            this._descrip7 = value;
	        }
	    }

	    public string descrip8
	    {
	        get
	        {
	            return this._descrip8;
	        }
	        set
	        {
	            this._descrip8 = value;
	        }
	    }

	    public string descrip9
	    {
	        get
	        {
	            return this._descrip9;
	        }
	        set
	        {
	            this._descrip9 = value;
	        }
	    }

	    public string descrip10
	    {
	        get
	        {
	            return this._descrip10;
	        }
	        set
	        {
	            this._descrip10 = value;
	        }
	    }

	    public decimal qty
	    {
	        get
	        {
	            return this._qty;
	        }
	        set
	        {
	            this._qty = value;
	        }
	    }

	    public decimal qtyCtrl
	    {
	        get
	        {
	            return this._qtyCtrl;
	        }
	        set
	        {
	            this._qtyCtrl = value;
	        }
	    }

	    public decimal qtySa
	    {
	        get
	        {
	            return this._qtySa;
	        }
	        set
	        {
	            this._qtySa = value;
	        }
	    }

	    public decimal qtyBo
	    {
	        get
	        {
	            return this._qtyBo;
	        }
	        set
	        {
	            this._qtyBo = value;
	        }
	    }

	    public decimal qtyLot
	    {
	        get
	        {
	            return this._qtyLot;
	        }
	        set
	        {
	            this._qtyLot = value;
	        }
	    }

	    public decimal oQty
	    {
	        get
	        {
	            return this._oQty;
	        }
	        set
	        {
	            this._oQty = value;
	        }
	    }
        
	    /// <summary>
	    /// priceDoc and priceO are plain storage like the numbered prices. Setting either one never
	    /// recalculates price1, priceU or any other price.
	    /// </summary>
	    public decimal priceDoc
	    {
	        get
	        {
	            return this._priceDoc;
	        }
	        set
	        {
	            this._priceDoc = value;
	        }
	    }

	    public decimal priceO
	    {
	        get
	        {
	            return this._priceO;
	        }
	        set
	        {
	            this._priceO = value;
	        }
	    }

	    public int ulNumber
	    {
	        get
	        {
	            return this._ulNumber;
	        }
	        set
	        {
	            this._ulNumber = value;
	        }
	    }

	    public string lotNumber
	    {
	        get
	        {
	            return this._lotNumber;
	        }
	        set
	        {
	            this._lotNumber = value;
	        }
	    }

	    /// <summary>
	    /// Accepts any int with no range check. Zero is both the default and a value a caller may
	    /// assign deliberately.
	    /// </summary>
	    public int typePvp
	    {
	        get
	        {
	            return this._typePvp;
	        }
	        set
	        {
	            this._typePvp = value;
	        }
	    }

	    public object idServer
	    {
	        get
	        {
	            return this._idServer;
	        }
	        set
	        {
	            this._idServer = value;
	        }
	    }

	    public string serverName
	    {
	        get
	        {
	            return this._serverName;
	        }
	        set
	        {
	            this._serverName = value;
	        }
	    }

	    /// <summary>
	    /// Stored exactly as assigned. Nothing here subtracts it from a price or bounds it, so a
	    /// negative discount, or one larger than the price, is kept as it is.
	    /// </summary>
	    public decimal discount
	    {
	        get
	        {
	            return this._discount;
	        }
	        set
	        {
	            this._discount = value;
	        }
	    }

	    /// <summary>
	    /// Independent of priceDoc, priceO and the numbered prices. Assigning it never updates
	    /// them, and assigning them never updates it.
	    /// </summary>
	    public decimal priceCurrency
	    {
	        get
	        {
	            return this._priceCurrency;
	        }
	        set
	        {
	            this._priceCurrency = value;
	        }
	    }

	    public int isUnit
	    {
	        get
	        {
	            return this._isUnit;
	        }
	        set
	        {
	            this._isUnit = value;
	        }
	    }

	    /// <summary>
	    /// Getter and setter pass the same array through without copying. Reading Length on an item
	    /// that never received an array throws NullReferenceException.
	    /// </summary>
	    public string[] detSeri
	    {
	        get
	        {
	            return this._detSeri;
	        }
	        set
	        {
	            this._detSeri = value;
	        }
	    }

	    /// <summary>
	    /// Getter and setter pass the same List instance through. Two items given one list share
	    /// it, so an Add made through either item is seen by both.
	    /// </summary>
	    public System.Collections.Generic.List<TaxOnline> taxList
	    {
	        get
	        {
	            return this._taxList;
	        }
		    set
		    {
			    this._taxList = value;
		    }
	    }

	    /// <summary>
	    /// A separate list from taxList that holds DocTax rather than TaxOnline entries. Assigning
	    /// one list does not fill or clear the other.
	    /// </summary>
	    public System.Collections.Generic.List<DocTax> itemTax
	    {
	        get
	        {
	            return this._itemTax;
	        }
		    set
		    {
			    this._itemTax = value;
		    }
	    }

	    /// <summary>
	    /// Like the other two lists, existList is null on a fresh instance, so a foreach over it
	    /// throws NullReferenceException until a list has been assigned.
	    /// </summary>
	    public System.Collections.Generic.List<ExistOnline> existList
	    {
	        get
	        {
	            return this._existList;
	        }
		    set
		    {
			    this._existList = value;
		    }
	    }
    }
}
