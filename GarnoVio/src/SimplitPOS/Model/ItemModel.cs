/*
 * Holds item data in plain classes nested inside ItemModel: product summaries, item details,
 * parts, taxes, storage stock, serials, lots, and the Offert and Agreement structures in grouped,
 * _Internal and flattened NoGroup forms. Nearly every member is a property over a private field
 * whose setter assigns without checks, so null, negative or out-of-order values are kept as given.
 * Logic appears in two places. urlImage in ItemDetailBilling and ItemCategory builds its result
 * from a GeneralConfig domain plus a decrypted stored value. The _Internal classes route a second
 * property name to the same field. List members start null until a caller assigns them.
 */
using System;
using System.Collections.Generic;
using CalvoTia.Config;
using GarnoVio.Package;
namespace GarnoVio.SimplitPOS.Model
{
	/// <summary>
	/// Serves as a container for the nested types, which are reached as ItemModel.GetProduct,
	/// ItemModel.lot and so on; creating one of them needs no ItemModel instance. The outer class
	/// declares no fields of its own, so an ItemModel object carries no state.
	/// </summary>
	public class ItemModel
	{
		/// <summary>
		/// Smallest shape here, carrying id, name and type. id is a string in this class, whereas
		/// Part has an int id plus a separate string itemId, so values cannot move between those id
		/// members without conversion.
		/// </summary>
		public class GetProduct
		{
			private string _id;

			private string _name;

			private int _type;

			public string id
			{
				get
				{
					return _id;
				}
				set
				{
					_id = value;
				}
			}

			public string name
			{
				get
				{
					return _name;
				}
				set
				{
					_name = value;
				}
			}

			public int type
			{
				get
				{
					return _type;
				}
				set
				{
					_type = value;
				}
			}
		}

		/// <summary>
		/// Flat record of one item with no nested lists and no derived properties: each getter
		/// returns its field and each setter overwrites it. Money and quantity members here are
		/// float, while Part.qty, tax.amount and the lot prices are decimal. C# has no implicit
		/// conversion between float and decimal in either direction, so moving values across needs
		/// an explicit cast.
		/// </summary>
		public class ItemDetail
		{
			private string _id;

			private string _name;

			private int _categoryId;

			private string _unit;

			/// <summary>
			/// Single-precision float does not hold values such as 0.1 exactly, so sums of many
			/// cost or price values can drift in the last digits, unlike the decimal members
			/// elsewhere in ItemModel.
			/// </summary>
			private float _cost;

			/// <summary>
			/// Three parallel price members. Nothing here picks among them or requires them to be
			/// ordered or non-zero, so a caller choosing a price level must handle a default 0 when
			/// that level was never set.
			/// </summary>
			private float _price1;

			private float _price2;

			private float _price3;

			/// <summary>
			/// The flag-like members from here on are int rather than bool, so any integer is
			/// accepted. Code testing them should compare against the exact values it expects
			/// rather than assume only 0 and 1 occur.
			/// </summary>
			private int _isWeight;

			private int _dIsLot;

			private int _dIsSeri;

			private int _dIsComp;

			/// <summary>
			/// quantityPackage and isPackage are independent fields; no setter here links them, so
			/// changing one leaves the other as it was.
			/// </summary>
			private float _quantityPackage;

			private int _isPackage;

			private float _exUnity;

			private string _refer;

			private string _unitPack;

			private float _priceU2;

			private float _priceU;

			/// <summary>
			/// costAct, costPro and costAnt sit beside cost with no code relating them; each keeps
			/// whatever the last setter wrote.
			/// </summary>
			private float _costAct;

			private float _costPro;

			private float _costAnt;

			private float _buy;

			private float _order;

			/// <summary>
			/// min and max are not compared on assignment, so an object may hold min above max.
			/// </summary>
			private float _min;

			private float _max;

			private float _tara;

			private int _isComi;

			private int _isVenc;

			private int _isImport;

			private int _isEnser;

			private int _isOffert;

			private int _isEntr;

			/// <summary>
			/// daysTole is an int, so it takes whole numbers only, negatives included.
			/// </summary>
			private int _daysTole;

			private float _volume;

			public string id
			{
				get
				{
					return _id;
				}
				set
				{
					_id = value;
				}
			}

			public string name
			{
				get
				{
					return _name;
				}
				set
				{
					_name = value;
				}
			}

			public int categoryId
			{
				get
				{
					return _categoryId;
				}
				set
				{
					_categoryId = value;
				}
			}

			public string unit
			{
				get
				{
					return _unit;
				}
				set
				{
					_unit = value;
				}
			}

			public float cost
			{
				get
				{
					return _cost;
				}
				set
				{
					_cost = value;
				}
			}

			public float price1
			{
				get
				{
					return _price1;
				}
				set
				{
					_price1 = value;
				}
			}

			public float price2
			{
				get
				{
					return _price2;
				}
				set
				{
					_price2 = value;
				}
			}

			public float price3
			{
				get
				{
					return _price3;
				}
				set
				{
					_price3 = value;
				}
			}

			public int isWeight
			{
				get
				{
					return _isWeight;
				}
				set
				{
					_isWeight = value;
				}
			}

			public int dIsLot
			{
				get
				{
					return _dIsLot;
				}
				set
				{
					_dIsLot = value;
				}
			}

			public int dIsSeri
			{
				get
				{
					return _dIsSeri;
				}
				set
				{
					_dIsSeri = value;
				}
			}

			public int dIsComp
			{
				get
				{
					return _dIsComp;
				}
				set
				{
					_dIsComp = value;
				}
			}

			public float quantityPackage
			{
				get
				{
					return _quantityPackage;
				}
				set
				{
					_quantityPackage = value;
				}
			}

			public int isPackage
			{
				get
				{
					return _isPackage;
				}
				set
				{
					_isPackage = value;
				}
			}

			public float exUnity
			{
				get
				{
					return _exUnity;
				}
				set
				{
					_exUnity = value;
				}
			}

			public string refer
			{
				get
				{
					return _refer;
				}
				set
				{
					_refer = value;
				}
			}

			public string unitPack
			{
				get
				{
					return _unitPack;
				}
				set
				{
					_unitPack = value;
				}
			}

			public float priceU2
			{
				get
				{
					return _priceU2;
				}
				set
				{
					_priceU2 = value;
				}
			}

			public float priceU
			{
				get
				{
					return _priceU;
				}
				set
				{
					_priceU = value;
				}
			}

