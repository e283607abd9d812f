/*
 * Groups plain data-holding classes inside one outer class; none has behavior beyond get and set.
 * GetDocument is a short summary with one decimal total. GetDocumentDetail carries header values
 * plus two lists: FactDetail lines, each with its own TaxItf list, and document-level TaxSale
 * entries. Every constructor is empty, so string and list properties start as null and decimal and
 * int properties start at zero until a caller assigns them.
 */
using System.Collections.Generic;

namespace GarnoVio.PelvavexPOS.Model
{
    public class DocumentLoadModel
    {
        public DocumentLoadModel()
        {
        }

        public class GetDocument
        {
            public GetDocument()
            {
            }

            public string id { get; set; }
            public string docType { get; set; }
            /// <summary>
            /// Dates here and in the other classes are plain strings, so parsing and format checks
            /// are left to the code that reads or writes them.
            /// </summary>
            public string date { get; set; }
            public string name { get; set; }
            public string docFiscal { get; set; }
            public decimal mtoTotal { get; set; }
            public string uniqueSpId { get; set; }
        }

        public class GetDocumentDetail
        {
            public GetDocumentDetail()
            {
            }

            public string id { get; set; }
            public string docType { get; set; }
            public string date { get; set; }
            public string dateI { get; set; }
            public string dateV { get; set; }
            public string descrip { get; set; }
            public string clientId { get; set; }
            public string sellerId { get; set; }
            public string storageId { get; set; }
            public decimal amount { get; set; }
            public decimal taxAmount { get; set; }
            public decimal totalAmount { get; set; }
            public decimal totalPrd { get; set; }
            public decimal totalSrv { get; set; }
            public decimal costSrv { get; set; }
            public decimal costPrd { get; set; }
            public decimal discountP { get; set; }
            public string codOper { get; set; }
            /// <summary>
            /// Nothing here creates these lists, so itemFact and taxFact stay null until assigned,
            /// and a reader that iterates them must allow for null.
            /// </summary>
            public List<FactDetail> itemFact { get; set; }
            public List<TaxSale> taxFact { get; set; }
        }

        public class FactDetail
        {
            public FactDetail()
            {
            }

            public string boffice { get; set; }
            public string docType { get; set; }
            /// <summary>
            /// lineNumber is a plain int. This class keeps no uniqueness or ordering between lines.
            /// </summary>
            public int lineNumber { get; set; }
            public string id { get; set; }
            public string storageId { get; set; }
            public string sellerId { get; set; }
            public string descrip { get; set; }
            /// <summary>
            /// sign, like the int members below it, has no limits here, so any allowed range is set
            /// by the code that fills it.
            /// </summary>
            public int sign { get; set; }
            public decimal maxQty { get; set; }
            public decimal qty { get; set; }
            public decimal itemTotal { get; set; }
            public decimal cost { get; set; }
            public decimal price { get; set; }
            public decimal taxAmount { get; set; }
            public decimal priceO { get; set; }
            public decimal discount { get; set; }
            public int unicNumberL { get; set; }
            public string date { get; set; }
            public string lDate { get; set; }
            public string vDate { get; set; }
            public int isServ { get; set; }
            public int freeP { get; set; }
            public int isWeight { get; set; }
            public int isExempt { get; set; }
            public int isLot { get; set; }
            public int isSeri { get; set; }
            public int isComp { get; set; }
            /// <summary>
            /// Per-line tax entries. Like the lists in GetDocumentDetail, this is null until
            /// assigned.
            /// </summary>
            public List<TaxItf> itemTax { get; set; }
        }

        public class TaxItf
        {
            public TaxItf()
            {
            }

            public string docType { get; set; }
            public int lineNumber { get; set; }
            public string taxsId { get; set; }
            public string itemId { get; set; }
            public decimal amount { get; set; }
            public decimal taxable { get; set; }
            public decimal taxAmount { get; set; }
        }
        /// <summary>
        /// Unlike TaxItf, TaxSale has no lineNumber or docType, so its entries carry no line
        /// position of their own.
        /// </summary>
        public class TaxSale
        {
            public TaxSale()
            {
            }

            public string itemId { get; set; }
            public string taxsId { get; set; }
            public decimal amount { get; set; }
            public decimal taxAmount { get; set; }
            public decimal taxable { get; set; }
            public int isRet { get; set; }
        }
    }
}
