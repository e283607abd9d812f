/*
 * Nested data containers describing a sale and its related records, with only get/set properties
 * and empty constructors, so nothing here computes, validates or reconciles any value. Sales is
 * the root, holding header totals and two lists: saleDetail rows of SalesDetail, each carrying its
 * own itemTax list of TaxItf, and saleTax entries of TaxSale. DetItPag and DetSerial are not
 * referenced by the other classes in this file. Any consistency between header totals and line
 * amounts rests with the code that fills these objects.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.PerPelvavexPos.Model
{
    /// <summary>
    /// The outer class has no properties of its own, so its nested types are reached as
    /// BillingModel.Sales, BillingModel.SalesDetail and so on.
    /// </summary>
    public class BillingModel
    {
        public BillingModel()
        {
        }



        public class Sales
        {
            public Sales()
            {
            }
            public string salesType { get; set; }
            public string bOffice { get; set; }
            public string userId { get; set; }
            public string stageId { get; set; }
            public string clientId { get; set; }
            public string clientName { get; set; }
            public string sellerId { get; set; }
            public string storageId { get; set; }
            public string operationId { get; set; }
            /// <summary>
            /// Every decimal total starts at 0 when left unset, and no property checks that amount,
            /// taxAmount and totalAmount agree.
            /// </summary>
            public decimal amount { get; set; }
            public decimal taxable { get; set; }
            public decimal exempt { get; set; }
            public decimal discount1 { get; set; }
            public decimal discount2 { get; set; }
            public decimal discountP { get; set; }
            public decimal taxAmount { get; set; }
            public decimal totalAmount { get; set; }
            public decimal totalPrd { get; set; }
            public decimal totalSrv { get; set; }
            public decimal costPrd { get; set; }
            public decimal costSrv { get; set; }
            public decimal cancelE { get; set; }
            public decimal cancelT { get; set; }
            public string invoiceNumber { get; set; }
            public string itemList { get; set; }
            public decimal counted { get; set; }
            public decimal credit { get; set; }
            /// <summary>
            /// Both list properties stay null after construction because the constructor assigns
            /// nothing, so callers must create the list before adding rows to it.
            /// </summary>
            public List<SalesDetail> saleDetail { get; set; }
            public List<TaxSale> saleTax { get; set; }
        }

        public class SalesDetail
        {
            public SalesDetail()
            {
            }
            /// <summary>
            /// These flags are Int32 rather than bool, and nothing here limits them to particular
            /// values.
            /// </summary>
            public Int32 isServ { get; set; }
            public string itemId { get; set; }
            public string itemName { get; set; }
            public Int32 isUnit { get; set; }
            /// <summary>
            /// qty is an Int32, so a line can only hold whole quantities even though prices and
            /// amounts are decimal.
            /// </summary>
            public Int32 qty { get; set; }
            public decimal cost { get; set; }
            public decimal price { get; set; }
            public decimal priceO { get; set; }
            public decimal discount { get; set; }
            public string storageId { get; set; }
            public decimal amount { get; set; }
            public decimal taxAmount { get; set; }
            public decimal taxAmountO { get; set; }
            public Int32 isExempt { get; set; }
            public Int32 isLot { get; set; }
            public Int32 isSeri { get; set; }
            public Int32 isComp { get; set; }
            /// <summary>
            /// Like the lists on Sales, itemTax is null until a caller assigns one.
            /// </summary>
            public List<TaxItf> itemTax { get; set; }
        }

        public class TaxSale
        {
            public TaxSale()
            {
            }
            public string taxsId { get; set; }
            public decimal amount { get; set; }
            public decimal taxAmount { get; set; }
            public decimal taxable { get; set; }
            /// <summary>
            /// isRet is an Int16, unlike the Int32 flags on SalesDetail, so a value copied between
            /// the two types needs a cast.
            /// </summary>
            public Int16 isRet { get; set; }
        }

        public class TaxItf
        {
            public TaxItf()
            {
            }
            public string taxsId { get; set; }
            public decimal amount { get; set; }
            public decimal taxable { get; set; }
            public decimal taxAmount { get; set; }
        }

        public class DetItPag
        {
            public DetItPag()
            {
            }
            public Int32 pageType { get; set; }
            public String paymentId { get; set; }
            public string name { get; set; }
            public Decimal amount { get; set; }
            public Decimal douceur { get; set; }
            public Decimal tax { get; set; }
            public decimal retenT { get; set; }
            public string name1 { get; set; }
            public string account { get; set; }
            public string lotNumber { get; set; }
            public string affiliate { get; set; }
            public string terminal { get; set; }
            /// <summary>
            /// dateE is a DateTime struct, so an unset value reads as DateTime.MinValue rather than
            /// null.
            /// </summary>
            public DateTime dateE { get; set; }
            public string approved { get; set; }
            public string refere { get; set; }
            public string trace { get; set; }
        }
        public class DetSerial
        {
            public DetSerial()
            {
            }
            public Int32 lineNumber { get; set; }
            public Int32 lineNumberC { get; set; }
            public string serialNumber { get; set; }
            public string status { get; set; }
            public string itemId { get; set; }
            /// <summary>
            /// ubicId is typed decimal, while the other identifiers in these classes are strings.
            /// </summary>
            public decimal ubicId { get; set; }
            public Int16 isConsig { get; set; }
        }



    }
}
