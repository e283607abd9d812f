/*
 * Holds an advacement header (GetAdvacement) and its detail rows (GetAdvacementDet) as plain
 * mutable objects, whose properties each read and write one private backing field with no checks
 * or conversion. The header reaches its rows only through the detail list. Nothing in either type
 * keeps header totals and row amounts in step, so code that fills both must set each one itself.
 * Until assigned, fields keep their C# defaults: strings and the list are null, ints and decimals
 * are zero, and the DateTime is DateTime.MinValue.
 */
using System.Collections.Generic;
using System;

namespace GarnoVio.PerSimplitPos.Model
{
    /// <summary>
    /// Header record whose scalar fields and detail list can be set in any order, because no
    /// property reads another.
    /// </summary>
    public class GetAdvacement
    {
        private int _id;
        private string _bOffice;
        private string _clientId;
        private string _clientName;
        /// <summary>
        /// _name is independent of _clientName, so setting one leaves the other unchanged.
        /// </summary>
        private string _name;
        private string _saleType;
        private string _saleId;
        /// <summary>
        /// _amountA and _amount are two separate decimal totals; neither is computed from the other
        /// or from the detail rows, so each keeps whatever the caller stores.
        /// </summary>
        private decimal _amountA;
        private decimal _amount;
        /// <summary>
        /// Not created here, so the list is null until assigned; code that enumerates detail on a
        /// freshly constructed instance must assign a list first or handle null.
        /// </summary>
        private List<GetAdvacementDet> _detail;

        public int id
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

        public string bOffice
        {
            get
            {
                return this._bOffice;
            }
            set
            {
                this._bOffice = value;
            }
        }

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

        public string saleType
        {
            get
            {
                return this._saleType;
            }
            set
            {
                this._saleType = value;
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

        public decimal amountA
        {
            get
            {
                return this._amountA;
            }
            set
            {
                this._amountA = value;
            }
        }

        public decimal amount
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

        /// <summary>
        /// The setter stores the caller's list reference itself, so items later added to that same
        /// list also show up through this property.
        /// </summary>
        public List<GetAdvacementDet> detail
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
    }


    /// <summary>
    /// Detail row holding ids, text codes, decimal amounts and a date; like the header, it only
    /// stores what it is given.
    /// </summary>
    public class GetAdvacementDet
    {
        private int _id;
        /// <summary>
        /// _idAvc and _idCxc are plain ints that default to zero; nothing here checks them against
        /// the header's id or any other record.
        /// </summary>
        private int _idAvc;
        private decimal _amount;
        private int _idCxc;
        private string _seller;
        private string _stationId;
        private string _codUser;
        private string _codOper;
        /// <summary>
        /// _netAmount, _credit and _creditOrg are independent decimals that no property derives
        /// from another, so a row with amount 100 and netAmount 0 is stored exactly as given.
        /// </summary>
        private decimal _netAmount;
        private decimal _credit;
        private decimal _creditOrg;
        /// <summary>
        /// The seven cancel fields and _comisson accept any decimal, negatives included, since
        /// their setters do not validate.
        /// </summary>
        private decimal _cancelA;
        private decimal _cancelE;
        private decimal _cancelT;
        private decimal _cancelC;
        private decimal _cancelG;
        private decimal _cancelP;
        private decimal _cancelD;
        private decimal _comisson;
        /// <summary>
        /// Defaults to DateTime.MinValue when never set; this is a real value rather than null, so
        /// this type alone cannot tell an unset date from an assigned minimum.
        /// </summary>
        private DateTime _date;

        /// <summary>
        /// The row's own id, kept apart from the header's id property.
        /// </summary>
        public int id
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

        public int idAvc
        {
            get
            {
                return this._idAvc;
            }
            set
            {
                this._idAvc = value;
            }
        }

        public decimal amount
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

        public int idCxc
        {
            get
            {
                return this._idCxc;
            }
            set
            {
                this._idCxc = value;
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

        public string stationId
        {
            get
            {
                return this._stationId;
            }
            set
            {
                this._stationId = value;
            }
        }

        public string codUser
        {
            get
            {
                return this._codUser;
            }
            set
            {
                this._codUser = value;
            }
        }

        public string codOper
        {
            get
            {
                return this._codOper;
            }
            set
            {
                this._codOper = value;
            }
        }

        public decimal netAmount
        {
            get
            {
                return this._netAmount;
            }
            set
            {
                this._netAmount = value;
            }
        }

        public decimal credit
        {
            get
            {
                return this._credit;
            }
            set
            {
                this._credit = value;
            }
        }

        public decimal creditOrg
        {
            get
            {
                return this._creditOrg;
            }
            set
            {
                this._creditOrg = value;
            }
        }

        public decimal cancelA
        {
            get
            {
                return this._cancelA;
            }
            set
            {
                this._cancelA = value;
            }
        }

        public decimal cancelE
        {
            get
            {
                return this._cancelE;
            }
            set
            {
                this._cancelE = value;
            }
        }

        public decimal cancelT
        {
            get
            {
                return this._cancelT;
            }
            set
            {
                this._cancelT = value;
            }
        }

        public decimal cancelC
        {
            get
            {
                return this._cancelC;
            }
            set
            {
                this._cancelC = value;
            }
        }

        public decimal cancelG
        {
            get
            {
                return this._cancelG;
            }
            set
            {
                this._cancelG = value;
            }
        }

        public decimal cancelP
        {
            get
            {
                return this._cancelP;
            }
            set
            {
                this._cancelP = value;
            }
        }

        public decimal cancelD
        {
            get
            {
                return this._cancelD;
            }
            set
            {
                this._cancelD = value;
            }
        }

        public decimal comisson
        {
            get
            {
                return this._comisson;
            }
            set
            {
                this._comisson = value;
            }
        }

        /// <summary>
        /// Returns the stored DateTime unchanged, so any Kind the caller attached is kept.
        /// </summary>
        public DateTime date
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

    }
}