			public float costAct
			{
				get
				{
					return _costAct;
				}
				set
				{
					_costAct = value;
				}
			}

			public float costPro
			{
				get
				{
					return _costPro;
				}
				set
				{
					_costPro = value;
				}
			}

			public float costAnt
			{
				get
				{
					return _costAnt;
				}
				set
				{
					_costAnt = value;
				}
			}

			public float buy
			{
				get
				{
					return _buy;
				}
				set
				{
					_buy = value;
				}
			}

			public float order
			{
				get
				{
					return _order;
				}
				set
				{
					_order = value;
				}
			}

			public float min
			{
				get
				{
					return _min;
				}
				set
				{
					_min = value;
				}
			}

			public float max
			{
				get
				{
					return _max;
				}
				set
				{
					_max = value;
				}
			}

			public float tara
			{
				get
				{
					return _tara;
				}
				set
				{
					_tara = value;
				}
			}

			public int isComi
			{
				get
				{
					return _isComi;
				}
				set
				{
					_isComi = value;
				}
			}

			public int isVenc
			{
				get
				{
					return _isVenc;
				}
				set
				{
					_isVenc = value;
				}
			}

			public int isImport
			{
				get
				{
					return _isImport;
				}
				set
				{
					_isImport = value;
				}
			}

			public int isEnser
			{
				get
				{
					return _isEnser;
				}
				set
				{
					_isEnser = value;
				}
			}

			public int isOffert
			{
				get
				{
					return _isOffert;
				}
				set
				{
					_isOffert = value;
				}
			}

			public int isEntr
			{
				get
				{
					return _isEntr;
				}
				set
				{
					_isEntr = value;
				}
			}

			public int daysTole
			{
				get
				{
					return _daysTole;
				}
				set
				{
					_daysTole = value;
				}
			}

			public float volume
			{
				get
				{
					return _volume;
				}
				set
				{
					_volume = value;
				}
			}
		}

		/// <summary>
		/// Part is the element type of the part lists on ItemDetailBilling and ItemCategory. It
		/// pairs an int id with string itemId and codProd values, mixes float prices with decimal
		/// quantities, and carries its own int flags.
		/// </summary>
		public class Part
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

			/// <summary>
			/// qty, qtyO and ext are decimal while the prices are float, so a product of the two
			/// needs a cast first. Example: with qty 2.5m and price1 3.2f, (decimal)price1 rounds
			/// to 3.2 and 2.5m times that gives 8. Casting the decimal side to float instead would
			/// bring float rounding into the result.
			/// </summary>
			private decimal _qty;

			private decimal _qtyO;

			private decimal _ext;

			/// <summary>
			/// isReten, isLot, isSer and isWeight recur as int flags on ItemDetailBilling and
			/// ItemCategory, while ItemDetail has members named dIsLot and dIsSeri. None of these
			/// classes share a base type, so code mapping between them has to pair each name
			/// explicitly.
			/// </summary>
			private int _isReten;

			private int _isLot;

			private int _isSer;

			private int _isWeight;

			public int id
			{
				get
				{
					return _id;
				}
				set
				{
					_id = value;
				}
			}

			public string itemId
			{
				get
				{
					return _itemId;
				}
				set
				{
					_itemId = value;
				}
			}

			public string codProd
			{
				get
				{
					return _codProd;
				}
				set
				{
					_codProd = value;
				}
			}

			public string itemName
			{
				get
				{
					return _itemName;
				}
				set
				{
					_itemName = value;
				}
			}

			public int categoryId
			{
				get
				{
					return _categoryId;
				}
				set
				{
					_categoryId = value;
				}
			}

			public float cost
			{
				get
				{
					return _cost;
				}
				set
				{
					_cost = value;
				}
			}

			public float price1
			{
				get
				{
					return _price1;
				}
				set
				{
					_price1 = value;
				}
			}

			public float price2
			{
				get
				{
					return _price2;
				}
				set
				{
					_price2 = value;
				}
			}

			public float price3
			{
				get
				{
					return _price3;
				}
				set
				{
					_price3 = value;
				}
			}

			public float priceU
			{
				get
				{
					return _priceU;
				}
				set
				{
					_priceU = value;
				}
			}

			public float priceU2
			{
				get
				{
					return _priceU2;
				}
				set
				{
					_priceU2 = value;
				}
			}

			public float priceU3
			{
				get
				{
					return _priceU3;
				}
				set
				{
					_priceU3 = value;
				}
			}

			public decimal qty
			{
				get
				{
					return _qty;
				}
				set
				{
					_qty = value;
				}
			}

			public decimal qtyO
			{
				get
				{
					return _qtyO;
				}
				set
				{
					_qtyO = value;
				}
			}

			public decimal ext
			{
				get
				{
					return _ext;
				}
				set
				{
					_ext = value;
				}
			}

			public int isReten
			{
				get
				{
					return _isReten;
				}
				set
				{
					_isReten = value;
				}
			}

			public int isLot
			{
				get
				{
					return _isLot;
				}
				set
				{
					_isLot = value;
				}
			}

			public int isSer
			{
				get
				{
					return _isSer;
				}
				set
				{
					_isSer = value;
				}
			}

			public int isWeight
			{
				get
				{
					return _isWeight;
				}
				set
				{
					_isWeight = value;
				}
			}
		}

		/// <summary>
		/// Lowercase tax is a nested type and also the name of the List&lt;tax&gt; properties on
		/// ItemDetailBilling and ItemCategory. In type positions inside those classes, the name
		/// resolves to this class, not to the property. It stores amount and an int isPercent flag
		/// side by side but computes nothing, so any use of amount together with isPercent is
		/// decided by the reading code.
		/// </summary>
		public class tax
		{
			/// <summary>
			/// iditem holds a string key; nothing here checks it against any item.
			/// </summary>
			private string _iditem;

			private string _taxsId;

			private decimal _amount;

			private int _isPercent;

			public string iditem
			{
				get
				{
					return _iditem;
				}
				set
				{
					_iditem = value;
				}
			}

			public string taxsId
			{
				get
				{
					return _taxsId;
				}
				set
				{
					_taxsId = value;
				}
			}

			public decimal amount
			{
				get
				{
					return _amount;
				}
				set
				{
					_amount = value;
				}
			}

			public int isPercent
			{
				get
				{
					return _isPercent;
				}
				set
				{
					_isPercent = value;
				}
			}
		}

