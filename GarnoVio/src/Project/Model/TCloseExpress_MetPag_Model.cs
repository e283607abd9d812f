using System;

namespace GarnoVio.Project.Model
{
    /// <summary>
    /// Representacion de Cierre Taxi Forma de pago model
    /// </summary>
    public class TCloseExpress_MetPag_Model
    {
        /// <summary>
        /// Parameterless constructor lets serializers and binders create the object before setting
        /// properties.
        /// </summary>
        public TCloseExpress_MetPag_Model() { }

        /// <summary>
        /// Nombre
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Monto
        /// </summary>
        public Decimal Amount { get; set; }

        /// <summary>
        /// Monto Original
        /// </summary>
        public Decimal OriginalAmount { get; set; }

        /// <summary>
        /// Code and currency of the payment method.
        /// </summary>
        public String CodeMetPag { get; set; }
        public String TypeCurrency { get; set; }

        // The closing pieces fill the same three values under their own names: the method name,
        // the amount as entered (OriginalAmount) and the converted amount (Amount).
        [Newtonsoft.Json.JsonIgnore] public String NameMetPag { get => Name; set => Name = value; }
        [Newtonsoft.Json.JsonIgnore] public String MethodPayment { get => Name; set => Name = value; }
        [Newtonsoft.Json.JsonIgnore] public String MethodCode { get => CodeMetPag; set => CodeMetPag = value; }
        [Newtonsoft.Json.JsonIgnore] public Decimal Total { get => Amount; set { Amount = value; OriginalAmount = value; } }
        [Newtonsoft.Json.JsonIgnore] public Decimal GrandTotal { get => Amount; set => Amount = value; }
        [Newtonsoft.Json.JsonIgnore] public Decimal BaseAmount { get => OriginalAmount; set => OriginalAmount = value; }
    } 
}
