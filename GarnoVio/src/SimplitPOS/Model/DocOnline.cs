/*
 * Plain data holders for a document header, its payment entries, per-item tax records and serial
 * records, each a set of private fields exposed through get/set properties with no logic of their
 * own. DocOnline is the only type that links to others, holding lists of DocOnlineItem and
 * DocIpaVta, while DocTax and DetSeriOnline stand alone and carry oLine numbers instead of
 * references. Every constructor is empty, so a new instance has null strings, objects and lists
 * and zero numbers, except codTaxs in DocIpaVta. No setter checks or converts what it is given.
 */
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    public class DocOnline
    {
        private string _bOffice;
        private string _salesType;
        private string _id;
        /// <summary>
        /// These three are typed object, so they accept any value, with value types boxed; readers
        /// must cast back to whatever type the writer stored.
        /// </summary>
        private object _invoiceType;
        private object _invoiceNumber;
        private string _clientId;
        private string _sellerId;
        private string _storageId;
        private decimal _cancelE;
        private object _operationId;
        private string _numZ;
        private string _numP;
        private string _numF;
        private decimal _discount1;
        private decimal _discount2;
        private string _note1;
        private string _note2;
        private string _note3;
        private string _note4;
        private string _note5;
        private string _note6;
        private string _note7;
        private string _note8;
        private string _note9;
        private string _note10;

        /*CORRELACIONES*/
        private List<DocOnlineItem> _saleDetail;
        /// <summary>
        /// Both lists start null, so assign a list before adding entries, or saleDetail.Add throws
        /// a NullReferenceException.
        /// </summary>
        private List<DocIpaVta> _detItPag;


        /*GETS AND SETS*/
        public string bOffice { get => _bOffice; set => _bOffice = value; }

        public DocOnline()
        {

        }
        public string salesType { get => _salesType; set => _salesType = value; }
        public string id { get => _id; set => _id = value; }
        public object invoiceType { get => _invoiceType; set => _invoiceType = value; }
        public object invoiceNumber { get => _invoiceNumber; set => _invoiceNumber = value; }
        public string clientId { get => _clientId; set => _clientId = value; }
        public string sellerId { get => _sellerId; set => _sellerId = value; }
        public string storageId { get => _storageId; set => _storageId = value; }
        public decimal cancelE { get => _cancelE; set => _cancelE = value; }
        public object operationId { get => _operationId; set => _operationId = value; }
        public string numZ { get => _numZ; set => _numZ = value; }
        public string numP { get => _numP; set => _numP = value; }
        public string numF { get => _numF; set => _numF = value; }
        public decimal discount1 { get => _discount1; set => _discount1 = value; }
        public decimal discount2 { get => _discount2; set => _discount2 = value; }
        public string note1 { get => _note1; set => _note1 = value; }
        public string note2 { get => _note2; set => _note2 = value; }
        public string note3 { get => _note3; set => _note3 = value; }
        public string note4 { get => _note4; set => _note4 = value; }
        public string note5 { get => _note5; set => _note5 = value; }
        public string note6 { get => _note6; set => _note6 = value; }
        public string note7 { get => _note7; set => _note7 = value; }
        public string note8 { get => _note8; set => _note8 = value; }
        public string note9 { get => _note9; set => _note9 = value; }
        public string note10 { get => _note10; set => _note10 = value; }
        /// <summary>
        /// The getter hands out the stored list itself, so adding to or removing from it changes
        /// this document; the setter swaps the reference without copying.
        /// </summary>
        public List<DocOnlineItem> saleDetail { get => _saleDetail; set => _saleDetail = value; }
        public List<DocIpaVta> detItPag { get => _detItPag; set => _detItPag = value; }
    }



    /// <summary>
    /// Holds one entry of the detItPag list of DocOnline; its amounts are decimal, so sums avoid
    /// binary floating-point rounding.
    /// </summary>
    public class DocIpaVta
    {
        private string _id;
        private decimal _amountO;
        private decimal _amount;
        private int _idCurrency;
        private bool _cash;
        private string _name;
        private decimal _cashRecieved;
        private decimal _factor;
        private string _lotNumber;
        /// <summary>
        /// This is the only field here with an initializer, so codTaxs is non-null on a new
        /// instance while name and lotNumber are null.
        /// </summary>
        private string _codTaxs = "";
        private decimal _taxAmount;
        /// <summary>
        /// Declared decimal, unlike the int isPercent of DocTax, so moving a value between them
        /// needs an explicit cast that drops any fraction (1.5m becomes 1).
        /// </summary>
        private decimal _isPercent;

        public DocIpaVta()
        {

        }
        public string id { get => _id; set => _id = value; }
        public decimal amountO { get => _amountO; set => _amountO = value; }
        public decimal amount { get => _amount; set => _amount = value; }
        public int idCurrency { get => _idCurrency; set => _idCurrency = value; }
        public bool cash { get => _cash; set => _cash = value; }
        public string name { get => _name; set => _name = value; }
        public decimal cashRecieved { get => _cashRecieved; set => _cashRecieved = value; }
        public decimal factor { get => _factor; set => _factor = value; }
        public string lotNumber { get => _lotNumber; set => _lotNumber = value; }
        public string codTaxs { get => _codTaxs; set => _codTaxs = value; }
        public decimal taxAmount { get => _taxAmount; set => _taxAmount = value; }
        public decimal isPercent { get => _isPercent; set => _isPercent = value; }
    }




    /// <summary>
    /// Points to its item through the itemId string and the oLine number rather than holding a
    /// reference, so callers do the matching.
    /// </summary>
    public class DocTax
    {
        private string _itemId;
        private string _taxsId;
        private decimal _amount;
        private int _oLine;
        private int _isPercent;
        private int _taxType;

        public DocTax()
        {

        }
        public string itemId { get => _itemId; set => _itemId = value; }
        public string taxsId { get => _taxsId; set => _taxsId = value; }
        public decimal amount { get => _amount; set => _amount = value; }
        public int oLine { get => _oLine; set => _oLine = value; }
        public int isPercent { get => _isPercent; set => _isPercent = value; }
        public int taxType { get => _taxType; set => _taxType = value; }
    }


    public class DetSeriOnline
    {

        private string _serial;
        private string _id;
        private string _storage;
        private int _oLine;
        private int _oLineC;

        public DetSeriOnline()
        {

        }
        public string serial { get => _serial; set => _serial = value; }
        public string id { get => _id; set => _id = value; }
        public string storage { get => _storage; set => _storage = value; }
        public int oLine { get => _oLine; set => _oLine = value; }
        public int oLineC { get => _oLineC; set => _oLineC = value; }
    }


}
