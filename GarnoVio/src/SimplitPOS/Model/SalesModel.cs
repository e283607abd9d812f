/*
 * Defines the data shapes that carry a point-of-sale sale. Sales is the header and owns lists of
 * lines (SalesDetail), sale taxes (TaxSale), payments (DetItPag), advances, account documents and
 * documents to load. Around it sit small records for serials, lots, discounts, printing,
 * reprinting and fiscal counters. The types hold no logic beyond a few initial values, so the code
 * that fills them must keep related members consistent. A line can nest further lines through part
 * and itemFormula, so a sale forms a tree rooted at Sales. SalesDetail and DiscountExist take some
 * defaults from sProfile.keyToInt each time an instance is created.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using static GarnoVio.Project.Model.TCxc_Model;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Acts only as an outer scope for the nested types, which code names as SalesModel.Sales,
    /// SalesModel.DetItPag and so on. The empty constructor gives an instance no state of its own.
    /// </summary>
    public class SalesModel
    {
        public SalesModel()
        {
        }

        /// <summary>
        /// Header of one sale. Totals are stored members rather than computed ones, so nothing here
        /// ties amount, taxAmount, discounts and totalAmount together, and a writer must set them
        /// as a consistent set. No collection member is initialized, so every list stays null until
        /// assigned and readers must check before iterating.
        /// </summary>
        public class Sales
        {
            /// <summary>
            /// Declared internal, so code outside this assembly cannot set or read it, and
            /// serializers that handle only public members pass over it.
            /// </summary>
            internal string NewKey { get; set; }
            public int isRetry { get; set; }
            public string retryId { get; set; }
            public string retrySaleType { get; set; }
            /// <summary>
            /// codTable, nameTable, currencyAmount, commandObservation and controlNumber start as
            /// empty strings rather than null, so a fresh instance can be concatenated or compared
            /// without a null check.
            /// </summary>
            public string codTable { get; set; } = "";
            public string nameTable { get; set; } = "";
            /// <summary>
            /// A public field rather than a property, starting at 1 instead of the default 0. Tools
            /// that bind or serialize only properties leave a field at its initial value.
            /// </summary>
            public decimal factor = 1;
            public int printerForm { get; set; }
            public int printerType { get; set; }
            public string spAddress { get; set; }
            public string lotSitef { get; set; }
            public string lotVpos { get; set; }
            public int isOffline { get; set; }
            public int isSync { get; set; }
            public string formatName { get; set; }
            public string printerName { get; set; }
            public string copy { get; set; }
            public string note1 { get; set; }
            public string note2 { get; set; }
            public string note3 { get; set; }
            public string note4 { get; set; }
            public string note5 { get; set; }
            public string note6 { get; set; }
            public string note7 { get; set; }
            public string note8 { get; set; }
            public string note9 { get; set; }
            public string note10 { get; set; }
            public int idTable { get; set; }
            public string numberD { get; set; }
            public string sheetNumber { get; set; }
            public int isCorrelSer { get; set; }
            public string nomenCountry { get; set; }
            public int clientTypeDR { get; set; }
            public string salesType { get; set; }
            public string bOffice { get; set; }
            public string userId { get; set; }
            public string userName { get; set; }
            public string stageId { get; set; }
            public string clientId { get; set; }
            public string clientName { get; set; }
            public string id3 { get; set; }
            public string clientAddress1 { get; set; }
            public string clientAddress2 { get; set; }
            public string clientAddress3 { get; set; }
            public string clientPhone { get; set; }
            public string clientEmail { get; set; }
            public int clientType { get; set; }
            public string sellerId { get; set; }
            public string sellerName { get; set; }
            public string storageId { get; set; }
            public string operationId { get; set; }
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
            public decimal cancelA { get; set; }

            public string invoiceNumber { get; set; }
            public string invoiceType { get; set; }
            public string itemList { get; set; }
            public decimal counted { get; set; }
            public decimal credit { get; set; }
            /// <summary>
            /// Non-nullable dates such as expDate, dateE, saleDate, dueDate and cobrDate hold
            /// DateTime.MinValue when never assigned. DateFrom is nullable and stays null instead,
            /// so the two kinds need different "not set" checks.
            /// </summary>
            public DateTime expDate { get; set; }
            public decimal cashBack { get; set; }
            public List<SalesDetail> saleDetail { get; set; }
            public List<TaxSale> saleTax { get; set; }
            /// <summary>
            /// detItPag and detItPagO are two independent lists of the same payment type. Filling
            /// one does not fill the other.
            /// </summary>
            public List<DetItPag> detItPag { get; set; }
            public List<DetItPag> detItPagO { get; set; }
            /// <summary>
            /// Each entry pairs a document type with a document number. The list is null until
            /// assigned, like the other collections here.
            /// </summary>
            public List<TTaSpFac> loadDocument { get; set; }
            public string uniqueSpId { get; set; }
            public string numZ { get; set; }
            public string numP { get; set; }
            public string numF { get; set; }
            public int turnId { get; set; }
            public int correlCountry { get; set; }
            public DateTime dateE { get; set; }
            public string currencyAmount { get; set; } = "";
            public bool useDispatch { get; set; }
            public bool isCommand { get; set; }
            /// <summary>
            /// Each entry of this list carries an id, an amount and the receipt id idRec.
            /// </summary>
            public List<DetAdvacenment> advancePaymentList { get; set; }
            /// <summary>
            /// freight, advPayAmountRefound and isCheckDocs are public fields, not properties, and
            /// default to 0 and false. Tools that bind or serialize only properties leave them at
            /// those defaults.
            /// </summary>
            public decimal freight;
            public bool isCorrPV { get; set; }
            public string commandObservation { get; set; } = "";
            public string controlNumber { get; set; } = "";
            public bool isCxcOnNe { get; set; }
            public decimal advPayAmountRefound;
            public bool isCheckDocs;
            public List<CxcDoc> cxcDocs { get; set; }
            // Members the sales jobs (close of day, ERP adapters, spooler) read and write on a sale.
            public bool _ValidateIsSync { get; set; }
            public bool _statusemitdocument { get; set; }
            public bool _withvoucherreprint { get; set; }
            public decimal taxableamount { get; set; }
            public decimal exemptamount { get; set; }
            public decimal taxamount { get; set; }
            public decimal totalamount { get; set; }
            public decimal impTaxBase { get; set; }
            public decimal impExe { get; set; }
            public decimal imptotal { get; set; }
            public decimal grandtotal { get; set; }
            public string rif { get; set; }
            public string deviceSerial { get; set; }
            public string numSap { get; set; }
            public string docCan { get; set; }
            /// <summary>
            /// saleDetail, salesDetail, salesItem and detail are four separate lists of
            /// SalesDetail. Setting one leaves the others null, so a reader must use the list its
            /// writer filled.
            /// </summary>
            public List<SalesDetail> salesDetail { get; set; }
            public List<SalesDetail> salesItem { get; set; }
            public List<SalesDetail> detail { get; set; }
            /// <summary>
            /// salesPayment, lstPayment and payments are further independent payment lists next to
            /// detItPag and detItPagO. Five lists can therefore each hold a different set of
            /// DetItPag entries for the same sale.
            /// </summary>
            public List<DetItPag> salesPayment { get; set; }
            public List<DetItPag> lstPayment { get; set; }
            public List<DetItPag> payments { get; set; }
            public int iSpot { get; set; }
            public int idS { get; set; }
            public int ibloq { get; set; }
            public string cliId { get; set; }
            public bool yasumed { get; set; }
            public DateTime saleDate { get; set; }
            public decimal totalSales { get; set; }
            public decimal iPtjePV { get; set; }
            public decimal pIvta { get; set; }
            public decimal iPVta { get; set; }
            public decimal iIVTA { get; set; }
            public decimal iDESCTGEN { get; set; }
            public decimal iDESCPProm { get; set; }
            public int itemCouNum { get; set; }
            public string descrip1 { get; set; }
            public string descrip2 { get; set; }
            public string descrip3 { get; set; }
            public bool converted { get; set; }
            public string newNumber { get; set; }
            public string nControl { get; set; }
            public string numberC { get; set; }
            public string newInvoiceNo { get; set; }
            public bool occasional { get; set; }
            public string cName { get; set; }
            public string cPhone { get; set; }
            public string cEmail { get; set; }
            public string cAddress { get; set; }
            public string cContact { get; set; }
            public string nHReference { get; set; }
            /// <summary>
            /// Unlike the payment lists, saDoc holds a single DetItPag and is null until assigned.
            /// </summary>
            public DetItPag saDoc { get; set; }
            public string branchId { get; set; }
            public string sucDesp { get; set; }
            public string invoiceCode { get; set; }
            public string qrCode { get; set; }
            public int playFormatPrinter { get; set; }
            public string stationId { get; set; }
            /// <summary>
            /// The only nullable date in the header, so its absence can be told apart from any real
            /// date.
            /// </summary>
            public DateTime? DateFrom { get; set; }
            public string customerId { get; set; }
            public DateTime dueDate { get; set; }
            public DateTime cobrDate { get; set; }
            public decimal exchRate { get; set; }
            public long idProject { get; set; }
            public string salesId { get; set; }
            public string salesNumber { get; set; }
            /// <summary>
            /// Holds row identifiers as strings. It is null, not empty, when nothing was assigned.
            /// </summary>
            public List<string> salesDeletedRows { get; set; }
        }

        /// <summary>
        /// One entry of Sales.advancePaymentList, made of an integer id and a decimal amount.
        /// </summary>
        public class DetAdvacenment
        {
            public int id { get; set; }
            public decimal amount { get; set; }
            // Receipt of the client account that the advance comes from.
            public string idRec { get; set; }
        }

        /// <summary>
        /// One sale line. part and itemFormula hold lines of the same type, so lines nest to any
        /// depth, and code walking them must recurse and handle a null list at each level. Numeric
        /// values such as qty, price and amount are decimals. Several parallel values such as
        /// totalOriginal, itemTotalNeto, subtotal and taxable are strings and must be parsed before
        /// any arithmetic.
        /// </summary>
        public class SalesDetail
        {
            public int typePvp { get; set; }
            public int isServ { get; set; }
            public string itemId { get; set; }
            public string itemName { get; set; }
            public int isUnit { get; set; }
            public decimal qty { get; set; }
            public decimal qtyBo { get; set; }
            public decimal cost { get; set; }
            public decimal price { get; set; }
            public decimal priceO { get; set; }
            /// <summary>
            /// priceCurrency, without and addToCommand are public fields rather than properties,
            /// defaulting to 0, 0 and false. Tools that bind or serialize only properties leave
            /// them at those defaults.
            /// </summary>
            public decimal priceCurrency;
            public decimal discount { get; set; }
            public string storageId { get; set; }
            public decimal amount { get; set; }
            public decimal taxAmount { get; set; }
            public decimal taxAmountO { get; set; }
            public string expirationDate { get; set; }
            public string descrip1 { get; set; }
            public string descrip2 { get; set; }
            public string descrip3 { get; set; }
            public string descrip4 { get; set; }
            public string descrip5 { get; set; }
            public string descrip6 { get; set; }
            public string descrip7 { get; set; }
            public string descrip8 { get; set; }
            public string descrip9 { get; set; }
            public string descrip10 { get; set; }
            public int isExempt { get; set; }
            public int isLot { get; set; }
            public int ulNumber { get; set; }
            public string lotNumber { get; set; }
            public int isSeri { get; set; }
            public int without;
            public int isCom { get; set; }
            /// <summary>
            /// boxName, unity and commandDetObservation start as empty strings, so a new line never
            /// exposes null for them.
            /// </summary>
            public string boxName { get; set; } = "";
            public decimal volumeWeight { get; set; }
            public decimal weight { get; set; }
            public string unity { get; set; } = "";
            public List<SalesDetail> part { get; set; }
            /// <summary>
            /// Per-line taxes, separate from Sales.saleTax. Nothing here sums these into the header
            /// tax list.
            /// </summary>
            public List<TaxItf> itemTax { get; set; }
            /// <summary>
            /// An array rather than a list, so its length is fixed once created. It is null when no
            /// serials were assigned.
            /// </summary>
            public string[] detSeri { get; set; }
            public string idServer { get; set; }
            public string isOffCnv { get; set; }
            public string refere { get; set; }
            public string oNumber { get; set; }
            public string oType { get; set; }
            public string oLine { get; set; }
            public string iSpot { get; set; }
            public bool addToCommand;
            public string commandDetObservation { get; set; } = "";
            public decimal existen { get; set; }
            public bool isFormula { get; set; }
            public int ogTable { get; set; }
            /// <summary>
            /// The initializer runs on every construction, including one made by a deserializer,
            /// before any incoming value is applied. An incoming value replaces the profile value,
            /// and an absent one leaves the profile value in place.
            /// </summary>
            public int formulaType { get; set; } = sProfile.keyToInt("MVPOSO0022");
            public List<SalesDetail> itemFormula { get; set; }
            /// <summary>
            /// Defaults the same way as formulaType but from a different profile key, so the two
            /// can start with different values.
            /// </summary>
            public int isExist { get; set; } = sProfile.keyToInt("MVPOSO0026");
            public List<DiscountExist> discountExist { get; set; }
            public string extraLine { get; set; }
            public int line { get; set; }
            public int lineC { get; set; }
            public int codInst { get; set; }
            // Members the ERP adapters and the billing scripts read on a sale line.
            public int cantItems { get; set; }
            public int cantReg { get; set; }
            public string nPreDoc { get; set; }
            public string codTrans { get; set; }
            public string serial { get; set; }
            public string taxTCode { get; set; }
            public string taxType { get; set; }
            public string nroLinRet { get; set; }
            public string cantidadRet { get; set; }
            public string taxIva { get; set; }
            public string lineNum { get; set; }
            public string totalOriginal { get; set; }
            /// <summary>
            /// quantity is an int, while qty and itemCantidad are decimals. A fractional amount
            /// such as 1.5 fits in qty but cannot be held in quantity.
            /// </summary>
            public int quantity { get; set; }
            public string itemCode { get; set; }
            public string itemDescrip { get; set; }
            public decimal neto { get; set; }
            public string exento { get; set; }
            public string itemBarra { get; set; }
            public string bc3 { get; set; }
            public string itemVoucher { get; set; }
            public string itemCodigo { get; set; }
            public string itemNombre { get; set; }
            public int itemAlicuota { get; set; }
            public string itemTasaya { get; set; }
            public string itemTasa { get; set; }
            public string itemTotalBi { get; set; }
            public string itemVendedor { get; set; }
            /// <summary>
            /// Nullable, so a line without a stored id is null rather than 0.
            /// </summary>
            public long? id { get; set; }
            public string itemTotalNeto { get; set; }
            public string itemPrecioNeto { get; set; }
            public decimal itemCantidad { get; set; }
            public string itemDesc1porciento { get; set; }
            public string itemCosto { get; set; }
            public string itemDescUnitario { get; set; }
            public string itemLargo { get; set; }
            public string itemAncho { get; set; }
            public string itemAlto { get; set; }
            public string itemRenglon { get; set; }
            public string itemPeso { get; set; }
            public string itemSerial { get; set; }
            public string itemPrecioCompra { get; set; }
            public string itemBarraAlt { get; set; }
            public string itemMarca { get; set; }
            public string itemNumeroD { get; set; }
            public string itemPrecioBase { get; set; }
            public string itemNroParcial { get; set; }
            public string itemCodGrupO { get; set; }
            public string barCode { get; set; }
            public string department { get; set; }
            public string shortName { get; set; }
            public string subtotal { get; set; }
            public string taxCode { get; set; }
            public string itemBarcode { get; set; }
            public string clientID { get; set; }
            public string decQuantity { get; set; }
            public string itemDescription { get; set; }
            public string UndVenta { get; set; }
            public decimal itemPrice { get; set; }
            public string itemAmount { get; set; }
            public string taxable { get; set; }
            public string discount1 { get; set; }
            public string whsId { get; set; }
            public string detItemDescription { get; set; }
            public decimal detItemPrice { get; set; }
            public decimal detItemDiscount1 { get; set; }
            public decimal detTotalPVP { get; set; }
            public decimal detAmountTax { get; set; }
            public int detIsSeriable { get; set; }
            public int detIsWeight { get; set; }
            public string salesDetId { get; set; }
            public long idTransact { get; set; }
            public string description { get; set; }
            public string estado { get; set; }
            // Members of a sale line the restaurant commands read.
            public int orderTemp { get; set; }
            public string groupId { get; set; }
            public int subGroupId { get; set; }
            public string codIva { get; set; }
            public string alcItem { get; set; }
            /// <summary>
            /// Holds several decimal amounts in one array. It is null until assigned, so readers
            /// must check it and its length before indexing.
            /// </summary>
            public decimal[] montoIcbPer { get; set; }
            public string typeDisc { get; set; }
            public decimal descuento { get; set; }
        }

        /// <summary>
        /// Discount or stock entry attached to a line through SalesDetail.discountExist.
        /// </summary>
        public class DiscountExist
        {
            public string item { get; set; }
            public int itemType { get; set; }
            public int isPackage { get; set; }
            /// <summary>
            /// Takes its initial value from sProfile.keyToInt each time an entry is created, with a
            /// key distinct from those used by SalesDetail.
            /// </summary>
            public int isExist { get; set; } = sProfile.keyToInt("MVPOSO0028");
            public decimal qty { get; set; }
            // Discount kind, code and amount written with the sale.
            public string type { get; set; }
            public string code { get; set; }
            public string simple { get; set; }
            public decimal amount { get; set; }
        }

        /// <summary>
        /// One entry of Sales.saleTax. It groups an amount, its taxable base and the resulting tax
        /// under a tax id.
        /// </summary>
        public class TaxSale
        {
            public string taxsId { get; set; }
            public decimal amount { get; set; }
            public decimal taxAmount { get; set; }
            public decimal taxable { get; set; }
            /// <summary>
            /// A short rather than an int or bool, so code that compares it must use a numeric
            /// value.
            /// </summary>
            public short isRet { get; set; }
            // Currency (1: foreign, IGTF), rate class and card data of a sale tax.
            public int typeCurrency { get; set; }
            public int itemRate { get; set; }
            public string codTarj { get; set; }
            public decimal baseTarj { get; set; }
            public decimal amoTarj { get; set; }
            public decimal aliTarj { get; set; }
        }

        /// <summary>
        /// One entry of SalesDetail.itemTax. Its taxType is an int, while SalesDetail.taxType is a
        /// string, so the two cannot be assigned to each other directly.
        /// </summary>
        public class TaxItf
        {
            public string taxsId { get; set; }
            public decimal amount { get; set; }
            public decimal taxable { get; set; }
            public decimal taxAmount { get; set; }
            public int taxType { get; set; }
            // Whether the amount is a percentage, and the tax code the ITF query returns in its unnamed column.
            public int isPercent { get; set; }
            public string Column1 { get; set; }
        }

        /// <summary>
        /// One payment line. The amount and originalAmount pair, together with factor, carry a
        /// payment made in another currency.
        /// </summary>
        /// <summary>Payment made outside the POS that a payment line refers to (its credited denomination).</summary>
        public class DetItPagExt
        {
            public string denomAcredit { get; set; }
        }

        /// <summary>
        /// One payment line. Foreign-currency data sits in several parallel members (idCurrency,
        /// currency, moneda, divisa, tasa, factor, exchRateFormPay). Nothing here keeps these in
        /// step, so a writer must set each one a reader expects.
        /// </summary>
        public class DetItPag
        {
            public int payType { get; set; }
            public string id { get; set; }
            public string name { get; set; }
            public decimal amount { get; set; }
            public decimal tip { get; set; }
            public decimal tax { get; set; }
            public decimal retenT { get; set; }
            public string name1 { get; set; }
            public string account { get; set; }
            public string lotNumber { get; set; }
            public string affiliate { get; set; }
            public string terminal { get; set; }
            public DateTime dateE { get; set; }
            public string approved { get; set; }
            public string refere { get; set; }
            public string trace { get; set; }
            public int idCurrency { get; set; }
            public decimal originalAmount { get; set; }
            public decimal factor { get; set; }
            public string codTaxs { get; set; } = "";
            public decimal taxAmount { get; set; }
            /// <summary>
            /// isPercent is a decimal here, while TaxItf.isPercent is an int, so copying between
            /// them needs a conversion.
            /// </summary>
            public decimal isPercent { get; set; }
            // Members the reports, ERP adapters and spooler read on a payment of a sale.
            public string nommetpag { get; set; }
            public string codigo { get; set; }
            public decimal tasa { get; set; }
            public string fcTipPag { get; set; }
            public string fnTipPag { get; set; }
            public string divisa { get; set; }
            public string rif { get; set; }
            public decimal valDoc { get; set; }
            public string tb_action { get; set; }
            public bool updateDb { get; set; }
            /// <summary>
            /// PaymentTypeId and paymentTypeId are two separate members that differ only by letter
            /// case, alongside payTypeId and idFormaPag. Setting one leaves the others null.
            /// </summary>
            public string PaymentTypeId { get; set; }
            public string codeFormPayment { get; set; }
            public string descripFormPayment { get; set; }
            public string detPayment { get; set; }
            public string refPayment { get; set; }
            public string bankId { get; set; }
            public int vueltoType { get; set; }
            /// <summary>
            /// Holds the nested DetItPagExt and is null unless assigned.
            /// </summary>
            public DetItPagExt pagoExt { get; set; }
            public decimal monto { get; set; }
            public decimal mtoAbonar { get; set; }
            public string formaPago { get; set; }
            public string moneda { get; set; }
            public string payNumber { get; set; }
            public decimal payAmount { get; set; }
            public string payReference { get; set; }
            public string fpName { get; set; }
            public string paymentTypeId { get; set; }
            public string idFormaPag { get; set; }
            public string payTypeId { get; set; }
            public string cashRegCode { get; set; }
            public string currency { get; set; }
            public decimal amountExt { get; set; }
            public string retPg { get; set; }
            public decimal mtoTotalPagModPos { get; set; }
            public decimal exchRateFormPay { get; set; }
            public string cashReg { get; set; }
            // Amounts of the payment in dollars and in bolivars (close of day totals).
            public decimal amountDlr { get; set; }
            public decimal amountBs { get; set; }
        }

        /// <summary>
        /// Serial record of a line. Besides the line number it carries a second line number,
        /// lineNumberC, a decimal ubicId and a short isConsig.
        /// </summary>
        public class DetSerial
        {
            public int lineNumber { get; set; }
            public int lineNumberC { get; set; }
            public string serialNumber { get; set; }
            public string status { get; set; }
            public string itemId { get; set; }
            public decimal ubicId { get; set; }
            public short isConsig { get; set; }
        }

        /// <summary>
        /// Lot entry pairing a lot code with ulNumber and a decimal quantity. SalesDetail carries
        /// matching lotNumber and ulNumber members for one lot per line.
        /// </summary>
        public class DetLote
        {
            public string lot { get; set; }
            public int ulNumber { get; set; }
            public decimal qty { get; set; }
        }

        /// <summary>
        /// Wraps a single serial string. SalesDetail.detSeri holds plain strings instead, so moving
        /// serials between the two needs a conversion.
        /// </summary>
        public class DetSeri
        {
            public string serial { get; set; }
        }

        /// <summary>
        /// Its four members match the first four of FactModel, but it lacks isCxcOnDevs. The two
        /// are distinct types, so moving data between them means copying member by member.
        /// </summary>
        public class d
        {
            public GarnoVio.Spooler.DTO.SAFACT safact { get; set; }
            public string conex { get; set; }
            public string message { get; set; }
            public string numeroD { get; set; }
        }

        /// <summary>
        /// Every member is a string, including sCopy. ReprintDoc.copy is an int and Sales.copy is a
        /// string, so copy counts change type between these shapes.
        /// </summary>
        public class FreePrinter
        {
            public string sIsGenRep { get; set; }
            public string sFormatName { get; set; }
            public string sPrinter { get; set; }
            public string sCopy { get; set; }
            public string sfldnames { get; set; }
            public string sCondition { get; set; }
            public string sTipoFact { get; set; }
            public string sNumeroD { get; set; }
        }

        /// <summary>
        /// Entry type of Sales.loadDocument, made of a type and a number as strings.
        /// </summary>
        public class TTaSpFac
        {
            public string oType { get; set; }
            public string oNumberD { get; set; }

            ~TTaSpFac()
            {

            }
        }

        /// <summary>
        /// Carries three counter values as strings. Sales keeps its own string members numZ, numP
        /// and numF, so filling one from the other is a member-by-member copy.
        /// </summary>
        public class GetZPF
        {
            public string NumeroZ { get; set; }
            public string NumeroP { get; set; }
            public string NumeroF { get; set; }
        }

        /// <summary>
        /// Pairs a spooler SAFACT with conex, message and numeroD, plus the isCxcOnDevs flag that
        /// class d does not have.
        /// </summary>
        public class FactModel
        {
            public GarnoVio.Spooler.DTO.SAFACT safact { get; set; }
            public string conex { get; set; }
            public string message { get; set; }
            public string numeroD { get; set; }
            public bool isCxcOnDevs { get; set; }
        }

        /// <summary>
        /// Request shape for printing an existing document again. printType and copy are ints, so a
        /// copy count arrives here as a number rather than the string used in Sales and
        /// FreePrinter.
        /// </summary>
        public class ReprintDoc
        {
            public string saleType { get; set; }
            public string saleId { get; set; }
            public int printType { get; set; }
            public string printerName { get; set; }
            public string formatName { get; set; }
            public int copy { get; set; }
        }

    }
}
