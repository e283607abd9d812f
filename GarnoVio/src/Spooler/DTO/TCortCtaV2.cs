/*
 * Groups the fields of one job: its TCortCtaV2 lines, decimal amounts, text forms of amounts, and
 * seller, customer and printer values. The constructor gives every string field a non-null default
 * and creates the item list, so callers can read or append without null checks. The numeric fields
 * keep their type defaults: type and the decimals are 0 and date is DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.Spooler.DTO
{
    public class TCortCtaV2
    {
        private int _type;
        private string _format;
        private List<TItemCCV2> _item;
        private decimal _totalAmount;
        private string _indexCard;
        private String _seller;
        private DateTime _date;
        private decimal _amount;
        private decimal _taxAmount;
        private String _amountCalculated;
        private String _amountCalculatedsub;
        private String _amountCalculatedTax;
        private Boolean _includeTotal;
        private String _customerId;
        private String _customerName;
        private String _printer;

        public TCortCtaV2()
        {
            // format starts as this spaced literal and keeps it unless a caller assigns another
            // value.
            this._format = "P R E S A L E";
            // item starts as an empty list, so lines can be added right away. The setter can still
            // replace it with any list, including null.
            this._item = new List<TItemCCV2>();
            this._indexCard = "";
            this._seller = "";
            this._amountCalculated = "";
            this._amountCalculatedsub = "";
            this._amountCalculatedTax = "";
            // includeTotal starts true, so a caller has to set it to false explicitly to turn it
            // off.
            this._includeTotal = true;
            this._customerId = "";
            this._customerName = "";
            this._printer = "";
        }

        public int type { get => _type; set => _type = value; }
        public string format { get => _format; set => _format = value; }
        /// <summary>
        /// The getter returns the stored list itself, so any Add or Remove a caller makes changes
        /// this object's contents.
        /// </summary>
        public List<TItemCCV2> item { get => _item; set => _item = value; }
        public decimal totalAmount { get => _totalAmount; set => _totalAmount = value; }
        public string indexCard { get => _indexCard; set => _indexCard = value; }
        public string seller { get => _seller; set => _seller = value; }
        public DateTime date { get => _date; set => _date = value; }
        public decimal amount { get => _amount; set => _amount = value; }
        public decimal taxAmount { get => _taxAmount; set => _taxAmount = value; }
        /// <summary>
        /// amountCalculated and its sub and Tax companions are separate strings. Nothing here
        /// derives them from amount, taxAmount or totalAmount or keeps them in step.
        /// </summary>
        public string amountCalculated { get => _amountCalculated; set => _amountCalculated = value; }
        public string amountCalculatedsub { get => _amountCalculatedsub; set => _amountCalculatedsub = value; }
        public string amountCalculatedTax { get => _amountCalculatedTax; set => _amountCalculatedTax = value; }
        public Boolean includeTotal { get => _includeTotal; set => _includeTotal = value; }
        public String customerId { get => _customerId; set => _customerId = value; }
        public String customerName { get => _customerName; set => _customerName = value; }
        public String printer { get => _printer; set => _printer = value; }

        ~TCortCtaV2()
        {
        }
    }
}
