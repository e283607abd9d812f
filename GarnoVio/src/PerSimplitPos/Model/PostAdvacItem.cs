/*
 * Carries an advacement posting as a mutable object in which every scalar value, amounts and date
 * included, is a string, while the detail rows are a list of PostAdvacItemDet. The properties only
 * store and return their backing fields, so no parsing, formatting or total checking happens here,
 * and whoever fills or reads the object decides the text formats.
 */
using System.Collections.Generic;
using GarnoVio.PerPelvavexPos.Model;

namespace GarnoVio.PerSimplitPos.Model
{
    public class PostAdvacItem
    {
        private string _clientId;
        private string _clientName;
        private string _seller;
        /// <summary>
        /// Named salesType here while GetAdvacement uses saleType, so code that copies between the
        /// two models must map the names by hand.
        /// </summary>
        private string _salesType;
        private string _saleId;
        /// <summary>
        /// _amount, _taxAmount and _totalAmount are kept as text, so a value such as "12.50" stays
        /// a string with whatever decimal separator the caller wrote, and nothing checks that
        /// totalAmount equals amount plus taxAmount.
        /// </summary>
        private string _amount;
        private string _taxAmount;
        /// <summary>
        /// Unlike the DateTime dates in the other models, this date is a string, so its format is
        /// not enforced.
        /// </summary>
        private string _date;
        /// <summary>
        /// Null until a list is assigned; the setter keeps the caller's list reference.
        /// </summary>
        private List<PostAdvacItemDet> _detail;
        private string _totalAmount;
        private string _stageId;

        public string clientId
        {
            get
            {
                return this._clientId;
            }
            set
            {
                this._clientId = value;
            }
        }

        public string clientName
        {
            get
            {
                return this._clientName;
            }
            set
            {
                this._clientName = value;
            }
        }

        public string seller
        {
            get
            {
                return this._seller;
            }
            set
            {
                this._seller = value;
            }
        }

        public string salesType
        {
            get
            {
                return this._salesType;
            }
            set
            {
                this._salesType = value;
            }
        }

        public string saleId
        {
            get
            {
                return this._saleId;
            }
            set
            {
                this._saleId = value;
            }
        }

        public string amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                this._amount = value;
            }
        }

        public string taxAmount
        {
            get
            {
                return this._taxAmount;
            }
            set
            {
                this._taxAmount = value;
            }
        }

        public string date
        {
            get
            {
                return this._date;
            }
            set
            {
                this._date = value;
            }
        }

        public List<PostAdvacItemDet> detail
        {
            get
            {
                return this._detail;
            }
            set
            {
                this._detail = value;
            }
        }

        public string totalAmount
        {
            get
            {
                return this._totalAmount;
            }
            set
            {
                this._totalAmount = value;
            }
        }

        public string stageId
        {
            get
            {
                return this._stageId;
            }
            set
            {
                this._stageId = value;
            }
        }
    }



}