		/// <summary>
		/// storage pairs string iditem and ubicId keys with nameStorage and a decimal existence.
		/// Two objects with the same keys can coexist, because nothing here enforces uniqueness.
		/// </summary>
		public class storage
		{
			private string _iditem;

			private string _ubicId;

			private string _nameStorage;

			private decimal _existence;

			public string iditem
			{
				get
				{
					return _iditem;
				}
				set
				{
					_iditem = value;
				}
			}

			public string ubicId
			{
				get
				{
					return _ubicId;
				}
				set
				{
					_ubicId = value;
				}
			}

			public string nameStorage
			{
				get
				{
					return _nameStorage;
				}
				set
				{
					_nameStorage = value;
				}
			}

			public decimal existence
			{
				get
				{
					return _existence;
				}
				set
				{
					_existence = value;
				}
			}
		}

		/// <summary>
		/// serial keeps serialNumber, storage and nameStorage as three independent strings. Its
		/// storage member is a plain string and has no connection to the storage class despite the
		/// shared name.
		/// </summary>
		public class serial
		{
			private string _serialNumber;

			private string _storage;

			private string _nameStorage;

			public string serialNumber
			{
				get
				{
					return _serialNumber;
				}
				set
				{
					_serialNumber = value;
				}
			}

			public string storage
			{
				get
				{
					return _storage;
				}
				set
				{
					_storage = value;
				}
			}

			public string nameStorage
			{
				get
				{
					return _nameStorage;
				}
				set
				{
					_nameStorage = value;
				}
			}
		}

		/// <summary>
		/// lot uses decimal for its prices and quantity, and price2 and price3 are nullable, so a
		/// lot can state price1 alone. isPercent is decimal here but int in tax. Assigning
		/// lot.isPercent to an int needs an explicit cast, though the reverse is implicit.
		/// </summary>
		public class lot
		{
			private string _id;

			private decimal _price1;

			/// <summary>
			/// price2 defaults to null. Reading .Value while it is null throws
			/// InvalidOperationException, so callers should test HasValue or use GetValueOrDefault,
			/// which yields 0 for a null decimal?.
			/// </summary>
			private decimal? _price2;

			private decimal? _price3;

			private decimal _quantity;

			private decimal _isPercent;

			public string id
			{
				get
				{
					return _id;
				}
				set
				{
					_id = value;
				}
			}

			public decimal price1
			{
				get
				{
					return _price1;
				}
				set
				{
					_price1 = value;
				}
			}

			public decimal? price2
			{
				get
				{
					return _price2;
				}
				set
				{
					_price2 = value;
				}
			}

			public decimal? price3
			{
				get
				{
					return _price3;
				}
				set
				{
					_price3 = value;
				}
			}

			public decimal quantity
			{
				get
				{
					return _quantity;
				}
				set
				{
					_quantity = value;
				}
			}

			public decimal isPercent
			{
				get
				{
					return _isPercent;
				}
				set
				{
					_isPercent = value;
				}
			}
		}

		/// <summary>
		/// ItemDetailBilling is the widest item shape. It has three price families (price, priceU
		/// and priceI, each with 2 and 3 variants), stock as a decimal exist, nested tax and part
		/// lists, and Offert and Agreement data. ItemCategory repeats most of it with no shared
		/// base type, so a member added to one is not present in the other until added there too.
		/// </summary>
		public class ItemDetailBilling
		{
			private string _id;

			private int _type;

			private string _name;

			/// <summary>
			/// categoryId is a string here but an int in ItemDetail and Part, so copying between
			/// them needs parsing or formatting.
			/// </summary>
			private string _categoryId;

			private float _price;

			private float _price2;

			private float _price3;

			private float _priceU;

			private float _priceU2;

			private float _priceU3;

			private float _priceI;

			private float _priceI2;

			private float _priceI3;

			private float _cost;

			/// <summary>
			/// weight is a float stored separately from isWeight; setting one leaves the other
			/// unchanged.
			/// </summary>
			private float _weight;

			private int _isWeight;

			private int _isExempt;

			/// <summary>
			/// Each instance builds its own GeneralConfig when constructed, before any property is
			/// set, and only the urlImage getter reads it. Creating a long list of these objects
			/// therefore creates as many GeneralConfig objects.
			/// </summary>
			private GeneralConfig config = new GeneralConfig();

			/// <summary>
			/// Starts as an empty string rather than null. Unless a caller explicitly sets null,
			/// the getter passes this field to TDecrypting.
			/// </summary>
			private string _urlImage = "";

			private int _isReten;

			private int _isImport;

			private int _isLot;

			private int _isSer;

			private int _isCom;

			private int _isOff;

			/// <summary>
			/// exist is decimal and exDecimal is a separate int. Nothing here rounds exist to
			/// exDecimal places or otherwise uses one to limit the other.
			/// </summary>
			private decimal _exist;

			private int _exDecimal;

			/// <summary>
			/// _tax and _part start null. Callers must assign a list before adding to or iterating
			/// over tax or part, or a NullReferenceException follows.
			/// </summary>
			private List<tax> _tax;

			private List<Part> _part;

			private int _useServ;

			private string _unity;

			private string _unityPackage;

			private float _quantityPackage;

			private int _isPackage;

			private float _exUnity;

			private List<Offert> _offer;

			private Agreement _agreement;

			public string id
			{
				get
				{
					return _id;
				}
				set
				{
					_id = value;
				}
			}

			public int type
			{
				get
				{
					return _type;
				}
				set
				{
					_type = value;
				}
			}

			public string name
			{
				get
				{
					return _name;
				}
				set
				{
					_name = value;
				}
			}

			public string categoryId
			{
				get
				{
					return _categoryId;
				}
				set
				{
					_categoryId = value;
				}
			}

			public float price
			{
				get
				{
					return _price;
				}
				set
				{
					_price = value;
				}
			}

			public float price2
			{
				get
				{
					return _price2;
				}
				set
				{
					_price2 = value;
				}
			}

			public float price3
			{
				get
				{
					return _price3;
				}
				set
				{
					_price3 = value;
				}
			}

			public float priceU
			{
				get
				{
					return _priceU;
				}
				set
				{
					_priceU = value;
				}
			}

			public float priceU2
			{
				get
				{
					return _priceU2;
				}
				set
				{
					_priceU2 = value;
				}
			}

