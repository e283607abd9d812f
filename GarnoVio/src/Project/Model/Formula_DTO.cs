/*
 * Plain data shapes for a formula, with no behaviour of their own. Formula holds header values, a
 * listPrices list of ListPrice and a resDetails list of FormulaDetail, and each FormulaDetail
 * holds a modifiers list of Modifier. FormulaGet_Model, FormulaDetailGet_Model and
 * ModifierGet_Model form a second tree of the same depth. There are no methods, no shared state
 * and no order of calls; the only rules are the default values the property initializers set.
 */
using System.Collections.Generic;

namespace GarnoVio.Project.Model
{
    /// <summary>
    /// Formula_DTO has no members of its own and only serves as an outer scope, so each shape is
    /// named as Formula_DTO.Formula, Formula_DTO.ListPrice and so on.
    /// </summary>
    public class Formula_DTO
    {
        public class Formula
        {
            public int id { get; set; }
            /// <summary>
            /// status starts true, so a new Formula reads true until a caller or deserializer sets
            /// it otherwise.
            /// </summary>
            public bool status { get; set; } = true;
            public string name { get; set; }
            public string codItem { get; set; }
            public decimal price1 { get; set; }
            public decimal price2 { get; set; }
            public decimal price3 { get; set; }
            /// <summary>
            /// The three nullable prices here and costO below start at 0 rather than null, so they
            /// read 0 until null is assigned on purpose.
            /// </summary>
            public decimal? price1O { get; set; } = 0;
            public decimal? price2O { get; set; } = 0;
            public decimal? price3O { get; set; } = 0;

            public decimal price { get; set; }
            public decimal utility { get; set; }
            public decimal cost { get; set; }
            public decimal? costO { get; set; } = 0;
            public short type { get; set; }
            public int typeForm { get; set; }

            /// <summary>
            /// Idpersonalization starts as an empty list, so Add works on a fresh object, while
            /// listPrices and resDetails have no initializer and stay null until assigned; code
            /// that walks them must check for null.
            /// </summary>
            public List<int> Idpersonalization { get; set; } = new List<int>();
            public int maxAmount { get; set; }

