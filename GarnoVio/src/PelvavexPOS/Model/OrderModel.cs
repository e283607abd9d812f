/*
 * Groups order-related data shapes as nested classes with no behavior: a product template row, an
 * order header with its detail lines, and a per-item stock view with supplier rows. PostOrder owns
 * a List of orderDetail and GetDrugStore owns a List of SupDetail, and both lists stay null until
 * a caller assigns them because every constructor is empty. Header and line both carry docType,
 * numeroD and orderType, and GetDrugStore and SupDetail both carry refere, but nothing here copies
 * or checks these against each other.
 */
using System.Collections.Generic;

namespace GarnoVio.PelvavexPOS.Model
{
    public class OrderModel
    {
        /// <summary>
        /// Flat product row keyed by supplier and codProd; the existen property reads and writes
        /// _sexistP, and both decimals default to 0 when not set.
        /// </summary>
        public class GetProdTemplate
        {
            private string _ssupplier;
            private string _scodProd;
            private string _snameProd;
            private decimal _sexistP;
            private decimal _sprice;

            public GetProdTemplate()
            {
            }
            public string supplier { get => _ssupplier; set => _ssupplier = value; }
            public string codProd { get => _scodProd; set => _scodProd = value; }
            public string nameProd { get => _snameProd; set => _snameProd = value; }
            public decimal existen { get => _sexistP; set => _sexistP = value; }
            public decimal price { get => _sprice; set => _sprice = value; }
        }
        /// <summary>
        /// Order header; quantityP, quantityD and quantityR are independent decimals, and nothing
        /// here sums them or derives them from the orderDetail lines.
        /// </summary>
        public class PostOrder
        {
            private string _sdocType;
            private string _snumeroD;
            private string _scodUser;
            private string _scodUserA;
            private decimal _squantityP;
            private decimal _squantityD;
            private decimal _squantityR;
            private long _sorderType;
            private string _sNumeroP;
            private string _sobserv;
            private string _sbill;
            /// <summary>
            /// The detail list is left null by the constructor, so code that adds lines must first
            /// assign a List, or calling Add on orderDetail throws NullReferenceException.
            /// </summary>
            private List<orderDetail> _sorderDetail;

            public PostOrder()
            {
            }
            public string docType { get => _sdocType; set => _sdocType = value; }
            public string numeroD { get => _snumeroD; set => _snumeroD = value; }
            public string codUser { get => _scodUser; set => _scodUser = value; }
            public string codUserA { get => _scodUserA; set => _scodUserA = value; }
            public decimal quantityP { get => _squantityP; set => _squantityP = value; }
            public decimal quantityD { get => _squantityD; set => _squantityD = value; }
            public decimal quantityR { get => _squantityR; set => _squantityR = value; }
            public long orderType { get => _sorderType; set => _sorderType = value; }
            public string NumeroP { get => _sNumeroP; set => _sNumeroP = value; }
            public string observ { get => _sobserv; set => _sobserv = value; }
            public string bill { get => _sbill; set => _sbill = value; }
            public List<orderDetail> orderDetail { get => _sorderDetail; set => _sorderDetail = value; }
        }

        /// <summary>
        /// One line of an order, repeating the header's docType, numeroD and orderType as
        /// independent fields that are only as consistent as the code that fills them.
        /// </summary>
        public class orderDetail
        {
            private string _sdocType;
            private string _snumeroD;
            private string _ssupplier;
            /// <summary>
            /// nLine is a long with no uniqueness or ordering check, so duplicate or skipped line
            /// numbers within one orderDetail list are accepted.
            /// </summary>
            private long _snLine;
            private string _scodItem;
            private string _sname;
            /// <summary>
            /// quantity, quantityR, quantityExis and suggested are unrelated stored decimals; for
            /// example suggested is not computed from quantityExis, it is whatever value was
            /// assigned.
            /// </summary>
            private decimal _squantity;
            private decimal _squantityR;
            private decimal _squantityExis;
            private decimal _ssuggested;
            private decimal _ssuggestedPrice;
            private decimal _sprice;
            private decimal _scost;
            private long _sorderType;

            public orderDetail()
            {
            }
            public string docType { get => _sdocType; set => _sdocType = value; }
            public string numeroD { get => _snumeroD; set => _snumeroD = value; }
            public string supplier { get => _ssupplier; set => _ssupplier = value; }
            public long nLine { get => _snLine; set => _snLine = value; }
            public string codItem { get => _scodItem; set => _scodItem = value; }
            public string name { get => _sname; set => _sname = value; }
            public decimal quantity { get => _squantity; set => _squantity = value; }
            public decimal quantityR { get => _squantityR; set => _squantityR = value; }
            public decimal quantityExis { get => _squantityExis; set => _squantityExis = value; }
            public decimal suggested { get => _ssuggested; set => _ssuggested = value; }
            public decimal suggestedPrice { get => _ssuggestedPrice; set => _ssuggestedPrice = value; }
            public decimal price { get => _sprice; set => _sprice = value; }
            public decimal cost { get => _scost; set => _scost = value; }
            public long orderType { get => _sorderType; set => _sorderType = value; }
        }

        /// <summary>
        /// Per-item stock summary whose supDetail list holds SupDetail rows; like the list in
        /// PostOrder it is null until assigned.
        /// </summary>
        public class GetDrugStore
        {
            private string _sid;
            private string _sname;
            private decimal _sexis;
            private decimal _sqtySale;
            private decimal _sqtySug;
            private decimal _sqtyOrder;
            private string _srefere;
            private List<SupDetail> _sSupDetail;

            public GetDrugStore()
            {
            }
            public string id { get => _sid; set => _sid = value; }
            public string name { get => _sname; set => _sname = value; }
            /// <summary>
            /// exis, qtySale, qtySug and qtyOrder are plain stored decimals; qtySug and qtyOrder
            /// are not derived from exis or qtySale here.
            /// </summary>
            public decimal exis { get => _sexis; set => _sexis = value; }
            public decimal qtySale { get => _sqtySale; set => _sqtySale = value; }
            public decimal qtySug { get => _sqtySug; set => _sqtySug = value; }
            public decimal qtyOrder { get => _sqtyOrder; set => _sqtyOrder = value; }
            public string refere { get => _srefere; set => _srefere = value; }
            public List<SupDetail> supDetail { get => _sSupDetail; set => _sSupDetail = value; }

        }

        /// <summary>
        /// Row under GetDrugStore whose refere repeats the parent's refere as its own field, with
        /// no reference back to the parent object.
        /// </summary>
        public class SupDetail
        {
            private string _srefere;
            private string _ssupplier;
            private decimal _sexisSup;
            private decimal _spriceSup;
            private decimal _sqtySup;
             
            public SupDetail()
            {
            }
            public string refere { get => _srefere; set => _srefere = value; }
            public string supplier { get => _ssupplier; set => _ssupplier = value; }
            public decimal exisSup { get => _sexisSup; set => _sexisSup = value; }
            public decimal priceSup { get => _spriceSup; set => _spriceSup = value; }
            public decimal qtySup { get => _sqtySup; set => _sqtySup = value; }
             
        }
    }
}
