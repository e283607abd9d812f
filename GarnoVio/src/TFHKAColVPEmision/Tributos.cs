namespace TFHKAColVPEmision
{
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Tributos")]
    public class Tributos
    {
        
        private string codigoImpuestoField;
        
        private Extensible[] extrasField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string codigoImpuesto
        {
            get
            {
                return this.codigoImpuestoField;
            }
            set
            {
                this.codigoImpuestoField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Extensible[] extras
        {
            get
            {
                return this.extrasField;
            }
            set
            {
                this.extrasField = value;
            }
        }
    }
}