			public float priceU3
			{
				get
				{
					return _priceU3;
				}
				set
				{
					_priceU3 = value;
				}
			}

			public float priceI
			{
				get
				{
					return _priceI;
				}
				set
				{
					_priceI = value;
				}
			}

			public float priceI2
			{
				get
				{
					return _priceI2;
				}
				set
				{
					_priceI2 = value;
				}
			}

			public float priceI3
			{
				get
				{
					return _priceI3;
				}
				set
				{
					_priceI3 = value;
				}
			}

			public float cost
			{
				get
				{
					return _cost;
				}
				set
				{
					_cost = value;
				}
			}

			public float weight
			{
				get
				{
					return _weight;
				}
				set
				{
					_weight = value;
				}
			}

			public int isWeight
			{
				get
				{
					return _isWeight;
				}
				set
				{
					_isWeight = value;
				}
			}

			public int isExempt
			{
				get
				{
					return _isExempt;
				}
				set
				{
					_isExempt = value;
				}
			}

			/// <summary>
			/// The getter returns config.GetDomain() followed by the decrypted stored value,
			/// recomputed on each read, while the setter stores its input unchanged. Reading
			/// urlImage and writing the result back therefore replaces the stored value with the
			/// composed string, so a get followed by a set does not round-trip.
			/// </summary>
			public string urlImage
			{
				get
				{
					// When _urlImage is null, the decrypt call is skipped and the conditional
					// yields null. C# string concatenation treats null as empty, so the result is
					// just the domain. Any exception from GetDomain or TDecrypting surfaces from
					// this getter, since nothing here catches it.
					return config.GetDomain() + (_urlImage == null ? null : THelper_Encrypt_Compress.TDecrypting(_urlImage));
				}
				set
				{
					_urlImage = value;
				}
			}

			public int isReten
			{
				get
				{
					return _isReten;
				}
				set
				{
					_isReten = value;
				}
			}

			public int isImport
			{
				get
				{
					return _isImport;
				}
				set
				{
					_isImport = value;
				}
			}

			public int isLot
			{
				get
				{
					return _isLot;
				}
				set
				{
					_isLot = value;
				}
			}

			public int isSer
			{
				get
				{
					return _isSer;
				}
				set
				{
					_isSer = value;
				}
			}

			public int isCom
			{
				get
				{
					return _isCom;
				}
				set
				{
					_isCom = value;
				}
			}

			public int isOff
			{
				get
				{
					return _isOff;
				}
				set
				{
					_isOff = value;
				}
			}

			public decimal exist
			{
				get
				{
					return _exist;
				}
				set
				{
					_exist = value;
				}
			}

			public int exDecimal
			{
				get
				{
					return _exDecimal;
				}
				set
				{
					_exDecimal = value;
				}
			}

			/// <summary>
			/// List is a reference type and the setter stores the reference it is given. Later
			/// changes made through the caller's reference show up here, and the reverse also
			/// holds.
			/// </summary>
			public List<tax> tax
			{
				get
				{
					return _tax;
				}
				set
				{
					_tax = value;
				}
			}

			public List<Part> part
			{
				get
				{
					return _part;
				}
				set
				{
					_part = value;
				}
			}

			public int useServ
			{
				get
				{
					return _useServ;
				}
				set
				{
					_useServ = value;
				}
			}

			public string unity
			{
				get
				{
					return _unity;
				}
				set
				{
					_unity = value;
				}
			}

			public string unityPackage
			{
				get
				{
					return _unityPackage;
				}
				set
				{
					_unityPackage = value;
				}
			}

			public float quantityPackage
			{
				get
				{
					return _quantityPackage;
				}
				set
				{
					_quantityPackage = value;
				}
			}

			public int isPackage
			{
				get
				{
					return _isPackage;
				}
				set
				{
					_isPackage = value;
				}
			}

			public float exUnity
			{
				get
				{
					return _exUnity;
				}
				set
				{
					_exUnity = value;
				}
			}

			/// <summary>
			/// offer and agreement are the members ItemDetailBilling has and ItemCategory lacks.
			/// Both start null; agreement holds a single Agreement, while offer holds a list.
			/// </summary>
			public List<Offert> offer
			{
				get
				{
					return _offer;
				}
				set
				{
					_offer = value;
				}
			}

			public Agreement agreement
			{
				get
				{
					return _agreement;
				}
				set
				{
					_agreement = value;
				}
			}
		}

		/// <summary>
		/// Offert groups codOffer and name with a list of IteOffert rows in detail. The list starts
		/// null, and IteOffert carries no offer code, so a row taken out of detail no longer shows
		/// which Offert it came from.
		/// </summary>
		public class Offert
		{
			private string _codOffer;

			private string _name;

			private List<IteOffert> _detail;

			public string codOffer
			{
				get
				{
					return _codOffer;
				}
				set
				{
					_codOffer = value;
				}
			}

			public string name
			{
				get
				{
					return _name;
				}
				set
				{
					_name = value;
				}
			}

			public List<IteOffert> detail
			{
				get
				{
					return _detail;
				}
				set
				{
					_detail = value;
				}
			}
		}

		/// <summary>
		/// IteOffert holds a string id with decimal amount, comission, since and until. since and
		/// until are stored independently, so a row may hold since above until, and any comparison
		/// between them lies with the reader.
		/// </summary>
		public class IteOffert
		{
			private string _id;

			private int _meassure;

			private decimal _amount;

			private decimal _comission;

			private decimal _since;

			private decimal _until;

			public string id
			{
				get
				{
					return _id;
				}
				set
				{
					_id = value;
				}
			}

			public int meassure
			{
				get
				{
					return _meassure;
				}
				set
				{
					_meassure = value;
				}
			}

			public decimal amount
			{
				get
				{
					return _amount;
				}
				set
				{
					_amount = value;
				}
			}

			public decimal comission
			{
				get
				{
					return _comission;
				}
				set
				{
					_comission = value;
				}
			}

			public decimal since
			{
				get
				{
					return _since;
				}
				set
				{
					_since = value;
				}
			}

			public decimal until
			{
				get
				{
					return _until;
				}
				set
				{
					_until = value;
				}
			}
		}

		/// <summary>
		/// Offert_Internal keeps fields under offer-prefixed names and exposes name, stageId, user
		/// and type as second names for offerName, offerStageId, offerUser and offerType. Both
		/// names share one field, so setting either changes what both return. Its detail list holds
		/// IteOffert, not IteOffert_Internal.
		/// </summary>
		public class Offert_Internal
		{
			private string _codOffer;

