/*
 * Declares plain data holders for a point-of-sale document: a sale header (Sales) with its lines
 * (SalesDetail), payments (DetItPag) and advance payments (DetAdvacenment), plus shapes for
 * offers, agreements, taxes, lots, serials and a wrapper around a SAFACT object. Every property is
 * a public get/set pair, either over a private field or as an auto-property, with no logic,
 * validation or cross-field rules, so whatever a caller assigns is read back unchanged. Objects
 * link only through list, array and object references: a Sales holds lists of lines and payments,
 * and a line holds lists of taxes, discount entries and nested lines. Reference-type members start
 * as null, and numeric ones start at zero, until set; the one exception is codTaxs, which starts
 * as an empty string.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Acts only as an outer scope: it declares no fields or properties of its own. Its nested
    /// types are reached as DocumentDetail.Sales, DocumentDetail.SalesDetail and so on, and they
    /// can be created without any instance of the outer class.
    /// </summary>
    public class DocumentDetail
    {
        /// <summary>
        /// Empty parameterless constructor; an instance carries no state because the outer class
        /// declares no instance data.
        /// </summary>
        public DocumentDetail()
        {
        }

        /// <summary>
        /// Header of one sale. Its three List properties start null, so code that reads saleDetail,
        /// detItPag or advancePaymentList must assign or check them first; calling Count or Add on
        /// an unset list throws NullReferenceException.
        /// </summary>
        public class Sales
        {



            /// <summary>
            /// Backing store for id; null until set, and nothing here checks it for uniqueness
            /// against other Sales objects.
            /// </summary>
            private String idField;

            /// <summary>
            /// Int32 defaults to 0, so a new Sales reports estatus 0 until a caller sets it; any
            /// Int32 value is accepted.
            /// </summary>
            private Int32 estatusField;

            /// <summary>
            /// Kept as a string, so code comparing it must choose its own case and culture rules;
            /// this class does not normalize it.
            /// </summary>
            private String salesTypeField;

            /// <summary>
            /// bOfficeField, clientIdField, sellerIdField and operationIdField are string keys with
            /// no format check, so null, an empty string or whitespace all pass through unchanged.
            /// </summary>
            private String bOfficeField;

            private String clientIdField;

            private String sellerIdField;

            /// <summary>
            /// The header has its own storageId, separate from each SalesDetail.storageId; nothing
            /// here copies one into the other, so a line can name a different storage than its
            /// sale.
            /// </summary>
            private String storageIdField;

            private String operationIdField;

            /// <summary>
            /// discount1Field and discount2Field are independent decimals; no code here combines
            /// them or limits their range, so a negative value is kept as given.
            /// </summary>
            private Decimal discount1Field;

            private Decimal discount2Field;

            /// <summary>
            /// Decimal, zero by default; decimal keeps base-10 fractions exact, so a value of 0.1m
            /// + 0.2m stored here reads back as exactly 0.3m.
            /// </summary>
            private Decimal cancelEField;

            /// <summary>
            /// invoiceNumberField and invoiceTypeField are strings, so a number with leading zeros
            /// or letters, such as "000123", keeps its exact form; no parsing happens here.
            /// </summary>
            private String invoiceNumberField;

            private String invoiceTypeField;

            /// <summary>
            /// Lines of the sale, held by reference: the setter stores the list object itself.
            /// After sale.saleDetail = lines; followed by lines.Add(x) on an empty list,
            /// sale.saleDetail.Count is 1 as well.
            /// </summary>
            private List<SalesDetail> saleDetailField;
            /// <summary>
            /// Payment entries, one DetItPag each; like the lines list, it is shared with the
            /// assigned list rather than copied.
            /// </summary>
            private List<DetItPag> detItPagField;

            /// <summary>
            /// numZField, numPField and numFField are plain strings; nothing converts, trims or
            /// pads them.
            /// </summary>
            private String numZField;

            private String numPField;

            private String numFField;

            /// <summary>
            /// Ten separate note strings rather than a collection; a caller that wants all of them
            /// must read note1 through note10 one by one, and any left unset stay null, not empty.
            /// </summary>
            private String note1Field;

            private String note2Field;

            private String note3Field;

            private String note4Field;

            private String note5Field;

            private String note6Field;

            private String note7Field;

            private String note8Field;

            private String note9Field;

            private String note10Field;

            /// <summary>
            /// Advance payments, each a DetAdvacenment with an int id and a decimal amount; null
            /// until assigned.
            /// </summary>
            private List<DetAdvacenment> advancePaymentListField;



            /// <summary>
            /// Plain pass-through getter and setter; reading returns the last assigned reference,
            /// or null if none was set.
            /// </summary>
            public String id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }
            public Int32 estatus
            {
                get
                {
                    return this.estatusField;
                }
                set
                {
                    this.estatusField = value;
                }
            }

            public String salesType
            {
                get
                {
                    return this.salesTypeField;
                }
                set
                {
                    this.salesTypeField = value;
                }
            }

            public String bOffice
            {
                get
                {
                    return this.bOfficeField;
                }
                set
                {
                    this.bOfficeField = value;
                }
            }

            public String clientId
            {
                get
                {
                    return this.clientIdField;
                }
                set
                {
                    this.clientIdField = value;
                }
            }

            public String sellerId
            {
                get
                {
                    return this.sellerIdField;
                }
                set
                {
                    this.sellerIdField = value;
                }
            }

            public String storageId
            {
                get
                {
                    return this.storageIdField;
                }
                set
                {
                    this.storageIdField = value;
                }
            }

            public String operationId
            {
                get
                {
                    return this.operationIdField;
                }
                set
                {
                    this.operationIdField = value;
                }
            }

            public Decimal discount1
            {
                get
                {
                    return this.discount1Field;
                }
                set
                {
                    this.discount1Field = value;
                }
            }

            public Decimal discount2
            {
                get
                {
                    return this.discount2Field;
                }
                set
                {
                    this.discount2Field = value;
                }
            }

            public Decimal cancelE
            {
                get
                {
                    return this.cancelEField;
                }
                set
                {
                    this.cancelEField = value;
                }
            }

            public String invoiceNumber
            {
                get
                {
                    return this.invoiceNumberField;
                }
                set
                {
                    this.invoiceNumberField = value;
                }
            }

            public String invoiceType
            {
                get
                {
                    return this.invoiceTypeField;
                }
                set
                {
                    this.invoiceTypeField = value;
                }
            }

            /// <summary>
            /// Replacing this list swaps the whole set of lines at once; code still holding the
            /// previous list keeps it, and later edits to that old list no longer show through the
            /// sale.
            /// </summary>
            public List<SalesDetail> saleDetail
            {
                get
                {
                    return this.saleDetailField;
                }
                set
                {
                    this.saleDetailField = value;
                }
            }

            /// <summary>
            /// Null may be assigned and clears the payments reference, so readers have to treat
            /// null as a possible value alongside an empty list.
            /// </summary>
            public List<DetItPag> detItPag
            {
                get
                {
                    return this.detItPagField;
                }
                set
                {
                    this.detItPagField = value;
                }
            }

            public String numZ
            {
                get
                {
                    return this.numZField;
                }
                set
                {
                    this.numZField = value;
                }
            }

            public String numP
            {
                get
                {
                    return this.numPField;
                }
                set
                {
                    this.numPField = value;
                }
            }

            public String numF
            {
                get
                {
                    return this.numFField;
                }
                set
                {
                    this.numFField = value;
                }
            }

            public String note1
            {
                get
                {
                    return this.note1Field;
                }
                set
                {
                    this.note1Field = value;
                }
            }

            public String note2
            {
                get
                {
                    return this.note2Field;
                }
                set
                {
                    this.note2Field = value;
                }
            }

            public String note3
            {
                get
                {
                    return this.note3Field;
                }
                set
                {
                    this.note3Field = value;
                }
            }

            public String note4
            {
                get
                {
                    return this.note4Field;
                }
                set
                {
                    this.note4Field = value;
                }
            }

            public String note5
            {
                get
                {
                    return this.note5Field;
                }
                set
                {
                    this.note5Field = value;
                }
            }

            public String note6
            {
                get
                {
                    return this.note6Field;
                }
                set
                {
                    this.note6Field = value;
                }
            }

            public String note7
            {
                get
                {
                    return this.note7Field;
                }
                set
                {
                    this.note7Field = value;
                }
            }

            public String note8
            {
                get
                {
                    return this.note8Field;
                }
                set
                {
                    this.note8Field = value;
                }
            }

            public String note9
            {
                get
                {
                    return this.note9Field;
                }
                set
                {
                    this.note9Field = value;
                }
            }

            public String note10
            {
                get
                {
                    return this.note10Field;
                }
                set
                {
                    this.note10Field = value;
                }
            }
  
            /// <summary>
            /// The list may hold the same id twice; nothing here merges or rejects duplicate
            /// advance entries.
            /// </summary>
            public List<DetAdvacenment> advancePaymentList
            {
                get
                {
                    return this.advancePaymentListField;
                }
                set
                {
                    this.advancePaymentListField = value;
                }
            }
            // Client data copied from the sale.
            public string clientName { get; set; }
            /// <summary>
            /// Auto-property with a compiler-generated backing field; it behaves like the explicit
            /// field-backed properties above and also starts null.
            /// </summary>
            public string id3 { get; set; }
            /// <summary>
            /// Kept as free text, so formatting characters such as spaces, dashes or a leading plus
            /// stay as entered.
            /// </summary>
            public string phone { get; set; }
            /// <summary>
            /// The two address lines are separate strings; joining them for display is left to the
            /// caller, and either may be null.
            /// </summary>
            public string address1 { get; set; }
            public string address2 { get; set; }
        }

      


        /// <summary>
        /// One line of a sale. Besides its own values, it can carry nested lines in part, per-line
        /// tax entries in itemTax and taxList, serial strings in detSeri and discount entries in
        /// discountExist; all of these start null.
        /// </summary>
        public class SalesDetail
        {



            /// <summary>
            /// Int32 rather than bool, so the property accepts any integer; reading code decides
            /// what non-zero values mean.
            /// </summary>
            private Int32 isServField;

            private String idField;

            /// <summary>
            /// A second string identifier alongside idField; the two are independent, and nothing
            /// keeps them in step.
            /// </summary>
            private String keyField;

            private Int32 isUnitField;

            /// <summary>
            /// qtyField, qtyBoField and oQtyField, like the other quantity fields below, are
            /// decimal. Fractional amounts such as 1.5 or 0.250 are held exactly, and the scale is
            /// kept, so 0.250m still prints as 0.250.
            /// </summary>
            private Decimal qtyField;
            private Decimal qtyBoField;
            private Decimal oQtyField;

            private Decimal qtySaField;

            private Decimal qtyLotField;

            private Decimal qtyCtrlField;

            /// <summary>
            /// Decimal, zero by default; the sign is not restricted, so a negative value set by a
            /// caller is stored as is.
            /// </summary>
            private Decimal existField;

            /// <summary>
            /// priceDocField and priceOField are two independent prices on the line; neither is
            /// derived from the other, or from priceCurrencyField, here.
            /// </summary>
            private Decimal priceDocField;

            private Decimal priceOField;

            /// <summary>
            /// Line-level discount, separate from the header's discount1 and discount2; nothing
            /// here applies it to any price.
            /// </summary>
            private Decimal discountField;

            private Decimal priceCurrencyField;

            /// <summary>
            /// storageIdField and storageNameField sit side by side with no lookup between them, so
            /// changing the id does not refresh the name.
            /// </summary>
            private String storageIdField;
            private String storageNameField;
            /// <summary>
            /// The line's text name; together with descrip2Field through descrip10Field, it gives
            /// ten text slots that are set and read independently.
            /// </summary>
            private String nameField;
            private String descrip2Field;

            private String descrip3Field;

            private String descrip4Field;

            private String descrip5Field;

            private String descrip6Field;

            private String descrip7Field;

            private String descrip8Field;

            private String descrip9Field;

            private String descrip10Field;

            /// <summary>
            /// isLotField works alongside lotNumberField and ulNumberField; setting one does not
            /// set or clear the others, so they can disagree.
            /// </summary>
            private Int32 isLotField;

            private Int32 ulNumberField;

            private String lotNumberField;

            /// <summary>
            /// isSerField sits beside detSeriField, but the number of serial strings is not tied to
            /// qty, so, for example, qty 3 with two serials is accepted here.
            /// </summary>
            private Int32 isSerField;

            private Int32 isCompField;

            /// <summary>
            /// oLineField, oLineCField, oNumberField and oTypeField are held together but never
            /// checked against each other or against any other line.
            /// </summary>
            private Int32 oLineField;

            private Int32 oLineCField;

            private String oNumberField;

            private String oTypeField;

            private Int32 typePvpField;


            /// <summary>
            /// Nested lines of the same type, so a line can hold lines that hold lines again. Code
            /// walking this structure has to recurse and handle both null and empty lists at each
            /// level.
            /// </summary>
            private List<SalesDetail> partField;
            /// <summary>
            /// TaxItf entries for this line. They are kept in a list separate from taxListField,
            /// which holds TaxSale entries, and the two are not kept in sync.
            /// </summary>
            private List<TaxItf> itemTaxField;

            /// <summary>
            /// A fixed-length string array: adding a serial means assigning a new array, and
            /// assigning shares the array rather than copying it.
            /// </summary>
            private String[] detSeriField;

            /// <summary>
            /// idServerField and serverNameField are independent strings; setting one leaves the
            /// other unchanged.
            /// </summary>
            private String idServerField;

            private String serverNameField;



            private List<TaxSale> taxListField;

            /// <summary>
            /// Int32 with default 0; any value is accepted.
            /// </summary>
            private Int32 ogTableField;

            /// <summary>
            /// DiscountExist entries for this line; null until a list is assigned.
            /// </summary>
            private List<DiscountExist> discountExistField;



            public Int32 isServ
            {
                get
                {
                    return this.isServField;
                }
                set
                {
                    this.isServField = value;
                }
            }

            public String id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }

            public String key
            {
                get
                {
                    return this.keyField;
                }
                set
                {
                    this.keyField = value;
                }
            }

            public Int32 isUnit
            {
                get
                {
                    return this.isUnitField;
                }
                set
                {
                    this.isUnitField = value;
                }
            }

            /// <summary>
            /// Returns the decimal as stored; no rounding is applied on set or get, so 2.345m reads
            /// back as 2.345m.
            /// </summary>
            public Decimal qty
            {
                get
                {
                    return this.qtyField;
                }
                set
                {
                    this.qtyField = value;
                }
            }

            public Decimal qtyBo
            {
                get
                {
                    return this.qtyBoField;
                }
                set
                {
                    this.qtyBoField = value;
                }
            }

            public Decimal oQty
            {
                get
                {
                    return this.oQtyField;
                }
                set
                {
                    this.oQtyField = value;
                }
            }

            public Decimal qtySa
            {
                get
                {
                    return this.qtySaField;
                }
                set
                {
                    this.qtySaField = value;
                }
            }

            public Decimal qtyLot
            {
                get
                {
                    return this.qtyLotField;
                }
                set
                {
                    this.qtyLotField = value;
                }
            }

            public Decimal qtyCtrl
            {
                get
                {
                    return this.qtyCtrlField;
                }
                set
                {
                    this.qtyCtrlField = value;
                }
            }

            public Decimal exist
            {
                get
                {
                    return this.existField;
                }
                set
                {
                    this.existField = value;
                }
            }

            public Decimal priceDoc
            {
                get
                {
                    return this.priceDocField;
                }
                set
                {
                    this.priceDocField = value;
                }
            }

            public Decimal priceO
            {
                get
                {
                    return this.priceOField;
                }
                set
                {
                    this.priceOField = value;
                }
            }

            public Decimal discount
            {
                get
                {
                    return this.discountField;
                }
                set
                {
                    this.discountField = value;
                }
            }

            public Decimal priceCurrency
            {
                get
                {
                    return this.priceCurrencyField;
                }
                set
                {
                    this.priceCurrencyField = value;
                }
            }

            public String storageId
            {
                get
                {
                    return this.storageIdField;
                }
                set
                {
                    this.storageIdField = value;
                }
            }

            public String storageName
            {
                get
                {
                    return this.storageNameField;
                }
                set
                {
                    this.storageNameField = value;
                }
            }
            public String name
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }

            public String descrip2
            {
                get
                {
                    return this.descrip2Field;
                }
                set
                {
                    this.descrip2Field = value;
                }
            }

            public String descrip3
            {
                get
                {
                    return this.descrip3Field;
                }
                set
                {
                    this.descrip3Field = value;
                }
            }

            public String descrip4
            {
                get
                {
                    return this.descrip4Field;
                }
                set
                {
                    this.descrip4Field = value;
                }
            }

            public String descrip5
            {
                get
                {
                    return this.descrip5Field;
                }
                set
                {
                    this.descrip5Field = value;
                }
            }

            public String descrip6
            {
                get
                {
                    return this.descrip6Field;
                }
                set
                {
                    this.descrip6Field = value;
                }
            }

            public String descrip7
            {
                get
                {
                    return this.descrip7Field;
                }
                set
                {
                    this.descrip7Field = value;
                }
            }

            public String descrip8
            {
                get
                {
                    return this.descrip8Field;
                }
                set
                {
                    this.descrip8Field = value;
                }
            }

            public String descrip9
            {
                get
                {
                    return this.descrip9Field;
                }
                set
                {
                    this.descrip9Field = value;
                }
            }

            public String descrip10
            {
                get
                {
                    return this.descrip10Field;
                }
                set
                {
                    this.descrip10Field = value;
                }
            }

            public Int32 isLot
            {
                get
                {
                    return this.isLotField;
                }
                set
                {
                    this.isLotField = value;
                }
            }

            public Int32 ulNumber
            {
                get
                {
                    return this.ulNumberField;
                }
                set
                {
                    this.ulNumberField = value;
                }
            }

            public String lotNumber
            {
                get
                {
                    return this.lotNumberField;
                }
                set
                {
                    this.lotNumberField = value;
                }
            }

            public Int32 isSer
            {
                get
                {
                    return this.isSerField;
                }
                set
                {
                    this.isSerField = value;
                }
            }

            public Int32 isComp
            {
                get
                {
                    return this.isCompField;
                }
                set
                {
                    this.isCompField = value;
                }
            }

            public Int32 oLine
            {
                get
                {
                    return this.oLineField;
                }
                set
                {
                    this.oLineField = value;
                }
            }

            public Int32 oLineC
            {
                get
                {
                    return this.oLineCField;
                }
                set
                {
                    this.oLineCField = value;
                }
            }

            public String oNumber
            {
                get
                {
                    return this.oNumberField;
                }
                set
                {
                    this.oNumberField = value;
                }
            }

            public String oType
            {
                get
                {
                    return this.oTypeField;
                }
                set
                {
                    this.oTypeField = value;
                }
            }

            public Int32 typePvp
            {
                get
                {
                    return this.typePvpField;
                }
                set
                {
                    this.typePvpField = value;
                }
            }

            /// <summary>
            /// Nothing here prevents a line from being placed inside its own part list, so a
            /// recursive walk over part relies on callers building a tree.
            /// </summary>
            public List<SalesDetail> part
            {
                get
                {
                    return this.partField;
                }
                set
                {
                    this.partField = value;
                }
            }

            public List<TaxItf> itemTax
            {
                get
                {
                    return this.itemTaxField;
                }
                set
                {
                    this.itemTaxField = value;
                }
            }

            /// <summary>
            /// Returns the same array instance each time, so writing detSeri[0] = s changes the
            /// stored serial directly.
            /// </summary>
            public String[] detSeri
            {
                get
                {
                    return this.detSeriField;
                }
                set
                {
                    this.detSeriField = value;
                }
            }
            public String idServer
            {
                get
                {
                    return this.idServerField;
                }
                set
                {
                    this.idServerField = value;
                }
            }

            public String serverName
            {
                get
                {
                    return this.serverNameField;
                }
                set
                {
                    this.serverNameField = value;
                }
            }
 
            /// <summary>
            /// Holds TaxSale objects, each carrying amount, taxable and taxAmount for one tax; null
            /// until assigned.
            /// </summary>
            public List<TaxSale> taxList
            {
                get
                {
                    return this.taxListField;
                }
                set
                {
                    this.taxListField = value;
                }
            }
            public Int32 ogTable
            {
                get
                {
                    return this.ogTableField;
                }
                set
                {
                    this.ogTableField = value;
                }
            }

            public List<DiscountExist> discountExist
            {
                get
                {
                    return this.discountExistField;
                }
                set
                {
                    this.discountExistField = value;
                }
            }

        }


        /// <summary>
        /// One entry in a line's discountExist list: two strings for item and master item, three
        /// int values and a decimal quantity.
        /// </summary>
        public class DiscountExist
        {

            /// <summary>
            /// itemField and itemMasterField are separate strings; nothing links them or checks
            /// that both are set.
            /// </summary>
            private string itemField;
            private string itemMasterField;

            /// <summary>
            /// itemTypeField, isPackageField and isExistField are plain int values with no range
            /// limits.
            /// </summary>
            private int itemTypeField;

            private int isPackageField;
            /// <summary>
            /// Decimal quantity, zero by default and unrelated to the owning line's qty.
            /// </summary>
            private decimal qtyField;

            private int isExistField;


            public string item
            {
                get
                {
                    return this.itemField;
                }
                set
                {
                    this.itemField = value;
                }
            }

            public string itemMaster
            {
                get
                {
                    return this.itemMasterField;
                }
                set
                {
                    this.itemMasterField = value;
                }
            }

            public int itemType
            {
                get
                {
                    return this.itemTypeField;
                }
                set
                {
                    this.itemTypeField = value;
                }
            }

            public int isPackage
            {
                get
                {
                    return this.isPackageField;
                }
                set
                {
                    this.isPackageField = value;
                }
            }

            public int isExist
            {
                get
                {
                    return this.isExistField;
                }
                set
                {
                    this.isExistField = value;
                }
            }

            public decimal qty
            {
                get
                {
                    return this.qtyField;
                }
                set
                {
                    this.qtyField = value;
                }
            }

        }

        /// <summary>
        /// An offer with a code, a name and a list of IteOffert rows in detail; the list starts
        /// null.
        /// </summary>
        public class Offer
        {

            private string codOfferField;

            private string nameField;

            /// <summary>
            /// Rows of the offer, shared by reference with whatever list is assigned.
            /// </summary>
            private List<IteOffert> detailField;
            public string codOffer
            {
                get
                {
                    return this.codOfferField;
                }
                set
                {
                    this.codOfferField = value;
                }
            }

            public string name
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }

            public List<IteOffert> detail
            {
                get
                {
                    return this.detailField;
                }
                set
                {
                    this.detailField = value;
                }
            }
        }
        /// <summary>
        /// One row of an Offer: an id string, an int meassure and four decimals. since and until
        /// are stored without any check that since is not greater than until.
        /// </summary>
        public class IteOffert 
        {

            private string idField;

            /// <summary>
            /// meassureField is an int; any value passes through the setter.
            /// </summary>
            private int meassureField;

            /// <summary>
            /// amountField and comissionField are independent decimals; nothing here computes one
            /// from the other.
            /// </summary>
            private decimal amountField;

            private decimal comissionField;

            /// <summary>
            /// sinceField and untilField default to 0, so a row built without setting them has both
            /// bounds equal to zero.
            /// </summary>
            private decimal sinceField;

            private decimal untilField;

            public string id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }

            public int meassure
            {
                get
                {
                    return this.meassureField;
                }
                set
                {
                    this.meassureField = value;
                }
            }

            public decimal amount
            {
                get
                {
                    return this.amountField;
                }
                set
                {
                    this.amountField = value;
                }
            }

            public decimal comission
            {
                get
                {
                    return this.comissionField;
                }
                set
                {
                    this.comissionField = value;
                }
            }

            public decimal since
            {
                get
                {
                    return this.sinceField;
                }
                set
                {
                    this.sinceField = value;
                }
            }

            public decimal until
            {
                get
                {
                    return this.untilField;
                }
                set
                {
                    this.untilField = value;
                }
            }
        }

        /// <summary>
        /// An agreement header with string id, name, auth and respons, four int settings, a decimal
        /// clientAmountBuyed and a list of AgreementDetail rows in detail.
        /// </summary>
        public class Agreement
        {

            private string idField;

            private string nameField;

            private string authField;

            private string responsField;

            /// <summary>
            /// frequencyField is an int here, while AgreementDetail.frequency is a string, so
            /// copying between them needs an explicit conversion such as ToString or int.Parse.
            /// </summary>
            private int frequencyField;

            /// <summary>
            /// isFixedField, cnvTypeField and isBaseField are ints with no limits; cnvType also
            /// exists on each AgreementDetail, and the two are not synchronized.
            /// </summary>
            private int isFixedField;

            private int cnvTypeField;

            private int isBaseField;

            /// <summary>
            /// Decimal, zero by default; callers set it, and it is not computed from the detail
            /// rows.
            /// </summary>
            private decimal clientAmountBuyedField;

            /// <summary>
            /// Rows of the agreement; null until assigned.
            /// </summary>
            private List<AgreementDetail> detailField;
            public string id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }

            public string name
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }

            public string auth
            {
                get
                {
                    return this.authField;
                }
                set
                {
                    this.authField = value;
                }
            }

            public string respons
            {
                get
                {
                    return this.responsField;
                }
                set
                {
                    this.responsField = value;
                }
            }

            public int frequency
            {
                get
                {
                    return this.frequencyField;
                }
                set
                {
                    this.frequencyField = value;
                }
            }

            public int isFixed
            {
                get
                {
                    return this.isFixedField;
                }
                set
                {
                    this.isFixedField = value;
                }
            }

            public int cnvType
            {
                get
                {
                    return this.cnvTypeField;
                }
                set
                {
                    this.cnvTypeField = value;
                }
            }

            public int isBase
            {
                get
                {
                    return this.isBaseField;
                }
                set
                {
                    this.isBaseField = value;
                }
            }

            public decimal clientAmountBuyed
            {
                get
                {
                    return this.clientAmountBuyedField;
                }
                set
                {
                    this.clientAmountBuyedField = value;
                }
            }

            public List<AgreementDetail> detail
            {
                get
                {
                    return this.detailField;
                }
                set
                {
                    this.detailField = value;
                }
            }
        }

        /// <summary>
        /// One row of an Agreement. Unlike Agreement.id, its id is an int, so the two cannot be
        /// compared without a conversion.
        /// </summary>
        public class AgreementDetail
        {

            private int idField;

            private string itemField;

            private int cnvTypeField;

            /// <summary>
            /// pvpTypeField is an int, like SalesDetail.typePvp, but no code here links the two.
            /// </summary>
            private int pvpTypeField;

            private string frequencyField;

            private int measureField;

            /// <summary>
            /// amountField and amountMaxField are independent; nothing keeps amount at or below
            /// amountMax, so amount 50 with amountMax 20 is stored as given.
            /// </summary>
            private decimal amountField;

            private decimal amountMaxField;

            /// <summary>
            /// Spelled commission here and comission in IteOffert; code that maps one row type to
            /// the other must use each name as it stands.
            /// </summary>
            private decimal commissionField;

            /// <summary>
            /// sinceField and untilField are decimals with default 0 and no ordering check between
            /// them.
            /// </summary>
            private decimal sinceField;

            private decimal untilField;

            public int id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }

            public string item
            {
                get
                {
                    return this.itemField;
                }
                set
                {
                    this.itemField = value;
                }
            }

            public int cnvType
            {
                get
                {
                    return this.cnvTypeField;
                }
                set
                {
                    this.cnvTypeField = value;
                }
            }

            public int pvpType
            {
                get
                {
                    return this.pvpTypeField;
                }
                set
                {
                    this.pvpTypeField = value;
                }
            }

            public string frequency
            {
                get
                {
                    return this.frequencyField;
                }
                set
                {
                    this.frequencyField = value;
                }
            }

            public int measure
            {
                get
                {
                    return this.measureField;
                }
                set
                {
                    this.measureField = value;
                }
            }

            public decimal amount
            {
                get
                {
                    return this.amountField;
                }
                set
                {
                    this.amountField = value;
                }
            }

            public decimal amountMax
            {
                get
                {
                    return this.amountMaxField;
                }
                set
                {
                    this.amountMaxField = value;
                }
            }

            public decimal commission
            {
                get
                {
                    return this.commissionField;
                }
                set
                {
                    this.commissionField = value;
                }
            }

            public decimal since
            {
                get
                {
                    return this.sinceField;
                }
                set
                {
                    this.sinceField = value;
                }
            }

            public decimal until
            {
                get
                {
                    return this.untilField;
                }
                set
                {
                    this.untilField = value;
                }
            }
        }

        /// <summary>
        /// A per-tax amount record with an item id, a tax id and three decimals;
        /// SalesDetail.taxList holds these.
        /// </summary>
        public class TaxSale
        {

            /// <summary>
            /// Named iditem here, while TaxItf and TTaxItf use itemId for their item string.
            /// </summary>
            private string iditemField;

            private string taxsIdField;

            /// <summary>
            /// amountField, taxAmountField and taxableField are stored separately; no code here
            /// derives taxAmount from taxable, so whatever values are set are kept together as
            /// given.
            /// </summary>
            private decimal amountField;

            private decimal taxAmountField;

            private decimal taxableField;

            public string iditem
            {
                get
                {
                    return this.iditemField;
                }
                set
                {
                    this.iditemField = value;
                }
            }

            public string taxsId
            {
                get
                {
                    return this.taxsIdField;
                }
                set
                {
                    this.taxsIdField = value;
                }
            }

            public decimal amount
            {
                get
                {
                    return this.amountField;
                }
                set
                {
                    this.amountField = value;
                }
            }

            public decimal taxAmount
            {
                get
                {
                    return this.taxAmountField;
                }
                set
                {
                    this.taxAmountField = value;
                }
            }

            public decimal taxable
            {
                get
                {
                    return this.taxableField;
                }
                set
                {
                    this.taxableField = value;
                }
            }
        }

        /// <summary>
        /// A tax entry with an item id, a tax id, a decimal amount and three int values;
        /// SalesDetail.itemTax holds these.
        /// </summary>
        public class TaxItf
        {

            private string itemIdField;

            private string taxsIdField;

            private decimal amountField;

            /// <summary>
            /// oLineField refers to a line number by value only; nothing here checks that it
            /// matches any SalesDetail.oLine.
            /// </summary>
            private int oLineField;

            /// <summary>
            /// isPercentField is an int here but a decimal in DetItPag. Moving a value from there
            /// to here needs a cast from decimal to int, which drops any fraction: (int)1.9m is 1.
            /// </summary>
            private int isPercentField;

            /// <summary>
            /// taxTypeField is an int, zero by default, with no range limit.
            /// </summary>
            private int taxTypeField;
            public string itemId
            {
                get
                {
                    return this.itemIdField;
                }
                set
                {
                    this.itemIdField = value;
                }
            }

            public string taxsId
            {
                get
                {
                    return this.taxsIdField;
                }
                set
                {
                    this.taxsIdField = value;
                }
            }

            public decimal amount
            {
                get
                {
                    return this.amountField;
                }
                set
                {
                    this.amountField = value;
                }
            }

            public int oLine
            {
                get
                {
                    return this.oLineField;
                }
                set
                {
                    this.oLineField = value;
                }
            }

            public int isPercent
            {
                get
                {
                    return this.isPercentField;
                }
                set
                {
                    this.isPercentField = value;
                }
            }

            public int taxType
            {
                get
                {
                    return this.taxTypeField;
                }
                set
                {
                    this.taxTypeField = value;
                }
            }
        }

        /// <summary>
        /// Has the same members as TaxSale, except that the item string is named itemId. None of
        /// the types here has a TTaxItf member, and values have to be copied field by field between
        /// the two types.
        /// </summary>
        public class TTaxItf
        {

            private string itemIdField;

            private string taxsIdField;

            /// <summary>
            /// amountField, taxableField and taxAmountField are independent decimals, each zero
            /// until set.
            /// </summary>
            private decimal amountField;

            private decimal taxableField;

            private decimal taxAmountField;

            public string itemId
            {
                get
                {
                    return this.itemIdField;
                }
                set
                {
                    this.itemIdField = value;
                }
            }

            public string taxsId
            {
                get
                {
                    return this.taxsIdField;
                }
                set
                {
                    this.taxsIdField = value;
                }
            }

            public decimal amount
            {
                get
                {
                    return this.amountField;
                }
                set
                {
                    this.amountField = value;
                }
            }

            public decimal taxable
            {
                get
                {
                    return this.taxableField;
                }
                set
                {
                    this.taxableField = value;
                }
            }

            public decimal taxAmount
            {
                get
                {
                    return this.taxAmountField;
                }
                set
                {
                    this.taxAmountField = value;
                }
            }
        }
        /// <summary>
        /// One payment entry of a sale, held in Sales.detItPag. It mixes decimals for amounts,
        /// strings for references, an int currency id, a bool and a DateTime; only codTaxsField has
        /// an initializer.
        /// </summary>
        public class DetItPag
        {

            /// <summary>
            /// payTypeField is an int, zero by default; any value is accepted.
            /// </summary>
            private int payTypeField;

            private string idField;

            private string nameField;

            /// <summary>
            /// amountField and amountOField are separate; nothing here converts one into the other
            /// through FactorField.
            /// </summary>
            private decimal amountField;

            private decimal amountOField;

            /// <summary>
            /// tipField, taxField and retenTField are independent decimals that default to zero;
            /// none is added into amount here.
            /// </summary>
            private decimal tipField;
            private decimal taxField;
            private decimal retenTField;
            /// <summary>
            /// name1Field and accountField are free strings, null until set.
            /// </summary>
            private string name1Field;
            private string accountField;

            /// <summary>
            /// lotNumberField, affiliateField and terminalField are text, so leading zeros in
            /// values like "0007" survive.
            /// </summary>
            private string lotNumberField;

            private string affiliateField;

            private string terminalField;

            /// <summary>
            /// DateTime defaults to DateTime.MinValue, so a payment whose dateE was never set reads
            /// back that minimum value, not the current time.
            /// </summary>
            private DateTime dateEField;

            private string approvedField;

            /// <summary>
            /// referField backs the property named refere; the field name and the property name
            /// differ.
            /// </summary>
            private string referField;

            private string traceField;

            /// <summary>
            /// IdCurrencyField is an int, zero by default, with no lookup against any currency list
            /// here.
            /// </summary>
            private int IdCurrencyField;

            /// <summary>
            /// Cash is a bool, false by default, and is not tied to CashReceived; a payment can
            /// hold CashReceived above zero while Cash is false.
            /// </summary>
            private bool CashField;

            private decimal CashReceivedField;

            /// <summary>
            /// FactorField defaults to 0. A caller dividing by an unset Factor gets
            /// DivideByZeroException, because decimal division by zero throws rather than giving
            /// infinity.
            /// </summary>
            private decimal FactorField;

            /// <summary>
            /// The only field in the file with an initializer: it starts as an empty string rather
            /// than null, so string methods called on an unset codTaxs do not throw; assigning null
            /// still stores null.
            /// </summary>
            private string codTaxsField = "";

            /// <summary>
            /// Decimal, zero by default; nothing here computes it from amount or isPercent.
            /// </summary>
            private decimal taxAmountField;

   
            /// <summary>
            /// Decimal here, unlike the int isPercent on TaxItf, so values such as 0.5 can be
            /// stored.
            /// </summary>
            private decimal isPercentField;

            public int payType
            {
                get
                {
                    return this.payTypeField;
                }
                set
                {
                    this.payTypeField = value;
                }
            }

            public string id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }

            public string name
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }

            public decimal amount
            {
                get
                {
                    return this.amountField;
                }
                set
                {
                    this.amountField = value;
                }
            }

            public decimal amountO
            {
                get
                {
                    return this.amountOField;
                }
                set
                {
                    this.amountOField = value;
                }
            }

            public decimal tip
            {
                get
                {
                    return this.tipField;
                }
                set
                {
                    this.tipField = value;
                }
            }

            public decimal tax
            {
                get
                {
                    return this.taxField;
                }
                set
                {
                    this.taxField = value;
                }
            }
            public decimal retenT
            {
                get
                {
                    return this.retenTField;
                }
                set
                {
                    this.retenTField = value;
                }
            }

            public string name1
            {
                get
                {
                    return this.name1Field;
                }
                set
                {
                    this.name1Field = value;
                }
            }

            public string account
            {
                get
                {
                    return this.accountField;
                }
                set
                {
                    this.accountField = value;
                }
            }
 
            public string lotNumber
            {
                get
                {
                    return this.lotNumberField;
                }
                set
                {
                    this.lotNumberField = value;
                }
            }

            public string affiliate
            {
                get
                {
                    return this.affiliateField;
                }
                set
                {
                    this.affiliateField = value;
                }
            }

            public string terminal
            {
                get
                {
                    return this.terminalField;
                }
                set
                {
                    this.terminalField = value;
                }
            }

            public DateTime dateE
            {
                get
                {
                    return this.dateEField;
                }
                set
                {
                    this.dateEField = value;
                }
            }

            public string approved
            {
                get
                {
                    return this.approvedField;
                }
                set
                {
                    this.approvedField = value;
                }
            }

            public string refere
            {
                get
                {
                    return this.referField;
                }
                set
                {
                    this.referField = value;
                }
            }

            public string trace
            {
                get
                {
                    return this.traceField;
                }
                set
                {
                    this.traceField = value;
                }
            }

            public int IdCurrency
            {
                get
                {
                    return this.IdCurrencyField;
                }
                set
                {
                    this.IdCurrencyField = value;
                }
            }

            public bool Cash
            {
                get
                {
                    return this.CashField;
                }
                set
                {
                    this.CashField = value;
                }
            }

            public decimal CashReceived
            {
                get
                {
                    return this.CashReceivedField;
                }
                set
                {
                    this.CashReceivedField = value;
                }
            }

            public decimal Factor
            {
                get
                {
                    return this.FactorField;
                }
                set
                {
                    this.FactorField = value;
                }
            }

            public string codTaxs
            {
                get
                {
                    return this.codTaxsField;
                }
                set
                {
                    this.codTaxsField = value;
                }
            }

            public decimal taxAmount
            {
                get
                {
                    return this.taxAmountField;
                }
                set
                {
                    this.taxAmountField = value;
                }
            }

            public decimal isPercent
            {
                get
                {
                    return this.isPercentField;
                }
                set
                {
                    this.isPercentField = value;
                }
            }
        }

        /// <summary>
        /// A serial-number record with two int line numbers, serial and status strings, an item id,
        /// a decimal ubicId and a short isConsig; none of the types here holds it in a member.
        /// </summary>
        public class DetSerial
        {

            private int lineNumberField;

            private int lineNumberCField;

            private string serialNumberField;

            private string statusField;

            private string itemIdField;

            /// <summary>
            /// ubicIdField is a decimal, so fractional values are accepted.
            /// </summary>
            private decimal ubicIdField;

            /// <summary>
            /// isConsigField is a short, so it holds -32768 to 32767. Assigning an int needs an
            /// explicit cast, which in an unchecked context wraps values outside that range:
            /// (short)40000 becomes -25536.
            /// </summary>
            private short isConsigField;
            public int lineNumber
            {
                get
                {
                    return this.lineNumberField;
                }
                set
                {
                    this.lineNumberField = value;
                }
            }

            public int lineNumberC
            {
                get
                {
                    return this.lineNumberCField;
                }
                set
                {
                    this.lineNumberCField = value;
                }
            }

            public string serialNumber
            {
                get
                {
                    return this.serialNumberField;
                }
                set
                {
                    this.serialNumberField = value;
                }
            }

            public string status
            {
                get
                {
                    return this.statusField;
                }
                set
                {
                    this.statusField = value;
                }
            }

            public string itemId
            {
                get
                {
                    return this.itemIdField;
                }
                set
                {
                    this.itemIdField = value;
                }
            }

            public decimal ubicId
            {
                get
                {
                    return this.ubicIdField;
                }
                set
                {
                    this.ubicIdField = value;
                }
            }

            public short isConsig
            {
                get
                {
                    return this.isConsigField;
                }
                set
                {
                    this.isConsigField = value;
                }
            }
        }

        /// <summary>
        /// Lot data with string id, idLot, quantity, quantityU and expirationDate, plus six float
        /// prices; none of the types here holds it in a member.
        /// </summary>
        public class DetLote
        {

            private string idField;

            private string idLotField;

            /// <summary>
            /// quantityField and quantityUField are strings, so arithmetic on them needs parsing
            /// first, and that parsing depends on the culture's decimal separator.
            /// </summary>
            private string quantityField;

            private string quantityUField;

            /// <summary>
            /// A string, not a DateTime; its format is whatever the caller assigns.
            /// </summary>
            private string expirationDateField;

            /// <summary>
            /// The prices use float, which holds about seven significant digits, so a price of
            /// 12345.678 is stored as a nearby binary value rather than exactly, unlike the decimal
            /// prices in SalesDetail.
            /// </summary>
            private float price1Field;

            private float price2Field;

            private float price3Field;

            /// <summary>
            /// priceU1Field to priceU3Field run parallel to price1Field to price3Field; nothing
            /// here derives one set from the other.
            /// </summary>
            private float priceU1Field;

            private float priceU2Field;

            private float priceU3Field;
            public string id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }

            public string idLot
            {
                get
                {
                    return this.idLotField;
                }
                set
                {
                    this.idLotField = value;
                }
            }

            public string quantity
            {
                get
                {
                    return this.quantityField;
                }
                set
                {
                    this.quantityField = value;
                }
            }

            public string quantityU
            {
                get
                {
                    return this.quantityUField;
                }
                set
                {
                    this.quantityUField = value;
                }
            }

            public string expirationDate
            {
                get
                {
                    return this.expirationDateField;
                }
                set
                {
                    this.expirationDateField = value;
                }
            }

            public float price1
            {
                get
                {
                    return this.price1Field;
                }
                set
                {
                    this.price1Field = value;
                }
            }

            public float price2
            {
                get
                {
                    return this.price2Field;
                }
                set
                {
                    this.price2Field = value;
                }
            }

            public float price3
            {
                get
                {
                    return this.price3Field;
                }
                set
                {
                    this.price3Field = value;
                }
            }

            public float priceU1
            {
                get
                {
                    return this.priceU1Field;
                }
                set
                {
                    this.priceU1Field = value;
                }
            }

            public float priceU2
            {
                get
                {
                    return this.priceU2Field;
                }
                set
                {
                    this.priceU2Field = value;
                }
            }

            public float priceU3
            {
                get
                {
                    return this.priceU3Field;
                }
                set
                {
                    this.priceU3Field = value;
                }
            }
        }

        /// <summary>
        /// Wraps a single serial string. SalesDetail.detSeri stores serials as a plain string array
        /// instead, so moving between the two means reading each serial property.
        /// </summary>
        public class DetSeri
        {

            private string serialField;

            public string serial
            {
                get
                {
                    return this.serialField;
                }
                set
                {
                    this.serialField = value;
                }
            }
        }

        /// <summary>
        /// Bundles a GarnoVio.Spooler.DTO.SAFACT object with three strings: conex, message and
        /// numeroD.
        /// </summary>
        public class FactModel
        {

            /// <summary>
            /// Holds the SAFACT reference as given, so changes made to that object through another
            /// reference are visible here.
            /// </summary>
            private GarnoVio.Spooler.DTO.SAFACT safactField;

            private string conexField;

            /// <summary>
            /// messageField and numeroDField are plain strings, null until set.
            /// </summary>
            private string messageField;

            private string numeroDField;

            public GarnoVio.Spooler.DTO.SAFACT safact
            {
                get
                {
                    return this.safactField;
                }
                set
                {
                    this.safactField = value;
                }
            }

            public string conex
            {
                get
                {
                    return this.conexField;
                }
                set
                {
                    this.conexField = value;
                }
            }

            public string message
            {
                get
                {
                    return this.messageField;
                }
                set
                {
                    this.messageField = value;
                }
            }

            public string numeroD
            {
                get
                {
                    return this.numeroDField;
                }
                set
                {
                    this.numeroDField = value;
                }
            }
        }
        /// <summary>
        /// A lot entry whose three values, lotNumber, ulNumber and qty, are all strings, unlike
        /// SalesDetail, where ulNumber is an Int32 and qty a decimal; values must be parsed to move
        /// between them.
        /// </summary>
        public class DetLoteV2
        {

            private string lotNumberField;

            private string ulNumberField;

            private string qtyField;

            public string lotNumber
            {
                get
                {
                    return this.lotNumberField;
                }
                set
                {
                    this.lotNumberField = value;
                }
            }

            public string ulNumber
            {
                get
                {
                    return this.ulNumberField;
                }
                set
                {
                    this.ulNumberField = value;
                }
            }

            public string qty
            {
                get
                {
                    return this.qtyField;
                }
                set
                {
                    this.qtyField = value;
                }
            }
        }
        /// <summary>
        /// One advance payment in Sales.advancePaymentList: an int id and a decimal amount, both
        /// zero until set.
        /// </summary>
        public class DetAdvacenment
        {

            /// <summary>
            /// An int id, so the default 0 cannot be told apart from an id that really is 0.
            /// </summary>
            private int idField;

            /// <summary>
            /// Decimal amount with no sign check, so a negative entry is stored as given.
            /// </summary>
            private decimal amountField;

            public int id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }

            public decimal amount
            {
                get
                {
                    return this.amountField;
                }
                set
                {
                    this.amountField = value;
                }
            }
        }
    }
}
