/*
 * Describes a promotion as a flat data object: PromotionsPost_Model holds the header fields (id,
 * name, user, date range, type, amount, currency and three text blocks) and a list of
 * PromotionsItems_Model lines, each with an item id and a quantity. Every property only reads or
 * writes its own private field, with no checks or conversions, so any validation happens where
 * these objects are filled or read.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GarnoVio.Project.Model
{
	public class Promotions_DTO
	{
		/// <summary>
		/// Nested inside Promotions_DTO, so outside code refers to it as
		/// Promotions_DTO.PromotionsPost_Model.
		/// </summary>
		public class PromotionsPost_Model
		{
			private long cod_Promo = 0;

			private string descripcion;

			private string _codUser;

			/// <summary>
			/// Start and end dates are kept as raw strings; nothing here parses them or checks that
			/// the start comes before the end.
			/// </summary>
			private string dateStartDB;

			private string dateEndDB;

			private int typeAuth = 0;

			private decimal _amount;

			private int idCur = 0;

			private string _headerText;

			private string _bodyText;

			private string _footerText;

			/// <summary>
			/// Starts as an empty list so items can be added to a new object at once; the itemList
			/// setter can still replace it with another list or with null.
			/// </summary>
			private List<PromotionsItems_Model> _itemList = new List<PromotionsItems_Model>();

			public long id
			{
				get
				{
					return cod_Promo;
				}
				set
				{
					cod_Promo = value;
				}
			}

			public string promoName
			{
				get
				{
					return descripcion;
				}
				set
				{
					descripcion = value;
				}
			}

			public string codUser
			{
				get
				{
					return _codUser;
				}
				set
				{
					_codUser = value;
				}
			}

			public string iniDate
			{
				get
				{
					return dateStartDB;
				}
				set
				{
					dateStartDB = value;
				}
			}

			public string endDate
			{
				get
				{
					return dateEndDB;
				}
				set
				{
					dateEndDB = value;
				}
			}

			public int promoType
			{
				get
				{
					return typeAuth;
				}
				set
				{
					typeAuth = value;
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

			public int currencyId
			{
				get
				{
					return idCur;
				}
				set
				{
					idCur = value;
				}
			}

			public string headerText
			{
				get
				{
					return _headerText;
				}
				set
				{
					_headerText = value;
				}
			}

			public string bodyText
			{
				get
				{
					return _bodyText;
				}
				set
				{
					_bodyText = value;
				}
			}

			public string footerText
			{
				get
				{
					return _footerText;
				}
				set
				{
					_footerText = value;
				}
			}

			public List<PromotionsItems_Model> itemList
			{
				get
				{
					return _itemList;
				}
				set
				{
					_itemList = value;
				}
			}
		}

		public class PromotionsItems_Model
		{
			private long code;

			private string codart;

			private decimal cant;

			/// <summary>
			/// promoId is a separate value from the parent's id property, and nothing here copies
			/// the parent id into it.
			/// </summary>
			public long promoId
			{
				get
				{
					return code;
				}
				set
				{
					code = value;
				}
			}

			public string itemId
			{
				get
				{
					return codart;
				}
				set
				{
					codart = value;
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
		}
	}
}