			private string _offerName;

			private string _offerStageId;

			private string _offerUser;

			private int _offerType;

			private string _auth;

			private string _resp;

			/// <summary>
			/// dateE and dateV are non-nullable DateTime values, so an unset date reads as
			/// DateTime.MinValue rather than null; nothing checks their order.
			/// </summary>
			private DateTime _dateE;

			private DateTime _dateV;

			private string _frequency;

			private List<IteOffert> _detail;

			public string codOffer
			{
				get
				{
					return _codOffer;
				}
				set
				{
					_codOffer = value;
				}
			}

			public string offerName
			{
				get
				{
					return _offerName;
				}
				set
				{
					_offerName = value;
				}
			}

			/// <summary>
			/// Goes through the offerName property rather than the field, so any logic later added
			/// to offerName's accessors applies to name as well. Example: setting name to "A" and
			/// then offerName to "B" makes name return "B".
			/// </summary>
			public string name
			{
				get
				{
					return offerName;
				}
				set
				{
					offerName = value;
				}
			}

			public string offerStageId
			{
				get
				{
					return _offerStageId;
				}
				set
				{
					_offerStageId = value;
				}
			}

			public string stageId
			{
				get
				{
					return offerStageId;
				}
				set
				{
					offerStageId = value;
				}
			}

			public string offerUser
			{
				get
				{
					return _offerUser;
				}
				set
				{
					_offerUser = value;
				}
			}

			public string user
			{
				get
				{
					return offerUser;
				}
				set
				{
					offerUser = value;
				}
			}

			public int offerType
			{
				get
				{
					return _offerType;
				}
				set
				{
					_offerType = value;
				}
			}

			public int type
			{
				get
				{
					return offerType;
				}
				set
				{
					offerType = value;
				}
			}

			public string auth
			{
				get
				{
					return _auth;
				}
				set
				{
					_auth = value;
				}
			}

			public string resp
			{
				get
				{
					return _resp;
				}
				set
				{
					_resp = value;
				}
			}

			public DateTime dateE
			{
				get
				{
					return _dateE;
				}
				set
				{
					_dateE = value;
				}
			}

			public DateTime dateV
			{
				get
				{
					return _dateV;
				}
				set
				{
					_dateV = value;
				}
			}

			public string frequency
			{
				get
				{
					return _frequency;
				}
				set
				{
					_frequency = value;
				}
			}

			public List<IteOffert> detail
			{
				get
				{
					return _detail;
				}
				set
				{
					_detail = value;
				}
			}
		}

		/// <summary>
		/// IteOffert_Internal adds an int idIteOffer, an offeriteType and an item key to the
		/// IteOffert columns, with id and type as second names. Its id is an int while IteOffert.id
		/// is a string, so converting one to the other needs formatting or parsing.
		/// </summary>
		public class IteOffert_Internal
		{
			private int _idIteOffer;

			private int _offeriteType;

			private string _item;

			private int _meassure;

			private decimal _amount;

			private decimal _comission;

			private decimal _since;

			private decimal _until;

			public int idIteOffer
			{
				get
				{
					return _idIteOffer;
				}
				set
				{
					_idIteOffer = value;
				}
			}

			/// <summary>
			/// Reads and writes through the idIteOffer property, so id and idIteOffer are one value
			/// under two names.
			/// </summary>
			public int id
			{
				get
				{
					return idIteOffer;
				}
				set
				{
					idIteOffer = value;
				}
			}

			public int offeriteType
			{
				get
				{
					return _offeriteType;
				}
				set
				{
					_offeriteType = value;
				}
			}

			public int type
			{
				get
				{
					return offeriteType;
				}
				set
				{
					offeriteType = value;
				}
			}

			public string item
			{
				get
				{
					return _item;
				}
				set
				{
					_item = value;
				}
			}

			public int meassure
			{
				get
				{
					return _meassure;
				}
				set
				{
					_meassure = value;
				}
			}

			public decimal amount
			{
				get
				{
					return _amount;
				}
				set
				{
					_amount = value;
				}
			}

			public decimal comission
			{
				get
				{
					return _comission;
				}
				set
				{
					_comission = value;
				}
			}

			public decimal since
			{
				get
				{
					return _since;
				}
				set
				{
					_since = value;
				}
			}

			public decimal until
			{
				get
				{
					return _until;
				}
				set
				{
					_until = value;
				}
			}
		}

		/// <summary>
		/// OfferNoGroup puts the Offert_Internal fields and the IteOffert_Internal fields into one
		/// flat object, with no list and no alias properties. Each object has room for a single set
		/// of item fields, so representing several items under one codOffer takes several objects.
		/// </summary>
		public class OfferNoGroup
		{
			private string _codOffer;

			private string _offerName;

			private string _offerStageId;

			private string _offerUser;

			private int _offerType;

			private string _auth;

			private string _resp;

			private DateTime _dateE;

			private DateTime _dateV;

			private string _frequency;

			/// <summary>
			/// idIteOffer is a string here but an int in IteOffert_Internal. Moving it into the int
			/// needs parsing, and int.Parse throws FormatException on non-numeric text.
			/// </summary>
			private string _idIteOffer;

			private int _offeriteType;

			private string _item;

			private int _meassure;

			private decimal _amount;

			private decimal _comission;

			private decimal _since;

			private decimal _until;

			public string codOffer
			{
				get
				{
					return _codOffer;
				}
				set
				{
					_codOffer = value;
				}
			}

			public string offerName
			{
				get
				{
					return _offerName;
				}
				set
				{
					_offerName = value;
				}
			}

			public string offerStageId
			{
				get
				{
					return _offerStageId;
				}
				set
				{
					_offerStageId = value;
				}
			}

			public string offerUser
			{
				get
				{
					return _offerUser;
				}
				set
				{
					_offerUser = value;
				}
			}

			public int offerType
			{
				get
				{
					return _offerType;
				}
				set
				{
					_offerType = value;
				}
			}

			public string auth
			{
				get
				{
					return _auth;
				}
				set
				{
					_auth = value;
				}
			}

			public string resp
			{
				get
				{
					return _resp;
				}
				set
				{
					_resp = value;
				}
			}

			public DateTime dateE
			{
				get
				{
					return _dateE;
				}
				set
				{
					_dateE = value;
				}
			}

