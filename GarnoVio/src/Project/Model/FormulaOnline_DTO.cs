/*
 * Plain data holders with no behavior. The outer class has only an empty constructor and serves as
 * a container for two nested model classes. A detail model carries an item's codes, several
 * decimal price fields, flags, names, units, stock and weight values, plus a list of exist models.
 * Each exist model records per-storage quantities for an item. Nothing here fills or validates the
 * values; callers set every property, and any unset number stays at zero.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.Project.Model
{
    public class FormulaOnline_DTO
    {
        public FormulaOnline_DTO()
        {

        }

        /// <summary>
        /// One item row. The bool flags and the int flags are separate groups, and none of them is
        /// checked against the others.
        /// </summary>
        public class FormulaDetailOnline_Model
        {
            public string id { get; set; }        
            public long idFormula { get; set; }
            public string codItem { get; set; }
            public long key { get; set; }
            public decimal price1 { get; set; }
            public decimal priceI1 { get; set; }
            public decimal price2 { get; set; }
            public decimal priceU2 { get; set; }
            public decimal priceI2 { get; set; }
            public decimal price3 { get; set; }
            public decimal priceU3 { get; set; }
            public decimal priceI3 { get; set; }
            public decimal priceU { get; set; }
            public int type { get; set; }
            public int amount { get; set; }
            public bool isGarnish { get; set; }
            public bool isExtra { get; set; }
            public bool isPackage { get; set; }
            public bool isFixed { get; set; }
            public bool isExist { get; set; }
            public bool isWithOut { get; set; }
            public int category { get; set; }
            public string name { get; set; }
            public string name2 { get; set; }
            public string name3 { get; set; }
            public string refere { get; set; }
            public string unity { get; set; }
            public string unityPackage { get; set; }
            public decimal quantityPackage { get; set; }
            /// <summary>
            /// These int flags, down to isEquipment, are typed int rather than bool, so nothing
            /// limits them to 0 or 1.
            /// </summary>
            public int isExempt { get; set; }
            public int isReten { get; set; }
            public decimal exist { get; set; }
            public decimal exUnity { get; set; }
            public int useServ { get; set; }
            public int isComp { get; set; }
            public int isComi { get; set; }
            public int isSer { get; set; }
            public int isLot { get; set; }
            public int isImport { get; set; }
            public int isOffer { get; set; }
            public int isWeight { get; set; }
            public int exDecimal { get; set; }
            public decimal weight { get; set; }
            public int active { get; set; }
            /// <summary>
            /// An unset DateTime stays at DateTime.MinValue, not null.
            /// </summary>
            public DateTime dateSaint { get; set; }
            public int isEquipment { get; set; }
            /// <summary>
            /// A public field rather than a property, created empty with each instance, so it is
            /// not null unless a caller reassigns it.
            /// </summary>
            public List<FormulaExistOnline_Model> listExists = new List<FormulaExistOnline_Model>();
        }
        /// <summary>
        /// Shares codItem, key and type with the detail model, but only listExists ties the two
        /// together.
        /// </summary>
        public class FormulaExistOnline_Model
        {
            public string codItem { get; set; }
            public long key { get; set; }
            public int type { get; set; }
            public string storageId { get; set; }
            public int active { get; set; }
            public decimal extU { get; set; }
            public decimal qtyCom { get; set; }
            public string iSpot { get; set; }
            public decimal qtyComU { get; set; }
        }
    }
}