            /// <summary>
            /// Assigning null here gives the same value a string property has by default.
            /// </summary>
            public string user { get; set; } = null;
            public List<ListPrice> listPrices { get; set; }
            public List<FormulaDetail> resDetails { get; set; }

        }
        public class FormulaDetail
        {
            public string codItem { get; set; }
            public decimal price1 { get; set; }
            public decimal price2 { get; set; }
            public decimal price3 { get; set; }
            public decimal price { get; set; }
            public decimal cost { get; set; }
            public bool isModifier { get; set; }
            public decimal amount { get; set; }
            public bool isGarnish { get; set; }
            public bool isExtra { get; set; }
            public bool isPackage { get; set; }
            public List<int> Idpersonalization { get; set; } = new List<int>();
            public bool isFixed { get; set; }
            public bool isExist { get; set; }
            public bool isWithOut { get; set; }
            public bool type { get; set; } //Si es true el item extra es agregado y si es false el item extra se usa para sustituir a otro item
            /// <summary>
            /// modifiers has no initializer and is null on a fresh FormulaDetail.
            /// </summary>
            public List<Modifier> modifiers { get; set; }
        }
        public class Modifier
        {
            public string codItem { get; set; }
            public decimal price1 { get; set; }
            public decimal price2 { get; set; }
            public decimal price3 { get; set; }
            public decimal price { get; set; }
            public short type { get; set; }
            public decimal cost { get; set; }
            public decimal amount { get; set; }
            public bool isPackage { get; set; }
            public bool isExist { get; set; }
            public bool isWithOut { get; set; }
            /// <summary>
            /// Modifier keeps its personalization ids in oListIdPersonalization rather than
            /// Idpersonalization as the other classes do, so code copying values by property name
            /// has to map this one by hand.
            /// </summary>
            public List<int> oListIdPersonalization { get; set; } = new List<int>();

        }
        public class ListPrice
        {
            public string codPrice { get; set; }
            public decimal price1 { get; set; }
            public decimal price2 { get; set; }
            public decimal price3 { get; set; }
            public decimal price { get; set; }
            public decimal utility { get; set; }
            public decimal cost { get; set; }
            public bool discard { get; set; }
        }
        /// <summary>
        /// Holds four integer ids and nothing else; each is 0 until set.
        /// </summary>
        public class FormulaCustom
        {
            public int IdFormula { get; set; }
            public int IdCustom { get; set; }
            public int IdDetail { get; set; }
            public int IdModifier { get; set; }
        }
        public class CustomFormula_Model
        {
            public int id { get; set; }
            public string descrip { get; set; }
        }
        /// <summary>
        /// Carries the same values as Formula except status and user, reuses ListPrice for
        /// listPrices, and takes FormulaDetailGet_Model items in resDetails.
        /// </summary>
        public class FormulaGet_Model
        {
            public int id { get; set; }
            public string name { get; set; }
            public string codItem { get; set; }
            public decimal price1 { get; set; }
            public decimal price2 { get; set; }
            public decimal price3 { get; set; }
            public decimal? price1O { get; set; } = 0;
            public decimal? price2O { get; set; } = 0;
            public decimal? price3O { get; set; } = 0;
            public decimal price { get; set; }
            public decimal utility { get; set; }
            public decimal cost { get; set; }
            public decimal? costO { get; set; } = 0;
            public short type { get; set; }
            public int typeForm { get; set; }
            public List<int> Idpersonalization { get; set; } = new List<int>();
            public int maxAmount { get; set; }
            public List<Formula_DTO.ListPrice> listPrices { get; set; }
            public List<FormulaDetailGet_Model> resDetails { get; set; }

        }
        /// <summary>
        /// Unlike Modifier, its prices are nullable with no initializer, so they read null on a
        /// fresh object; idDetail is a long while the other id fields in these shapes are int.
        /// </summary>
        public class ModifierGet_Model
        {
            public long idDetail { get; set; }
            public int id { get; set; }
            public string codItem { get; set; }
            public string name { get; set; }
            public decimal? price1 { get; set; }
            public decimal? price2 { get; set; }
            public decimal? price3 { get; set; }
            public decimal? price { get; set; }
            public decimal? price1O { get; set; }
            public decimal? price2O { get; set; }
            public decimal? price3O { get; set; }
            public decimal? priceU1O { get; set; }
            public decimal? priceU2O { get; set; }
            public decimal? priceU3O { get; set; }
            public bool isPackageO { get; set; }
            public short type { get; set; }
            public decimal cost { get; set; }
            public decimal costO { get; set; }
            public decimal amount { get; set; }
            public bool isPackage { get; set; }
            public bool isExist { get; set; }
            public List<int> Idpersonalization { get; set; } = new List<int>();
        }
        /// <summary>
        /// Its price fields are nullable with no default and read null when unset, unlike Formula's
        /// price1O, price2O and price3O, which start at 0.
        /// </summary>
        public class FormulaDetailGet_Model
        {
            public int id { get; set; }
            public int idFormula { get; set; }
            public string codItem { get; set; }
            public string name { get; set; }
            public decimal? price1 { get; set; }
            public decimal? price2 { get; set; }
            public decimal? price3 { get; set; }
            public decimal? price { get; set; }
            public decimal? price1O { get; set; }
            public decimal? price2O { get; set; }
            public decimal? price3O { get; set; }
            public decimal? priceU1O { get; set; }
            public decimal? priceU2O { get; set; }
            public decimal? priceU3O { get; set; }
            public bool isPackageO { get; set; }
            /// <summary>
            /// The explicit 0 values here and the false on isPackage match the language defaults,
            /// so removing them changes nothing.
            /// </summary>
            public decimal cost { get; set; } = 0;
            public decimal costO { get; set; } = 0;
            public bool isModifier { get; set; }
            public decimal amount { get; set; }
            public bool isGarnish { get; set; }
            public bool isExtra { get; set; }
            public bool isPackage { get; set; } = false;
            public List<int> Idpersonalization { get; set; } = new List<int>();
            public bool isFixed { get; set; }
            public bool isExist { get; set; }
            /// <summary>
            /// Spelled isWithout with a lower-case o, unlike FormulaDetail.isWithOut, so copying by
            /// case-sensitive property name will not pair the two.
            /// </summary>
            public bool isWithout { get; set; }
            public bool type { get; set; }
            /// <summary>
            /// modifiers has no initializer and stays null until a list is assigned.
            /// </summary>
            public List<ModifierGet_Model> modifiers { get; set; }
        }
    }

}
