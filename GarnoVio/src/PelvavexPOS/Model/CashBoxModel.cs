/*
 * Data shapes for cash box sessions: the Template a session is read into, the PostCashBox request
 * with its payment and denomination rows, records that carry keys and cipher parameters as text,
 * and consolidated, cashier, schedule, audit and Saint comparison views. Apart from the match
 * getters, which rebuild their value from currencyId on every read, Template is the only type with
 * logic. Its methods append one formatted report statement per call to five string batches. The
 * two methods that look up factors read its GetPaymentInstrument list, so that list must be filled
 * before they run. PaymentInformation is declared after the namespace closes, so it lives in the
 * global namespace.
 */
using System;
using System.Collections.Generic;
using GarnoVio.Package;
using GarnoVio.PelvavexPOS.Util;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.PelvavexPOS.Model
{
    /// <summary>
    /// Container for the nested cash box types. An instance holds no state, and other code names
    /// the types as CashBoxModel.Template, CashBoxModel.ExtractsV2 and so on.
    /// </summary>
    public class CashBoxModel
    {
        public CashBoxModel(){}

		/// <summary>
		/// One cash box session as it is read back, plus the report script built from it. Every
		/// list property starts as null. Only RateAndBaseAmount and Movement guard against a null
		/// GetPaymentInstrument list, by treating it as empty. The other report methods take a
		/// single item from the caller and never touch the lists.
		/// </summary>
		public class Template
		{
			public Template(){}
			
			/// <summary>
			/// The cash figures are stored exactly as they are assigned. Nothing here derives
			/// cashDifference from cash, cashAudited or cashSaint, so any code that changes one of
			/// them must keep the others consistent itself.
			/// </summary>
			private decimal _cash; public decimal cash { get { return _cash; } set { _cash = value; } }
			private decimal _baseCash; public decimal baseCash { get { return _baseCash; } set { _baseCash = value; } }
			private int _id; public int id { get { return _id; } set { _id = value; } }
			private string _user; public string user { get { return _user; } set { _user = value; } }
			private string _userS; public string userS { get { return _userS; } set { _userS = value; } }
			private string _bOffice; public string bOffice { get { return _bOffice; } set { _bOffice = value; } }
			/// <summary>
			/// status is a plain int with no range check in this class. An unset session reads as
			/// 0.
			/// </summary>
			private int _status; public int status { get { return _status; } set { _status = value; } }
			private decimal _amount; public decimal amount { get { return _amount; } set { _amount = value; } }
			private decimal _cashAudited; public decimal cashAudited { get { return _cashAudited; } set { _cashAudited = value; } }
			/// <summary>
			/// An unset DateTime property reads as DateTime.MinValue, not null. Code that needs to
			/// tell a missing date from a real one must compare against that value.
			/// </summary>
			private DateTime _reviewDate; public DateTime reviewDate { get { return _reviewDate; } set { _reviewDate = value; } }
			private DateTime _iDate; public DateTime iDate { get { return _iDate; } set { _iDate = value; } }
			private DateTime _fDate; public DateTime fDate { get { return _fDate; } set { _fDate = value; } }
			private DateTime _cDate; public DateTime cDate { get { return _cDate; } set { _cDate = value; } }
			private decimal _cashSaint; public decimal cashSaint { get { return _cashSaint; } set { _cashSaint = value; } }
			private decimal _cashDifference; public decimal cashDifference { get { return _cashDifference; } set { _cashDifference = value; } }
			/// <summary>
			/// Starts as an empty string, so a freshly built Template never returns null here
			/// unless null is assigned on purpose.
			/// </summary>
			private string _comments = ""; public string comments { get { return _comments; } set { _comments = value; } }
			/// <summary>
			/// GetPaymentInstrument is the list that RateAndBaseAmount groups by RateLocation and
			/// that Movement searches for a currency's factor. Assign it before calling either
			/// method, or both will behave as if there are no instruments.
			/// </summary>
			private List<GetDenominationDetail> _GetDenominationDetail; public List<GetDenominationDetail> GetDenominationDetail { get { return _GetDenominationDetail; } set { _GetDenominationDetail = value; } }
			private List<GetPaymentInstrument> _GetPaymentInstrument; public List<GetPaymentInstrument> GetPaymentInstrument { get { return _GetPaymentInstrument; } set { _GetPaymentInstrument = value; } }
			/// <summary>
			/// extracts and income share the ExtractsV2 type, so only the list an entry sits in
			/// tells an outflow from an income.
			/// </summary>
			private List<ExtractsV2> _extracts; public List<ExtractsV2> extracts { get { return _extracts; } set { _extracts = value; } }
			private List<ExtractsV2> _income; public List<ExtractsV2> income { get { return _income; } set { _income = value; } }
			private List<GenericInfoModel.GetGenericInfo> _symbols; public List<GenericInfoModel.GetGenericInfo> symbols { get { return _symbols; } set { _symbols = value; } }
			/// <summary>
			/// Movement.GetMovement is a separate type from the private Movement method further
			/// down. The two only share a name.
			/// </summary>
			private List<Movement.GetMovement> _tblMovement; public List<Movement.GetMovement> tblMovement { get { return _tblMovement; } set { _tblMovement = value; } }
			/// <summary>Whether the report shows the fund, expense and movement totals (CashBoxDAL.ReportInserts).</summary>
			private bool _FondoNA; public bool FondoNA { get { return _FondoNA; } set { _FondoNA = value; } }
			/// <summary>Free-form format the cash count (arqueo) report is printed with (CashBoxDAL.CashierCount).</summary>
			private string _cnxfId = ""; public string cnxfId { get { return _cnxfId; } set { _cnxfId = value; } }

			// Report script of the cash count (CashBoxDAL.CashierCount ArqueoCajero): each method below appends one
			// statement of the given CashBoxQuery.Insert_RPTV2_* text to its batch, which the caller runs.
			// Text values have quotes doubled; numbers use the invariant culture. The batches are not
			// part of the JSON of the cash box.
			private string _insert = ""; [Newtonsoft.Json.JsonIgnore] public string insert { get { return _insert; } set { _insert = value; } }
			/// <summary>
			/// Filled only by divisa. It holds one fund row per call, each ending in a newline.
			/// </summary>
			private string _InsertDivisa = ""; [Newtonsoft.Json.JsonIgnore] public string InsertDivisa { get { return _InsertDivisa; } set { _InsertDivisa = value; } }
			/// <summary>
			/// Filled only by RateAndBaseAmount. It holds one total-income row per call, including
			/// calls whose RateLocation matched no instrument.
			/// </summary>
			private string _updatePaymentMethodI = ""; [Newtonsoft.Json.JsonIgnore] public string updatePaymentMethodI { get { return _updatePaymentMethodI; } set { _updatePaymentMethodI = value; } }
			/// <summary>
			/// Both incomePaymentMethod and extractPaymentMethod append to this one batch. Income
			/// rows and outflow rows therefore come out interleaved in the order the calls were
			/// made, not grouped by kind.
			/// </summary>
			private string _updatePaymentMethodE = ""; [Newtonsoft.Json.JsonIgnore] public string updatePaymentMethodE { get { return _updatePaymentMethodE; } set { _updatePaymentMethodE = value; } }
			/// <summary>
			/// Filled only by plusInfo, with one denomination row per call. Nothing clears any of
			/// the five batches except assigning the property, so reusing a Template for a second
			/// report repeats the earlier rows.
			/// </summary>
			private string _plusInfoSql = ""; [Newtonsoft.Json.JsonIgnore] public string plusInfoSql { get { return _plusInfoSql; } set { _plusInfoSql = value; } }

			/// <summary>System count row of one (terminal) payment instrument: name, amount, currency, factor.</summary>
			public void paymentInstrument(GetPaymentInstrument item)
			{
				// The format arguments are name, amount, currencyId and factor, in that order,
				// matching placeholders {0} to {3} of the query text. An int needs no culture
				// handling, so currencyId is inserted with its default formatting. A row is
				// written even when the amount is zero, and nothing stops the same instrument from
				// being appended twice.
				_insert += string.Format(GarnoVio.SimplitPOS.Query.CashBoxQuery.Insert_RPTV2_ConteoSistema,
					SqlText(item.name), SqlNumber(item.amount), item.currencyId, SqlNumber(item.factor)) + "\n";
			}

			/// <summary>Fund row of one payment instrument (currency tab): its amount.</summary>
			public void divisa(GetPaymentInstrument item)
			{
				// Only the instrument's amount reaches the row. Its name, currency and factor are
				// not written. For example, an amount of 250.00m is appended as "250.00".
				_InsertDivisa += string.Format(GarnoVio.SimplitPOS.Query.CashBoxQuery.Insert_RPTV2_FondoEgresoIngreso, SqlNumber(item.amount)) + "\n";
			}

			/// <summary>
			/// Total income row of the instruments sharing one RateLocation: the amount, the currency of
			/// the first such instrument, the amount converted by each instrument's factor, the amount in
			/// local currency and the instruments' total.
			/// </summary>
			public void RateAndBaseAmount(int rateLocation)
			{
				// Worked example: two instruments with RateLocation 2, with amounts 10 and 20,
				// factors 1 and 35, and totals 10 and 700. The method gives amount 30, converted
				// 10×1 + 20×35 = 710, total 710, and takes the currency of the first of the two.
				decimal amount = 0, converted = 0, total = 0;
				int currencyId = 0; bool first = true;
				// A null list is replaced by an empty one, so the loop simply does nothing. The
				// row is still appended with every value at zero.
				foreach (GetPaymentInstrument item in _GetPaymentInstrument ?? new List<GetPaymentInstrument>())
				{
					// Instruments at other rate locations are skipped entirely. They add nothing
					// to any of the three sums and cannot supply the currency.
					if (item.RateLocation != rateLocation) continue;
					// Only the first matching instrument sets currencyId, in list order. Later
					// matches with a different currency are still summed but do not change it. If
					// nothing matches, currencyId stays 0.
					if (first) { currencyId = item.currencyId; first = false; }
					amount += item.amount;
					// The factor is applied to each instrument before summing. Multiplying the
					// summed amount by one factor would give a different result whenever the
					// factors differ.
					converted += item.amount * item.factor;
					total += item.total;
				}
				// The five arguments are amount, currencyId, converted, amount again and total,
				// matching placeholders {0} to {4} of the query text.
				_updatePaymentMethodI += string.Format(GarnoVio.SimplitPOS.Query.CashBoxQuery.Insert_RPTV2_TotalIngreso,
					SqlNumber(amount), currencyId, SqlNumber(converted), SqlNumber(amount), SqlNumber(total)) + "\n";
			}

			/// <summary>Cash income movement row (manual income of the cash box).</summary>
			public void incomePaymentMethod(ExtractsV2 item)
			{
				// The row is built by Movement using the income query text, which only adds the
				// query choice. Its factor comes from the instrument list, so that list must
				// already be assigned.
				_updatePaymentMethodE += Movement(GarnoVio.SimplitPOS.Query.CashBoxQuery.Insert_RPTV2_MovimientoCajaIngreso, item);
			}

			/// <summary>Cash outflow movement row (manual withdrawal of the cash box).</summary>
			public void extractPaymentMethod(ExtractsV2 item)
			{
				// Same as the income case, except the row uses the outflow query text. Both kinds
				// land in the same batch.
				_updatePaymentMethodE += Movement(GarnoVio.SimplitPOS.Query.CashBoxQuery.Insert_RPTV2_MovimientoCajaEgreso, item);
			}

			/// <summary>Denomination row: name, declared quantity, amount, payment number, currency.</summary>
			public void plusInfo(GetDenominationDetail item)
			{
				// quantityDeclared is written, not auditedQuantity, and lowercase amount is
				// written, not the separate Amount property. currencyId is passed as both the
				// fifth and sixth argument, filling placeholders {4} and {5} with the same value.
				_plusInfoSql += string.Format(GarnoVio.SimplitPOS.Query.CashBoxQuery.Insert_RPTV2_DetalleDenom,
					SqlText(item.name), SqlNumber(item.quantityDeclared), SqlNumber(item.amount), item.numPayment, item.currencyId, item.currencyId) + "\n";
			}

			// Movement row: type (name), document (id), amount, currency, amount text, factor of the
			// currency's first payment instrument (1 when none).
			private string Movement(string sql, ExtractsV2 item)
			{
				// The factor starts at 1, so a movement in a currency that no instrument carries
				// is written with factor 1.
				decimal factor = 1;
				// Only the first instrument with the movement's currency is used, and the break
				// stops the search there. A null list is treated as empty, which leaves the factor
				// at 1.
				foreach (GetPaymentInstrument instrument in _GetPaymentInstrument ?? new List<GetPaymentInstrument>())
					if (instrument.currencyId == item.currencyId) { factor = instrument.factor; break; }
				// When MontoStr is null, the amount text falls back to the invariant number, for
				// example 12.5 becomes "12.5" and never "12,5". The text then goes through SqlText
				// like any other string value.
				return string.Format(sql, SqlText(item.name), item.id, SqlNumber(item.amount), item.currencyId,
					SqlText(item.MontoStr ?? SqlNumber(item.amount)), SqlNumber(factor)) + "\n";
			}

			/// <summary>
			/// Null becomes an empty string, and each single quote is doubled. For example, it's
			/// becomes it''s, so the text can sit inside a quoted SQL literal.
			/// </summary>
			private static string SqlText(string value) { return (value ?? "").Replace("'", "''"); }
			/// <summary>
			/// Uses the invariant culture, so the decimal point is always "." whatever the server's
			/// culture. A decimal keeps its scale, so 1234.50m is written as "1234.50".
			/// </summary>
			private static string SqlNumber(decimal value) { return value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		}

        /// <summary>
        /// One payment instrument line of a session. It carries the running amounts, compared with
        /// the audited and Saint figures, plus the rate location and factor used by Template's
        /// report methods.
        /// </summary>
        public class GetPaymentInstrument
        {
			// Read by the cash-box DALs (CashBoxDAL.UserReport/.CashierCount/.CashierAudit/.ReportInserts): the printed amount, its text, the
			// ordering keys, the instrument's codes and totals.
			public decimal Monto { get; set; }
			public string MontoStr { get; set; }
			/// <summary>
			/// The grouping key RateAndBaseAmount filters on. Instruments that share a value are
			/// summed into one total-income row.
			/// </summary>
			public int RateLocation { get; set; }
			public int cIndex { get; set; }
			public string pytCode { get; set; }
			public string reference { get; set; }
			/// <summary>
			/// Summed as-is by RateAndBaseAmount. Nothing here links it to amount or factor.
			/// </summary>
			public decimal total { get; set; }
			public int tpiCodigo { get; set; }
			// Official-rate, net and gross amounts summed by currency in the total-income row (CashBoxDAL.ReportV2Rows).
			public decimal montoTasaOfi { get; set; }
			public decimal montoNeto { get; set; }
			public decimal montoBruto { get; set; }
			public string type { get; set; }
			public decimal value { get; set; }
			private string _id; public string id { get { return _id; } set { _id = value; } }
			private string _name; public string name { get { return _name; } set { _name = value; } }
			/// <summary>
			/// The getter ignores the stored value and rebuilds the result from currencyId each
			/// time it is read, so changing currencyId changes match.
			/// </summary>
			private string _match = ""; public string match { get { return THelperConvert.TToAlgoritNumber(currencyId.ToString()); } set { _match = value; } }
			/// <summary>
			/// Defaults to 1, so an instrument whose factor is never set converts one to one in
			/// RateAndBaseAmount, and its factor is 1 when Movement picks it.
			/// </summary>
			private decimal _factor = 1; public decimal factor { get { return _factor; } set { _factor = value; } }
			/// <summary>
			/// Defaults to 5, not 0. An instrument whose currency is never set still counts as
			/// currency 5 in Movement's currency lookup and in match.
			/// </summary>
			private int _currencyId = 5; public int currencyId { get { return _currencyId; } set { _currencyId = value; } }
			/// <summary>
			/// The declared amount that paymentInstrument, divisa and RateAndBaseAmount write or
			/// sum.
			/// </summary>
			private decimal _amount; public decimal amount { get { return _amount; } set { _amount = value; } }
			private decimal _originalAmount; public decimal originalAmount { get { return _originalAmount; } set { _originalAmount = value; } }
			private decimal _saintAmount; public decimal saintAmount { get { return _saintAmount; } set { _saintAmount = value; } }
			private decimal _auditedAmount; public decimal auditedAmount { get { return _auditedAmount; } set { _auditedAmount = value; } }
			/// <summary>
			/// Stored as given; nothing here computes difference from the other amounts.
			/// </summary>
			private decimal _difference; public decimal difference { get { return _difference; } set { _difference = value; } }
			private string _idPayment; public string idPayment { get { return _idPayment; } set { _idPayment = value; } }
		}

		/// <summary>
		/// Pairs a currency id with its display symbol. Both properties start unset, as 0 and null.
		/// </summary>
		public class SymbolList
		{
			private int _currencyId; public int currencyId { get { return _currencyId; } set { _currencyId = value; } }
			private string _symbol; public string symbol { get { return _symbol; } set { _symbol = value; } }
		}


		/// <summary>
		/// One denomination line of a session, with declared and audited counts and amounts side by
		/// side. Unlike GetPaymentInstrument, its factor and currencyId default to 0.
		/// </summary>
		public class GetDenominationDetail
        {
			// Read by the cash-box DALs (CashBoxDAL.UserReport/.CashierCount/.CashierAudit): count, subtotal and its text, ordering keys.
			public decimal Quantity { get; set; }
			public decimal SubTotal { get; set; }
			public string SubTotalStr { get; set; }
			public decimal Amount { get; set; }
			public decimal Denomination { get; set; }
			public int WithValue { get; set; }
			public int cIndex { get; set; }
			/// <summary>
			/// numPayment is written into the denomination row by plusInfo as an int, without
			/// culture handling.
			/// </summary>
			public int numPayment { get; set; }
			private int _id; public int id { get { return _id; } set { _id = value; } }
			private string _name; public string name { get { return _name; } set { _name = value; } }
			private decimal _value; public decimal value { get { return _value; } set { _value = value; } }
			/// <summary>
			/// Defaults to 0, not 1. Code that multiplies by this factor gets zero unless it is
			/// set.
			/// </summary>
			private decimal _factor; public decimal factor { get { return _factor; } set { _factor = value; } }
			private int _currencyId; public int currencyId { get { return _currencyId; } set { _currencyId = value; } }
			/// <summary>
			/// Derived from currencyId on every read, just as in GetPaymentInstrument. With the
			/// default currencyId of 0, it is built from "0".
			/// </summary>
			private string _match = ""; public string match { get { return THelperConvert.TToAlgoritNumber(currencyId.ToString()); } set { _match = value; } }
			private decimal _quantityDeclared; public decimal quantityDeclared { get { return _quantityDeclared; } set { _quantityDeclared = value; } }
			private decimal _auditedQuantity; public decimal auditedQuantity { get { return _auditedQuantity; } set { _auditedQuantity = value; } }
			/// <summary>
			/// Distinct from Amount above. Assigning one leaves the other unchanged.
			/// </summary>
			private decimal _amount; public decimal amount { get { return _amount; } set { _amount = value; } }
			private decimal _auditedAmount; public decimal auditedAmount { get { return _auditedAmount; } set { _auditedAmount = value; } }
		}

		/// <summary>
		/// The request shape for storing a cash box. It carries PostCashBoxDetail and
		/// PostCashBoxDenom rows instead of the Get* lists that Template carries, and no report
		/// batches.
		/// </summary>
		public class PostCashBox
		{
			private int _id; public int id { get { return _id; } set { _id = value; } }
			/// <summary>The module the request comes from; the controller compares it with the cash-count (Arqueo) flag.</summary>
			public int IdModuleC { get; set; }
			private string _user; public string user { get { return _user; } set { _user = value; } }
			private string _userS; public string userS { get { return _userS; } set { _userS = value; } }
			private string _bOffice; public string bOffice { get { return _bOffice; } set { _bOffice = value; } }
			private decimal _baseCash; public decimal baseCash { get { return _baseCash; } set { _baseCash = value; } }
			private int _status; public int status { get { return _status; } set { _status = value; } }
			private decimal _amount; public decimal amount { get { return _amount; } set { _amount = value; } }
			private decimal _auditedAmount; public decimal auditedAmount { get { return _auditedAmount; } set { _auditedAmount = value; } }
			private decimal _cashAudited; public decimal cashAudited { get { return _cashAudited; } set { _cashAudited = value; } }
			private decimal _cash; public decimal cash { get { return _cash; } set { _cash = value; } }
			private decimal _cashSaint; public decimal cashSaint { get { return _cashSaint; } set { _cashSaint = value; } }
			private decimal _cashDifference; public decimal cashDifference { get { return _cashDifference; } set { _cashDifference = value; } }
			private DateTime _reviewDate; public DateTime reviewDate { get { return _reviewDate; } set { _reviewDate = value; } }
			private DateTime _iDate; public DateTime iDate { get { return _iDate; } set { _iDate = value; } }
			private DateTime _fDate; public DateTime fDate { get { return _fDate; } set { _fDate = value; } }
			private string _comments = ""; public string comments { get { return _comments; } set { _comments = value; } }
			private List<ExtractsV2> _extracts; public List<ExtractsV2> extracts { get { return _extracts; } set { _extracts = value; } }
			private List<ExtractsV2> _income; public List<ExtractsV2> income { get { return _income; } set { _income = value; } }
			/// <summary>
			/// Lists start as null. Code that saves a request must handle a request that omits
			/// either one.
			/// </summary>
			private List<PostCashBoxDetail> _PostCashBoxDetail; public List<PostCashBoxDetail> PostCashBoxDetail { get { return _PostCashBoxDetail; } set { _PostCashBoxDetail = value; } }
			private List<PostCashBoxDenom> _PostCashBoxDenom; public List<PostCashBoxDenom> PostCashBoxDenom { get { return _PostCashBoxDenom; } set { _PostCashBoxDenom = value; } }
			private List<Movement.GetMovement> _tblMovement; public List<Movement.GetMovement> tblMovement { get { return _tblMovement; } set { _tblMovement = value; } }
			/// <summary>
			/// idBranch is text here, while id is an int.
			/// </summary>
			private string _idBranch; public string idBranch { get { return _idBranch; } set { _idBranch = value; } }
		}

		/// <summary>
		/// One stored payment line of a request, keyed by idPayment as text. It has order and
		/// observation fields, which GetPaymentInstrument lacks.
		/// </summary>
		public class PostCashBoxDetail
		{
			private string _idPayment; public string idPayment { get { return _idPayment; } set { _idPayment = value; } }
			private decimal _amount; public decimal amount { get { return _amount; } set { _amount = value; } }
			private decimal _auditedAmount; public decimal auditedAmount { get { return _auditedAmount; } set { _auditedAmount = value; } }
			private decimal _saintAmount; public decimal saintAmount { get { return _saintAmount; } set { _saintAmount = value; } }
			private decimal _difference; public decimal difference { get { return _difference; } set { _difference = value; } }
			/// <summary>
			/// Defaults to 0, unlike GetPaymentInstrument's default of 1.
			/// </summary>
			private decimal _factor; public decimal factor { get { return _factor; } set { _factor = value; } }
			private int _currencyId; public int currencyId { get { return _currencyId; } set { _currencyId = value; } }
			private int _order; public int order { get { return _order; } set { _order = value; } }
			private string _observation; public string observation { get { return _observation; } set { _observation = value; } }
			/// <summary>
			/// An int identifier kept alongside idPayment. Nothing here ties the two together.
			/// </summary>
			private int _icfPayModeDetId; public int icfPayModeDetId { get { return _icfPayModeDetId; } set { _icfPayModeDetId = value; } }
		}

		/// <summary>
		/// One stored denomination line of a request. It holds both idDenom and id as ints, and
		/// idPayment as text, as PostCashBoxDetail does.
		/// </summary>
		public class PostCashBoxDenom
		{
			private int _idDenom; public int idDenom { get { return _idDenom; } set { _idDenom = value; } }
			private decimal _quantityDeclared; public decimal quantityDeclared { get { return _quantityDeclared; } set { _quantityDeclared = value; } }
			private decimal _auditedQuantity; public decimal auditedQuantity { get { return _auditedQuantity; } set { _auditedQuantity = value; } }
			/// <summary>
			/// Stored as given; totalAmount is not computed from value and quantityDeclared here.
			/// </summary>
			private decimal _totalAmount; public decimal totalAmount { get { return _totalAmount; } set { _totalAmount = value; } }
			private decimal _auditedAmount; public decimal auditedAmount { get { return _auditedAmount; } set { _auditedAmount = value; } }
			private decimal _value; public decimal value { get { return _value; } set { _value = value; } }
			private string _name; public string name { get { return _name; } set { _name = value; } }
			private int _id; public int id { get { return _id; } set { _id = value; } }
			private string _idPayment; public string idPayment { get { return _idPayment; } set { _idPayment = value; } }
		}

		/// <summary>
		/// A cash box header record whose key and dates are all text. Unlike Template's DateTime
		/// fields, no parsing happens in this class. It also carries the parameter set that is
		/// handed to the cipher call.
		/// </summary>
		public class CashBoxEncrypt
		{
			private int _id; public int id { get { return _id; } set { _id = value; } }
			private string _key; public string key { get { return _key; } set { _key = value; } }
			private string _bOffice; public string bOffice { get { return _bOffice; } set { _bOffice = value; } }
			private string _iDate; public string iDate { get { return _iDate; } set { _iDate = value; } }
			private string _fDate; public string fDate { get { return _fDate; } set { _fDate = value; } }
			private string _regDate; public string regDate { get { return _regDate; } set { _regDate = value; } }
			private decimal _amount; public decimal amount { get { return _amount; } set { _amount = value; } }
			/// <summary>
			/// cDate is text here, while Template's cDate is a DateTime.
			/// </summary>
			private string _cDate; public string cDate { get { return _cDate; } set { _cDate = value; } }
			// The cashier's Saint references (CashBoxDAL.CrudV3).
			private string _refSaint; public string refSaint { get { return _refSaint; } set { _refSaint = value; } }
			private string _user; public string user { get { return _user; } set { _user = value; } }
			private string _code; public string code { get { return _code; } set { _code = value; } }
			private string _barcode; public string barcode { get { return _barcode; } set { _barcode = value; } }
			private string _coin; public string coin { get { return _coin; } set { _coin = value; } }
			private string _bankOffice; public string bankOffice { get { return _bankOffice; } set { _bankOffice = value; } }
			private string _cashierName; public string cashierName { get { return _cashierName; } set { _cashierName = value; } }
			// The encrypted record's cipher parameters, handed to CipherServices.process_String_CBC (CashBoxDAL.ConsolidatedTemplate).
			private string _leter; public string leter { get { return _leter; } set { _leter = value; } }
			private string _prefix; public string prefix { get { return _prefix; } set { _prefix = value; } }
			private string _password; public string password { get { return _password; } set { _password = value; } }
			private string _cifrado; public string cifrado { get { return _cifrado; } set { _cifrado = value; } }
			private string _llave; public string llave { get { return _llave; } set { _llave = value; } }
			/// <summary>
			/// Held with the other cipher parameters as an int, defaulting to 0 when unset.
			/// </summary>
			private int _fixedLength; public int fixedLength { get { return _fixedLength; } set { _fixedLength = value; } }
		}

		/// <summary>
		/// One denomination record of a session in the keyed form. It carries both cdkey and
		/// cbdkey, which are separate properties, and the same set of cipher parameters as the
		/// header record.
		/// </summary>
		public class CashBoxDenomEncrypt
		{
			// The denomination's grouping keys as the cash-box DALs read them (CashBoxDAL.ConsolidatedTemplate/.Report/.ReportByUser).
			public int ItemId { get; set; }
			public int screenItemCode { get; set; }
			public string paymentInstrument { get; set; }
			public string origin { get; set; }
			public decimal exRate { get; set; }
			private int _id; public int id { get { return _id; } set { _id = value; } }
			/// <summary>
			/// idCashBox is an int here, but text in CashBoxDetEncrypt and TemplateKey.
			/// </summary>
			private int _idCashBox; public int idCashBox { get { return _idCashBox; } set { _idCashBox = value; } }
			private int _idDenom; public int idDenom { get { return _idDenom; } set { _idDenom = value; } }
			private string _cdkey; public string cdkey{ get { return _cdkey; } set { _cdkey = value; } }
			// Denomination name, count and face value as CashBoxDAL.ReportByUser sums them.
			private string _Name; public string Name { get { return _Name; } set { _Name = value; } }
			/// <summary>
			/// Name, Amount and Denomination are capitalised properties. This class has no
			/// lowercase duplicates of them.
			/// </summary>
			private decimal _Amount; public decimal Amount { get { return _Amount; } set { _Amount = value; } }
			private decimal _Denomination; public decimal Denomination { get { return _Denomination; } set { _Denomination = value; } }
			// The encrypted record's cipher parameters, handed to CipherServices.process_String_CBC (CashBoxDAL.ConsolidatedTemplate).
			private string _leter; public string leter { get { return _leter; } set { _leter = value; } }
			private string _prefix; public string prefix { get { return _prefix; } set { _prefix = value; } }
			private string _password; public string password { get { return _password; } set { _password = value; } }
			private string _cifrado; public string cifrado { get { return _cifrado; } set { _cifrado = value; } }
			private string _llave; public string llave { get { return _llave; } set { _llave = value; } }
			private int _fixedLength; public int fixedLength { get { return _fixedLength; } set { _fixedLength = value; } }
			/// <summary>
			/// Separate from cdkey above; assigning one leaves the other unchanged.
			/// </summary>
			private string _cbdkey; public string cbdkey { get { return _cbdkey; } set { _cbdkey = value; } }
			private decimal _factor; public decimal factor { get { return _factor; } set { _factor = value; } }
			private int _currencyId; public int currencyId { get { return _currencyId; } set { _currencyId = value; } }
			private int _order; public int order { get { return _order; } set { _order = value; } }
		}

		/// <summary>
		/// A detail record holding only an id, the owning cash box id as text, and a key string.
		/// </summary>
		public class CashBoxDetEncrypt
		{
			private int _id; public int id { get { return _id; } set { _id = value; } }
			private string _idCashBox; public string idCashBox { get { return _idCashBox; } set { _idCashBox = value; } }
			private string _key; public string key { get { return _key; } set { _key = value; } }
		}

		/// <summary>
		/// One currency's factor together with its key. Both factor and currencyId default to 0.
		/// </summary>
		public class CashBoxFactorEncrypt
		{
			private int _id; public int id { get { return _id; } set { _id = value; } }
			private string _key; public string key { get { return _key; } set { _key = value; } }
			private int _currencyId; public int currencyId { get { return _currencyId; } set { _currencyId = value; } }
			private decimal _factor; public decimal factor { get { return _factor; } set { _factor = value; } }
		}

		/// <summary>
		/// Groups the key strings of a template row. Every key, including idCashBox and idDenom, is
		/// text here.
		/// </summary>
		public class TemplateKey
		{
			private int _id; public int id { get { return _id; } set { _id = value; } }
			private string _idCashBox; public string idCashBox { get { return _idCashBox; } set { _idCashBox = value; } }
			private string _idDenom; public string idDenom { get { return _idDenom; } set { _idDenom = value; } }
			private string _CBDKey; public string CBDKey { get { return _CBDKey; } set { _CBDKey = value; } }
			private string _CDKey; public string CDKey { get { return _CDKey; } set { _CDKey = value; } }
			private string _Country; public string Country { get { return _Country; } set { _Country = value; } }
		}

		/// <summary>
		/// One payment line record in the keyed form. Unlike CashBoxDetEncrypt, it carries the
		/// line's name, factor, currency, order and totals, and its id is text.
		/// </summary>
		public class CashBoxDetEncryptV2
		{
			// The payment line's grouping keys as the cash-box DALs read them (CashBoxDAL.ConsolidatedTemplate/.Report/.ReportByUser).
			public string paymcod { get; set; }
			public string posId { get; set; }
			public string userId { get; set; }
			public int screenItemCode { get; set; }
			public string generalIdBOffice { get; set; }
			public string origin { get; set; }
			public decimal exRate { get; set; }
			private string _id; public string id { get { return _id; } set { _id = value; } }
			private string _name; public string name { get { return _name; } set { _name = value; } }
			private decimal _factor; public decimal factor { get { return _factor; } set { _factor = value; } }
			private int _currencyId; public int currencyId { get { return _currencyId; } set { _currencyId = value; } }
			private string _cbdkey; public string cbdkey { get { return _cbdkey; } set { _cbdkey = value; } }
			private int _order; public int order { get { return _order; } set { _order = value; } }
			// Currency and payment totals per payment line as CashBoxDAL.ReportByUser sums them.
			private decimal _MONEDA; public decimal MONEDA { get { return _MONEDA; } set { _MONEDA = value; } }
			private decimal _monrtopmt; public decimal monrtopmt { get { return _monrtopmt; } set { _monrtopmt = value; } }
			private decimal _monrtoorg; public decimal monrtoorg { get { return _monrtoorg; } set { _monrtoorg = value; } }
			// The encrypted record's cipher parameters, handed to CipherServices.process_String_CBC (CashBoxDAL.ConsolidatedTemplate).
			private string _leter; public string leter { get { return _leter; } set { _leter = value; } }
			private string _prefix; public string prefix { get { return _prefix; } set { _prefix = value; } }
			private string _password; public string password { get { return _password; } set { _password = value; } }
			private string _cifrado; public string cifrado { get { return _cifrado; } set { _cifrado = value; } }
			private string _llave; public string llave { get { return _llave; } set { _llave = value; } }
			private int _fixedLength; public int fixedLength { get { return _fixedLength; } set { _fixedLength = value; } }
		}

		/// <summary>
		/// Links a key to a user id and display name; every field is text.
		/// </summary>
		public class CashBoxDetEncryptUser
		{
			private string _id; public string id { get { return _id; } set { _id = value; } }
			private string _key; public string key { get { return _key; } set { _key = value; } }
			private string _user; public string user { get { return _user; } set { _user = value; } }
			private string _name; public string name { get { return _name; } set { _name = value; } }
		}

		/// <summary>
		/// A named group whose detail rows are all text. No arithmetic is done on these amounts in
		/// this class.
		/// </summary>
		public class CurrencyAmountDetail
		{
			private string _id; public string id { get { return _id; } set { _id = value; } }
			private string _name; public string name { get { return _name; } set { _name = value; } }
			private List<CurrencyAmountDetailList> _detail; public List<CurrencyAmountDetailList> detail { get { return _detail; } set { _detail = value; } }
		}

		/// <summary>
		/// factor, amount and currencyAmount are already-formatted strings. Turning them back into
		/// numbers needs parsing by the caller.
		/// </summary>
		public class CurrencyAmountDetailList
        {
			private string _factor; public string factor { get { return _factor; } set { _factor = value; } }
			private string _amount; public string amount { get { return _amount; } set { _amount = value; } }
			private string _currencyAmount; public string currencyAmount { get { return _currencyAmount; } set { _currencyAmount = value; } }
		}

		/// <summary>
		/// A flattened row combining the group's id and name with one detail row's three text
		/// values, plus the currency and its name.
		/// </summary>
		public class CurrencyAmountDetailGroup
        {
			private string _id; public string id { get { return _id; } set { _id = value; } }
			private string _name; public string name { get { return _name; } set { _name = value; } }
			private string _factor; public string factor { get { return _factor; } set { _factor = value; } }
			private string _amount; public string amount { get { return _amount; } set { _amount = value; } }
			private string _currencyAmount; public string currencyAmount { get { return _currencyAmount; } set { _currencyAmount = value; } }
			private string _Currency; public string Currency { get { return _Currency; } set { _Currency = value; } }
			private string _CurrencyName; public string CurrencyName { get { return _CurrencyName; } set { _CurrencyName = value; } }
		}

		/// <summary>
		/// A cashier record with keyed fields. Its dates are text, and codusua is kept separately
		/// from user.
		/// </summary>
		public class GetCashierEncrypt
        {
			private string _codusua; public string codusua { get { return _codusua; } set { _codusua = value; } }
			private string _cashierName; public string cashierName { get { return _cashierName; } set { _cashierName = value; } }
			private string _id; public string id { get { return _id; } set { _id = value; } }
			private string _key; public string key { get { return _key; } set { _key = value; } }
			private string _user; public string user { get { return _user; } set { _user = value; } }
			private string _boffice; public string boffice { get { return _boffice; } set { _boffice = value; } }
			private string _idate; public string idate { get { return _idate; } set { _idate = value; } }
			private string _fdate; public string fdate { get { return _fdate; } set { _fdate = value; } }
		}

		/// <summary>
		/// isValid defaults to false. A cashier line that is never marked stays invalid.
		/// </summary>
		public class Cashier
        {
			// One cashier's closing line (CashBoxDAL.DailyClose, daily close report).
			public decimal BillAmount { get; set; }
			public string CashBox { get; set; }
			public string CashBoxName { get; set; }
			public DateTime ClosingDate { get; set; }
			public int CountTran { get; set; }
			/// <summary>
			/// Currency is text here, while GetPaymentInstrumentC.Currency is a decimal.
			/// </summary>
			public string Currency { get; set; }
			public int Division { get; set; }
			public string Instrument { get; set; }
			public string User { get; set; }
			private int _idCashBox; public int idCashBox { get { return _idCashBox; } set { _idCashBox = value; } }
			private string _userId; public string userId { get { return _userId; } set { _userId = value; } }
			private string _cashierName; public string cashierName { get { return _cashierName; } set { _cashierName = value; } }
			private decimal _auditedAmount; public decimal auditedAmount { get { return _auditedAmount; } set { _auditedAmount = value; } }
			private decimal _saintAmount; public decimal saintAmount { get { return _saintAmount; } set { _saintAmount = value; } }
			private decimal _difference; public decimal difference { get { return _difference; } set { _difference = value; } }
			private bool _isValid; public bool isValid { get { return _isValid; } set { _isValid = value; } }
		}

		/// <summary>
		/// The keyed form of a branch schedule record. Compared with Horario, it adds key and
		/// upDate, and all its dates are text.
		/// </summary>
		public class HorarioEncrypt
        {
			private int _id; public int id { get { return _id; } set { _id = value; } }
			private string _idCountry; public string idCountry { get { return _idCountry; } set { _idCountry = value; } }
			private string _bOffice; public string bOffice { get { return _bOffice; } set { _bOffice = value; } }
			private string _key; public string key { get { return _key; } set { _key = value; } }
			private string _upDate; public string upDate { get { return _upDate; } set { _upDate = value; } }
			private string _regDate; public string regDate { get { return _regDate; } set { _regDate = value; } }
		}

		/// <summary>
		/// A schedule record with the same id, country and branch fields as HorarioEncrypt, without
		/// key or upDate.
		/// </summary>
		public class Horario
		{
			private int _id; public int id { get { return _id; } set { _id = value; } }
			private string _idCountry; public string idCountry { get { return _idCountry; } set { _idCountry = value; } }
			private string _bOffice; public string bOffice { get { return _bOffice; } set { _bOffice = value; } }
			private string _regDate; public string regDate { get { return _regDate; } set { _regDate = value; } }
		}

		/// <summary>
		/// The consolidated view across cashiers. It holds totals plus lists of consolidated
		/// denominations and instruments, cashier lines, Z reports, movements and symbols, each
		/// null until assigned.
		/// </summary>
		public class TemplateConsolidated
		{
			private int _id; public int id { get { return _id; } set { _id = value; } }
			private DateTime _date; public DateTime date { get { return _date; } set { _date = value; } }
			private string _user; public string user { get { return _user; } set { _user = value; } }
			private decimal _baseCash; public decimal baseCash { get { return _baseCash; } set { _baseCash = value; } }
			private decimal _amount; public decimal amount { get { return _amount; } set { _amount = value; } }
			private decimal _auditedAmount; public decimal auditedAmount { get { return _auditedAmount; } set { _auditedAmount = value; } }
			private decimal _cashAuditedAmount; public decimal cashAuditedAmount { get { return _cashAuditedAmount; } set { _cashAuditedAmount = value; } }
			private decimal _cashSaintAmount; public decimal cashSaintAmount { get { return _cashSaintAmount; } set { _cashSaintAmount = value; } }
			private decimal _cashDifferenceAmount; public decimal cashDifferenceAmount { get { return _cashDifferenceAmount; } set { _cashDifferenceAmount = value; } }
			/// <summary>
			/// Consolidated lines use the C variants, while GetPaymentInstrument keeps the
			/// per-session type.
			/// </summary>
			private List<GetDenominationDetailC> _denominationDetail; public List<GetDenominationDetailC> denominationDetail { get { return _denominationDetail; } set { _denominationDetail = value; } }
			private List<GetPaymentInstrumentC> _paymentInstrument; public List<GetPaymentInstrumentC> paymentInstrument { get { return _paymentInstrument; } set { _paymentInstrument = value; } }
			private List<Cashier> _cashier; public List<Cashier> cashier { get { return _cashier; } set { _cashier = value; } }
			private List<ZReport> _zReport; public List<ZReport> zReport { get { return _zReport; } set { _zReport = value; } }
			private List<ExtractsV2> _extracts; public List<ExtractsV2> extracts { get { return _extracts; } set { _extracts = value; } }
			private List<ExtractsV2> _income; public List<ExtractsV2> income { get { return _income; } set { _income = value; } }
			private List<GenericInfoModel.GetGenericInfo> _symbols; public List<GenericInfoModel.GetGenericInfo> symbols { get { return _symbols; } set { _symbols = value; } }
			private List<GetPaymentInstrument> _GetPaymentInstrument; public List<GetPaymentInstrument> GetPaymentInstrument { get { return _GetPaymentInstrument; } set { _GetPaymentInstrument = value; } }
		}

		/// <summary>
		/// One consolidated instrument line. It carries totals and transaction counts, and its
		/// paymentInformationList starts as an empty list rather than null.
		/// </summary>
		public class GetPaymentInstrumentC
        {
			// Consolidated instrument line (CashBoxDAL.DailyClose/.ConsolidatedQueues): totals, counts and the payment lines.
			public decimal BillAmount { get; set; }
			public int CountTran { get; set; }
			public int Division { get; set; }
			public decimal Extract { get; set; }
			public string Instrument { get; set; }
			public decimal Intake { get; set; }
			public int IsWay { get; set; }
			public string ReasonTip { get; set; }
			public int idCashBox { get; set; }
			public string userId { get; set; }
			public decimal value { get; set; }
			/// <summary>
			/// The only list in this file with an initializer, so callers can add items to it
			/// without a null check.
			/// </summary>
			public List<PaymentInformation> paymentInformationList { get; set; } = new List<PaymentInformation>();
			public string Cajero { get; set; }
			/// <summary>
			/// Currency is a decimal here, unlike the text Currency of Cashier and
			/// GetDenominationDetailC.
			/// </summary>
			public decimal Currency { get; set; }
			public string Description { get; set; }
			public decimal Quantity { get; set; }
			public decimal Subtotal { get; set; }
			private string _idPayment; public string idPayment { get { return _idPayment; } set { _idPayment = value; } }
			private string _name; public string name { get { return _name; } set { _name = value; } }
			private int _order; public int order { get { return _order; } set { _order = value; } }
			/// <summary>
			/// Derived from currencyId on each read. With the default currencyId of 0, it is built
			/// from "0".
			/// </summary>
			private string _match = ""; public string match { get { return THelperConvert.TToAlgoritNumber(currencyId.ToString()); } set { _match = value; } }
			private decimal _factor; public decimal factor { get { return _factor; } set { _factor = value; } }
			private int _currencyId; public int currencyId { get { return _currencyId; } set { _currencyId = value; } }
			private decimal _auditedAmount; public decimal auditedAmount { get { return _auditedAmount; } set { _auditedAmount = value; } }
			private decimal _saintAmount; public decimal saintAmount { get { return _saintAmount; } set { _saintAmount = value; } }
			private decimal _difference; public decimal difference { get { return _difference; } set { _difference = value; } }
			private decimal _amount; public decimal amount { get { return _amount; } set { _amount = value; } }
		}

		/// <summary>
		/// One Z report line. numZ, stage and serial are text; only amount is numeric.
		/// </summary>
		public class ZReport
		{
			private string _numZ; public string numZ { get { return _numZ; } set { _numZ = value; } }
			private string _stage; public string stage { get { return _stage; } set { _stage = value; } }
			private string _serial; public string serial { get { return _serial; } set { _serial = value; } }
			private decimal _amount; public decimal amount { get { return _amount; } set { _amount = value; } }
		}

		/// <summary>
		/// One consolidated denomination line. Amount/amount and Quantity/quantity are distinct
		/// pairs, since C# names are case-sensitive.
		/// </summary>
		public class GetDenominationDetailC
        {
			// Consolidated denomination line (CashBoxDAL.ConsolidatedTemplate/.Report/.ReportByUser/.DailyClose).
			public decimal Amount { get; set; }
			public decimal amount { get; set; }
			public decimal BankSaleRate { get; set; }
			public bool BillCanceled { get; set; }
			public decimal BillCurrencyValue { get; set; }
			public string BillDenominationCode { get; set; }
			public string BillDenominationName { get; set; }
			public decimal BillValueDollar { get; set; }
			public string CashBox { get; set; }
			public DateTime ClosingDate { get; set; }
			public string Currency { get; set; }
			public string Description { get; set; }
			public int Division { get; set; }
			/// <summary>
			/// A plain flag with no effect inside this class; it defaults to false.
			/// </summary>
			public bool IncludeArqueo { get; set; }
			public string Instrument { get; set; }
			public decimal Quantity { get; set; }
			public int iDenomComId { get; set; }
			public string Cajero { get; set; }
			public decimal Subtotal { get; set; }
			public string paymentInstrument { get; set; }
			public decimal quantity { get; set; }
			public decimal exRate { get; set; }
			public string origin { get; set; }
			/// <summary>
			/// A per-line baseCash, kept separate from the session-level baseCash of Template and
			/// TemplateConsolidated.
			/// </summary>
			public decimal baseCash { get; set; }
			private int _id; public int id { get { return _id; } set { _id = value; } }
			private string _name; public string name { get { return _name; } set { _name = value; } }
			private decimal _factor; public decimal factor { get { return _factor; } set { _factor = value; } }
			private int _currencyId; public int currencyId { get { return _currencyId; } set { _currencyId = value; } }
			private string _match = ""; public string match { get { return THelperConvert.TToAlgoritNumber(currencyId.ToString()); } set { _match = value; } }
			private decimal _value; public decimal value { get { return _value; } set { _value = value; } }
			private decimal _auditedQuantity; public decimal auditedQuantity { get { return _auditedQuantity; } set { _auditedQuantity = value; } }
			private decimal _auditedAmount; public decimal auditedAmount { get { return _auditedAmount; } set { _auditedAmount = value; } }
		}

		/// <summary>
		/// A per-currency value row carrying an id, name, symbol, amount and original amount.
		/// </summary>
		public class GetSaintValues
        {
			private string _id; public string id { get { return _id; } set { _id = value; } }
			private string _name; public string name { get { return _name; } set { _name = value; } }
			private string _symbol; public string symbol { get { return _symbol; } set { _symbol = value; } }
			private decimal _amount; public decimal amount { get { return _amount; } set { _amount = value; } }
			private decimal _originalAmount; public decimal originalAmount { get { return _originalAmount; } set { _originalAmount = value; } }
			private int _currencyId; public int currencyId { get { return _currencyId; } set { _currencyId = value; } }
		}

		/// <summary>
		/// An older movement shape. Template, PostCashBox and TemplateConsolidated use ExtractsV2
		/// instead.
		/// </summary>
		public class Extracts
        {
			private int _id; public int id { get { return _id; } set { _id = value; } }
			private string _bOffice; public string bOffice { get { return _bOffice; } set { _bOffice = value; } }
			private string _sellType; public string sellType { get { return _sellType; } set { _sellType = value; } }
			private string _dNumber; public string dNumber { get { return _dNumber; } set { _dNumber = value; } }
			private string _idProv; public string idProv { get { return _idProv; } set { _idProv = value; } }
			private string _nameProv; public string nameProv { get { return _nameProv; } set { _nameProv = value; } }
			private decimal _amount; public decimal amount { get { return _amount; } set { _amount = value; } }
			private int _currencyId; public int currencyId { get { return _currencyId; } set { _currencyId = value; } }
		}

		/// <summary>
		/// One manual movement, either income or outflow. Movement writes its name, id, amount,
		/// currency and MontoStr into a report row.
		/// </summary>
		public class ExtractsV2
		{
			// Read by the cash-box DALs (CashBoxDAL.UserReport/.CashierCount/.CashierAudit/.DailyClose/.PaymentInstruments/.RowBuilders): amount and its text, kind,
			// ordering keys and display flags.
			public decimal Monto { get; set; }
			/// <summary>
			/// When this is null, Movement writes the invariant text of amount in its place.
			/// </summary>
			public string MontoStr { get; set; }
			public int division { get; set; }
			public decimal expected { get; set; }
			public int extractaType { get; set; }
			public string inrCode { get; set; }
			public int order { get; set; }
			public bool quantityArticle { get; set; }
			public bool show { get; set; }
			private int _id; public int id { get { return _id; } set { _id = value; } }
			/// <summary>
			/// Starts as an empty string, so SqlText receives "" rather than null when no name is
			/// given.
			/// </summary>
			private string _name = ""; public string name { get { return _name; } set { _name = value; } }
			private decimal _amount; public decimal amount { get { return _amount; } set { _amount = value; } }
			/// <summary>
			/// Movement looks for the first instrument with this currency to find its factor, and
			/// uses 1 when none has it.
			/// </summary>
			private int _currencyId; public int currencyId { get { return _currencyId; } set { _currencyId = value; } }
		}

		/// <summary>
		/// An audit entry for a cash box. It records the audit type, the reason, and the status
		/// values before and after.
		/// </summary>
		public class AuditCashBox
        {
			private int _id; public int id { get { return _id; } set { _id = value; } }
			private string _bOffice; public string bOffice { get { return _bOffice; } set { _bOffice = value; } }
			private int _type; public int type { get { return _type; } set { _type = value; } }
			private string _reason; public string reason { get { return _reason; } set { _reason = value; } }
			private int _status; public int status { get { return _status; } set { _status = value; } }
			private int _statusBefore; public int statusBefore { get { return _statusBefore; } set { _statusBefore = value; } }
		}

		/// <summary>
		/// An audit request for a user and branch over a date range. It carries the new status
		/// together with the previous one.
		/// </summary>
		public class PutCashBoxAudit
		{
			private string _user; public string user { get { return _user; } set { _user = value; } }
			private string _bOffice; public string bOffice { get { return _bOffice; } set { _bOffice = value; } }
			private int _status; public int status { get { return _status; } set { _status = value; } }
			private DateTime _iDate; public DateTime iDate { get { return _iDate; } set { _iDate = value; } }
			private DateTime _fDate; public DateTime fDate { get { return _fDate; } set { _fDate = value; } }
			private int _type; public int type { get { return _type; } set { _type = value; } }
			private string _reason; public string reason { get { return _reason; } set { _reason = value; } }
			private int _statusBefore; public int statusBefore { get { return _statusBefore; } set { _statusBefore = value; } }
		}

		/// <summary>
		/// A user's state at a cash box: status, registration flag and cash box id, all ints.
		/// </summary>
		public class InfoUserCB
        {
			private string _id; public string id { get { return _id; } set { _id = value; } }
			private string _name; public string name { get { return _name; } set { _name = value; } }
			private int _status; public int status { get { return _status; } set { _status = value; } }
			private int _isRegister; public int isRegister { get { return _isRegister; } set { _isRegister = value; } }
			private int _idCashBox; public int idCashBox { get { return _idCashBox; } set { _idCashBox = value; } }
		}

		/// <summary>
		/// The same fields as InfoUserCB, plus key and COND as text.
		/// </summary>
		public class InfoUserCBKey
		{
			private string _id; public string id { get { return _id; } set { _id = value; } }
			private string _name; public string name { get { return _name; } set {_name = value; } }
			private string _key; public string key { get { return _key; } set { _key = value; } }
			private int _status; public int status { get { return _status; } set { _status = value; } }
			private int _isRegister; public int isRegister { get { return _isRegister; } set { _isRegister = value; } }
			private int _idCashBox; public int idCashBox { get { return _idCashBox; } set { _idCashBox = value; } }
			private string _COND; public string COND { get { return _COND; } set { _COND = value; } }
		}
		/// <summary>
		/// Wraps a list of per-instrument comparison rows. The list is null until set.
		/// </summary>
		public class SaintCash
		{
			private List<CashierSaintMount> _mounts; public List<CashierSaintMount> mounts { get { return _mounts; } set { _mounts = value; } }
        }
		/// <summary>
		/// Compares declared, audited and Saint amounts for one instrument. idPayment is an int
		/// here but text in the other payment types, and difference is stored rather than computed.
		/// </summary>
		public class CashierSaintMount
		{
			private int _idPayment; public int idPayment { get { return _idPayment; } set { _idPayment = value; } }
			private string _namePayment; public string namePayment { get { return _namePayment; } set { _namePayment = value; } }
			private decimal _declared; public decimal declared { get { return _declared; } set { _declared = value; } }
			private decimal _audited; public decimal audited { get { return _audited; } set { _audited = value; } }
			private decimal _saint; public decimal saint { get { return _saint; } set { _saint = value; } }			
			private decimal _difference; public decimal difference { get { return _difference; } set { _difference = value; } }
        }

		/// <summary>
		/// A consolidated cash box entry whose status is text, unlike the int status of the other
		/// types.
		/// </summary>
		public class CashBoxCons
        {
			private int _id; public int id { get { return _id; } set { _id = value; } }
			private string _user; public string user { get { return _user; } set { _user = value; } }
			private string _key; public string key { get { return _key; } set { _key = value; } }
			private string _status; public string status { get { return _status; } set { _status = value; } }

		}

		/// <summary>
		/// Groups denominations under one currency and factor. The denoms list is null until set.
		/// </summary>
		public class DenomMult
        {
			private int _currencyId; public int currencyId { get { return _currencyId; } set { _currencyId = value; } }
			private decimal _factor; public decimal factor { get { return _factor; } set { _factor = value; } }
			private List<GetDenominationDetail> _denoms; public List<GetDenominationDetail> denoms { get { return _denoms; } set { _denoms = value; } }
		}

		/// <summary>
		/// Transaction totals: two amounts, a transaction count and a balance, all stored as given.
		/// </summary>
		public class GetTranValues
        {
			private decimal _amountBs; public decimal amountBs { get { return _amountBs; } set { _amountBs = value; } }
			private decimal _amountDs; public decimal amountDs { get { return _amountDs; } set { _amountDs = value; } }
			private int _tranQty; public int tranQty { get { return _tranQty; } set { _tranQty = value; } }
			private decimal _balance; public decimal balance { get { return _balance; } set { _balance = value; } }
		}
	}
}		/// <summary>One payment line of a consolidated instrument: how many of its value were paid.</summary>
		/// <summary>
		/// Lives in the global namespace, and is the element type of GetPaymentInstrumentC's
		/// paymentInformationList.
		/// </summary>
		public class PaymentInformation
		{
			public decimal quantity { get; set; }
		}