			public DateTime dateV
			{
				get
				{
					return _dateV;
				}
				set
				{
					_dateV = value;
				}
			}

			public string frequency
			{
				get
				{
					return _frequency;
				}
				set
				{
					_frequency = value;
				}
			}

			public string idIteOffer
			{
				get
				{
					return _idIteOffer;
				}
				set
				{
					_idIteOffer = value;
				}
			}

			public int offeriteType
			{
				get
				{
					return _offeriteType;
				}
				set
				{
					_offeriteType = value;
				}
			}

			public string item
			{
				get
				{
					return _item;
				}
				set
				{
					_item = value;
				}
			}

			public int meassure
			{
				get
				{
					return _meassure;
				}
				set
				{
					_meassure = value;
				}
			}

			public decimal amount
			{
				get
				{
					return _amount;
				}
				set
				{
					_amount = value;
				}
			}

			public decimal comission
			{
				get
				{
					return _comission;
				}
				set
				{
					_comission = value;
				}
			}

			public decimal since
			{
				get
				{
					return _since;
				}
				set
				{
					_since = value;
				}
			}

			public decimal until
			{
				get
				{
					return _until;
				}
				set
				{
					_until = value;
				}
			}
		}

		/// <summary>
		/// Agreement carries its own settings plus a detail list of AgreementDetail, which starts
		/// null.
		/// </summary>
		public class Agreement
		{
			private string _id;

			private string _name;

			private string _auth;

			private string _respons;

			/// <summary>
			/// frequency is an int here but a string in AgreementDetail and in Offert_Internal, so
			/// the same name holds different types across classes.
			/// </summary>
			private int _frequency;

			private int _isFixed;

			private int _cnvType;

			private int _isBase;

			/// <summary>
			/// clientAmountBuyed is a decimal stored as given; nothing in this class derives it
			/// from detail.
			/// </summary>
			private decimal _clientAmountBuyed;

			private List<AgreementDetail> _detail;

			public string id
			{
				get
				{
					return _id;
				}
				set
				{
					_id = value;
				}
			}

			public string name
			{
				get
				{
					return _name;
				}
				set
				{
					_name = value;
				}
			}

			public string auth
			{
				get
				{
					return _auth;
				}
				set
				{
					_auth = value;
				}
			}

			public string respons
			{
				get
				{
					return _respons;
				}
				set
				{
					_respons = value;
				}
			}

			public int frequency
			{
				get
				{
					return _frequency;
				}
				set
				{
					_frequency = value;
				}
			}

			public int isFixed
			{
				get
				{
					return _isFixed;
				}
				set
				{
					_isFixed = value;
				}
			}

			public int cnvType
			{
				get
				{
					return _cnvType;
				}
				set
				{
					_cnvType = value;
				}
			}

			public int isBase
			{
				get
				{
					return _isBase;
				}
				set
				{
					_isBase = value;
				}
			}

			public decimal clientAmountBuyed
			{
				get
				{
					return _clientAmountBuyed;
				}
				set
				{
					_clientAmountBuyed = value;
				}
			}

			public List<AgreementDetail> detail
			{
				get
				{
					return _detail;
				}
				set
				{
					_detail = value;
				}
			}
		}

		/// <summary>
		/// AgreementDetail holds one detail row: an item key, cnvType and pvpType, a string
		/// frequency, meassure, and decimal amount, amountMax, commission, since and until. It
		/// spells commission with two m's, whereas IteOffert uses comission, so mapping code must
		/// name each spelling exactly.
		/// </summary>
		public class AgreementDetail
		{
			private int _id;

			private string _item;

			private int _cnvType;

			private int _pvpType;

			private string _frequency;

			private int _meassure;

			private decimal _amount;

			/// <summary>
			/// amountMax is not compared with amount when set, so a row can hold amountMax below
			/// amount.
			/// </summary>
			private decimal _amountMax;

			private decimal _commission;

			private decimal _since;

			private decimal _until;

			public int id
			{
				get
				{
					return _id;
				}
				set
				{
					_id = value;
				}
			}

			public string item
			{
				get
				{
					return _item;
				}
				set
				{
					_item = value;
				}
			}

			public int cnvType
			{
				get
				{
					return _cnvType;
				}
				set
				{
					_cnvType = value;
				}
			}

			public int pvpType
			{
				get
				{
					return _pvpType;
				}
				set
				{
					_pvpType = value;
				}
			}

			public string frequency
			{
				get
				{
					return _frequency;
				}
				set
				{
					_frequency = value;
				}
			}

			public int meassure
			{
				get
				{
					return _meassure;
				}
				set
				{
					_meassure = value;
				}
			}

			public decimal amount
			{
				get
				{
					return _amount;
				}
				set
				{
					_amount = value;
				}
			}

			public decimal amountMax
			{
				get
				{
					return _amountMax;
				}
				set
				{
					_amountMax = value;
				}
			}

			public decimal commission
			{
				get
				{
					return _commission;
				}
				set
				{
					_commission = value;
				}
			}

			public decimal since
			{
				get
				{
					return _since;
				}
				set
				{
					_since = value;
				}
			}

			public decimal until
			{
				get
				{
					return _until;
				}
				set
				{
					_until = value;
				}
			}
		}

		/// <summary>
		/// Agreement_Internal mirrors Agreement but stores its key as idAgreement and exposes id as
		/// a second name for it. Its detail list uses AgreementDetail, not
		/// AgreementDetail_Internal.
		/// </summary>
		public class Agreement_Internal
		{
			private string _idAgreement;

			private string _name;

			private string _auth;

			private string _respons;

			private int _frequency;

			private int _isFixed;

			private int _cnvType;

			private int _isBase;

			private decimal _clientAmountBuyed;

			private List<AgreementDetail> _detail;

			public string idAgreement
			{
				get
				{
					return _idAgreement;
				}
				set
				{
					_idAgreement = value;
				}
			}

			/// <summary>
			/// Routes through idAgreement, so id and idAgreement always return the same value.
			/// </summary>
			public string id
			{
				get
				{
					return idAgreement;
				}
				set
				{
					idAgreement = value;
				}
			}

			public string name
			{
				get
				{
					return _name;
				}
				set
				{
					_name = value;
				}
			}

			public string auth
			{
				get
				{
					return _auth;
				}
				set
				{
					_auth = value;
				}
			}

