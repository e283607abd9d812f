/*
 * Defines plain data containers that Newtonsoft.Json maps to and from JSON for a sale. A Sales
 * record holds header amounts and three child lists: line items, tax totals and payment entries.
 * Each line item can carry its own tax entries and nested child items of the same type. The types
 * hold no logic and share no state. Every constructor is empty, so list and array members stay
 * null and numeric members stay zero until a deserializer or caller fills them. Properties marked
 * with JsonProperty use the given JSON key, and the rest use their C# name.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace GarnoVio.PelvavexPOS.Model
{
    /// <summary>
    /// The outer class holds no members of its own and only groups the payload types, so callers
    /// reach them as HomologPelvavexModel.Sales and the classes nested in it.
    /// </summary>
    public class HomologPelvavexModel
    {
        public HomologPelvavexModel()
        {
        }
        /// <summary>
        /// One sale header. On deserialization, keys such as NumeroD, TipoFac and MtoTotal fill the
        /// renamed properties, and any key missing from the input leaves its property at the type
        /// default.
        /// </summary>
        public class Sales
        {
            public Sales()
            { }

            [JsonProperty("NumeroD")]
            public string numberD { get; set; }
            public int isCorrelSer { get; set; }
            public string nomenCountry { get; set; }
            public int clientTypeDR { get; set; }
            [JsonProperty("TipoFac")]
            public string salesType { get; set; }
            public string bOffice { get; set; }
            [JsonProperty("CodUsua")]
            public string userId { get; set; }
            public string stageId { get; set; }
            public string clientId { get; set; }
            [JsonProperty("Descrip")]
            public string clientName { get; set; }
            [JsonProperty("ID3")]
            public string id3 { get; set; }
            [JsonProperty("CodVend")]
            public string sellerId { get; set; }
            public string storageId { get; set; }
            public string operationId { get; set; }
            [JsonProperty("Monto")]
            public decimal amount { get; set; }
            public decimal taxable { get; set; }
            public decimal exempt { get; set; }
            public decimal discount1 { get; set; }
            public decimal discount2 { get; set; }
            public decimal discountP { get; set; }
            public decimal taxAmount { get; set; }
            [JsonProperty("MtoTotal")]
            public decimal totalAmount { get; set; }
            public decimal totalPrd { get; set; }
            public decimal totalSrv { get; set; }
            public decimal costPrd { get; set; }
            public decimal costSrv { get; set; }
            [JsonProperty("CancelE")]
            public decimal cancelE { get; set; }
            [JsonProperty("CancelT")]
            public decimal cancelT { get; set; }
            public string invoiceNumber { get; set; }
            public string invoiceType { get; set; }
            public string itemList { get; set; }
            [JsonProperty("Contado")]
            public decimal counted { get; set; }
            [JsonProperty("Credito")]
            public decimal credit { get; set; }
            /// <summary>
            /// As a non-nullable DateTime, this reads as DateTime.MinValue when the JSON omits it,
            /// so a missing date cannot be told apart from that value.
            /// </summary>
            public DateTime expDate { get; set; }
            public decimal cashBack { get; set; }
            /// <summary>
            /// This list is null rather than empty when the input has no such key, so code must
            /// check for null before iterating it or the two lists below.
            /// </summary>
            public List<SalesDetail> saleDetail { get; set; }
            public List<TaxSale> saleTax { get; set; }
            public List<DetItPag> detItPag { get; set; }

            /// <summary>
            /// A single line of the sale. Its nested part list lets one line hold further lines.
            /// </summary>
            public class SalesDetail
            {
                public SalesDetail()
                { }

                public int typePvp { get; set; }
                [JsonProperty("EsServ")]
                public int isServ { get; set; }
                [JsonProperty("CodItem")]
                public string itemId { get; set; }
                [JsonProperty("Descrip1")]
                public string itemName { get; set; }
                public int isUnit { get; set; }
                [JsonProperty("Cantidad")]
                public decimal qty { get; set; }
                public decimal cost { get; set; }
                [JsonProperty("Precio")]
                public decimal price { get; set; }
                [JsonProperty("PriceO")]
                public decimal priceO { get; set; }
                [JsonProperty("Descuento")]
                public decimal discount { get; set; }
                public string storageId { get; set; }
                /// <summary>
                /// This is serialized under the key TotalItem, while the sale header's own amount
                /// property uses the key Monto.
                /// </summary>
                [JsonProperty("TotalItem")]
                public decimal amount { get; set; }
                [JsonProperty("MtoTax")]
                public decimal taxAmount { get; set; }
                public decimal taxAmountO { get; set; }
                public string expirationDate { get; set; }
                /// <summary>
                /// This is bound to the key Descrip10 even though the property is named descrip1.
                /// The descrip10 property further down has no attribute and uses its own name as
                /// its key.
                /// </summary>
                [JsonProperty("Descrip10")]
                public string descrip1 { get; set; }
                [JsonProperty("Descrip2")]
                public string descrip2 { get; set; }
                [JsonProperty("Descrip3")]
                public string descrip3 { get; set; }
                public string descrip4 { get; set; }
                public string descrip5 { get; set; }
                public string descrip6 { get; set; }
                public string descrip7 { get; set; }
                public string descrip8 { get; set; }
                public string descrip9 { get; set; }
                public string descrip10 { get; set; }
                [JsonProperty("EsExcento")]
                public int isExempt { get; set; }
                public int isLot { get; set; }
                public int ulNumber { get; set; }
                [JsonProperty("NroLote")]
                public string lotNumber { get; set; }
                [JsonProperty("Desseri")]
                public int isSeri { get; set; }
                public int isCom { get; set; }
                /// <summary>
                /// This list holds the same type, so a line item can contain child items to any
                /// depth. Code that walks the items must recurse through this list and treat null
                /// as a leaf.
                /// </summary>
                public List<SalesDetail> part { get; set; }
                public List<TaxItf> itemTax { get; set; }
                /// <summary>
                /// This is an array rather than a List, so its length is fixed once it is assigned,
                /// and it is null unless the input supplies it.
                /// </summary>
                public string[] detSeri { get; set; }
                public string idServer { get; set; }
                public string isOffCnv { get; set; }
            }
            /// <summary>
            /// One payment entry of the sale. Its CodPago key fills id, and Monto fills amount,
            /// which is the same key the header uses. This works because each object is read in its
            /// own scope.
            /// </summary>
            public class DetItPag
            {
                public DetItPag()
                { }
                public int payType { get; set; }
                [JsonProperty("CodPago")]
                public string id { get; set; }
                public string name { get; set; }
                [JsonProperty("Monto")]
                public decimal amount { get; set; }
                public decimal tip { get; set; }
                public decimal tax { get; set; }
                public decimal retenT { get; set; }
                public string name1 { get; set; }
                public string account { get; set; }
                public string lotNumber { get; set; }
                public string affiliate { get; set; }
                public string terminal { get; set; }
                /// <summary>
                /// Like the header's expDate, this defaults to DateTime.MinValue when the JSON
                /// omits it.
                /// </summary>
                public DateTime dateE { get; set; }
                public string approved { get; set; }
                public string refere { get; set; }
                public string trace { get; set; }

            }

            /// <summary>
            /// A tax total for the whole sale, with no JsonProperty attributes, so every key
            /// matches its C# property name.
            /// </summary>
            public class TaxSale
            {
                public TaxSale()
                { }
                public string taxsId { get; set; }
                public decimal amount { get; set; }
                public decimal taxAmount { get; set; }
                public decimal taxable { get; set; }
                /// <summary>
                /// This is a short rather than an int, so JSON numbers outside -32768 to 32767 fail
                /// to deserialize into it.
                /// </summary>
                public short isRet { get; set; }
            }
            /// <summary>
            /// A per-item tax entry. It has the same fields as TaxSale apart from isRet, and its
            /// items hang off SalesDetail.itemTax.
            /// </summary>
            public class TaxItf
            {
                public TaxItf()
                { }
                public string taxsId { get; set; }
                public decimal amount { get; set; }
                public decimal taxable { get; set; }
                public decimal taxAmount { get; set; }
            }
        }
    }
}
