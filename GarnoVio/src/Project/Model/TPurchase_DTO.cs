/*
 * Carries a purchase document: PostPurchase holds the header (purchase type, document id, supplier
 * data, date, user, storage and station ids, and five money amounts) and a list of
 * PostPurchaseItem lines with item code, quantity, cost, totals, lot data, tax and int flags. Each
 * property only stores and returns its private field; no amount is computed from another and no
 * value is checked, so the code that fills these objects must keep header totals and item lines
 * consistent.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GarnoVio.Project.Model
{
	public class TPurchase_DTO
	{
		public class PostPurchase
		{
			private string codTypePurchase;

			/// <summary>
			/// Defaults to an empty string rather than null, so a purchase with no document id set
			/// still reads as "".
			/// </summary>
			private string _documentId = "";

			private string _supplierId;

			private string _supplierName;

			private string _supplierId3;

			/// <summary>
			/// Named utcDate, but the dateE setter stores whatever DateTime it receives without
			/// converting it or checking its Kind; an unset value is DateTime.MinValue.
			/// </summary>
			private DateTime utcDate;

			private string _userId;

			private string _storageId;

			private string _stationId;

			/// <summary>
			/// amount, taxAmount, taxable, exempt and totalAmount are stored independently; setting
			/// one never updates the others.
			/// </summary>
			private decimal globalAmount;

			private decimal _taxAmount;

			private decimal _taxable;

			private decimal _exempt;

			private decimal _totalAmount;

			/// <summary>
			/// Not initialized, so items is null on a new object until a list is assigned, unlike
			/// the promotion item list.
			/// </summary>
			private List<PostPurchaseItem> itemList;

			public string typePurchase
			{
				get
				{
					return codTypePurchase;
				}
				set
				{
					codTypePurchase = value;
				}
			}

			public string documentId
			{
				get
				{
					return _documentId;
				}
				set
				{
					_documentId = value;
				}
			}

			public string supplierId
			{
				get
				{
					return _supplierId;
				}
				set
				{
					_supplierId = value;
				}
			}

			public string supplierName
			{
				get
				{
					return _supplierName;
				}
				set
				{
					_supplierName = value;
				}
			}

			public string supplierId3
			{
				get
				{
					return _supplierId3;
				}
				set
				{
					_supplierId3 = value;
				}
			}

			public DateTime dateE
			{
				get
				{
					return utcDate;
				}
				set
				{
					utcDate = value;
				}
			}

			public string userId
			{
				get
				{
					return _userId;
				}
				set
				{
					_userId = value;
				}
			}

			public string storageId
			{
				get
				{
					return _storageId;
				}
				set
				{
					_storageId = value;
				}
			}

			public string stationId
			{
				get
				{
					return _stationId;
				}
				set
				{
					_stationId = value;
				}
			}

			public decimal amount
			{
				get
				{
					return globalAmount;
				}
				set
				{
					globalAmount = value;
				}
			}

			public decimal taxAmount
			{
				get
				{
					return _taxAmount;
				}
				set
				{
					_taxAmount = value;
				}
			}

			public decimal taxable
			{
				get
				{
					return _taxable;
				}
				set
				{
					_taxable = value;
				}
			}

			public decimal exempt
			{
				get
				{
					return _exempt;
				}
				set
				{
					_exempt = value;
				}
			}

			public decimal totalAmount
			{
				get
				{
					return _totalAmount;
				}
				set
				{
					_totalAmount = value;
				}
			}

			public List<PostPurchaseItem> items
			{
				get
				{
					return itemList;
				}
				set
				{
					itemList = value;
				}
			}
		}

		public class PostPurchaseItem
		{
			private string codarticulo;

			private string nombre;

			private decimal cant;

			/// <summary>
			/// Each line carries its own storageId, kept apart from the header's storageId; nothing
			/// copies one into the other.
			/// </summary>
			private string _storageId;

			private decimal _cost;

			/// <summary>
			/// totalItem is stored as given and is not recalculated from qty and cost.
			/// </summary>
			private decimal _totalItem;

			/// <summary>
			/// The lot number defaults to an empty string, while the lot expiry date, also a plain
			/// string, defaults to null.
			/// </summary>
			private string _nroLote = "";

			private string _expDateLot;

			private decimal _mtoTax;

			/// <summary>
			/// The five flags are ints defaulting to 0 rather than bools, so any integer can be
			/// stored in them.
			/// </summary>
			private int _isServ = 0;

			/// <summary>
			/// The backing field is IsLot and the property is isLot; C# is case-sensitive, so these
			/// are two distinct names that differ only in the case of the first letter.
			/// </summary>
			private int IsLot = 0;

			private int _isSer = 0;

			private int _isExempt = 0;

			private int _isUnit = 0;

			public string codItem
			{
				get
				{
					return codarticulo;
				}
				set
				{
					codarticulo = value;
				}
			}

			public string descrip
			{
				get
				{
					return nombre;
				}
				set
				{
					nombre = value;
				}
			}

			public decimal qty
			{
				get
				{
					return cant;
				}
				set
				{
					cant = value;
				}
			}

			public string storageId
			{
				get
				{
					return _storageId;
				}
				set
				{
					_storageId = value;
				}
			}

			public decimal cost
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

			public decimal totalItem
			{
				get
				{
					return _totalItem;
				}
				set
				{
					_totalItem = value;
				}
			}

			public string nroLote
			{
				get
				{
					return _nroLote;
				}
				set
				{
					_nroLote = value;
				}
			}

			public string expDateLot
			{
				get
				{
					return _expDateLot;
				}
				set
				{
					_expDateLot = value;
				}
			}

			public decimal mtoTax
			{
				get
				{
					return _mtoTax;
				}
				set
				{
					_mtoTax = value;
				}
			}

			public int isServ
			{
				get
				{
					return _isServ;
				}
				set
				{
					_isServ = value;
				}
			}

			public int isLot
			{
				get
				{
					return IsLot;
				}
				set
				{
					IsLot = value;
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

			public int isUnit
			{
				get
				{
					return _isUnit;
				}
				set
				{
					_isUnit = value;
				}
			}
		}
	}
}
