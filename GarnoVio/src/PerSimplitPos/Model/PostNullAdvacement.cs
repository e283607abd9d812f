/*
 * Holds the values of a PostNullAdvacement request as a mutable object whose properties read and
 * write private fields without checks. The only logic is in the constructor, which sets saintMode
 * from the "SaintMode" setting read through A.Set at construction time. Every other field starts
 * at its C# default until the caller assigns it. Because saintMode also has a public setter, the
 * setting only supplies a starting value, and later code can replace it.
 */
using System;

namespace GarnoVio.PerSimplitPos.Model
{
    /// <summary>
    /// Each new instance performs one settings lookup, so creating many instances repeats that
    /// read.
    /// </summary>
    public class PostNullAdvacement
    {
        private string _clientId;
        private string _userId;
        private string _stationId;
        private string _operId;
        /// <summary>
        /// docNumber, document and detail are plain strings here; unlike the other models, detail
        /// is text rather than a list.
        /// </summary>
        private string _docNumber;
        private string _document;
        private string _detail;
        /// <summary>
        /// amount is a decimal here while PostAdvacItem carries its amount as a string, so moving
        /// values between the two needs an explicit conversion.
        /// </summary>
        private decimal _amount;
        private string _payInst;
        private string _coments;
        /// <summary>
        /// An unset emisson stays DateTime.MinValue, because nothing fills in the current time.
        /// </summary>
        private DateTime _emisson;
        private string _seller;
        private string _operType;
        /// <summary>
        /// _isIva and _isPrint default to false, so a caller that never sets them gets false for
        /// both.
        /// </summary>
        private bool _isIva;
        private bool _isPrint;
        /// <summary>
        /// The seven cancel fields and _comisson are separate decimals that start at zero. Nothing
        /// sums them or compares them with amount, so cancelA 60 and cancelE 40 with an amount of
        /// 100 are stored with no check that they add up.
        /// </summary>
        private decimal _cancelA;
        private decimal _cancelE;
        private decimal _cancelT;
        private decimal _cancelC;
        private decimal _cancelG;
        private decimal _cancelP;
        private decimal _cancelD;
        private decimal _comisson;
        private string _nroUnico;
        /// <summary>
        /// _pagtype defaults to 0 when not assigned.
        /// </summary>
        private int _pagtype;
        /// <summary>
        /// Filled in by the constructor instead of being left false like the other bools.
        /// </summary>
        private bool _saintMode;
        /// <summary>
        /// affectedDoc is a free string like docNumber and document, and this type does not link
        /// the three.
        /// </summary>
        private string _affectedDoc;

        /// <summary>
        /// The test is string inequality against "0": a stored "0" gives false and "1" gives true.
        /// A null result also gives true, because null differs from "0", and any other text, such
        /// as "no", counts as true as well.
        /// </summary>
        public PostNullAdvacement()
        {
            // This runs before any object initializer, so new PostNullAdvacement { saintMode =
            // false } ends with false whatever the setting holds.
            this._saintMode = A.Set.GetValue<string>("SaintMode") != "0";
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

        public string userId
        {
            get
            {
                return this._userId;
            }
            set
            {
                this._userId = value;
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

        public string operId
        {
            get
            {
                return this._operId;
            }
            set
            {
                this._operId = value;
            }
        }

        public string docNumber
        {
            get
            {
                return this._docNumber;
            }
            set
            {
                this._docNumber = value;
            }
        }

        public string document
        {
            get
            {
                return this._document;
            }
            set
            {
                this._document = value;
            }
        }

        public string detail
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

        public string payInst
        {
            get
            {
                return this._payInst;
            }
            set
            {
                this._payInst = value;
            }
        }

        public string coments
        {
            get
            {
                return this._coments;
            }
            set
            {
                this._coments = value;
            }
        }

        public DateTime emisson
        {
            get
            {
                return this._emisson;
            }
            set
            {
                this._emisson = value;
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

        public string operType
        {
            get
            {
                return this._operType;
            }
            set
            {
                this._operType = value;
            }
        }

        public bool isIva
        {
            get
            {
                return this._isIva;
            }
            set
            {
                this._isIva = value;
            }
        }

        public bool isPrint
        {
            get
            {
                return this._isPrint;
            }
            set
            {
                this._isPrint = value;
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

        public string nroUnico
        {
            get
            {
                return this._nroUnico;
            }
            set
            {
                this._nroUnico = value;
            }
        }

        public int pagtype
        {
            get
            {
                return this._pagtype;
            }
            set
            {
                this._pagtype = value;
            }
        }

        /// <summary>
        /// Returns the constructor's value unless code has assigned a new one since.
        /// </summary>
        public bool saintMode
        {
            get
            {
                return this._saintMode;
            }
            set
            {
                this._saintMode = value;
            }
        }

        public string affectedDoc
        {
            get
            {
                return this._affectedDoc;
            }
            set
            {
                this._affectedDoc = value;
            }
        }
    }
}
