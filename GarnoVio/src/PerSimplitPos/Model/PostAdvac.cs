/*
 * Two data holders with no logic. PostAdvac holds one record's identifiers, amounts, sale fields
 * and seven decimal cancel fields, plus a list of DetItPagAdv entries, each describing one payment
 * line. Every property reads and writes a private backing field, so nothing here validates,
 * computes or keeps values consistent. Any rule linking the header amounts to the entries must be
 * kept by the code that fills them.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.PerSimplitPos.Model
{
    /// <summary>
    /// With a parameterless constructor and settable properties, an instance is filled one member
    /// at a time. Strings that are never set stay null, and decimals stay 0.
    /// </summary>
    public class PostAdvac
    {
        private string _clientId;
        private string _userId;
        private string _stationId;
        private string _operId;
        private string _document;
        private decimal _amount;
        private decimal _netAmount;
        private string _seller;
        private decimal _cancelA;
        private decimal _cancelE;
        private decimal _cancelT;
        private decimal _cancelC;
        private decimal _cancelG;
        private decimal _cancelP;
        private decimal _cancelD;
        private string _salesType;
        private string _saleId;
        private decimal _asocAmount;
        /// <summary>
        /// This field starts as null, not as an empty list. Readers of detPayAdv must handle null
        /// as well as an empty list when a record has no payment lines.
        /// </summary>
        private List<DetItPagAdv> _detPayAdv;

        public PostAdvac()
        {
        }

        public string clientId { get => _clientId; set => _clientId = value; }
        public string userId { get => _userId; set => _userId = value; }
        public string stationId { get => _stationId; set => _stationId = value; }
        public string operId { get => _operId; set => _operId = value; }
        public string document { get => _document; set => _document = value; }
        public decimal amount { get => _amount; set => _amount = value; }
        public decimal netAmount { get => _netAmount; set => _netAmount = value; }
        public string seller { get => _seller; set => _seller = value; }
        public decimal cancelA { get => _cancelA; set => _cancelA = value; }
        public decimal cancelE { get => _cancelE; set => _cancelE = value; }
        public decimal cancelT { get => _cancelT; set => _cancelT = value; }
        public decimal cancelC { get => _cancelC; set => _cancelC = value; }
        public decimal cancelG { get => _cancelG; set => _cancelG = value; }
        public decimal cancelP { get => _cancelP; set => _cancelP = value; }
        public decimal cancelD { get => _cancelD; set => _cancelD = value; }
        public string salesType { get => _salesType; set => _salesType = value; }
        public string saleId { get => _saleId; set => _saleId = value; }
        public decimal asocAmount { get => _asocAmount; set => _asocAmount = value; }
        /// <summary>
        /// Assigning this property stores the caller's list reference rather than a copy, so later
        /// changes to that list show up in this record.
        /// </summary>
        public List<DetItPagAdv> detPayAdv { get => _detPayAdv; set => _detPayAdv = value; }
    }

    /// <summary>
    /// Holds one entry of PostAdvac.detPayAdv. It only stores values, so amount, originalAmount and
    /// factor are never checked against one another.
    /// </summary>
    public class DetItPagAdv
    {
        /// <summary>
        /// payType and idCurrency are ints that default to 0, so an entry where they were never set
        /// looks the same as one where they were set to 0.
        /// </summary>
        private int _payType;
        private string _id;
        private string _name;
        private decimal _amount;
        private decimal _tip;
        private decimal _tax;
        private decimal _retenT;
        private string _name1;
        private string _account;
        private string _lotNumber;
        private string _affiliate;
        private string _terminal;
        /// <summary>
        /// Because DateTime is a value type and cannot be null, this defaults to DateTime.MinValue
        /// when never set.
        /// </summary>
        private DateTime _dateE;
        private string _approved;
        private string _refere;
        private string _trace;
        private int _idCurrency;
        private decimal _originalAmount;
        private decimal _factor;

        public DetItPagAdv()
        {
        }

        public int payType { get => _payType; set => _payType = value; }
        public string id { get => _id; set => _id = value; }
        public string name { get => _name; set => _name = value; }
        public decimal amount { get => _amount; set => _amount = value; }
        public decimal tip { get => _tip; set => _tip = value; }
        public decimal tax { get => _tax; set => _tax = value; }
        public decimal retenT { get => _retenT; set => _retenT = value; }
        public string name1 { get => _name1; set => _name1 = value; }
        public string account { get => _account; set => _account = value; }
        public string lotNumber { get => _lotNumber; set => _lotNumber = value; }
        public string affiliate { get => _affiliate; set => _affiliate = value; }
        public string terminal { get => _terminal; set => _terminal = value; }
        public DateTime dateE { get => _dateE; set => _dateE = value; }
        public string approved { get => _approved; set => _approved = value; }
        public string refere { get => _refere; set => _refere = value; }
        public string trace { get => _trace; set => _trace = value; }
        public int idCurrency { get => _idCurrency; set => _idCurrency = value; }
        public decimal originalAmount { get => _originalAmount; set => _originalAmount = value; }
        public decimal factor { get => _factor; set => _factor = value; }
    }
}