			public string respons
			{
				get
				{
					return _respons;
				}
				set
				{
					_respons = value;
				}
			}

			public int frequency
			{
				get
				{
					return _frequency;
				}
				set
				{
					_frequency = value;
				}
			}

			public int isFixed
			{
				get
				{
					return _isFixed;
				}
				set
				{
					_isFixed = value;
				}
			}

			public int cnvType
			{
				get
				{
					return _cnvType;
				}
				set
				{
					_cnvType = value;
				}
			}

			public int isBase
			{
				get
				{
					return _isBase;
				}
				set
				{
					_isBase = value;
				}
			}

			public decimal clientAmountBuyed
			{
				get
				{
					return _clientAmountBuyed;
				}
				set
				{
					_clientAmountBuyed = value;
				}
			}

			public List<AgreementDetail> detail
			{
				get
				{
					return _detail;
				}
				set
				{
					_detail = value;
				}
			}
		}

		/// <summary>
		/// AgreementDetail_Internal matches AgreementDetail member for member, except that its key
		/// field is idIte, with id as a second name.
		/// </summary>
		public class AgreementDetail_Internal
		{
			private int _idIte;

			private string _item;

			private int _cnvType;

			private int _pvpType;

			private string _frequency;

			private int _meassure;

			private decimal _amount;

			private decimal _amountMax;

			private decimal _commission;

			private decimal _since;

			private decimal _until;

			public int idIte
			{
				get
				{
					return _idIte;
				}
				set
				{
					_idIte = value;
				}
			}

			/// <summary>
			/// Setting id writes idIte through its property; reading either returns that one field.
			/// </summary>
			public int id
			{
				get
				{
					return idIte;
				}
				set
				{
					idIte = value;
				}
			}

			public string item
			{
				get
				{
					return _item;
				}
				set
				{
					_item = value;
				}
			}

			public int cnvType
			{
				get
				{
					return _cnvType;
				}
				set
				{
					_cnvType = value;
				}
			}

			public int pvpType
			{
				get
				{
					return _pvpType;
				}
				set
				{
					_pvpType = value;
				}
			}

			public string frequency
			{
				get
				{
					return _frequency;
				}
				set
				{
					_frequency = value;
				}
			}

			public int meassure
			{
				get
				{
					return _meassure;
				}
				set
				{
					_meassure = value;
				}
			}

			public decimal amount
			{
				get
				{
					return _amount;
				}
				set
				{
					_amount = value;
				}
			}

			public decimal amountMax
			{
				get
				{
					return _amountMax;
				}
				set
				{
					_amountMax = value;
				}
			}

			public decimal commission
			{
				get
				{
					return _commission;
				}
				set
				{
					_commission = value;
				}
			}

			public decimal since
			{
				get
				{
					return _since;
				}
				set
				{
					_since = value;
				}
			}

			public decimal until
			{
				get
				{
					return _until;
				}
				set
				{
					_until = value;
				}
			}
		}

		/// <summary>
		/// AgreementNoGroup flattens the Agreement-level fields and one detail row into one object.
		/// The detail's cnvType is kept as cnvTypeIte, so the two levels have separate slots. It
		/// has a single frequency, an int like Agreement's, and no clientAmountBuyed, so an
		/// Agreement assembled from these rows has to get that value elsewhere.
		/// </summary>
		public class AgreementNoGroup
		{
			private string _id;

			private string _name;

			private string _auth;

			private string _respons;

			private int _frequency;

			private int _isFixed;

			private int _cnvType;

			private int _isBase;

			/// <summary>
			/// idIte is an int, matching AgreementDetail_Internal.idIte, so those two copy
			/// directly.
			/// </summary>
			private int _idIte;

			private string _item;

			private int _cnvTypeIte;

			private int _pvpType;

			private int _meassure;

			private decimal _amount;

			private decimal _amountMax;

			private decimal _commission;

			private decimal _since;

			private decimal _until;

			public string id
			{
				get
				{
					return _id;
				}
				set
				{
					_id = value;
				}
			}

			public string name
			{
				get
				{
					return _name;
				}
				set
				{
					_name = value;
				}
			}

			public string auth
			{
				get
				{
					return _auth;
				}
				set
				{
					_auth = value;
				}
			}

			public string respons
			{
				get
				{
					return _respons;
				}
				set
				{
					_respons = value;
				}
			}

			public int frequency
			{
				get
				{
					return _frequency;
				}
				set
				{
					_frequency = value;
				}
			}

			public int isFixed
			{
				get
				{
					return _isFixed;
				}
				set
				{
					_isFixed = value;
				}
			}

			public int cnvType
			{
				get
				{
					return _cnvType;
				}
				set
				{
					_cnvType = value;
				}
			}

			public int isBase
			{
				get
				{
					return _isBase;
				}
				set
				{
					_isBase = value;
				}
			}

			public int idIte
			{
				get
				{
					return _idIte;
				}
				set
				{
					_idIte = value;
				}
			}

			public string item
			{
				get
				{
					return _item;
				}
				set
				{
					_item = value;
				}
			}

			public int cnvTypeIte
			{
				get
				{
					return _cnvTypeIte;
				}
				set
				{
					_cnvTypeIte = value;
				}
			}

			public int pvpType
			{
				get
				{
					return _pvpType;
				}
				set
				{
					_pvpType = value;
				}
			}

			public int meassure
			{
				get
				{
					return _meassure;
				}
				set
				{
					_meassure = value;
				}
			}

			public decimal amount
			{
				get
				{
					return _amount;
				}
				set
				{
					_amount = value;
				}
			}

			public decimal amountMax
			{
				get
				{
					return _amountMax;
				}
				set
				{
					_amountMax = value;
				}
			}

			public decimal commission
			{
				get
				{
					return _commission;
				}
				set
				{
					_commission = value;
				}
			}

			public decimal since
			{
				get
				{
					return _since;
				}
				set
				{
					_since = value;
				}
			}

			public decimal until
			{
				get
				{
					return _until;
				}
				set
				{
					_until = value;
				}
			}
		}

		/// <summary>
		/// ItemTax pairs a decimal tax with a decimal totalMount. Neither is computed from the
		/// other here, so keeping them in step is up to whoever sets them.
		/// </summary>
		public class ItemTax
		{
			private decimal _tax;

			private decimal _totalMount;

			public decimal tax
			{
				get
				{
					return _tax;
				}
				set
				{
					_tax = value;
				}
			}

