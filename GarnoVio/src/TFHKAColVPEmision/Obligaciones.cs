namespace TFHKAColVPEmision
{
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Obligaciones")]
    public class Obligaciones
    {
        
        private Extensible[] extrasField;
        
        private string obligacionesField;
        
        private string regimenField;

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

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string obligaciones
        {
            get
            {
                return this.obligacionesField;
            }
            set
            {
                this.obligacionesField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string regimen
        {
            get
            {
                return this.regimenField;
            }
            set
            {
                this.regimenField = value;
            }
        }
    }
}
