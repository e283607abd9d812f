/*
 * Defines three plain data holders for an item and its nested records: ItemOnlineModelBody carries
 * the item's fields plus one list of TaxOnline and one list of ExistOnline entries. None of the
 * classes has logic, validation or shared state, and each exposes only public auto-properties and
 * an empty parameterless constructor. Instances are therefore built empty and filled by setting
 * properties, and the constructors do not create the lists.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace GarnoVio.SimplitPOS.Model
{
    public class ItemOnlineModelBody
    {
        /// <summary>
        /// The constructor sets nothing, so strings and both lists start as null, numbers as 0, and
        /// fechaActSAINT and dateImage as DateTime.MinValue until a caller assigns them.
        /// </summary>
        public ItemOnlineModelBody() { }

        public int spLotOF { get; set; }
        public string key { get; set; }
        public string id { get; set; }
        public int categoryId { get; set; }
        public string name { get; set; }
        public string descrip2 { get; set; }
        public string descrip3 { get; set; }
        public string refere { get; set; }
        public string unity { get; set; }
        public string unityPackage { get; set; }
        public decimal quantityPackage { get; set; }
        public decimal price1 { get; set; }
        public decimal priceI1 { get; set; }
        public decimal price2 { get; set; }
        public decimal priceU2 { get; set; }
        public decimal priceI2 { get; set; }
        public decimal price3 { get; set; }
        public decimal priceU3 { get; set; }
        public decimal priceI3 { get; set; }
        public decimal priceU { get; set; }

        public decimal cost { get; set; }
        /// <summary>
        /// Flag-like fields from here through isEquipment are int rather than bool, so any integer
        /// is accepted; nothing in this class restricts them to particular values.
        /// </summary>
        public int isExempt { get; set; }
        public int isReten { get; set; }
        public decimal exist { get; set; }
        public decimal exUnity { get; set; }
        public int useServ { get; set; }
        public int isComp { get; set; }
        public int isCom { get; set; }
        public int isSer { get; set; }
        public int isLot { get; set; }
        public int isImport { get; set; }
        public int isOffer { get; set; }
        public int isWeight { get; set; }        
        public int isPackage { get; set; }
        public decimal weight { get; set; }
        public int isEquipment { get; set; }
        public int itemType { get; set; }
        public int type { get; set; }
        public int active { get; set; }
        public DateTime fechaActSAINT { get; set; }
        public string urlImage { get; set; }
        public DateTime dateImage { get; set; }
        public string brand { get; set; }

        /// <summary>
        /// Both lists stay null until assigned, so code that reads them must check for null or
        /// create a list first.
        /// </summary>
        public List<TaxOnline> taxList { get; set; }
        public List<ExistOnline> existList { get; set; }

        public decimal partQty { get; set; }
        public decimal partUnic { get; set; }
        public decimal partIsUnid { get; set; }
        public decimal partIsServ { get; set; }
    }

    /// <summary>
    /// TaxOnline carries its own spLotOF, id and key. Nothing here ties those values to the owning
    /// item's fields, so keeping them consistent is left to whoever fills the object.
    /// </summary>
    public class TaxOnline
    {
        public TaxOnline() { }

        public int spLotOF { get; set; }
        public string id { get; set; }
        public string key { get; set; }
        public string taxsId { get; set; }
        public decimal amount { get; set; }
        public int isPercent { get; set; }
        public int type { get; set; }
        public int itemType { get; set; }
        public int taxType { get; set; }
    }

    /// <summary>
    /// ExistOnline also only takes defaults: storageId, iSpot, id and key start null, and every
    /// numeric field starts at 0.
    /// </summary>
    public class ExistOnline
    {
        public ExistOnline() { }

        public int spLotOF { get; set; }

        public string id { get; set; }
        public string key { get; set; }
        public string storageId { get; set; }
        public int type { get; set; }
        public decimal ext { get; set; }
        public int active { get; set; }
        public decimal extU { get; set; }
        public decimal qtyCom { get; set; }
        public string iSpot { get; set; }
        public decimal qtyComU { get; set; }
    }
}