			public decimal totalMount
			{
				get
				{
					return _totalMount;
				}
				set
				{
					_totalMount = value;
				}
			}
		}

		/// <summary>
		/// ItemCategory adds descrip as a free string member and has no offer or agreement members.
		/// Otherwise its accessors behave like those in ItemDetailBilling, including a per-instance
		/// GeneralConfig and a composed urlImage.
		/// </summary>
		public class ItemCategory
		{
			private string _id;

			private int _type;

			private string _name;

			private string _descrip;

			private string _categoryId;

			private float _price;

			private float _price2;

			private float _price3;

			private float _priceU;

			private float _priceU2;

			private float _priceU3;

			private float _priceI;

			private float _priceI2;

			private float _priceI3;

			private float _cost;

			private float _weight;

			private int _isWeight;

			private int _isExempt;

			private GeneralConfig config = new GeneralConfig();

			private string _urlImage = "";

			private int _isReten;

			private int _isImport;

			private int _isLot;

			private int _isSer;

			private int _isCom;

			private int _isOff;

			private decimal _exist;

			private int _exDecimal;

			/// <summary>
			/// tax and part start null here as well, and any list assigned to them is kept by
			/// reference.
			/// </summary>
			private List<tax> _tax;

			private List<Part> _part;

			private int _useServ;

			private string _unity;

			private string _unityPackage;

			private float _quantityPackage;

			private int _isPackage;

			private float _exUnity;

			public string id
			{
				get
				{
					return _id;
				}
				set
				{
					_id = value;
				}
			}

			public int type
			{
				get
				{
					return _type;
				}
				set
				{
					_type = value;
				}
			}

			public string name
			{
				get
				{
					return _name;
				}
				set
				{
					_name = value;
				}
			}

			public string descrip
			{
				get
				{
					return _descrip;
				}
				set
				{
					_descrip = value;
				}
			}

			public string categoryId
			{
				get
				{
					return _categoryId;
				}
				set
				{
					_categoryId = value;
				}
			}

			public float price
			{
				get
				{
					return _price;
				}
				set
				{
					_price = value;
				}
			}

			public float price2
			{
				get
				{
					return _price2;
				}
				set
				{
					_price2 = value;
				}
			}

			public float price3
			{
				get
				{
					return _price3;
				}
				set
				{
					_price3 = value;
				}
			}

			public float priceU
			{
				get
				{
					return _priceU;
				}
				set
				{
					_priceU = value;
				}
			}

			public float priceU2
			{
				get
				{
					return _priceU2;
				}
				set
				{
					_priceU2 = value;
				}
			}

			public float priceU3
			{
				get
				{
					return _priceU3;
				}
				set
				{
					_priceU3 = value;
				}
			}

			public float priceI
			{
				get
				{
					return _priceI;
				}
				set
				{
					_priceI = value;
				}
			}

			public float priceI2
			{
				get
				{
					return _priceI2;
				}
				set
				{
					_priceI2 = value;
				}
			}

			public float priceI3
			{
				get
				{
					return _priceI3;
				}
				set
				{
					_priceI3 = value;
				}
			}

			public float cost
			{
				get
				{
					return _cost;
				}
				set
				{
					_cost = value;
				}
			}

			public float weight
			{
				get
				{
					return _weight;
				}
				set
				{
					_weight = value;
				}
			}

			public int isWeight
			{
				get
				{
					return _isWeight;
				}
				set
				{
					_isWeight = value;
				}
			}

			public int isExempt
			{
				get
				{
					return _isExempt;
				}
				set
				{
					_isExempt = value;
				}
			}

			/// <summary>
			/// Same composition as ItemDetailBilling.urlImage: the domain from this instance's
			/// config plus the decrypted stored value. The two getters are separate code, so a
			/// change to one does not affect the other.
			/// </summary>
			public string urlImage
			{
				get
				{
					return config.GetDomain() + (_urlImage == null ? null : THelper_Encrypt_Compress.TDecrypting(_urlImage));
				}
				set
				{
					_urlImage = value;
				}
			}

			public int isReten
			{
				get
				{
					return _isReten;
				}
				set
				{
					_isReten = value;
				}
			}

			public int isImport
			{
				get
				{
					return _isImport;
				}
				set
				{
					_isImport = value;
				}
			}

			public int isLot
			{
				get
				{
					return _isLot;
				}
				set
				{
					_isLot = value;
				}
			}

			public int isSer
			{
				get
				{
					return _isSer;
				}
				set
				{
					_isSer = value;
				}
			}

			public int isCom
			{
				get
				{
					return _isCom;
				}
				set
				{
					_isCom = value;
				}
			}

			public int isOff
			{
				get
				{
					return _isOff;
				}
				set
				{
					_isOff = value;
				}
			}

			public decimal exist
			{
				get
				{
					return _exist;
				}
				set
				{
					_exist = value;
				}
			}

			public int exDecimal
			{
				get
				{
					return _exDecimal;
				}
				set
				{
					_exDecimal = value;
				}
			}

			public List<tax> tax
			{
				get
				{
					return _tax;
				}
				set
				{
					_tax = value;
				}
			}

			public List<Part> part
			{
				get
				{
					return _part;
				}
				set
				{
					_part = value;
				}
			}

			public int useServ
			{
				get
				{
					return _useServ;
				}
				set
				{
					_useServ = value;
				}
			}

			public string unity
			{
				get
				{
					return _unity;
				}
				set
				{
					_unity = value;
				}
			}

			public string unityPackage
			{
				get
				{
					return _unityPackage;
				}
				set
				{
					_unityPackage = value;
				}
			}

			public float quantityPackage
			{
				get
				{
					return _quantityPackage;
				}
				set
				{
					_quantityPackage = value;
				}
			}

			public int isPackage
			{
				get
				{
					return _isPackage;
				}
				set
				{
					_isPackage = value;
				}
			}

			public float exUnity
			{
				get
				{
					return _exUnity;
				}
				set
				{
					_exUnity = value;
				}
			}
		}

		/// <summary>
		/// The constructor sets nothing because ItemModel has no fields. The nested classes declare
		/// no constructors and so get the default parameterless one. Their fields stay at default
		/// values until set, apart from the config and _urlImage initializers in ItemDetailBilling
		/// and ItemCategory.
		/// </summary>
		public ItemModel()
		{
		}
	}
}
